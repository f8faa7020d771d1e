/*
 * Checks a four-value window: 2, 4, 4, 4 give mean 3.5 and population deviation √0.75 ≈ 0.866. A
 * fifth value drops the oldest, so 4, 4, 4, 10 give 5.5 and √6.75 ≈ 2.598.
 */
using Mivatix.Mathematics;
using Xunit;

namespace FieldManager.Tests
{
    public class StatisticsTests
    {
        [Fact]
        public void MeanAndDeviationFollowTheWindowAfterItWraps()
        {
            Statistics stats = new Statistics(4);
            foreach (float v in new[] { 2f, 4f, 4f, 4f })
                stats.Add(v);
            Assert.Equal(3.5f, stats.Mean, 4);
            Assert.Equal(0.8660254f, stats.StDev, 3);

            // the window of four now holds 4, 4, 4, 10
            stats.Add(10f);
            Assert.Equal(4, stats.PopulationSize);
            Assert.Equal(5.5f, stats.Mean, 4);
            Assert.Equal(2.5980762f, stats.StDev, 3);
        }
    }
}
