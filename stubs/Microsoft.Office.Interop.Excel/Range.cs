// Stand-in for Excel's object model (the host, which can't be had here): ranges of one or more
// rectangular areas over the in-memory sheet, A1 addresses, values and formats.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// A rectangle of cells, 1-based and inclusive.
    /// </summary>
    internal struct Area
    {
        private static readonly Regex CELL = new Regex(@"^\$?([A-Za-z]+)\$?(\d+)$");

        public readonly int Row1, Col1, Row2, Col2;

        public Area(int row1, int col1, int row2, int col2)
        {
            Row1 = row1;
            Col1 = col1;
            Row2 = row2;
            Col2 = col2;
        }

        public int Rows { get { return Row2 - Row1 + 1; } }

        public int Cols { get { return Col2 - Col1 + 1; } }

        /// <summary>
        /// "B9", "$B$9", "B9:B65536", and several of them joined by commas, whatever the culture.
        /// </summary>
        public static Area[] ParseAddress(string address)
        {
            // Only A1 cell references are read: a whole column such as "B:B", a named range or an
            // R1C1 address, all of which Excel accepts, end in ArgumentException here.
            return address.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(part =>
            {
                int[][] corners = part.Trim().Split(':').Select(ParseCell).ToArray();
                return new Area(corners.Min(c => c[0]), corners.Min(c => c[1]), corners.Max(c => c[0]), corners.Max(c => c[1]));
            }).ToArray();
        }

        private static int[] ParseCell(string cell)
        {
            Match match = CELL.Match(cell);
            if (!match.Success)
            {
                throw new ArgumentException("Invalid cell address: " + cell);
            }
            int col = 0;
            foreach (char letter in match.Groups[1].Value.ToUpperInvariant())
            {
                col = col * 26 + (letter - 'A' + 1);
            }
            return new[] { int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture), col };
        }

        public static string CellAddress(int row, int col)
        {
            string name = "";
            for (; col > 0; col = (col - 1) / 26)
            {
                name = (char)('A' + (col - 1) % 26) + name;
            }
            return "$" + name + "$" + row;
        }
    }

    public class Range
    {
        internal readonly Worksheet sheet;
        internal readonly Area[] areas;
        private readonly bool countsRows;

        internal Range(Worksheet sheet, Area[] areas, bool countsRows)
        {
            this.sheet = sheet;
            this.areas = areas;
            this.countsRows = countsRows;
        }

        public int Row { get { return areas[0].Row1; } }

        public int Column { get { return areas[0].Col1; } }

        public int Count
        {
            get { return countsRows ? areas[0].Rows : areas.Sum(a => a.Rows * a.Cols); }
        }

        public Range Cells { get { return this; } }

        /// <summary>
        /// The cell at the given 1-based position relative to the first area.
        /// </summary>
        public Range this[int RowIndex, int ColumnIndex]
        {
            get
            {
                int row = Row + RowIndex - 1, col = Column + ColumnIndex - 1;
                return new Range(sheet, new[] { new Area(row, col, row, col) }, false);
            }
        }

        /// <summary>
        /// One cell gives its value (null when empty); several give a 1-based object[rows, cols] of
        /// the first area.
        /// </summary>
        public dynamic Value
        {
            // Value and Value2 read the same here; in Excel, Value gives dates as DateTime and
            // currency as decimal, where Value2 gives doubles.
            get { return Read(); }
            set { Write((object)value); }
        }

        public object Value2
        {
            get { return Read(); }
            set { Write(value); }
        }

        public object get_Value(object RangeValueDataType)
        {
            return Read();
        }

        public Interior Interior { get { return new Interior(this); } }

        public Font Font { get { return new Font(this); } }

        public Borders Borders { get { return new Borders(this); } }

        /// <summary>
        /// Ctrl+Up from the first cell: to the top of the filled block it stands in, else up to the
        /// next filled cell, else to row 1.
        /// </summary>
        public Range get_End(XlDirection Direction)
        {
            // Direction is ignored and the move is always upward; Excel also moves down, left or
            // right as asked.
            int row = Row, col = Column;
            if (HasValue(row, col) && HasValue(row - 1, col))
            {
                while (HasValue(row - 1, col))
                {
                    row--;
                }
            }
            else
            {
                while (row > 1 && !HasValue(--row, col)) { }
            }
            return new Range(sheet, new[] { new Area(row, col, row, col) }, false);
        }

        /// <summary>
        /// Absolute A1 address: "$C$12", "$B$9:$B$20", areas joined by a comma.
        /// </summary>
        public string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle,
            object External, object RelativeTo)
        {
            // The arguments are ignored and the address is always absolute A1; Excel gives
            // relative parts when RowAbsolute or ColumnAbsolute is false.
            return string.Join(",", areas.Select(a => a.Rows == 1 && a.Cols == 1
                ? Area.CellAddress(a.Row1, a.Col1)
                : Area.CellAddress(a.Row1, a.Col1) + ":" + Area.CellAddress(a.Row2, a.Col2)));
        }

        private bool HasValue(int row, int col)
        {
            return row >= 1 && sheet.Peek(row, col).Value != null;
        }

        private object Read()
        {
            Area a = areas[0];
            if (a.Rows == 1 && a.Cols == 1)
            {
                return sheet.Peek(a.Row1, a.Col1).Value;
            }
            object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { a.Rows, a.Cols }, new[] { 1, 1 });
            for (int r = 1; r <= a.Rows; r++)
            {
                for (int c = 1; c <= a.Cols; c++)
                {
                    values[r, c] = sheet.Peek(a.Row1 + r - 1, a.Col1 + c - 1).Value;
                }
            }
            return values;
        }

        /// <summary>
        /// A scalar fills every cell; a two-dimensional array fills by position within each area.
        /// </summary>
        private void Write(object value)
        {
            Array array = value as Array;
            foreach (Area a in areas)
            {
                for (int r = 0; r < a.Rows; r++)
                {
                    for (int c = 0; c < a.Cols; c++)
                    {
                        // Cells beyond the array's bounds are emptied here, where Excel writes
                        // #N/A into them.
                        object v = array == null ? value
                            : r < array.GetLength(0) && c < array.GetLength(1)
                                ? array.GetValue(r + array.GetLowerBound(0), c + array.GetLowerBound(1)) : null;
                        sheet.Update(a.Row1 + r, a.Col1 + c, cell => cell.Value = Worksheet.Normalize(v));
                    }
                }
            }
        }

        internal void Update(Action<Cell> change)
        {
            foreach (int[] cell in Positions())
            {
                sheet.Update(cell[0], cell[1], change);
            }
        }

        internal Cell First { get { return sheet.Peek(Row, Column); } }

        /// <summary>
        /// The numbers in all areas, row by row.
        /// </summary>
        internal IEnumerable<double> Numbers()
        {
            return Positions().Select(cell => sheet.Peek(cell[0], cell[1]).Value).OfType<double>();
        }

        private IEnumerable<int[]> Positions()
        {
            foreach (Area a in areas)
            {
                for (int r = a.Row1; r <= a.Row2; r++)
                {
                    for (int c = a.Col1; c <= a.Col2; c++)
                    {
                        yield return new[] { r, c };
                    }
                }
            }
        }
    }

    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range) { this.range = range; }

        public object ColorIndex
        {
            // Like Font and Borders below, this reads only the first cell; Excel reports a mixed
            // state instead when the range's cells differ.
            get { return range.First.ColorIndex; }
            set { int index = Convert.ToInt32(value); range.Update(cell => cell.ColorIndex = index); }
        }
    }

    public class Font
    {
        private readonly Range range;

        internal Font(Range range) { this.range = range; }

        public object Bold
        {
            get { return range.First.Bold; }
            set { bool bold = Convert.ToBoolean(value); range.Update(cell => cell.Bold = bold); }
        }

        public object Italic
        {
            get { return range.First.Italic; }
            set { bool italic = Convert.ToBoolean(value); range.Update(cell => cell.Italic = italic); }
        }
    }

    public class Borders
    {
        private readonly Range range;

        internal Borders(Range range) { this.range = range; }

        public object LineStyle
        {
            get { return range.First.LineStyle; }
            set { int style = Convert.ToInt32(value); range.Update(cell => cell.LineStyle = style); }
        }
    }
}
