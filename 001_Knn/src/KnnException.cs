/*
 * Thrown by the estimator for empty input and near-zero correlations.
 */
using System;

namespace Knn
{
    public class KnnException : Exception
    {
        public KnnException(string message) : base(message) { }
    }
}
