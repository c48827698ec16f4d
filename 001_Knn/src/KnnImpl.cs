/*
 * Predicts a target value as a weighted average of its K nearest observations. Knn first computes
 * each predictor's correlation with the target and its sample standard deviation. It then
 * computes, for every observation, a distance between that observation's predictor values and the
 * reference values, each predictor weighted by correlation over deviation. The distances are kept
 * in ascending order. calcWeights keeps the K smallest and turns them into normalized weights, and
 * estimate_y averages the target values at those observation indexes. The fields hold the latest
 * call's results for the getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Knn
{
    /// <summary>
    /// One predictor: its observed values, indexed like the target series, and the reference value
    /// whose neighbours are sought.
    /// </summary>
    public struct InputValueTuple
    {
        public IList<double> inputValues_xp { get; set; }

        public double referenceValue_xp { get; set; }
    }

    public class KnnImpl : IKnn
    {
        /// <summary>
        /// Per-neighbour result of calcWeights: the observation's position in the target series,
        /// its distance and its normalized weight.
        /// </summary>
        private struct EstimationParams
        {
            public double euclideanDistance;
            public int observationIndex;
            public double observationWeight;
        }

        /// <summary>
        /// The calc methods append to these fields and return them, which is why Knn clears them
        /// before recomputing.
        /// </summary>
        private IList<double> corrCoeffs;
        private IList<double> stdDevs;
        private SortedDictionary<double, int> euclideanDistances;

        public KnnImpl()
        {
            this.corrCoeffs = new List<double>();
            this.stdDevs = new List<double>();
            //wir möchten die distanzen aufsteigend sortiert haben, daher der DoubleAscendingComparer:
            this.euclideanDistances = new SortedDictionary<double, int>(new DoubleAscendingComparer());
        }

        public double Knn(int K, IList<double> targetRange, IList<InputValueTuple> allInputTuples)
        {
            if(allInputTuples.Count < 1)
                throw new KnnException("Knn.Knn: Invalid argument! The given list of input tuples must contain at least 1 tuple!");

            // Without clearing, values from an earlier call would stay at the front of each list
            // and shift every index used for later lookups.
            corrCoeffs.Clear();
            stdDevs.Clear();
            euclideanDistances.Clear();

            // Correlations and deviations must exist before the distances, which use cor/stdDev as
            // each predictor's weight factor.
            this.corrCoeffs = calcCorrCoefficients(targetRange, allInputTuples);

            this.stdDevs = calcStdDeviations(allInputTuples);
            this.euclideanDistances = calcEuclideanDistances(allInputTuples, this.corrCoeffs, this.stdDevs);

            IList<EstimationParams> estimationParams = calcWeights(K, this.euclideanDistances);

            double estimation = estimate_y(K, targetRange, estimationParams);

            return estimation;
        }

        public IList<double> getCorrelationCoefficients()
        {
            return this.corrCoeffs;
        }

        public IList<double> getStandardDeviations()
        {
            return this.stdDevs;
        }

        public SortedDictionary<double, int> getEuclideanDistances()
        {
            return this.euclideanDistances;
        }

        private IList<double> calcCorrCoefficients(IList<double> targetRange, IList<InputValueTuple> inputValueTuples)
        {
            foreach (InputValueTuple current in inputValueTuples)
            {
                double corr_xp_y = StatFunctions.Correl(targetRange, current.inputValues_xp);

                this.corrCoeffs.Add(corr_xp_y);
            }

            return this.corrCoeffs;
        }

        private IList<double> calcStdDeviations(IList<InputValueTuple> inputValueTuples)
        {
            foreach (InputValueTuple current in inputValueTuples)
            {
                double stdDev = StatFunctions.StDev(current.inputValues_xp);

                this.stdDevs.Add(stdDev);
            }

            return this.stdDevs;
        }

        /*
         * Diese Methode berechnet die Euklidische Distanz je Objekt der beiden Wertereihen (x1, y) und (x2, y).
         * "Euklidische Distanz" bedeutet, dass bei Vorliegen von Korrelationen y und x1 bzw. y und x2, dies stärker
         * als die 2 normalen x-Koordinaten von (x1, y) bzw. (x2, y) beim Berechen der Distanz gewichtet wird.      
         */
        private SortedDictionary<double, int> calcEuclideanDistances(IList<InputValueTuple> tuples_x1_to_xn,
            IList<double> correllationCoefficients, IList<double> stdDevs)
        {
            // The observation count comes from the first tuple. Correl has already required every
            // tuple to match the target's length, so all tuples share this count.
            InputValueTuple firstTuple = tuples_x1_to_xn[0];
            int endIdx = firstTuple.inputValues_xp.Count;

            for (int i = 0; i < endIdx; i++)
            {
                double squaredSum = 0;
                int endIdx2 = tuples_x1_to_xn.Count;
                for (int j = 0; j < endIdx2; j++)
                {
                    double cor = correllationCoefficients[j];
                    double stDev = stdDevs[j];
                    // Squaring below removes the sign, so a negative correlation weighs like a
                    // positive one. Example: cor 0.5 and stdDev 2 give factor 0.25; with xp[i]=7
                    // and reference 3 the term is 0.0625*16=1, so one predictor alone gives
                    // distance 1.
                    double weightFactor = cor / stDev;

                    InputValueTuple tuple = tuples_x1_to_xn[j];
                    IList<double> xp = tuple.inputValues_xp;
                    double diff = xp[i] - tuples_x1_to_xn[j].referenceValue_xp;

                    squaredSum += Math.Pow(weightFactor, 2) * Math.Pow(diff, 2);
                }

                double euclideanDistance = Math.Sqrt(squaredSum);

                // Key is the distance and value the observation index. Equal distances both stay,
                // because the comparer never reports equality.
                this.euclideanDistances.Add(euclideanDistance, i);
            }

            return this.euclideanDistances;
        }

        /// <summary>
        /// Takes the first K entries by ascending distance, gives each 1/(1+d), and divides by the
        /// sum so the weights add to 1. Example: K=2 with distances 0 and 1 gives 1 and 0.5, sum
        /// 1.5, weights 2/3 and 1/3. With fewer observations than K, both loops stop at the
        /// dictionary's end.
        /// </summary>
        private IList<EstimationParams> calcWeights(int K, SortedDictionary<double, int> euclideanDistances)
        {
            IList<EstimationParams> rngParams = new List<EstimationParams>(K);
            double[] unscaledWeights = new double[K];
            double unscaledWeightSum = 0;

            //1. Berechne k1, ..., kn
            int indexCollectWeight = 0;
            IEnumerator<KeyValuePair<double, int>> enumerator = euclideanDistances.GetEnumerator();
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                KeyValuePair<double, int> current = enumerator.Current;
                double unscaledWeight = 1 / (1 + current.Key);
                unscaledWeights[indexCollectWeight] = unscaledWeight;
                unscaledWeightSum += unscaledWeight;
                indexCollectWeight++;

                if (indexCollectWeight >= K) break;
            }

            //2. Berechne w1, ..., wn
            int index = 0;
            // Enumerates the same ascending order as the first pass, so unscaledWeights[index]
            // belongs to current.
            foreach (KeyValuePair<double, int> current in euclideanDistances)
            {
                EstimationParams permEstimationParams = new EstimationParams();
                permEstimationParams.observationWeight = unscaledWeights[index] / unscaledWeightSum;
                permEstimationParams.euclideanDistance = current.Key;
                permEstimationParams.observationIndex = current.Value;

                rngParams.Add(permEstimationParams);

                index++;
                if (index >= K) break;
            }

            return rngParams;
        }

        /// <summary>
        /// The weights sum to 1, so the result lies between the smallest and largest chosen target
        /// value. Continuing the example, y values 10 and 4 give 10*2/3+4*1/3=8.
        /// </summary>
        private double estimate_y(int K, IList<double> targetRange, IList<EstimationParams> estimationParams)
        {
            double y_hat = 0;
            double y;
            foreach (EstimationParams param in estimationParams)
            {
                y = targetRange[param.observationIndex];
                y_hat += (param.observationWeight * y);
            }

            return y_hat;
        }
    }

    /// <summary>
    /// Gives the ascending order the distance dictionary enumerates in.
    /// </summary>
    internal class DoubleAscendingComparer : IComparer<double>
    {
        public int Compare(double x, double y)
        {
            return x > y ? 1 : -1; //nie 0, auch wenn x=y, damit double immer eindeutig in der Liste 
                                   //distances eingeordnet werden kann
        }
    }
}
