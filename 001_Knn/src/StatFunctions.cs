/*
 * Statistics helpers for the estimator: arithmetic mean, Pearson correlation and sample standard
 * deviation, each with an overload taking a precomputed mean, plus tolerance checks against zero.
 * Correl throws KnnException for correlations too close to zero, which stops the whole estimate.
 */
using System;
using System.Collections.Generic;

namespace Knn
{
    /*
    * This class contains statistical functions that originally are part of excel.
    */
    internal class StatFunctions
    {
        static readonly string EXC_MSG_CORR_COEFF_IS_ZERO = "Ein Korrelationskoeffizient ist entweder 0 oder nahe bei 0.";
        /// <summary>
        /// Default tolerance of the one-argument isAlmostZero; Correl passes its own 0.01 instead.
        /// </summary>
        const double PRECISION_THRESHOLD = 1E-8;

        private StatFunctions() { }

        public static double Mean(IList<double> numbers)
        {
            double sum = 0;
            foreach (double number in numbers)
            {
                sum += number;
            }

            // An empty list gives 0/0, which is NaN in double arithmetic.
            return sum / numbers.Count;
        }

        public static double Correl(IList<double> xs, IList<double> ys)
        {
            // The lengths must match because values are paired by index.
            if(xs.Count != ys.Count || xs.Count == 0)
                throw new ArgumentException("StatFunctions.Correl: Invalid argument. Given List is not allowed to be empty!");

            double mean_x = Mean(xs);
            double mean_y = Mean(ys);

            return Correl(xs, mean_x, ys, mean_y);
        }

        public static double Correl(IList<double> xs, double mean_x, IList<double> ys, double mean_y)
        {
            double divident = 0;
            for (int i = 0; i < xs.Count; i++)
            {
                divident += ((xs[i] - mean_x) * (ys[i] - mean_y));
            }

            double yDivisor = 0;
            double xDivisor = 0;
            for (int i = 0; i < xs.Count; i++)
            {
                double x = Math.Pow(xs[i] - mean_x, 2);
                double y = Math.Pow(ys[i] - mean_y, 2);
                xDivisor += x;
                yDivisor += y;
            }

            double quotient = Math.Sqrt(xDivisor * yDivisor);
            // The ratio is computed only when quotient is nonzero, because || stops at the first
            // true test. A constant series has zero squared deviations and is rejected here. So is
            // any |r| up to 0.01, such as 0.005 or -0.01.
            if (divident == 0 || quotient == 0 || isAlmostZero(divident / quotient, 0.01))
            {
                throw new KnnException(EXC_MSG_CORR_COEFF_IS_ZERO);
            }

            double correl = divident / quotient;
            return correl;
        }

        public static double StDev(IList<double> xs)
        {
            double mean_x = Mean(xs);

            return StDev(xs, mean_x);
        }

        public static double StDev(IList<double> xs, double mean_x)
        {
            double sum = 0;
            foreach (double x in xs)
            {
                sum += (Math.Pow(x - mean_x, 2));
            }

            // Sample deviation, dividing by n-1. Example: [1,3] has mean 2 and squared sum 2,
            // giving sqrt(2/1)≈1.414.
            double leftFraction = 1.0 / (xs.Count - 1);
            double stDev = Math.Sqrt(leftFraction * sum);

            return stDev;
        }

        public static bool isAlmostZero(double d)
        {
            return isAlmostZero(d, PRECISION_THRESHOLD);
        }

        public static bool isAlmostZero(double d, double precisionThreshold)
        {
            return Math.Abs(d) <= precisionThreshold;
        }
    }
}
