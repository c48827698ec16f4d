/*
 * Exposes a K-nearest-neighbour estimate to Excel. Knn takes a target range, K, and up to 29
 * pairs, each made of a predictor range and a reference value; the value can be a number or a
 * single cell. packIntoTuple turns each non-null pair into an InputValueTuple, convertToList reads
 * one-row or one-column ranges into lists of doubles, and convertToInt checks K. The conversions
 * and the call into IKnn run with the thread culture switched to en-US. The previous culture is
 * kept in a field and restored in a finally block, so SetEnUsCultureInfo must run before
 * ResetCultureInfo.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Knn
{
    /*
     * Diese Klasse dient als Schnittstelle/Adapter zwischen dem KNN-Modul und Excel.
     * Alle vom Typ double, Int32, object und Microsoft.Office.Interop.Excel.Range wandern in die Methode,
     * welche das jeweils andere Format benötigt.
     */
    public class ExcelAdapter
    {
        private static readonly CultureInfo CULTUREINFO_EN_US = new CultureInfo("en-US");
        /// <summary>
        /// Orientation of a range's value array. UNKNOWN covers 1x1 arrays and blocks with several
        /// rows and columns, which convertToList rejects.
        /// </summary>
        private enum RangeDirection { VERTICAL, HORIZONTAL, UNKNOWN }

        /// <summary>
        /// Instance state set on every call, so it only ever holds the culture saved by the latest
        /// call.
        /// </summary>
        private CultureInfo oldCI; //wird im finally-Block benötigt, um die ursprüngliche CultureInfo wiederherzustellen
        /// <summary>
        /// Created once in the constructor and reused by every call, so its getters reflect only
        /// the latest estimate.
        /// </summary>
        private IKnn knnImpl;

        public ExcelAdapter() { knnImpl = new KnnImpl(); }

        /* 
         * Das Ziel dieser überladenen Methode: Zwei Sorten von Argumente sollen zugelassen werden:
         *  1. Sogennante "Werte-Argumente", die einfachen Double-Zahlen,
         *  2. Sogennante "Bereichs-Argumente", der Unterklasse Excel.Range.
         * 
         * Der Aufbau der Methode: Es gibt (n=30) viele Eingabevariablen der Form Array_x_i und x_i.
         * Bei einem Bereichs-Argument x_i der Form "Microsoft.Office.Interop.Excel.Range" stehen die
         * Input-Werte, ein Array x_p, für den Bereich x_i.
         * Bei einem Werte-Argument übernimmt Array_x_i die Rolle des Arrays x_p und enthält für alle seine
         * j Einträge den Wert aus x_i. 
         */
        public double Knn(object K, Excel.Range TargetRange,
            Excel.Range Array_x1, object x1, Excel.Range Array_x2 = null, object x2 = null,
            Excel.Range Array_x3 = null, object x3 = null, Excel.Range Array_x4 = null, object x4 = null,
            Excel.Range Array_x5 = null, object x5 = null, Excel.Range Array_x6 = null, object x6 = null,
            Excel.Range Array_x7 = null, object x7 = null, Excel.Range Array_x8 = null, object x8 = null,
            Excel.Range Array_x9 = null, object x9 = null, Excel.Range Array_x10 = null, object x10 = null,
            Excel.Range Array_x11 = null, object x11 = null, Excel.Range Array_x12 = null, object x12 = null,
            Excel.Range Array_x13 = null, object x13 = null, Excel.Range Array_x14 = null, object x14 = null,
            Excel.Range Array_x15 = null, object x15 = null, Excel.Range Array_x16 = null, object x16 = null,
            Excel.Range Array_x17 = null, object x17 = null, Excel.Range Array_x18 = null, object x18 = null,
            Excel.Range Array_x19 = null, object x19 = null, Excel.Range Array_x20 = null, object x20 = null,
            Excel.Range Array_x21 = null, object x21 = null, Excel.Range Array_x22 = null, object x22 = null,
            Excel.Range Array_x23 = null, object x23 = null, Excel.Range Array_x24 = null, object x24 = null,
            Excel.Range Array_x25 = null, object x25 = null, Excel.Range Array_x26 = null, object x26 = null,
            Excel.Range Array_x27 = null, object x27 = null, Excel.Range Array_x28 = null, object x28 = null,
            Excel.Range Array_x29 = null, object x29 = null)
        {
            // Stays NaN only until the estimator returns. Any exception in the try block
            // propagates after the culture is restored, so this NaN is not returned in that case.
            double estimate_y = double.NaN;

            //Problem Dezimaltrennzeichen/Punkt vs. Komma: Lösung war das Ändern der CultureInfo und 
            //das anschließende Wiederherstellen der alten
            try
            {
                // Switches before any cell value is converted, so every conversion below runs
                // under en-US formatting.
                SetEnUsCultureInfo();

                // Order follows x1 to x29 with skipped pairs left out. Position j here is
                // predictor j in KnnImpl's correlation, deviation and distance lists.
                IList<InputValueTuple> inputParams = new List<InputValueTuple>();

                // Array_x1 is the only required range but may still be null; the pair is then
                // skipped. If every pair is skipped, the estimator throws KnnException for an
                // empty tuple list.
                packIntoTuple(Array_x1, x1, inputParams);
                packIntoTuple(Array_x2, x2, inputParams);
                packIntoTuple(Array_x3, x3, inputParams);
                packIntoTuple(Array_x4, x4, inputParams);
                packIntoTuple(Array_x5, x5, inputParams);
                packIntoTuple(Array_x6, x6, inputParams);
                packIntoTuple(Array_x7, x7, inputParams);
                packIntoTuple(Array_x8, x8, inputParams);
                packIntoTuple(Array_x9, x9, inputParams);
                packIntoTuple(Array_x10, x10, inputParams);
                packIntoTuple(Array_x11, x11, inputParams);
                packIntoTuple(Array_x12, x12, inputParams);
                packIntoTuple(Array_x13, x13, inputParams);
                packIntoTuple(Array_x14, x14, inputParams);
                packIntoTuple(Array_x15, x15, inputParams);
                packIntoTuple(Array_x16, x16, inputParams);
                packIntoTuple(Array_x17, x17, inputParams);
                packIntoTuple(Array_x18, x18, inputParams);
                packIntoTuple(Array_x19, x19, inputParams);
                packIntoTuple(Array_x20, x20, inputParams);
                packIntoTuple(Array_x21, x21, inputParams);
                packIntoTuple(Array_x22, x22, inputParams);
                packIntoTuple(Array_x23, x23, inputParams);
                packIntoTuple(Array_x24, x24, inputParams);
                packIntoTuple(Array_x25, x25, inputParams);
                packIntoTuple(Array_x26, x26, inputParams);
                packIntoTuple(Array_x27, x27, inputParams);
                packIntoTuple(Array_x28, x28, inputParams);
                packIntoTuple(Array_x29, x29, inputParams);

                // The target series must have as many entries as every predictor range, because
                // StatFunctions.Correl throws ArgumentException otherwise.
                IList<double> targetRange = convertToList(TargetRange);
                int K_Int32 = convertToInt(K);

                estimate_y = knnImpl.Knn(K_Int32, targetRange, inputParams);
            }
            finally
            {
                // Restores the culture saved in oldCI whether the estimate succeeded or threw.
                ResetCultureInfo();
            }

            return estimate_y;
        }

        /// <summary>
        /// A null range skips the pair whatever xi holds. A set range with a null xi throws. The
        /// reference value is read from a cell via Value2 or taken from a double; any other type,
        /// such as an int or a string, throws ArgumentException.
        /// </summary>
        private void packIntoTuple(Excel.Range Range_xi, object xi, IList<InputValueTuple> inputParams)
        {
            InputValueTuple tuple_xp = new InputValueTuple();

            if (Range_xi != null)
            {
                if (xi != null)
                {
                    if (xi is Excel.Range) //"xi" ist vom Typ "Microsoft.Office.Interop.Excel.Range"
                    {
                        tuple_xp.inputValues_xp = convertToList(Range_xi);

                        Excel.Range referenceRange = (Excel.Range)xi;
                        // The cast unboxes Value2, so the referenced cell must hold a number; text
                        // or an empty cell make the cast throw.
                        tuple_xp.referenceValue_xp = (double)referenceRange.Value2;

                        inputParams.Add(tuple_xp);
                    }
                    else if (xi is double)
                    {
                        tuple_xp.inputValues_xp = convertToList(Range_xi);
                        tuple_xp.referenceValue_xp = (double)xi;
                        inputParams.Add(tuple_xp);
                    }
                    else throw new ArgumentException("Invalid argument xi!");
                }
                else throw new ArgumentException("If Range_xi is set, input value xi must be set also!");
            }
        }

        /// <summary>
        /// A cell value goes straight to Convert.ToInt32 without the fraction check, so 2.5 in a
        /// cell rounds to the nearest even integer, 2. For a double, 3.0 gives 3 and 3.00000000005
        /// passes the 1E-8 check and becomes 3, while 3.5 throws.
        /// </summary>
        private int convertToInt(object K)
        {
            int K_Int32 = 0;
            if (K is Excel.Range)
            {
                Excel.Range range = (Excel.Range)K;
                object referenceValue = range.Value2;
                K_Int32 = Convert.ToInt32(referenceValue);
            }
            else if (K is double)
            {
                double K_double = (double) K;
                // The fraction's magnitude is checked, so -2.5 is rejected as well as 2.5.
                if(Math.Abs(K_double % 1) >= 1E-8)
                    throw new ArgumentException("Invalid parameter for K!");

                K_Int32 = Convert.ToInt32(K_double);
            }
            else throw new ArgumentException("Invalid parameter for K!");
            return K_Int32;
        }

        /// <summary>
        /// Reads a one-column or one-row range into a list in cell order. The Value array is
        /// 1-based, so the loops start at 1 and run to the upper bound. Each cell is unboxed to
        /// double and must hold a number. Example: A1:A3 gives rng[1..3,1] and a list of three
        /// values.
        /// </summary>
        private IList<double> convertToList(Excel.Range range)
        {
            IList<double> eigenschaften = new List<double>();

            object[,] rng = range.Value;

            RangeDirection rngDirection = checkRangeDirection(rng);
            switch (rngDirection)
            {
                case RangeDirection.VERTICAL:
                    for (int y = 1; y <= rng.GetUpperBound(0); y++)
                    {
                        double current = (double)rng[y, 1];
                        eigenschaften.Add(current);
                    }
                    break;

                case RangeDirection.HORIZONTAL:
                    for (int x = 1; x <= rng.GetUpperBound(1); x++)
                    {
                        double current = (double)rng[1, x];
                        eigenschaften.Add(current);
                    }
                    break;

                default: throw new ArgumentException("ExcelAdapter.convertToList: Invalid range! Range must be one-dimensional (either horizontal or vertical).");
            }

            return eigenschaften;
        }

        /// <summary>
        /// Uses the upper bounds of the 1-based array. More than one row with exactly one column is
        /// vertical, and one row with more than one column is horizontal. A 1x1 array or a 3x2
        /// block is UNKNOWN.
        /// </summary>
        private RangeDirection checkRangeDirection(object[,] rng)
        {
            //vertikal: arr[y,1]
            if (rng.GetUpperBound(0) > 1 && rng.GetUpperBound(1) == 1)
                return RangeDirection.VERTICAL;

            //horizontal: arr[1,x]
            if (rng.GetUpperBound(0) == 1 && rng.GetUpperBound(1) > 1)
                return RangeDirection.HORIZONTAL;

            return RangeDirection.UNKNOWN;
        }

        /// <summary>
        /// Saves the current culture before replacing it. ResetCultureInfo restores from the same
        /// field, so the two must be called as a pair.
        /// </summary>
        private void SetEnUsCultureInfo()
        {
            oldCI = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CULTUREINFO_EN_US;
        }

        private void ResetCultureInfo()
        {
            Thread.CurrentThread.CurrentCulture = oldCI;
        }
    }
}
