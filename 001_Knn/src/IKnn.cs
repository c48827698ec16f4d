/*
 * Contract for an estimator that returns a prediction from K, a target series and input tuples,
 * with getters for intermediate statistics.
 */
using System.Collections;
using System.Collections.Generic;

namespace Knn
{
    public interface IKnn
    {
        double Knn(int K, IList<double> targetRange, IList<InputValueTuple> allInputTuples);

        IList<double> getCorrelationCoefficients();

        IList<double> getStandardDeviations();

        SortedDictionary<double, int> getEuclideanDistances();
    }
}
