// Stand-in for Excel's object model (the host, which can't be had here): a worksheet that keeps its
// cells in memory, with protection, chart objects and the application state. No COM.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// One cell that differs from the default: value (numbers as double), fill, font and border.
    /// </summary>
    internal class Cell
    {
        public object Value;
        /// <summary>
        /// An unfilled cell reads 0 here; Excel gives xlColorIndexNone (-4142) for no fill.
        /// </summary>
        public int ColorIndex;
        public bool Bold;
        public bool Italic;
        public int LineStyle = (int)XlLineStyle.xlLineStyleNone;

        public bool IsDefault
        {
            get { return Value == null && ColorIndex == 0 && !Bold && !Italic && LineStyle == (int)XlLineStyle.xlLineStyleNone; }
        }
    }

    public class Worksheet
    {
        /// <summary>
        /// Excel's .xlsx sheets have 1048576 rows and 16384 columns; this sheet keeps the smaller
        /// 65536 by 256 grid of .xls files.
        /// </summary>
        public const int RowCount = 65536;
        public const int ColumnCount = 256;

        private static readonly Cell EMPTY = new Cell();
        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
        private readonly ChartObjects chartObjects;

        public Worksheet()
        {
            chartObjects = new ChartObjects(this);
            // Each sheet gets its own Application here, where in Excel all sheets share one.
            Application = new Application();
            Protection = new Protection();
        }

        public Application Application { get; private set; }

        public Protection Protection { get; private set; }

        public bool ProtectContents { get; private set; }

        public bool ProtectDrawingObjects { get; private set; }

        public bool ProtectScenarios { get; private set; }

        public bool ProtectionMode { get; private set; }

        public Range Cells
        {
            get { return new Range(this, new[] { new Area(1, 1, RowCount, ColumnCount) }, false); }
        }

        /// <summary>
        /// The whole sheet, counted in rows: Rows.Count is the sheet's row count.
        /// </summary>
        public Range Rows
        {
            get { return new Range(this, new[] { new Area(1, 1, RowCount, ColumnCount) }, true); }
        }

        /// <summary>
        /// An address such as "B9", "$B$9:$B$20" or several areas joined by commas; or two ranges,
        /// giving the rectangle that spans both.
        /// </summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            Range first = Cell1 as Range;
            Range second = Cell2 as Range;
            if (first != null && second != null)
            {
                Area a = first.areas[0], b = second.areas[0];
                return new Range(this, new[] { new Area(Math.Min(a.Row1, b.Row1), Math.Min(a.Col1, b.Col1),
                    Math.Max(a.Row2, b.Row2), Math.Max(a.Col2, b.Col2)) }, false);
            }
            return new Range(this, Area.ParseAddress((string)Cell1), false);
        }

        public object ChartObjects(object Index)
        {
            return chartObjects;
        }

        public void Protect(object Password, object DrawingObjects, object Contents, object Scenarios,
            object UserInterfaceOnly, object AllowFormattingCells, object AllowFormattingColumns,
            object AllowFormattingRows, object AllowInsertingColumns, object AllowInsertingRows,
            object AllowInsertingHyperlinks, object AllowDeletingColumns, object AllowDeletingRows,
            object AllowSorting, object AllowFiltering, object AllowUsingPivotTables)
        {
            // Password is ignored, and Unprotect below lifts protection without checking it,
            // unlike Excel.
            ProtectDrawingObjects = On(DrawingObjects, true);
            ProtectContents = On(Contents, true);
            ProtectScenarios = On(Scenarios, true);
            ProtectionMode = On(UserInterfaceOnly, false);
            Protection.AllowFormattingCells = On(AllowFormattingCells, false);
            Protection.AllowFormattingColumns = On(AllowFormattingColumns, false);
            Protection.AllowFormattingRows = On(AllowFormattingRows, false);
            Protection.AllowInsertingColumns = On(AllowInsertingColumns, false);
            Protection.AllowInsertingRows = On(AllowInsertingRows, false);
            Protection.AllowInsertingHyperlinks = On(AllowInsertingHyperlinks, false);
            Protection.AllowDeletingColumns = On(AllowDeletingColumns, false);
            Protection.AllowDeletingRows = On(AllowDeletingRows, false);
            Protection.AllowSorting = On(AllowSorting, false);
            Protection.AllowFiltering = On(AllowFiltering, false);
            Protection.AllowUsingPivotTables = On(AllowUsingPivotTables, false);
        }

        public void Unprotect(object Password)
        {
            ProtectContents = ProtectDrawingObjects = ProtectScenarios = ProtectionMode = false;
        }

        /// <summary>
        /// Opens a CSV file into a new sheet: line n is row n, field m is column m.
        /// </summary>
        public static Worksheet OpenCsv(string path)
        {
            Worksheet sheet = new Worksheet();
            string[] lines = File.ReadAllLines(path);
            for (int row = 0; row < lines.Length; row++)
            {
                // Fields are split at every comma, so a quoted field with commas, which Excel
                // keeps whole, is cut apart.
                string[] fields = lines[row].Split(',');
                for (int col = 0; col < fields.Length; col++)
                {
                    sheet.Cells[row + 1, col + 1].Value2 = ParseText(fields[col]);
                }
            }
            return sheet;
        }

        /// <summary>
        /// Text as Excel takes it when typed: a number (invariant culture) becomes a double, empty
        /// text an empty cell, other text stays text.
        /// </summary>
        public static object ParseText(string text)
        {
            double number;
            // Only invariant-culture numbers convert; Excel also turns typed percentages, dates,
            // currency and thousands separators into numbers.
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            return text.Length == 0 ? null : text;
        }

        private static bool On(object flag, bool defaultValue)
        {
            return flag is bool ? (bool)flag : defaultValue;
        }

        private static long Key(int row, int col)
        {
            return ((long)row << 9) | (long)col;
        }

        internal Cell Peek(int row, int col)
        {
            Cell cell;
            return cells.TryGetValue(Key(row, col), out cell) ? cell : EMPTY;
        }

        internal void Update(int row, int col, Action<Cell> change)
        {
            long key = Key(row, col);
            Cell cell;
            if (!cells.TryGetValue(key, out cell))
            {
                cell = new Cell();
            }
            change(cell);
            if (cell.IsDefault)
            {
                cells.Remove(key);
            }
            else
            {
                cells[key] = cell;
            }
        }

        /// <summary>
        /// Numbers are kept as double, as Excel does; null and Type.Missing empty the cell.
        /// </summary>
        internal static object Normalize(object value)
        {
            if (value == null || value is Missing)
            {
                return null;
            }
            TypeCode code = Convert.GetTypeCode(value);
            // DateTime lies outside this TypeCode span and is kept as is; Excel would store a date
            // as a serial number, so Value2 would read a double.
            return code >= TypeCode.SByte && code <= TypeCode.Decimal ? Convert.ToDouble(value) : value;
        }
    }

    public class Application
    {
        public Application()
        {
            Cursor = XlMousePointer.xlDefault;
            ScreenUpdating = true;
        }

        public XlMousePointer Cursor { get; set; }

        public bool ScreenUpdating { get; set; }
    }

    public class Protection
    {
        public bool AllowFormattingCells { get; internal set; }
        public bool AllowFormattingColumns { get; internal set; }
        public bool AllowFormattingRows { get; internal set; }
        public bool AllowInsertingColumns { get; internal set; }
        public bool AllowInsertingRows { get; internal set; }
        public bool AllowInsertingHyperlinks { get; internal set; }
        public bool AllowDeletingColumns { get; internal set; }
        public bool AllowDeletingRows { get; internal set; }
        public bool AllowSorting { get; internal set; }
        public bool AllowFiltering { get; internal set; }
        public bool AllowUsingPivotTables { get; internal set; }
    }
}
