/*
 * Estimates horizontal speed as a moving average of per-interval velocity vectors built from
 * successive positions and time stamps. Add must be called first to start the state and then with
 * each new fix. Samples closer together than SAMPLE_TIME are skipped. Velocities go into a 20-slot
 * ring buffer with a running sum. The window length shrinks as the current Value grows. Reset
 * makes the next Add start over, and SoftReset makes it rebase its reference sample.
 */
namespace Mivatix.Crs {
    using System;

    public class PositionBasedSpeed {

        /// <summary>
        /// Window length is SCALE / (Value + OFFSET), clamped to 5..20. Value 0 gives 18. Value
        /// 1.45 gives 5. Value 10 gives 0, which is clamped to 5.
        /// </summary>
        private const int SAMPLE_TIME = 100;
        private const byte MAX_HISTORY_LENGTH = 20;
        private const byte MIN_HISTORY_LENGTH = 5;

        private const float SCALE = 10f;
        private const float OFFSET = 0.55f;

        private Cartesian prevSample;
        private Cartesian sum, mean;
        private bool initialized, cycleComplete;
        private int ptrEnd, ptrStart;
        private int prevSampleTOW;
        private Cartesian[] history;

        public void Add(Cartesian pos, int TOW) {
            if (!initialized) {
                ptrEnd = 0;
                ptrStart = 0;
                sum = new Cartesian();
                mean = new Cartesian();
                prevSample = pos;
                prevSampleTOW = TOW;
                history = new Cartesian[MAX_HISTORY_LENGTH];
                cycleComplete = false;
                initialized = true;
                return;
            }

            // A time stamp earlier than the stored one, including any after SoftReset, rebases
            // without producing a sample. The interval check below then returns.
            if (TOW - prevSampleTOW < 0) {
                prevSample = pos;
                prevSampleTOW = TOW;
            }

            // Process only every 100ms
            if ((TOW - prevSampleTOW) < SAMPLE_TIME)
                return;

            // Determine sample domain size
            int domainSize = (int)(SCALE / (this.Value + OFFSET));
            domainSize = System.Math.Max(MIN_HISTORY_LENGTH, domainSize);
            domainSize = System.Math.Min(MAX_HISTORY_LENGTH, domainSize);

            // Calculate speed
            int tDif = TOW - prevSampleTOW;
            double dX = pos.X - prevSample.X;
            double dY = pos.Y - prevSample.Y;

            // The oldest sample is read before the write because, with a full buffer, ptrEnd
            // equals ptrStart and the write would overwrite it.
            Cartesian priorSample = history[ptrStart];
            Cartesian currentSample = new Cartesian();
            // The interval is divided by 1000, so millisecond stamps yield velocity per second.
            currentSample.X = dX / (tDif / 1000.0);
            currentSample.Y = dY / (tDif / 1000.0);

            history[ptrEnd] = currentSample;
            ptrEnd = (ptrEnd + 1) % MAX_HISTORY_LENGTH;
            sum += currentSample;

            int length = ptrEnd - ptrStart;
            // ptrEnd equal to ptrStart means all 20 slots are in use.
            if (length <= 0)
                length += MAX_HISTORY_LENGTH;

            if (length > domainSize) {
                sum -= priorSample;
                ptrStart = (ptrStart + 1) % MAX_HISTORY_LENGTH;
                length--;
            }

            // Up to two oldest samples are dropped per call, so a shrinking window narrows by at
            // most one sample net per call.
            if (length > domainSize) {
                sum -= history[ptrStart];
                ptrStart = (ptrStart + 1) % MAX_HISTORY_LENGTH;
                length--;
            }

            // Value returns 0 until the first fill reaches slot 5.
            if (ptrEnd == 5)
                cycleComplete = true;

            // Convert
            prevSample = pos;
            prevSampleTOW = TOW;
            mean = sum / length;
        }

        public float Value {
            get {
                if (!cycleComplete)
                    return 0;

                // Magnitude of the mean velocity, rounded to 3 decimals. Above 50, the state is
                // reset and 0 is returned.
                double moments = System.Math.Sqrt(mean.X * mean.X + mean.Y * mean.Y);

                if (moments > 50) {
                    Reset();
                    return 0;
                }

                return (float)System.Math.Round(moments, 3);
            }
        }

        public void Reset() {
            initialized = false;
        }

        public void SoftReset() {
            prevSampleTOW = int.MaxValue;
        }
    }
}
