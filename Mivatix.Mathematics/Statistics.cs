/*
 * Keeps the most recent values up to the population size, overwriting the oldest in ring-buffer
 * order once full. Each Add adjusts a running sum and sum of squares, so mean, variance and
 * standard deviation are recomputed without rescanning the list.
 */
using System;
using System.Collections.Generic;

namespace Mivatix.Mathematics
{
    /// <summary>
    /// Simple rolling statistics.
    /// </summary>
    public class Statistics
    {
        /// <summary>
        /// Index of the oldest value, the next to be overwritten; it stays 0 while the list is
        /// still filling.
        /// </summary>
        private int ptr;
        private float fRMS;
        private float fSum;
        private float fSumSquared;

        private readonly int popSize;
        private readonly List<float> population;

        public Statistics(int populationSize)
        {
            population = new List<float>();
            popSize = populationSize;
            ptr = 0;
        }

        public void Add(float newValue)
        {
            if (population.Count < popSize)
            {
                population.Add(newValue);
                Update(true, 0, newValue);
            }
            else
            {
                float prevValue = population[ptr];
                population[ptr] = newValue;
                // Wraps the index, so with size 3 it runs 0, 1, 2, 0.
                ptr = (ptr + 1) % popSize;
                Update(false, prevValue, newValue);
            }
        }

        private void Update(bool isFilling, float prevValue, float newValue)
        {
            if (isFilling)
            {
                fSum += newValue;
                fSumSquared += newValue * newValue;
            }
            else
            {
                // Takes out the overwritten value's share so the sums cover only the current
                // window.
                fSum -= prevValue;
                fSumSquared -= prevValue * prevValue;

                fSum += newValue;
                fSumSquared += newValue * newValue;
            }

            int N = population.Count;
            fRMS = (float)Math.Sqrt(fSumSquared / N);
            Mean = fSum / N;
            // Population variance as mean of squares minus squared mean; for values 1 and 3, the
            // mean is 2, the mean square is 5 and the variance is 1.
            Variance = fRMS * fRMS - Mean * Mean;
            // Float rounding can push variance just below zero, so the square root is skipped and
            // StDev becomes 0.
            StDev = Variance > 0 ? (float)Math.Sqrt(Variance) : 0f;
        }

        public float Mean { get; private set; }
        public float StDev { get; private set; }
        public float Variance { get; private set; }
        public int PopulationSize { get { return population.Count; } }
    }
}
