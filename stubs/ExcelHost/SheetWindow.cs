// Stand-in for Excel's window (Excel can't be had here): opens the workbook through the VSTO
// stand-in's start sequence and shows the sheet's own controls above a grid of its cells (A to AG),
// refreshed after each control event. Typing in the grid writes the sheet.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Host = Microsoft.Office.Tools.Excel;

namespace ExcelHost
{
    public class SheetWindow : Form
    {
        /// <summary>
        /// Excel's window scrolls across every column of the sheet; this one shows only the first
        /// 33, A to AG.
        /// </summary>
        private const int LAST_COLUMN = 33;

        /// <summary>
        /// Excel's default palette for the colour indices the workbook uses.
        /// </summary>
        private static readonly Dictionary<int, Color> PALETTE = new Dictionary<int, Color>
        {
            { 1, Color.Black }, { 2, Color.White }, { 3, Color.FromArgb(0xFF, 0x00, 0x00) },
            { 7, Color.FromArgb(0xFF, 0x00, 0xFF) }, { 19, Color.FromArgb(0xFF, 0xFF, 0xCC) },
            { 37, Color.FromArgb(0x99, 0xCC, 0xFF) }, { 40, Color.FromArgb(0xFF, 0xCC, 0x99) },
            { 41, Color.FromArgb(0x33, 0x66, 0xFF) }, { 44, Color.FromArgb(0xFF, 0xCC, 0x00) },
            { 46, Color.FromArgb(0xFF, 0x66, 0x00) },
        };

        private readonly Host.Worksheet sheet;
        private readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            ColumnCount = LAST_COLUMN, RowHeadersWidth = 60, EditMode = DataGridViewEditMode.EditOnEnter,
        };
        private readonly Font[] fonts;

        [STAThread]
        public static void Main(string[] args)
        {
            string document = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KnnWorkbook.txt");
            Application.Run(new SheetWindow(Host.Worksheet.Open(document, args.Length > 0 ? args[0] : null)));
        }

        public SheetWindow(Host.Worksheet sheet)
        {
            this.sheet = sheet;
            Text = "KnnWorkbook - Sheet1";
            Size = new Size(1280, 760);
            fonts = new[] { grid.Font, new Font(grid.Font, FontStyle.Bold), new Font(grid.Font, FontStyle.Italic),
                new Font(grid.Font, FontStyle.Bold | FontStyle.Italic) };

            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            foreach (Control control in sheet.Controls.OrderBy(c => c is CheckBox))
            {
                if (control is ComboBox)
                {
                    panel.Controls.Add(new Label { Text = control.Name.Split('_')[1] + ":", AutoSize = true, Margin = new Padding(8, 8, 0, 0) });
                    ((ComboBox)control).SelectedIndexChanged += (s, e) => ShowCells();
                }
                else if (control is CheckBox)
                {
                    control.Width = 56;
                    ((CheckBox)control).CheckedChanged += (s, e) => ShowCells();
                }
                else
                {
                    control.Click += (s, e) => ShowCells();
                }
                panel.Controls.Add(control);
            }

            for (int col = 1; col <= LAST_COLUMN; col++)
            {
                string address = ((Excel.Range)sheet.Cells[1, col]).get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                grid.Columns[col - 1].HeaderText = address.Split('$')[1];
                grid.Columns[col - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                grid.Columns[col - 1].Width = 72;
            }
            grid.CellEndEdit += (s, e) =>
            {
                object text = grid[e.ColumnIndex, e.RowIndex].Value;
                ((Excel.Range)sheet.Cells[e.RowIndex + 1, e.ColumnIndex + 1]).Value2 = Excel.Worksheet.ParseText(Convert.ToString(text));
                BeginInvoke((Action)ShowCells);
            };
            Controls.Add(grid);
            Controls.Add(panel);
            FormClosed += (s, e) => sheet.Close();
            ShowCells();
        }

        /// <summary>
        /// Shows the used rows and five more: values, fill colours, bold and italic.
        /// </summary>
        private void ShowCells()
        {
            int rows = Enumerable.Range(1, LAST_COLUMN).Max(col =>
                ((Excel.Range)sheet.Cells[sheet.Rows.Count, col]).get_End(Excel.XlDirection.xlUp).Row) + 5;
            grid.RowCount = rows;
            for (int row = 1; row <= rows; row++)
            {
                grid.Rows[row - 1].HeaderCell.Value = row.ToString(CultureInfo.InvariantCulture);
                for (int col = 1; col <= LAST_COLUMN; col++)
                {
                    Excel.Range cell = (Excel.Range)sheet.Cells[row, col];
                    DataGridViewCell view = grid[col - 1, row - 1];
                    object value = cell.Value2;
                    // Excel shows a number as the cell's number format says; here every double is
                    // shown with six significant digits whatever the cell's format.
                    view.Value = value is double ? ((double)value).ToString("G6", CultureInfo.InvariantCulture) : value;
                    Color colour;
                    // A colour index missing from PALETTE shows no fill here, whereas Excel shows
                    // every index of its palette.
                    view.Style.BackColor = PALETTE.TryGetValue(Convert.ToInt32(cell.Interior.ColorIndex), out colour) ? colour : Color.Empty;
                    view.Style.Font = fonts[((bool)cell.Font.Bold ? 1 : 0) + ((bool)cell.Font.Italic ? 2 : 0)];
                }
            }
            grid.Invalidate();
        }
    }
}
