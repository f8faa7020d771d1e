/*
 * Computes summary statistics over the samples of a travelled path: per-field minimums, maximums,
 * means, sample standard deviations and scale factors derived from a min/max pair. Each statistic
 * walks TravelledPath starting from the first sample. When Controller.FilterOnAutoSteer is set,
 * only later samples with SteerMode 1 are folded in, while the first sample always counts.
 * GetScaleFactors takes the outputs of GetMinimums and GetMaximums, and GetStDev calls GetAverages
 * itself so both use the same sample selection. Every method indexes the first sample, so the list
 * must hold at least one entry.
 */
using System;
using Mivatix.Crs;
using System.Collections.Generic;
using Mivatix.FM;

namespace Mivatix.FM.Classes
{
	/// <summary>
	/// Holds the path of a coverage; the statistics methods return their results in a
	/// PartCoverageSample, using its fields as slots for each per-field value.
	/// </summary>
	public struct PartCoverageInfo
	{
		/// <summary>
		/// Het werkelijk afgelegde pad zonder dubbele doorgangen
		/// </summary>
		public List<PartCoverageSample> TravelledPath;

        /// <summary>
        /// Starts from the first sample's values and lowers each listed numeric field and the
        /// timestamp to the smallest value among the selected samples. Fields not listed keep the
        /// first sample's values, so only the listed ones are meaningful in the result. Example
        /// with the filter off: speeds 5, 3, 8 give 3.
        /// </summary>
        public PartCoverageSample GetMinimums()
        {
            PartCoverageSample result;
            result = this.TravelledPath[0];
            for (int i = 1; i < this.TravelledPath.Count; i++)
            {
                                
                // The flag is read on every iteration; when it is on, samples with any other
                // SteerMode match neither branch and are skipped.
                if (Controller.FilterOnAutoSteer && this.TravelledPath[i].SteerMode==1)
                {
                    result.Heading = Math.Min(result.Heading, this.TravelledPath[i].Heading);
                    
                    result.Speed = Math.Min(result.Speed, this.TravelledPath[i].Speed);
                    result.Temperature = Math.Min(result.Temperature, this.TravelledPath[i].Temperature);
                    result.Humidity = Math.Min(result.Humidity, this.TravelledPath[i].Humidity);
                    result.LLA.Height = Math.Min(result.LLA.Height, this.TravelledPath[i].LLA.Height);
                    result.NrSV = Math.Min(result.NrSV, this.TravelledPath[i].NrSV);
                    result.DiffAge = Math.Min(result.DiffAge, this.TravelledPath[i].DiffAge);
                    // Timestamps are compared explicitly so the result carries the earliest time
                    // among the selected samples.
                    if (this.TravelledPath[i].TimeStamp < result.TimeStamp) result.TimeStamp = this.TravelledPath[i].TimeStamp;
                }
                else if (!Controller.FilterOnAutoSteer)
                {
                    result.Heading = Math.Min(result.Heading, this.TravelledPath[i].Heading);
                    result.Speed = Math.Min(result.Speed, this.TravelledPath[i].Speed);
                    result.Temperature = Math.Min(result.Temperature, this.TravelledPath[i].Temperature);
                    result.Humidity = Math.Min(result.Humidity, this.TravelledPath[i].Humidity);
                    result.LLA.Height = Math.Min(result.LLA.Height, this.TravelledPath[i].LLA.Height);
                    result.NrSV = Math.Min(result.NrSV, this.TravelledPath[i].NrSV);
                    result.DiffAge = Math.Min(result.DiffAge, this.TravelledPath[i].DiffAge);
                    if (this.TravelledPath[i].TimeStamp < result.TimeStamp) result.TimeStamp = this.TravelledPath[i].TimeStamp;

                }
            }
           
           
            return result;
        }

        /// <summary>
        /// Mirrors GetMinimums, using Math.Max and keeping the latest timestamp, with the same
        /// sample selection; speeds 5, 3, 8 give 8.
        /// </summary>
        public PartCoverageSample GetMaximums()
        {
            PartCoverageSample result;
            result = this.TravelledPath[0];
            for (int i = 1; i < this.TravelledPath.Count; i++)
            {
                if (Controller.FilterOnAutoSteer && this.TravelledPath[i].SteerMode == 1)
                {
                    result.Heading = Math.Max(result.Heading, this.TravelledPath[i].Heading);
                    
                    result.Speed = Math.Max(result.Speed, this.TravelledPath[i].Speed);
                    result.Temperature = Math.Max(result.Temperature, this.TravelledPath[i].Temperature);
                    result.Humidity = Math.Max(result.Humidity, this.TravelledPath[i].Humidity);
                    result.LLA.Height = Math.Max(result.LLA.Height, this.TravelledPath[i].LLA.Height);
                    result.NrSV = Math.Max(result.NrSV, this.TravelledPath[i].NrSV);
                    result.DiffAge = Math.Max(result.DiffAge, this.TravelledPath[i].DiffAge);
                    if (this.TravelledPath[i].TimeStamp > result.TimeStamp) result.TimeStamp = this.TravelledPath[i].TimeStamp;
                }
                else if (!Controller.FilterOnAutoSteer)
                {
                    result.Heading = Math.Max(result.Heading, this.TravelledPath[i].Heading);
                    result.Speed = Math.Max(result.Speed, this.TravelledPath[i].Speed);
                    result.Temperature = Math.Max(result.Temperature, this.TravelledPath[i].Temperature);
                    result.Humidity = Math.Max(result.Humidity, this.TravelledPath[i].Humidity);
                    result.LLA.Height = Math.Max(result.LLA.Height, this.TravelledPath[i].LLA.Height);
                    result.NrSV = Math.Max(result.NrSV, this.TravelledPath[i].NrSV);
                    result.DiffAge = Math.Max(result.DiffAge, this.TravelledPath[i].DiffAge);
                    if (this.TravelledPath[i].TimeStamp > result.TimeStamp) result.TimeStamp = this.TravelledPath[i].TimeStamp;
                }
            }
            return result;
        }

        /// <summary>
        /// Expects min and max as returned by GetMinimums and GetMaximums. For heading, speed,
        /// height, DiffAge and temperature it returns 512 divided by the span max minus min; both
        /// branches of each if compute that same span, since adding min times -1 equals subtracting
        /// min. Example: speed min 2 and max 10 give 512 / 8 = 64. Humidity and the fields not set
        /// here keep the first sample's values.
        /// </summary>
        public PartCoverageSample GetScaleFactors(PartCoverageSample min, PartCoverageSample max)
        {
            PartCoverageSample result;
            result = this.TravelledPath[0];
            if (min.Heading > 0)
            {
                result.Heading= 512/(max.Heading - min.Heading);

            }

            else
            {
                result.Heading = 512 / (max.Heading + min.Heading *-1);
            }
            if (min.Speed > 0)
            {
                result.Speed = 512 / (max.Speed - min.Speed);

            }

            else
            {
                result.Speed = 512 / (max.Speed + min.Speed * -1);
            }

            if (min.LLA.Height > 0)
            {
                result.LLA.Height = 512 / (max.LLA.Height - min.LLA.Height);

            }

            else
            {
                result.LLA.Height = 512 / (max.LLA.Height + min.LLA.Height * -1);
            }
            // NrSV gets the fixed value 10 in both branches, whatever min and max hold.
            if (min.NrSV > 0)
            {
                result.NrSV = 10;

            }
            else
            {
                result.NrSV = 10;
            }
           

            if (min.DiffAge > 0)
            {
                result.DiffAge = 512 / (max.DiffAge - min.DiffAge);

            }

            else
            {
                result.DiffAge = 512 / (max.DiffAge + min.DiffAge * -1);
            }
            if (min.Temperature > 0)
            {
                result.Temperature = 512 / (max.Temperature - min.Temperature);

            }

            else
            {
                result.Temperature = 512 / (max.Temperature + min.Temperature * -1);
            }
   
            return result;
        }

        /// <summary>
        /// Returns the arithmetic mean of each listed field over the selected samples. The first
        /// sample seeds the running sums and counts as one sample, which is why sum starts at 1.
        /// Example with the filter off: speeds 4, 6, 8 add up to 18 over 3 samples, giving 6.
        /// TimeStamp and unlisted fields keep the first sample's values.
        /// </summary>
        public PartCoverageSample GetAverages() 
        {
            PartCoverageSample result;
            result = this.TravelledPath[0];
            int sum = 1;
            for (int i = 1; i < this.TravelledPath.Count; i++)
            {
                if (Controller.FilterOnAutoSteer && this.TravelledPath[i].SteerMode == 1)
                {
                    result.Heading += this.TravelledPath[i].Heading;
                    
                    result.Speed += this.TravelledPath[i].Speed;
                    result.Temperature += this.TravelledPath[i].Temperature;
                    result.Humidity += this.TravelledPath[i].Humidity;
                    result.LLA.Height += this.TravelledPath[i].LLA.Height;
                    result.NrSV += this.TravelledPath[i].NrSV;
                    result.DiffAge += this.TravelledPath[i].DiffAge;
                    
                    sum++;
                }
                else if (!Controller.FilterOnAutoSteer)
                {
                    result.Heading += this.TravelledPath[i].Heading;
                    result.Speed += this.TravelledPath[i].Speed;
                    result.Temperature += this.TravelledPath[i].Temperature;
                    result.Humidity += this.TravelledPath[i].Humidity;
                    result.LLA.Height += this.TravelledPath[i].LLA.Height;
                    result.NrSV += this.TravelledPath[i].NrSV;
                    result.DiffAge += this.TravelledPath[i].DiffAge;
                    sum++;
                }            }
            // The divisor is never zero because the first sample is always counted.
            result.Heading /= sum;
            result.Speed /= sum;
            result.Temperature /= sum;
            result.Humidity /= sum;
            result.LLA.Height /= sum;
            result.NrSV /= sum;
            result.DiffAge /= sum;
            
            return result;
        }

        /// <summary>
        /// Returns the sample standard deviation of speed, DiffAge, height, humidity and
        /// temperature around the means from GetAverages. Heading and NrSV are not computed and
        /// stay at the defaults of the new PartCoverageSample.
        /// </summary>
        public PartCoverageSample GetStDev()
        {
            PartCoverageSample avg, stDev;
            avg = this.GetAverages();
            double sumspeed = 0;
            double sumdiff = 0;
            double sumLLAheight = 0;
            double sumhum = 0;
            double sumtemp = 0;
            int n = 0;
            for (int i = 0; i < this.TravelledPath.Count; i++)
            {
                // the samples that the averages take
                if (i > 0 && Controller.FilterOnAutoSteer && this.TravelledPath[i].SteerMode != 1) continue;
                n++;
                sumhum += Math.Pow(this.TravelledPath[i].Humidity-avg.Humidity,2);
                sumLLAheight += Math.Pow(this.TravelledPath[i].LLA.Height - avg.LLA.Height, 2);
                sumspeed += Math.Pow(this.TravelledPath[i].Speed - avg.Speed, 2);
                sumtemp += Math.Pow(this.TravelledPath[i].Temperature - avg.Temperature, 2);
                sumdiff += Math.Pow(this.TravelledPath[i].DiffAge - avg.DiffAge,2);
                

            }
            // Divides by n - 1, clamped to at least 1, so a single selected sample yields 0
            // instead of a division by zero. Example: speeds 4, 6, 8 with mean 6 give squared
            // deviations 4, 0, 4; 8 / 2 = 4, and the square root is 2.
            int N = Math.Max(1, n - 1); 
            stDev = new PartCoverageSample();
            stDev.Speed = (float)Math.Sqrt(sumspeed/N);
            stDev.DiffAge = (float)Math.Sqrt(sumdiff / N);
            stDev.LLA.Height = (float)Math.Sqrt(sumLLAheight / N);
            stDev.Humidity = (float)Math.Sqrt(sumhum / N);
            stDev.Temperature = (float)Math.Sqrt(sumtemp / N);
            return stDev;

        }
	}


}
