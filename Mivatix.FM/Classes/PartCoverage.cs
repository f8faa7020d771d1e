using System;
using Mivatix.Crs;
using System.Collections.Generic;
using Mivatix.FM;

namespace Mivatix.FM.Classes
{
	public struct PartCoverageInfo
	{
		/// <summary>
		/// Het werkelijk afgelegde pad zonder dubbele doorgangen
		/// </summary>
		public List<PartCoverageSample> TravelledPath;

        public PartCoverageSample GetMinimums()
        {
            PartCoverageSample localholder;
            localholder = this.TravelledPath[0];
            for (int i = 1; i < this.TravelledPath.Count; i++)
            {
                                
                if (Controller.FilterOnAutoSteer && this.TravelledPath[i].SteerMode==1)
                {
                    localholder.Heading = Math.Min(localholder.Heading, this.TravelledPath[i].Heading);
                    
                    localholder.Speed = Math.Min(localholder.Speed, this.TravelledPath[i].Speed);
                    localholder.Temperature = Math.Min(localholder.Temperature, this.TravelledPath[i].Temperature);
                    localholder.Humidity = Math.Min(localholder.Humidity, this.TravelledPath[i].Humidity);
                    localholder.LLA.Height = Math.Min(localholder.LLA.Height, this.TravelledPath[i].LLA.Height);
                    localholder.NrSV = Math.Min(localholder.NrSV, this.TravelledPath[i].NrSV);
                    localholder.DiffAge = Math.Min(localholder.DiffAge, this.TravelledPath[i].DiffAge);
                    if (this.TravelledPath[i].TimeStamp < localholder.TimeStamp) localholder.TimeStamp = this.TravelledPath[i].TimeStamp;
                }
                else if (!Controller.FilterOnAutoSteer)
                {
                    localholder.Heading = Math.Min(localholder.Heading, this.TravelledPath[i].Heading);
                    localholder.Speed = Math.Min(localholder.Speed, this.TravelledPath[i].Speed);
                    localholder.Temperature = Math.Min(localholder.Temperature, this.TravelledPath[i].Temperature);
                    localholder.Humidity = Math.Min(localholder.Humidity, this.TravelledPath[i].Humidity);
                    localholder.LLA.Height = Math.Min(localholder.LLA.Height, this.TravelledPath[i].LLA.Height);
                    localholder.NrSV = Math.Min(localholder.NrSV, this.TravelledPath[i].NrSV);
                    localholder.DiffAge = Math.Min(localholder.DiffAge, this.TravelledPath[i].DiffAge);
                    if (this.TravelledPath[i].TimeStamp < localholder.TimeStamp) localholder.TimeStamp = this.TravelledPath[i].TimeStamp;

                }
            }
           
           
            return localholder;
        }

        public PartCoverageSample GetMaximums()
        {
            PartCoverageSample localholder;
            localholder = this.TravelledPath[0];
            for (int i = 1; i < this.TravelledPath.Count; i++)
            {
                if (Controller.FilterOnAutoSteer && this.TravelledPath[i].SteerMode == 1)
                {
                    localholder.Heading = Math.Max(localholder.Heading, this.TravelledPath[i].Heading);
                    
                    localholder.Speed = Math.Max(localholder.Speed, this.TravelledPath[i].Speed);
                    localholder.Temperature = Math.Max(localholder.Temperature, this.TravelledPath[i].Temperature);
                    localholder.Humidity = Math.Max(localholder.Humidity, this.TravelledPath[i].Humidity);
                    localholder.LLA.Height = Math.Max(localholder.LLA.Height, this.TravelledPath[i].LLA.Height);
                    localholder.NrSV = Math.Max(localholder.NrSV, this.TravelledPath[i].NrSV);
                    localholder.DiffAge = Math.Max(localholder.DiffAge, this.TravelledPath[i].DiffAge);
                    if (this.TravelledPath[i].TimeStamp > localholder.TimeStamp) localholder.TimeStamp = this.TravelledPath[i].TimeStamp;
                }
                else if (!Controller.FilterOnAutoSteer)
                {
                    localholder.Heading = Math.Max(localholder.Heading, this.TravelledPath[i].Heading);
                    localholder.Speed = Math.Max(localholder.Speed, this.TravelledPath[i].Speed);
                    localholder.Temperature = Math.Max(localholder.Temperature, this.TravelledPath[i].Temperature);
                    localholder.Humidity = Math.Max(localholder.Humidity, this.TravelledPath[i].Humidity);
                    localholder.LLA.Height = Math.Max(localholder.LLA.Height, this.TravelledPath[i].LLA.Height);
                    localholder.NrSV = Math.Max(localholder.NrSV, this.TravelledPath[i].NrSV);
                    localholder.DiffAge = Math.Max(localholder.DiffAge, this.TravelledPath[i].DiffAge);
                    if (this.TravelledPath[i].TimeStamp > localholder.TimeStamp) localholder.TimeStamp = this.TravelledPath[i].TimeStamp;
                }
            }
            return localholder;
        }

        public PartCoverageSample GetScaleFactors(PartCoverageSample min, PartCoverageSample max)
        {
            PartCoverageSample localholder;
            localholder = this.TravelledPath[0];
            if (min.Heading > 0)
            {
                localholder.Heading= 512/(max.Heading - min.Heading);

            }

            else
            {
                localholder.Heading = 512 / (max.Heading + min.Heading *-1);
            }
            if (min.Speed > 0)
            {
                localholder.Speed = 512 / (max.Speed - min.Speed);

            }

            else
            {
                localholder.Speed = 512 / (max.Speed + min.Speed * -1);
            }

            if (min.LLA.Height > 0)
            {
                localholder.LLA.Height = 512 / (max.LLA.Height - min.LLA.Height);

            }

            else
            {
                localholder.LLA.Height = 512 / (max.LLA.Height + min.LLA.Height * -1);
            }
            if (min.NrSV > 0)
            {
                localholder.NrSV = 10;

            }
            else
            {
                localholder.NrSV = 10;
            }
           

            if (min.DiffAge > 0)
            {
                localholder.DiffAge = 512 / (max.DiffAge - min.DiffAge);

            }

            else
            {
                localholder.DiffAge = 512 / (max.DiffAge + min.DiffAge * -1);
            }
            if (min.Temperature > 0)
            {
                localholder.Temperature = 512 / (max.Temperature - min.Temperature);

            }

            else
            {
                localholder.Temperature = 512 / (max.Temperature + min.Temperature * -1);
            }
   
            return localholder;
        }

        public PartCoverageSample GetAverages() 
        {
            PartCoverageSample localholder;
            localholder = this.TravelledPath[0];
            int sum = 1;
            for (int i = 1; i < this.TravelledPath.Count; i++)
            {
                if (Controller.FilterOnAutoSteer && this.TravelledPath[i].SteerMode == 1)
                {
                    localholder.Heading += this.TravelledPath[i].Heading;
                    
                    localholder.Speed += this.TravelledPath[i].Speed;
                    localholder.Temperature += this.TravelledPath[i].Temperature;
                    localholder.Humidity += this.TravelledPath[i].Humidity;
                    localholder.LLA.Height += this.TravelledPath[i].LLA.Height;
                    localholder.NrSV += this.TravelledPath[i].NrSV;
                    localholder.DiffAge += this.TravelledPath[i].DiffAge;
                    
                    sum++;
                }
                else if (!Controller.FilterOnAutoSteer)
                {
                    localholder.Heading += this.TravelledPath[i].Heading;
                    localholder.Speed += this.TravelledPath[i].Speed;
                    localholder.Temperature += this.TravelledPath[i].Temperature;
                    localholder.Humidity += this.TravelledPath[i].Humidity;
                    localholder.LLA.Height += this.TravelledPath[i].LLA.Height;
                    localholder.NrSV += this.TravelledPath[i].NrSV;
                    localholder.DiffAge += this.TravelledPath[i].DiffAge;
                    sum++;
                }            }
            localholder.Heading /= sum;
            localholder.Speed /= sum;
            localholder.Temperature /= sum;
            localholder.Humidity /= sum;
            localholder.LLA.Height /= sum;
            localholder.NrSV /= sum;
            localholder.DiffAge /= sum;
            
            return localholder;
        }

        public PartCoverageSample GetStDev()
        {
            PartCoverageSample avg, lHolder;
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
            int N = Math.Max(1, n - 1); 
            lHolder = new PartCoverageSample();
            lHolder.Speed = (float)Math.Sqrt(sumspeed/N);
            lHolder.DiffAge = (float)Math.Sqrt(sumdiff / N);
            lHolder.LLA.Height = (float)Math.Sqrt(sumLLAheight / N);
            lHolder.Humidity = (float)Math.Sqrt(sumhum / N);
            lHolder.Temperature = (float)Math.Sqrt(sumtemp / N);
            return lHolder;

        }
	}


}
