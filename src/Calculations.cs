using System;
using System.Linq;
using ZedGraph;

namespace ChartManager
{
    // This class does all the required calculations
    class Calculations
    {
        private double mean;
        private double max;
        private double min;
        private double stdDev;
        private double coVar;
        private double relStdDev;

        internal double CoefficientOfVariation
        {
            get { return coVar; }
        }

        internal double Maximum
        {
            get { return max; }
        }

        internal double Minimum
        {
            get { return min; }
        }

        internal double Mean
        {
            get { return mean; }
        }

        internal double RelativeStandardDeviation
        {
            get { return relStdDev; }
        }

        /// <summary>
        /// This is two standard deviations, not the variance.
        /// </summary>
        internal double StandardDeviation2
        {
            get { return 2 * stdDev; }
        }

        internal double StandardDeviation3
        {
            get { return 3 * stdDev; }
        }

        internal bool CalculateStatistics(PointPairList data)
        {
            bool returnValue = false;
            int badCount = 0;

            // Initial values
            mean = 0;
            // Both seeds are replaced by the first counted point. If every point is skipped, these
            // seeds are what Maximum and Minimum return.
            max = Int32.MinValue;
            min = Int32.MaxValue;

            double sumOfSquares = 0;

            // Points whose Y value is Double.MaxValue are not sample points
            // and are left out of the calculations
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].Y != Double.MaxValue)
                {
                    mean += data[i].Y;
                    max = Math.Max(max, data[i].Y);
                    min = Math.Min(min, data[i].Y);
                    sumOfSquares += Math.Pow(data[i].Y, 2);

                    returnValue = true;
                }
                else
                {
                    badCount +=1;
                }
            }

            // If every point is skipped, the count is zero and mean becomes NaN (0/0). returnValue
            // is still false in that case, so callers should check it before reading any
            // statistic.
            mean /= data.Count - badCount;
            // Population standard deviation from the sum of squares. For Y values 2 and 4:
            // sumOfSquares 20, mean 3, (20 - 2 * 9) / 2 = 1, so stdDev is 1. For equal values the
            // variance is only rounding error, which can be slightly negative as well as positive,
            // so its size is used.
            stdDev = Math.Sqrt(Math.Abs((sumOfSquares - (data.Count-badCount) * Math.Pow(mean, 2)) /
                (data.Count - badCount)));
            // With mean 3 and stdDev 1, coVar is 0.333 and relStdDev is 33.3.
            coVar = stdDev / mean;
            relStdDev = coVar * 100;

            return returnValue;
        }
    }
}
