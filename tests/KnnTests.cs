/*
 * Checks the k-nearest-neighbour estimate along two paths. One is IKnn on plain arrays, where the
 * correlations, deviations and sorted distances it exposes are checked as well; the other is
 * ExcelAdapter on worksheet ranges, cells and numbers. Both must give the ESTIMATE traced below.
 * The adapter tests also cover the argument kinds it rejects, and check that a rejection leaves
 * the caller's culture in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Knn;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    /// <summary>
    /// Target 1, 2, 3; x1 = 1, 2, 3 (correlation 1, deviation 1, reference 2.2); x2 = 6, 4, 2
    /// (correlation -1, deviation 2, reference 4). Distances: sqrt(1.44 + 1) = 1.5620, 0.2,
    /// sqrt(0.64 + 1) = 1.2806. With K = 2 rows 1 and 2 are taken with weights 1/1.2 and 1/2.2806,
    /// so the estimate is (2/1.2 + 3/2.2806) / (1/1.2 + 1/2.2806) = 2.344766.
    /// </summary>
    public class KnnTests
    {
        private const double ESTIMATE = 2.344766;

        /// <summary>
        /// The reference comes first, then the column's values: Tuple(2.2, 1, 2, 3) is x1 with
        /// reference 2.2.
        /// </summary>
        private static InputValueTuple Tuple(double reference, params double[] values)
        {
            return new InputValueTuple { inputValues_xp = values, referenceValue_xp = reference };
        }

        [Fact]
        public void KnnImplEstimatesWithCorrelationsDeviationsAndSortedDistances()
        {
            IKnn knn = new KnnImpl();
            double estimate = knn.Knn(2, new double[] { 1, 2, 3 }, new[] { Tuple(2.2, 1, 2, 3), Tuple(4, 6, 4, 2) });

            Assert.Equal(ESTIMATE, estimate, 6);
            // Rounding to nine places absorbs floating-point noise around the exact values.
            Assert.Equal(new[] { 1.0, -1.0 }, knn.getCorrelationCoefficients().Select(c => Math.Round(c, 9)));
            Assert.Equal(new[] { 1.0, 2.0 }, knn.getStandardDeviations().Select(s => Math.Round(s, 9)));
            // Distances come ordered by size, each paired with its zero-based row: row 1 is
            // nearest at 0.2, row 0 farthest at 1.56205.
            Assert.Equal(new[] { 1, 2, 0 }, knn.getEuclideanDistances().Values);
            Assert.Equal(new[] { 0.2, 1.280625, 1.56205 }, knn.getEuclideanDistances().Keys.Select(d => Math.Round(d, 6)));
        }

        [Fact]
        public void KnnImplRejectsNoTupleAndNearZeroCorrelation()
        {
            IKnn knn = new KnnImpl();
            // Rejected are an empty tuple list and x values 1, 2, 1. Those values deviate from
            // their mean by -1/3, 2/3, -1/3 and the target by -1, 0, 1; the products sum to 0, so
            // the correlation is zero.
            Assert.Throws<KnnException>(() => knn.Knn(1, new double[] { 1, 2, 3 }, new List<InputValueTuple>()));
            Assert.Throws<KnnException>(() => knn.Knn(1, new double[] { 1, 2, 3 }, new[] { Tuple(1, 1, 2, 1) }));
        }

        /// <summary>
        /// The same data on a sheet: target in B9:B11, x1 in C9:C11 with reference C7, x2 in
        /// D9:D11, K in A1; and as rows: target B1:D1, x1 B2:D2, x2 B3:D3.
        /// </summary>
        private static Excel.Worksheet Sheet()
        {
            Excel.Worksheet sheet = new Excel.Worksheet();
            sheet.get_Range("B9:D11", Type.Missing).Value2 = new object[,] { { 1, 1, 6 }, { 2, 2, 4 }, { 3, 3, 2 } };
            sheet.get_Range("B1:D3", Type.Missing).Value2 = new object[,] { { 1, 2, 3 }, { 1, 2, 3 }, { 6, 4, 2 } };
            sheet.get_Range("C7", Type.Missing).Value2 = 2.2;
            sheet.get_Range("A1", Type.Missing).Value2 = 2;
            return sheet;
        }

        private static Excel.Range R(Excel.Worksheet sheet, string address)
        {
            return sheet.get_Range(address, Type.Missing);
        }

        [Fact]
        public void ExcelAdapterTakesRangesCellAndNumberReferencesAndK()
        {
            Excel.Worksheet sheet = Sheet();
            ExcelAdapter adapter = new ExcelAdapter();

            // K comes from cell A1 and x1's reference from cell C7, while x2's reference is passed
            // as the number 4.
            Assert.Equal(ESTIMATE, adapter.Knn(R(sheet, "A1"), R(sheet, "B9:B11"),
                R(sheet, "C9:C11"), R(sheet, "C7"), R(sheet, "D9:D11"), 4.0), 6);
            // The same data laid out in rows, with K and x1's reference given as numbers, must
            // give the same estimate.
            Assert.Equal(ESTIMATE, adapter.Knn(2.0, R(sheet, "B1:D1"),
                R(sheet, "B2:D2"), 2.2, R(sheet, "B3:D3"), 4.0), 6);
        }

        [Fact]
        public void ExcelAdapterRejectsInvalidArgumentsAndRestoresTheCallersCulture()
        {
            Excel.Worksheet sheet = Sheet();
            ExcelAdapter adapter = new ExcelAdapter();
            CultureInfo original = Thread.CurrentThread.CurrentCulture, german = new CultureInfo("de-DE");
            // Under German settings every rejection must still leave this very culture in place,
            // checked by identity at the end.
            Thread.CurrentThread.CurrentCulture = german;

            // Rejected in turn: a missing reference, a reference given as text, a K of 3.5, a
            // negative K, a K given as text, and a two-column input range against a one-column
            // target.
            Assert.Throws<ArgumentException>(() => adapter.Knn(2.0, R(sheet, "B9:B11"), R(sheet, "C9:C11"), null));
            Assert.Throws<ArgumentException>(() => adapter.Knn(2.0, R(sheet, "B9:B11"), R(sheet, "C9:C11"), "2.2"));
            Assert.Throws<ArgumentException>(() => adapter.Knn(3.5, R(sheet, "B9:B11"), R(sheet, "C9:C11"), 2.2));
            Assert.Throws<ArgumentException>(() => adapter.Knn(-2.5, R(sheet, "B9:B11"), R(sheet, "C9:C11"), 2.2));
            Assert.Throws<ArgumentException>(() => adapter.Knn("2", R(sheet, "B9:B11"), R(sheet, "C9:C11"), 2.2));
            Assert.Throws<ArgumentException>(() => adapter.Knn(2.0, R(sheet, "B9:B11"), R(sheet, "C9:D11"), 2.2));
            Assert.Same(german, Thread.CurrentThread.CurrentCulture);
            Thread.CurrentThread.CurrentCulture = original;
        }
    }
}
