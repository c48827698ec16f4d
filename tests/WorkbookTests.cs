using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using Host = Microsoft.Office.Tools.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the workbook through the stand-in's start sequence, with the shipped
    /// document file, and works the controls as a user would.
    /// </summary>
    public class WorkbookTests
    {
        /// <summary>
        /// ColorIndex values the customization paints: RED on the target's row-7 cell, LIGHT_ORANGE
        /// on its data rows, LIGHT_BLUE on a checked input's row-7 cell, LIGHT_YELLOW on that
        /// input's data rows; NONE is an uncoloured cell.
        /// </summary>
        private const int NONE = 0, RED = 3, LIGHT_YELLOW = 19, LIGHT_BLUE = 37, LIGHT_ORANGE = 40;

        /// <summary>
        /// xUnit builds a new instance per test, so every test opens its own workbook; the null CSV
        /// file leaves every cell empty.
        /// </summary>
        private readonly Host.Worksheet sheet = Host.Worksheet.Open(
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KnnWorkbook.txt"), null);

        private T Control<T>(string name) where T : Control
        {
            // Single throws unless exactly one control carries the name, which is the identifier
            // it was created with.
            return (T)sheet.Controls.Single(c => c.Name == name);
        }

        private Excel.Range R(string address)
        {
            return sheet.get_Range(address, Type.Missing);
        }

        private object Colour(string address)
        {
            return R(address).Interior.ColorIndex;
        }

        /// <summary>
        /// The data of KnnTests: target B9:B11 = 1, 2, 3; x2 (C) = 1, 2, 3 with reference 2.2;
        /// x3 (D) = 6, 4, 2 with reference 4. Only x2 and x3 stay checked; k = 2.
        /// </summary>
        private void EnterData()
        {
            R("B9:D11").Value2 = new object[,] { { 1, 1, 6 }, { 2, 2, 4 }, { 3, 3, 2 } };
            R("C7:D7").Value2 = new object[,] { { 2.2, 4 } };
            // The start sequence checks x2 to x6, so these three are unchecked to leave only C and
            // D as inputs; checkbox xN sits over column N + 1, so x7 is H and x30 is AE.
            foreach (string name in new[] { "checkBox_x4", "checkBox_x5", "checkBox_x6" })
            {
                Control<CheckBox>(name).Checked = false;
            }
            Control<ComboBox>("comboBox_k").SelectedIndex = 1;
        }

        /// <summary>
        /// Clicks the button; a timer records and closes the message box that opens, if any.
        /// Mono's message box keeps its text in the field msgbox_text.
        /// </summary>
        private string[] Click(string button)
        {
            // A Windows Forms timer ticks only while messages are pumped, which here happens
            // inside the modal loop of a message box shown during the click. With no box, the
            // click returns and the timer is disposed unticked, leaving box null.
            string[] box = null;
            using (Timer timer = new Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last open form is the box just shown; if none is open yet, the next tick
                    // tries again.
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (form == null) return;
                    // Stopped first so no further tick reads a form that is closing.
                    timer.Stop();
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    box = new[] { form.Text, (string)text.GetValue(form) };
                    // Closing ends the modal loop, which lets PerformClick return.
                    form.Close();
                };
                timer.Start();
                Control<Button>(button).PerformClick();
            }
            return box;
        }

        private Excel.Series[] Series()
        {
            Excel.ChartObject chartObject = ((Excel.ChartObjects)sheet.ChartObjects(Type.Missing)).Cast<Excel.ChartObject>().Single();
            return ((Excel.SeriesCollection)chartObject.Chart.SeriesCollection(Type.Missing)).Cast<Excel.Series>().ToArray();
        }

        private static string Address(object range)
        {
            // Absolute A1 form, with areas joined by commas, as in $AF$10,$AF$11.
            return ((Excel.Range)range).get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
        }

        [Fact]
        public void StartMakesColumnBTheTargetWithKEight()
        {
            // At start column B is the target, coloured down to row 65536, and its checkbox x1 is
            // unchecked and disabled.
            Assert.Equal(RED, Colour("B7"));
            Assert.Equal(LIGHT_ORANGE, Colour("B9"));
            Assert.Equal(LIGHT_ORANGE, Colour("B65536"));
            Assert.False(Control<CheckBox>("checkBox_x1").Checked);
            Assert.False(Control<CheckBox>("checkBox_x1").Enabled);
            Assert.Equal("8", Control<ComboBox>("comboBox_k").SelectedItem);
            Assert.Equal(new[] { false, true, true, true, true, true, false },
                Enumerable.Range(1, 7).Select(i => Control<CheckBox>("checkBox_x" + i).Checked));
        }

        [Fact]
        public void TargetChoiceMovesColoursAndCheckboxStates()
        {
            // Index 2 picks column D: B loses its colours and x1 becomes usable, while x3, over D,
            // is unchecked and disabled.
            Control<ComboBox>("comboBox_y").SelectedIndex = 2;

            Assert.Equal(NONE, Colour("B7"));
            Assert.Equal(NONE, Colour("B9"));
            Assert.True(Control<CheckBox>("checkBox_x1").Enabled);
            Assert.Equal(RED, Colour("D7"));
            Assert.Equal(LIGHT_ORANGE, Colour("D65536"));
            Assert.False(Control<CheckBox>("checkBox_x3").Checked);
            Assert.False(Control<CheckBox>("checkBox_x3").Enabled);
        }

        [Fact]
        public void CheckingAnInputColumnColoursItAndUncheckingRemovesTheColours()
        {
            CheckBox x30 = Control<CheckBox>("checkBox_x30");
            // Checking x30 colours column AE: blue in row 7 and yellow in every data row;
            // unchecking clears both.
            x30.Checked = true;
            Assert.Equal(LIGHT_BLUE, Colour("AE7"));
            Assert.Equal(LIGHT_YELLOW, Colour("AE9"));
            Assert.Equal(LIGHT_YELLOW, Colour("AE65536"));

            x30.Checked = false;
            Assert.Equal(NONE, Colour("AE7"));
            Assert.Equal(NONE, Colour("AE9"));
        }

        [Fact]
        public void CalcWritesTheResultsHighlightsTheNeighboursAndDrawsTheChart()
        {
            EnterData();
            // The first run with index 2 bolds row 9 from B to AG; the second run with k = 2 must
            // undo that, since B9 is asserted not bold.
            Control<ComboBox>("comboBox_k").SelectedIndex = 2;
            Assert.Null(Click("button1"));
            Assert.True((bool)R("B9:AG9").Font.Bold);
            Control<ComboBox>("comboBox_k").SelectedIndex = 1;
            Assert.Null(Click("button1"));

            // B7 gets the KnnTests estimate; row 3 holds each checked column's correlation and row
            // 4 its deviation, and unchecked E gets nothing.
            Assert.Equal(2.344766, (double)R("B7").Value2, 6);
            Assert.Equal(new object[] { 1.0, -1.0, 1.0, 2.0 },
                new[] { "C3", "D3", "C4", "D4" }.Select(a => (object)Math.Round((double)R(a).Value2, 9)));
            Assert.Null(R("E3").Value2);
            // AF keeps each row's distance in row order and AG its rank, so row 10 ranks 1; the
            // two nearest rows are bold in B and AG and italic in their input cells.
            Assert.Equal(new[] { 1.56205, 0.2, 1.280625 }, new[] { "AF9", "AF10", "AF11" }.Select(a => Math.Round((double)R(a).Value2, 6)));
            Assert.Equal(new object[] { 3.0, 1.0, 2.0 }, new[] { "AG9", "AG10", "AG11" }.Select(a => R(a).Value2));
            Assert.Equal(new object[] { false, true, true, true, true }, new[] { "B9", "B10", "AG10", "B11", "AG11" }.Select(a => R(a).Font.Bold));
            Assert.Equal(new object[] { false, true, true }, new[] { "AG9", "C10", "C11" }.Select(a => R(a).Font.Italic));

            Excel.Series[] series = Series();
            // Neighbours are plotted as distance against target value, row 9 on its own, and the
            // estimate as B7 against B2, which holds 0.
            Assert.Equal(new[] { "k nächste Nachbarn", "Nicht ausgewählt", "Schätzwert" }, series.Select(s => s.Name));
            Assert.Equal(new[] { "$AF$10,$AF$11", "$AF$9", "$B$2" }, series.Select(s => Address(s.XValues)));
            Assert.Equal(new[] { "$B$10,$B$11", "$B$9", "$B$7" }, series.Select(s => Address(s.Values)));
            Assert.Equal(0.0, R("B2").Value2);
        }

        [Fact]
        public void CalcWithASemicolonListSeparatorStillJoinsAreasWithCommas()
        {
            EnterData();
            CultureInfo original = CultureInfo.CurrentCulture;
            // German settings use a semicolon as list separator, yet the neighbour areas must
            // still come out joined by commas.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            string[] box = Click("button1");
            CultureInfo.CurrentCulture = original;

            Assert.Null(box);
            Assert.Equal(new object[] { false, true, true }, new[] { "B9", "B10", "AG11" }.Select(a => R(a).Font.Bold));
            Assert.Equal("$AF$10,$AF$11", Address(Series()[0].XValues));
        }

        [Fact]
        public void CalcOnAProtectedSheetDrawsTheChartAndProtectsTheSheetAgain()
        {
            EnterData();
            // The click must still draw the chart on a protected sheet and leave it protected
            // afterwards.
            sheet.Protect("");

            Assert.Null(Click("button1"));

            Assert.Equal(3, Series().Length);
            Assert.True(sheet.ProtectContents);
        }

        [Theory]
        [InlineData("no input column", "Keine unabhängige Variable ausgewählt")]
        [InlineData("empty column", "Fehlende Eingaben in Kolonne H")]
        [InlineData("unequal input rows", "Unterschiedliche Anzahl Datensätze")]
        [InlineData("short target", "Ungültige Eingabe in folgenden Zellen:\n$B$11")]
        [InlineData("empty reference", "Ungültige Eingabe in Zelle: $D$7")]
        [InlineData("text in data", "Ungültige Eingabe in folgenden Zellen:\n$C$10")]
        [InlineData("k too large", "Ungültige Wahl von k")]
        public void CalcShowsEachInvalidInputInAMessageBoxAndWritesNoEstimate(string fault, string message)
        {
            EnterData();
            switch (fault)
            {
                // Each case breaks one input: no checked column, x7 checking the empty column H, a
                // fourth row in D only, a gap at B11, an empty reference in D7, text in C10, or
                // index 3 giving a k too large for three rows.
                case "no input column": Control<CheckBox>("checkBox_x2").Checked = Control<CheckBox>("checkBox_x3").Checked = false; break;
                case "empty column": Control<CheckBox>("checkBox_x7").Checked = true; break;
                case "unequal input rows": R("D12").Value2 = 1; break;
                case "short target": R("B11").Value2 = null; break;
                case "empty reference": R("D7").Value2 = null; break;
                case "text in data": R("C10").Value2 = "zwei"; break;
                case "k too large": Control<ComboBox>("comboBox_k").SelectedIndex = 3; break;
            }

            string[] box = Click("button1");

            Assert.Equal("Exception", box[0]);
            // The expected newline becomes the platform's line break as the box shows it, and B7
            // staying empty proves no estimate was written.
            Assert.Contains(message.Replace("\n", Environment.NewLine), box[1]);
            Assert.Null(R("B7").Value2);
        }

        [Fact]
        public void ClearResetsColoursAndFontsAndEmptiesTheResults()
        {
            EnterData();
            Click("button1");
            // Unchecking C after a run lets Clear show that the unchecked column loses its colours
            // while D and target B keep theirs, fonts are reset and the results are emptied.
            Control<CheckBox>("checkBox_x2").Checked = false;

            Assert.Null(Click("clearFormatButton"));

            Assert.Equal(new object[] { NONE, NONE, LIGHT_BLUE, LIGHT_YELLOW, RED, LIGHT_ORANGE },
                new[] { "C7", "C9", "D7", "D9", "B7", "B11" }.Select(Colour));
            Assert.Equal(new object[] { false, false }, new[] { "B10", "D11" }.Select(a => R(a).Font.Bold));
            Assert.False((bool)R("C10").Font.Italic);
            Assert.Equal(new object[] { null, null, null, null }, new[] { "C3", "D4", "AF10", "AG11" }.Select(a => R(a).Value2));
        }
    }
}
