/*
 * Computes the arithmetic mean and population standard deviation of a sequence of doubles, with
 * StandardDeviation reusing Mean and then enumerating the sequence again.
 */
using System;
using System.Collections.Generic;

namespace TagCloud
{
    public static class Statistics
    {
        public static double Mean(IEnumerable<double> values)
        {
            double sum = 0.0;
            int count = 0;
            foreach (var v in values) { sum += v; count++; }
            // An empty sequence yields 0.0 instead of dividing by zero.
            return count == 0 ? 0.0 : sum / count;
        }

        public static double StandardDeviation(IEnumerable<double> values, out double mean)
        {
            mean = Mean(values);
            double sum = 0.0;
            int count = 0;
            // This is a second pass over values, so the sequence must yield the same items each
            // time it is enumerated.
            foreach (var v in values)
            {
                var diff = v - mean;
                sum += diff * diff;
                count++;
            }
            // Dividing by count gives the population form: {1, 3} has mean 2, squared deviations
            // summing to 2, and result sqrt(2/2) = 1.
            return count == 0 ? 0.0 : Math.Sqrt(sum / count);
        }
    }
}
