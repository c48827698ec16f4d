/*
 * Turns this worksheet into a k-nearest-neighbour estimator. The user ticks input columns among B
 * to AE with check boxes, picks the target (Y) column and k in two combo boxes, and clicks Calc.
 * button1_Click reads each ticked column from row 9 down plus one reference value per column from
 * row 7, and requires every column, the Y column included, to have the same number of numeric
 * rows. It passes the values to an IKnn implementation and writes the estimate into row 7 of the Y
 * column. It then writes correlation coefficients and standard deviations into rows 3 and 4, and
 * per-row Euclidean distances and ranks into columns AF and AG. Finally it highlights the k
 * nearest rows and redraws a distance/Y scatter chart, while fields shared by the check box, combo
 * box and Clear handlers keep the Y column, the last highlight and the chart in step with the cell
 * colors.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Excel = Microsoft.Office.Interop.Excel;
using Knn;
using System.Linq;

namespace KnnWorkbook
{
  /// <summary>
  /// VSTO host item for the worksheet. Initialize creates and configures the controls;
  /// FinishInitialization attaches the handlers and then starts up, and Sheet1_Startup builds the
  /// state that every handler below relies on.
  /// </summary>
  [global::Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(1)]
  [global::System.Security.Permissions.PermissionSet(global::System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
  public sealed class Sheet1 : Microsoft.Office.Tools.Excel.Worksheet
  {

    #region Private Constant Members

    /// <summary>
    /// User-facing messages. The invalid-reference text gets an A1 cell address appended, the
    /// missing-data text a column name, and the invalid-input text a comma-separated list of cell
    /// addresses after its line break. The invalid-k text is thrown when k exceeds the row count
    /// and shown directly when k cannot be parsed.
    /// </summary>
    private static readonly string EXC_MSG_INVALID_REFERENCE_DATA = "Ungültige Eingabe in Zelle: ";

    private static readonly string EXC_MSG_INVALID_INPUT_DATA = "Ungültige Eingabe in folgenden Zellen:" + Environment.NewLine;

    private static readonly string EXC_MSG_INVALID_CHOICE_OF_K = "Ungültige Wahl von k";

    private static readonly string EXC_MSG_MISSING_DATA_IN_COL = "Fehlende Eingaben in Kolonne ";

    private static readonly string EXC_MSG_UNEQUAL_NUMBER_OF_ROWS = "Unterschiedliche Anzahl Datensätze. Bitte stellen Sie sicher, dass alle Kolonnen dieselbe Anzahl Datensätze aufweisen.";

    private static readonly string EXC_MSG_NO_INPUT_DATA_COLUMN_SELECTED = "Keine unabhängige Variable ausgewählt. Sie müssen eine unabhängige Variable wählen.";

    private static readonly string EXC_MSG_BOX_TITLE_INVALID_CHOICE_OF_K = "Ungültige Wahl von k";
    
    /// <summary>
    /// Passed to Unprotect and again to Protect in drawChart, so the sheet goes back under the same
    /// password it was unlocked with.
    /// </summary>
    private const string WORKSHEET_PROTECTION_PASSWORD = "";
    /// <summary>
    /// Excel palette indexes assigned to Interior.ColorIndex and to marker colors. Light blue and
    /// light yellow mark a checked input column's reference cell and data, red and light orange
    /// mark the Y column's, and dark yellow and dark orange the ranges read in the last run.
    /// Magenta, black and red color the three chart series, red also colors the secondary X axis
    /// line, and COLOR_INDEX_NONE is assigned wherever a color is taken away.
    /// </summary>
    private const int COLOR_INDEX_NONE = 0;
    private const int COLOR_INDEX_BLACK = 1;
    private const int COLOR_INDEX_WHITE = 2;
    private const int COLOR_INDEX_RED = 3;
    private const int COLOR_INDEX_MAGENTA = 7;
    private const int COLOR_INDEX_LIGHT_YELLOW = 19;
    private const int COLOR_INDEX_DARK_YELLOW = 44;
    private const int COLOR_INDEX_LIGHT_ORANGE = 40;
    private const int COLOR_INDEX_DARK_ORANGE = 46;
    private const int COLOR_INDEX_LIGHT_BLUE = 37;
    private const int COLOR_INDEX_DARK_BLUE = 41;
    /// <summary>
    /// Sheet layout: input and Y columns start at column B (2) and run to AE, one per check box,
    /// with data from row 9 and reference values in row 7. Results go to rows 3 and 4 and, from row
    /// 9 down, to columns AF (32) and AG (33). Row positions returned by the IKnn implementation
    /// are offsets from row 9.
    /// </summary>
    private const int COLUMN_NUMBER_INPUT_DATA_FIRST_COLUMN = 2;
    private const int COLUMN_NUMBER_EUCLID_DIST = 32;
    private const int COLUMN_NUMBER_RANKING = 33;
    private const int ROW_NUMBER_REFERENCE_DATA = 7;
    private const int ROW_NUMBER_INPUT_DATA_FIRST_ROW = 9;
    private const int ROW_NUMBER_CORR_COEFF = 3;
    private const int ROW_NUMBER_STD_DEV = 4;
    /// <summary>
    /// Position and size, in points, of the chart created on the first drawChart call; later calls
    /// reuse that chart and do not read these again.
    /// </summary>
    private const double CHART_LEFT = 900;
    private const double CHART_TOP = 10;
    private const double CHART_WIDTH = 400;
    private const double CHART_HEIGHT = 250;

    #endregion Private Constant Members

    #region Private Members

    /// <summary>
    /// Computes the estimate. button1_Click calls Knn before reading the coefficient, deviation and
    /// distance getters, and getEuclideanDistances is read again by later steps of the same click.
    /// </summary>
    private IKnn knnImpl;
    /// <summary>
    /// Builds A1 addresses, column letters and multi-area ranges for this sheet. It is created
    /// first in Startup because the comboBox_y handler raised during Startup already needs it.
    /// </summary>
    private AddressAndRangeHelper addressAndRangeHelper;
    /// <summary>
    /// Set only after Startup finishes without an exception. While it is false, selectYCell and
    /// comboBox_y_SelectedIndexChanged skip undoing a previous Y column, because there is none yet.
    /// </summary>
    private bool isInitialized;

    /// <summary>
    /// The 30 column check boxes in x1..x30 order. comboBox_y_SelectedIndexChanged indexes this
    /// list as column number minus 2, so entry 0 must sit over column B, entry 1 over C, and so on.
    /// </summary>
    private IList<Microsoft.Office.Tools.Excel.Controls.CheckBox> columnCheckBoxes;
    /// <summary>
    /// Multi-area address of the rows marked in the last run, joined with commas. It is null before
    /// the first run.
    /// </summary>
    private string nearestNeighboursRowsAddrStr;
    /// <summary>
    /// Column number of the Y column; it starts at 2 (B) and follows comboBox_y. Its check box is
    /// kept unchecked and disabled, which keeps readInputData from reading it as an input column.
    /// </summary>
    private int targetDataColumnNumber;
    /// <summary>
    /// The sheet's chart collection, fetched once in Startup. chartObject and chart stay null until
    /// the first drawChart call creates the scatter chart, and are reused afterwards.
    /// </summary>
    private Microsoft.Office.Interop.Excel.ChartObjects chartObjects;
    private Microsoft.Office.Interop.Excel.ChartObject chartObject;
    private Microsoft.Office.Interop.Excel.Chart chart;

    #endregion Private Members

    #region Controls

    /// <summary>
    /// Each box marks one candidate input column. The column is read from the box's TopLeftCell,
    /// not from its name, so the cell a box sits on decides which column it selects.
    /// </summary>
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x1;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x2;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x3;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x4;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x5;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x6;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x7;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x8;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x9;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x10;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x11;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x12;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x13;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x14;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x15;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x16;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x17;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x18;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x19;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x20;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x21;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x22;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x23;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x24;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x25;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x26;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x27;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x28;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x29;
    internal Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox_x30;
    /// <summary>
    /// comboBox_k lists k from 1 to 100 and comboBox_y the column letters B to AE; both are
    /// drop-down lists, so only listed items can be chosen.
    /// </summary>
    internal Microsoft.Office.Tools.Excel.Controls.ComboBox comboBox_k;
    internal Microsoft.Office.Tools.Excel.Controls.ComboBox comboBox_y;
    /// <summary>
    /// button1 (Calc) runs the whole estimation; clearFormatButton (Clear) restores the column
    /// colors and blanks the result cells.
    /// </summary>
    internal Microsoft.Office.Tools.Excel.Controls.Button button1;
    internal Microsoft.Office.Tools.Excel.Controls.Button clearFormatButton;

    #endregion Controls

    #region Excel Startup - Shutdown

    /// <summary>
    /// Order matters here. The helper must exist before the comboBox_y handler runs, and the check
    /// box list before that handler indexes it. isInitialized is set last, so the handlers raised
    /// here treat this as the first selection. Any exception is only reported and leaves
    /// isInitialized false, with knnImpl possibly still null.
    /// </summary>
    private void Sheet1_Startup(object sender, System.EventArgs e)
    {
      addressAndRangeHelper = new AddressAndRangeHelper(this);
      try
      {
        // in a worksheet it is not possible to create a collection of proper Excel.Controls.
        // The method groupCheckBoxes helps us to create a collection of these controls.
        groupCheckBoxes();
        // Marks B as the Y column before the combo box selection below, which then picks B again
        // while isInitialized is still false.
        selectYCellAndColumn();
        // Index 7 selects the item "8", so k defaults to 8.
        comboBox_k.SelectedIndex = 7;
        // Assigning SelectedIndex raises SelectedIndexChanged, so comboBox_y_SelectedIndexChanged
        // runs now. It sets selectedYColumnName to "B", colors column B and disables checkBox_x1.
        comboBox_y.SelectedIndex = 0;

        // Passing missing for the index returns the whole chart-object collection rather than a
        // single chart.
        chartObjects = (Excel.ChartObjects)this.ChartObjects(missing);

        knnImpl = new KnnImpl();

        isInitialized = true;
      }
      catch (Exception exc)
      {
        // Startup errors are shown with full details; the sheet stays open but isInitialized
        // remains false.
        MessageBox.Show(exc.ToString(), "Sheet Initialization Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

    }

    private void Sheet1_Shutdown(object sender, System.EventArgs e)
    {
    }

    #endregion Excel Startup - Shutdown

    #region Groups checkboxes to one collection

    /// <summary>
    /// Fills columnCheckBoxes in x1..x30 order. readInputData and setCorrelAndStdev both walk this
    /// list, and their results line up only because they walk it in the same order.
    /// </summary>
    private void groupCheckBoxes()
    {
      columnCheckBoxes = new List<Microsoft.Office.Tools.Excel.Controls.CheckBox>(); 
      columnCheckBoxes.Add(checkBox_x1);
      columnCheckBoxes.Add(checkBox_x2);
      columnCheckBoxes.Add(checkBox_x3);
      columnCheckBoxes.Add(checkBox_x4);
      columnCheckBoxes.Add(checkBox_x5);
      columnCheckBoxes.Add(checkBox_x6);
      columnCheckBoxes.Add(checkBox_x7);
      columnCheckBoxes.Add(checkBox_x8);
      columnCheckBoxes.Add(checkBox_x9);
      columnCheckBoxes.Add(checkBox_x10);
      columnCheckBoxes.Add(checkBox_x11);
      columnCheckBoxes.Add(checkBox_x12);
      columnCheckBoxes.Add(checkBox_x13);
      columnCheckBoxes.Add(checkBox_x14);
      columnCheckBoxes.Add(checkBox_x15);
      columnCheckBoxes.Add(checkBox_x16);
      columnCheckBoxes.Add(checkBox_x17);
      columnCheckBoxes.Add(checkBox_x18);
      columnCheckBoxes.Add(checkBox_x19);
      columnCheckBoxes.Add(checkBox_x20);
      columnCheckBoxes.Add(checkBox_x21);
      columnCheckBoxes.Add(checkBox_x22);
      columnCheckBoxes.Add(checkBox_x23);
      columnCheckBoxes.Add(checkBox_x24);
      columnCheckBoxes.Add(checkBox_x25);
      columnCheckBoxes.Add(checkBox_x26);
      columnCheckBoxes.Add(checkBox_x27);
      columnCheckBoxes.Add(checkBox_x28);
      columnCheckBoxes.Add(checkBox_x29);
      columnCheckBoxes.Add(checkBox_x30);
    }

    #endregion Groups checkboxes to one collection

    #region Y-Values - Dropdown-Box Selection Handling

    /// <summary>
    /// Column letters of the Y column as chosen in comboBox_y; drawChart builds the Y addresses of
    /// the chart points from it. The placeholder is replaced during Startup when comboBox_y gets
    /// its first selection.
    /// </summary>
    private string selectedYColumnName = "NONE_SELECTED";
    
    /// <summary>
    /// Type.Missing, passed for omitted optional COM parameters. The code also compares cell values
    /// against it and assigns it to Value2 to blank cells.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private object missing = global::System.Type.Missing;
    
    /// <summary>
    /// Startup default for the Y column is column B: its row 7 cell is colored red, and checkBox_x1
    /// is unchecked and disabled so B cannot also be an input.
    /// </summary>
    private void selectYCellAndColumn()
    {
      targetDataColumnNumber = COLUMN_NUMBER_INPUT_DATA_FIRST_COLUMN;
      selectYCell(ROW_NUMBER_REFERENCE_DATA, targetDataColumnNumber);
      checkBox_x1.Checked = false;
      checkBox_x1.Enabled = false;
    }

    #endregion Y-Values - Dropdown-Box Selection Handling

    #region Button Handling

    /// <summary>
    /// Runs one estimation, and the steps must stay in this order. The input ranges set the row
    /// count the Y column is checked against, and values are converted only after all range checks
    /// pass. Knn must run before its results are read, and each result area is cleared before it is
    /// rewritten so fewer rows leave no stale values. Any failure shows a message box, and cells
    /// written or colored before the failure keep their new state.
    /// </summary>
    private void button1_Click(object sender, System.EventArgs e)
    {
      // Saved so the finally block can restore the cursor and screen updating the user had,
      // whatever the outcome.
      Excel.XlMousePointer originalMousePointer = Application.Cursor;
      bool originalScreenUpdateing = Application.ScreenUpdating;
      try
      {
        Application.Cursor = Excel.XlMousePointer.xlWait;
        // Screen updating is off during the many cell writes; every exit path turns it back to its
        // saved value.
        Application.ScreenUpdating = false;
        // The selected item is a string such as "8". A non-numeric item would throw
        // FormatException, which the first catch reports as an invalid k.
        int k = Convert.ToInt32(comboBox_k.SelectedItem.ToString());
        IList<InputRangeTuple> inputRangeTuples = readInputData();

        // readInputData has already required equal row counts across the input columns, so the
        // maximum found here is that common count.
        int expectedNumberOfRows = guessExpectedNumberOfRows(inputRangeTuples);
        Excel.Range targetDataRange = readTargetData(expectedNumberOfRows);
        IList<InputValueTuple> inputValueTuples = extractValues(inputRangeTuples);
        IList<double> targetDataValues = fillRangeIntoList(targetDataRange);

        // k cannot exceed the number of data rows; with 12 rows, for example, k = 15 is rejected.
        // highlightKNearestNeighbours later takes the first k sorted distances and relies on this
        // bound.
        if (k > targetDataValues.Count)
        {
          throw new KnnException(EXC_MSG_INVALID_CHOICE_OF_K);
        }

        double knnResult = knnImpl.Knn(k, targetDataValues, inputValueTuples);

        // The estimate goes into row 7 of the Y column, the cell drawChart later plots as the
        // estimate point and uses as the height of the red line.
        Excel.Range targetDataRefRange = (Excel.Range)this.Cells[ROW_NUMBER_REFERENCE_DATA, targetDataColumnNumber];
        targetDataRefRange.Value2 = knnResult;
        // Each clear runs right before its matching set, so any rows or columns the new results do
        // not cover end up blank.
        clearStdevAndCorrelRows();
        setCorrelAndStdev();
        clearEucDistAndRankCols();
        setEuclideanDistancesAndRank();
        // Both calls re-read the sorted distances, and drawChart reads back the ranks just written
        // to column AG, so they must follow setEuclideanDistancesAndRank.
        highlightKNearestNeighbours(k);
        drawChart(k);
      }
      catch (FormatException fe)
      {
        // Screen updating is restored before the message box so the sheet redraws behind it;
        // finally restores it again along with the cursor.
        Application.ScreenUpdating = originalScreenUpdateing;
        MessageBox.Show(EXC_MSG_INVALID_CHOICE_OF_K, EXC_MSG_BOX_TITLE_INVALID_CHOICE_OF_K, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      catch (KnnException ke)
      {
        Application.ScreenUpdating = originalScreenUpdateing;
        // ke.ToString() shows the exception type and stack trace along with the message text.
        MessageBox.Show(ke.ToString(), "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      catch (Exception exc)
      {
        Application.ScreenUpdating = originalScreenUpdateing;
        MessageBox.Show(exc.ToString(), "Unknown Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        Application.ScreenUpdating = originalScreenUpdateing;
        Application.Cursor = originalMousePointer;
      }
    }

    /// <summary>
    /// Returns the largest cell count among the input ranges, or 0 for an empty list. readInputData
    /// never returns an empty list, since it throws when no column is checked.
    /// </summary>
    private int guessExpectedNumberOfRows(IList<InputRangeTuple> inputRangeTuples)
    {
      int result = 0;
      foreach (InputRangeTuple t in inputRangeTuples)
      {
        if (t.inputRange_xp.Count > result) result = t.inputRange_xp.Count;
      }
      return result;
    }

    /// <summary>
    /// Collects, in check box order, each checked column's data range from row 9 to its last used
    /// cell, together with its row 7 reference cell. A blank column, a row count that differs from
    /// the first checked column, or a blank reference cell stops the run. Each accepted column is
    /// colored dark yellow right away, so a later failure leaves the earlier columns colored.
    /// </summary>
    private IList<InputRangeTuple> readInputData()
    {
      IList<InputRangeTuple> inputRangeTuples = new List<InputRangeTuple>();
      int numberOfInputDataRows = 0;
      int numberOfColumnsSelected = 0;
      bool isFirstColumnToBeRead = true;
      
      // find all checked columns
      for (int i = 0; i < columnCheckBoxes.Count; i++)
      {
        Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox = columnCheckBoxes[i];
        if (checkBox.Checked)
        {
          numberOfColumnsSelected++;
          int columnNumber = checkBox.TopLeftCell.Column;
          Excel.Range inputDataTopRange = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, columnNumber];
          // The range always has at least one cell, because guessUsedRangeInColumn falls back to
          // the row 9 cell alone.
          Excel.Range inputDataRange = guessUsedRangeInColumn(inputDataTopRange);
          int numberOfRowsInCurrentDataset = inputDataRange.Count;
          
          //check if it's an entirely empty (non)-dataset
          object inputDataTopValue = inputDataTopRange.Value2;
          // A null or Type.Missing value counts as empty. Both conditions are needed: a single
          // filled row 9 cell is a valid one-row column, and an empty row 9 with data further down
          // is passed on and later rejected cell by cell in fillRangeIntoList.
          if ((null == inputDataTopValue || missing.Equals(inputDataTopValue))
              && numberOfRowsInCurrentDataset == 1)
          {
            string columnName = addressAndRangeHelper.toColumnName(columnNumber);
            throw new KnnException(EXC_MSG_MISSING_DATA_IN_COL + columnName);
          }

          // compare number of rows
          if (isFirstColumnToBeRead)
          {
            // The first checked column fixes the row count, and each later checked column must
            // match it exactly; for example, 12 rows in C and 11 in D stops the run.
            numberOfInputDataRows = inputDataRange.Count;
            isFirstColumnToBeRead = false;
          }
          else if (numberOfInputDataRows != numberOfRowsInCurrentDataset)
          {
            throw new KnnException(EXC_MSG_UNEQUAL_NUMBER_OF_ROWS);
          }

          // Reference value of this input column, taken from row 7 of the same column.
          Excel.Range referenceDataRange = (Excel.Range)this.Cells[ROW_NUMBER_REFERENCE_DATA, columnNumber];

          InputRangeTuple tuple = new InputRangeTuple();
          tuple.inputRange_xp = inputDataRange;
          tuple.referenceData_xp = referenceDataRange;
          var referenceData = referenceDataRange.Value2;
          // Checked here, before extractValues unboxes the value as a double, so a blank reference
          // cell gets a message naming its address.
          if (null == referenceData || missing.Equals(referenceData))
          {
            string cellAddress = referenceDataRange.get_Address(missing, missing, Excel.XlReferenceStyle.xlA1, missing, missing);
            throw new KnnException(EXC_MSG_INVALID_REFERENCE_DATA + cellAddress);
          }

          inputDataRange.Interior.ColorIndex = COLOR_INDEX_DARK_YELLOW;
          inputRangeTuples.Add(tuple);
        }
      }
      // Reached only when no box was checked, so callers always get at least one tuple.
      if (numberOfColumnsSelected == 0)
      {
        throw new KnnException(EXC_MSG_NO_INPUT_DATA_COLUMN_SELECTED);
      }
      return inputRangeTuples;
    }

    /// <summary>
    /// Pairs one input column's data range with its single reference cell; extractValues turns each
    /// pair into numbers.
    /// </summary>
    private struct InputRangeTuple
    {
      public Excel.Range inputRange_xp
      {
        get;
        set;
      }
      public Excel.Range referenceData_xp
      {
        get;
        set;
      }
    }

    /// <summary>
    /// Reads the Y column from row 9 down, colors it dark orange and requires exactly
    /// expectedNumberOfRows cells, throwing otherwise.
    /// </summary>
    private Excel.Range readTargetData(int expectedNumberOfRows)
    {
      Excel.Range firstUsedCellInColumnOfTargetData = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, targetDataColumnNumber];
      Excel.Range targetDataRange = guessUsedRangeInColumn(firstUsedCellInColumnOfTargetData);

      // Coloring happens before the count check, so a Y column with the wrong row count stays
      // colored after the error.
      targetDataRange.Interior.ColorIndex = COLOR_INDEX_DARK_ORANGE;

      checkTargetDataNumberOfRows(targetDataRange, expectedNumberOfRows);

      return targetDataRange;
    }

    /// <summary>
    /// Compares the Y range's cell count with the input row count and lists the offending cells on
    /// a mismatch. When rows are missing it lists the cells below the data; when there are too many
    /// it lists the surplus rows.
    /// </summary>
    private void checkTargetDataNumberOfRows(Excel.Range targetDataRange, int expectedNumberOfRows)
    {
      int actualNumberOfRows = targetDataRange.Count;
      // Example: 12 input rows but 10 Y rows reports the Y cells in rows 19 and 20 (9 + 10 + 0 and
      // 9 + 10 + 1).
      if (actualNumberOfRows < expectedNumberOfRows)
      {
        StringBuilder invalidRangeBuilder = new StringBuilder(EXC_MSG_INVALID_INPUT_DATA);
        for (int i = 0; i < expectedNumberOfRows - actualNumberOfRows; i++)
        {
          string invalidCellAddress = addressAndRangeHelper.assembleCellAddress(targetDataColumnNumber, ROW_NUMBER_INPUT_DATA_FIRST_ROW + actualNumberOfRows + i);
          invalidRangeBuilder.Append(invalidCellAddress);
          // A comma and a space separate the addresses, with none after the last one.
          if (i + 1 < expectedNumberOfRows - actualNumberOfRows)
          {
            invalidRangeBuilder.Append(", ");
          }
        }
        throw new KnnException(invalidRangeBuilder.ToString());
      }
      // Example: 10 input rows but 12 Y rows reports the Y cells in rows 19 and 20, the two rows
      // beyond the expected 10.
      if (actualNumberOfRows > expectedNumberOfRows)
      {
        StringBuilder invalidRangeBuilder = new StringBuilder(EXC_MSG_INVALID_INPUT_DATA);
        for (int i = 0; i < actualNumberOfRows - expectedNumberOfRows; i++)
        {
          string invalidCellAddress = addressAndRangeHelper.assembleCellAddress(targetDataColumnNumber, ROW_NUMBER_INPUT_DATA_FIRST_ROW + expectedNumberOfRows + i);
          invalidRangeBuilder.Append(invalidCellAddress);
          if (i + 1 < actualNumberOfRows - expectedNumberOfRows)
          {
            invalidRangeBuilder.Append(", ");
          }
        }
        throw new KnnException(invalidRangeBuilder.ToString());
      }
    }

    /// <summary>
    /// Returns the column range from the given cell down to the last non-empty cell in that column.
    /// Blank cells in between are included, so callers see gaps as empty cells. Cells above the
    /// given one never count: if the last used cell is at or above it, the given cell alone is
    /// returned.
    /// </summary>
    private Excel.Range guessUsedRangeInColumn(Excel.Range firstUsedCellInColumn)
    {

      int columnNumber = firstUsedCellInColumn.Column;
      Excel.Range lastRowRange = (Excel.Range)this.Cells[this.Rows.Count, columnNumber];
      // End(xlUp) from the sheet's bottom row lands on the lowest non-empty cell. For example,
      // values in rows 9 to 20 give row 20, so the result spans rows 9 to 20 (12 cells).
      Excel.Range lastUsedCellInColumn = lastRowRange.get_End(Excel.XlDirection.xlUp);
      // A filled row 7 reference cell with nothing below it gives row 7 here, which this test
      // turns into the one-cell range at row 9.
      if (lastUsedCellInColumn.Row <= firstUsedCellInColumn.Row)
      {
        // no cells are in use in the given column. Problem: The firstUsedCellInColumn always has at least one cell in use. Therefore, the firstUsedCellInColumn is also the lastUsedCellInColumn in such a case. Do not falsely return lastUsedCellInColumn.
        lastUsedCellInColumn = firstUsedCellInColumn;
      }

      Excel.Range usedRange = this.get_Range(firstUsedCellInColumn, lastUsedCellInColumn);
      return usedRange;
    }
    #endregion Button Handling

    #region Data Conversion helper routines

    /// <summary>
    /// Converts each range tuple, in order, into its list of doubles and its reference double. The
    /// first column with invalid data aborts the whole conversion with a KnnException.
    /// </summary>
    private IList<InputValueTuple> extractValues(IList<InputRangeTuple> rangeTuples)
    {
      IList<InputValueTuple> result = new List<InputValueTuple>();
      foreach (InputRangeTuple rangeTuple in rangeTuples)
      {
        InputValueTuple t = new InputValueTuple();
        t.inputValues_xp = fillRangeIntoList(rangeTuple.inputRange_xp);
        t.referenceValue_xp = extractAtomicDoubleCellValue(rangeTuple.referenceData_xp);
        result.Add(t);
      }
      return result;
    }

    /// <summary>
    /// Reads the first column of the range in one call and returns its values top to bottom as
    /// doubles. Empty cells and values that are not boxed doubles, such as text, are collected
    /// instead. If any were found, one KnnException lists all of their addresses, so a single
    /// message shows every bad cell in the column.
    /// </summary>
    private IList<double> fillRangeIntoList(Excel.Range range)
    {
      IList<double> resolvedList = new List<double>();
      IList<Excel.Range> invalidCells = new List<Excel.Range>();

      // For a multi-cell range get_Value returns a 1-based two-dimensional array; only its first
      // column, index 1, is used.
      object[,] doubleData_array = (object[,])range.get_Value(missing);
      // A null array means there was nothing to read at all, and this is reported as missing data
      // in the range's column.
      if (null == doubleData_array)
      {
        throw new KnnException(EXC_MSG_MISSING_DATA_IN_COL + addressAndRangeHelper.toColumnName(range.Column));
      }
      // Indexes run from 1 to the upper bound of the first dimension; rows 9 to 20, for example,
      // give indexes 1 to 12, and range cell i sits at array index [i, 1].
      for (int i = 1; i < doubleData_array.GetUpperBound(0) + 1; i++)
      {
        try
        {
          if (null == doubleData_array[i, 1])
          {
            Excel.Range invalidCell = (Excel.Range)range.Cells[i, 1];
            invalidCells.Add(invalidCell);
            continue;
          }

          // Unboxing to double succeeds only for numbers. Anything else throws
          // InvalidCastException, which is caught below and recorded as an invalid cell.
          double element = (double)doubleData_array[i, 1];
          resolvedList.Add(element);
        }
        catch (InvalidCastException)
        {
          Excel.Range invalidCell = (Excel.Range)range.Cells[i, 1];
          invalidCells.Add(invalidCell);
        }
      }
      // Example: an empty B12 and a text value in B15 give one message listing both addresses, and
      // no values are returned.
      if (invalidCells.Count != 0)
      {
        resolvedList.Clear();
        throw new KnnException(toInvalidCellMessageStr(invalidCells));
      }
      return resolvedList;
    }
    
    /// <summary>
    /// Builds the invalid-input text followed by each cell's A1 address, separated by ", ", with no
    /// separator after the last address.
    /// </summary>
    public string toInvalidCellMessageStr(IList<Excel.Range> invalidCells)
    {
      StringBuilder invalidRangeBuilder = new StringBuilder();
      invalidRangeBuilder.Append(EXC_MSG_INVALID_INPUT_DATA);
      for (int i = 0; i < invalidCells.Count; i++)
      {
        Excel.Range invalidCell = invalidCells[i];
        invalidRangeBuilder.Append(invalidCell.get_Address(missing, missing, Excel.XlReferenceStyle.xlA1, missing, missing));
        if (i < invalidCells.Count - 1)
          invalidRangeBuilder.Append(", ");
      }
      return invalidRangeBuilder.ToString();
    }

    /// <summary>
    /// Returns the number in a one-cell range; a multi-cell range raises ArgumentException. Only a
    /// value stored as a double passes the unboxing cast, and readInputData has already rejected a
    /// blank reference cell. A non-numeric entry therefore ends in the generic catch of
    /// button1_Click.
    /// </summary>
    private double extractAtomicDoubleCellValue(Excel.Range range)
    {
      if (range.Count != 1)
      {
        throw new ArgumentException("Invalid reference data!");
      }
      double resultValue = double.NaN;
      try
      {
        resultValue = (double)range.get_Value(missing);
      }
      catch (InvalidCastException ice)
      {
        // just re-throw
        throw ice;
      }
      return resultValue;
    }

    #endregion Data Conversion helper routines

    #region Output of Euclid Distance

    /// <summary>
    /// Writes each checked column's correlation coefficient into row 3 and its standard deviation
    /// into row 4, and blanks both cells for unchecked columns.
    /// </summary>
    private void setCorrelAndStdev()
    {
      IList<double> correlCoeffs = knnImpl.getCorrelationCoefficients();
      IList<double> standardDeviations = knnImpl.getStandardDeviations();
      // i walks all 30 boxes while j advances only for checked ones, so the j-th checked column
      // gets entry j of the result lists, matching the order in which readInputData built the
      // input tuples. For example, with C, D and F checked, C gets entry 0, D entry 1 and F entry
      // 2.
      for (int i = 0, j = 0; i < columnCheckBoxes.Count; i++)
      {
        Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox = columnCheckBoxes[i];
        int columnNumber = checkBox.TopLeftCell.Column;
        Excel.Range correlRange = (Excel.Range)this.Cells[ROW_NUMBER_CORR_COEFF, columnNumber];
        Excel.Range stdevRange = (Excel.Range)this.Cells[ROW_NUMBER_STD_DEV, columnNumber];
        if (checkBox.Checked)
        {
          correlRange.Value2 = correlCoeffs[j];
          stdevRange.Value2 = standardDeviations[j];
          j++;
        }
        else
        {
          // Assigning missing blanks the cell.
          correlRange.Value2 = missing;
          stdevRange.Value2 = missing;
        }
      }
    }

    /// <summary>
    /// Writes each data row's distance into column AF and its rank into column AG, in the rows'
    /// sheet order. The distances arrive sorted ascending, each paired with its row offset from row
    /// 9. The position in that order plus 1 is the rank, and the offset decides the output row;
    /// each column is written in one block assignment.
    /// </summary>
    private void setEuclideanDistancesAndRank()
    {
      SortedDictionary<double, int> euclideanDistancesOrdered = knnImpl.getEuclideanDistances();
      object[,] eucDistOutput = new object[euclideanDistancesOrdered.Count, 1];
      object[,] rankOutput = new object[euclideanDistancesOrdered.Count, 1];
      int lastUsedOutputRowNumber = 0;
      // Example: distances {0.5 → offset 2, 1.2 → offset 0, 3.0 → offset 1} give rank 1 to row 11,
      // rank 2 to row 9 and rank 3 to row 10, and lastUsedOutputRowNumber ends at 2.
      for (int count = 0; count < euclideanDistancesOrdered.Count; count++)
      {
        KeyValuePair<double, int> pair = euclideanDistancesOrdered.ElementAt(count);
        int initialUnorderedRowPosition = pair.Value;
        eucDistOutput[initialUnorderedRowPosition, 0] = pair.Key;
        rankOutput[initialUnorderedRowPosition, 0] = count + 1;
        if (pair.Value > lastUsedOutputRowNumber)
        {
          lastUsedOutputRowNumber = pair.Value;
        }
      }
      // The output block runs from row 9 to row 9 plus the largest offset, which in the example
      // above is rows 9 to 11 in AF and AG.
      Excel.Range firstOutputCell = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, COLUMN_NUMBER_EUCLID_DIST];
      Excel.Range lastOutputCell = (Excel.Range)this.Cells[lastUsedOutputRowNumber + ROW_NUMBER_INPUT_DATA_FIRST_ROW, COLUMN_NUMBER_EUCLID_DIST];
      Excel.Range eucDistsOutputRange = this.get_Range(firstOutputCell, lastOutputCell);
      eucDistsOutputRange.Value2 = eucDistOutput;

      Excel.Range firstRankOutputCell = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, COLUMN_NUMBER_RANKING];
      Excel.Range lastRankOutputCell = (Excel.Range)this.Cells[lastUsedOutputRowNumber + ROW_NUMBER_INPUT_DATA_FIRST_ROW, COLUMN_NUMBER_RANKING];
      Excel.Range rankOutputRange = this.get_Range(firstRankOutputCell, lastRankOutputCell);
      rankOutputRange.Value2 = rankOutput;
    }

    /// <summary>
    /// Marks the k rows with the smallest distances in bold italic, from column B to AG. First it
    /// undoes the marks of the previous run, whose address is stored in
    /// nearestNeighboursRowsAddrStr.
    /// </summary>
    private void highlightKNearestNeighbours(int k)
    {
      SortedDictionary<double, int> euclideanDistancesOrdered = knnImpl.getEuclideanDistances();

      //first clear old ranges
      if (null != nearestNeighboursRowsAddrStr && !string.Empty.Equals(nearestNeighboursRowsAddrStr))
      {
        // Only the rows stored by the previous run lose bold, italic and borders here; rows marked
        // in other ways keep their formatting.
        Excel.Range nearestNeighboursRows = this.get_Range(nearestNeighboursRowsAddrStr, missing);
        nearestNeighboursRows.Font.Bold = false;
        nearestNeighboursRows.Font.Italic = false;
        nearestNeighboursRows.Borders.LineStyle = Excel.XlLineStyle.xlLineStyleNone;
      }

      // Areas in a multi-area address are joined with a comma, which the object model expects
      // whatever the culture's list separator. Example: "B12:AG12,B9:AG9".
      string separator = ",";
      StringBuilder addrStrBuilder = new StringBuilder();
      // The first k entries of the sorted distances are the k nearest rows. For example, k = 2
      // with nearest offsets 3 and 0 gives sheet rows 12 and 9, in that order.
      for (int i = 0; i < k; i++)
      {
        KeyValuePair<double, int> pair = euclideanDistancesOrdered.ElementAt(i);
        int rowNumber = pair.Value + ROW_NUMBER_INPUT_DATA_FIRST_ROW;
        string cellAddr1 = addressAndRangeHelper.assembleCellAddress(COLUMN_NUMBER_INPUT_DATA_FIRST_COLUMN, rowNumber, false);
        string cellAddr2 = addressAndRangeHelper.assembleCellAddress(COLUMN_NUMBER_RANKING, rowNumber, false);
        addrStrBuilder.Append(cellAddr1).Append(":").Append(cellAddr2);
        if (i + 1 < k)
        {
          addrStrBuilder.Append(separator);
        }
        else
        {
          // The address is stored only after the last area is appended, so it holds the complete
          // list and the next run can undo exactly these rows.
          nearestNeighboursRowsAddrStr = addrStrBuilder.ToString();
        }
      }

      Excel.Range nearestNeighboursRange = this.get_Range(nearestNeighboursRowsAddrStr, missing);
      nearestNeighboursRange.Font.Italic = true;
      nearestNeighboursRange.Font.Bold = true;
    }

    #endregion Output of Euclid Distance

    #region Checkbox Handling

    /// <summary>
    /// Sets targetDataColumnNumber to the box's column in both cases. When the radio button is
    /// checked, the box is unchecked and disabled, its row 7 cell is marked red through
    /// selectYCell, and the column from row 9 down turns light orange. Otherwise the box is
    /// re-enabled and the column's color removed.
    /// </summary>
    private void performRadioButtonChecking(RadioButton radioButton, Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox)
    {
      targetDataColumnNumber = checkBox.TopLeftCell.Column;
      Excel.Range upperCell = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, targetDataColumnNumber];
      Excel.Range lowerCell = (Excel.Range)this.Cells[this.Rows.Count, targetDataColumnNumber];
      Excel.Range columnRange = this.get_Range(upperCell, lowerCell);
      if (radioButton.Checked)
      {
        if (checkBox.Checked)
        {
          checkBox.Checked = false;
        }
        if (checkBox.Enabled)
        {
          checkBox.Enabled = false;
        }
        selectYCell(ROW_NUMBER_REFERENCE_DATA, targetDataColumnNumber);
        columnRange.Interior.ColorIndex = COLOR_INDEX_LIGHT_ORANGE;
      }
      else
      {
        if (!checkBox.Enabled)
        {
          checkBox.Enabled = true;
        }
        columnRange.Interior.ColorIndex = COLOR_INDEX_NONE;
      }
    }

    /// <summary>
    /// Colors the given cell red as the Y reference cell. Once initialized, it first removes the
    /// color from row 7 of the column in targetDataColumnNumber, so a caller that moves the mark
    /// has to call this before updating that field.
    /// </summary>
    private void selectYCell(int newRowNumber, int newColumnNumber)
    {
      Excel.Range oldBoundsCell;
      if (isInitialized)
      {
        oldBoundsCell = (Excel.Range)this.Cells[ROW_NUMBER_REFERENCE_DATA, targetDataColumnNumber];
        oldBoundsCell.Interior.ColorIndex = COLOR_INDEX_NONE;
      }
      Excel.Range newBoundsCell = (Excel.Range)this.Cells[newRowNumber, newColumnNumber];
      newBoundsCell.Interior.ColorIndex = COLOR_INDEX_RED;

    }

    #endregion Checkbox Handling

    #region Chart handling

    /// <summary>
    /// Redraws the distance/Y scatter chart. It lifts sheet protection if set and creates the chart
    /// on the first call. It then replaces all series with the k nearest points in magenta, the
    /// others in black and the estimate in red, aligns the secondary axes with the primary ones,
    /// and re-protects the sheet with the flags saved at entry. It reads ranks from column AG and
    /// the estimate from row 7 of the Y column.
    /// </summary>
    private void drawChart(int k)
    {
      // The protection flags are saved before unprotecting, because Protect at the end rebuilds
      // the protection from these values.
      bool protectionWasNeccessary = this.ProtectContents;
      bool drawingObjectsWereProtected = this.ProtectDrawingObjects, scenariosWereProtected = this.ProtectScenarios, userInterfaceOnly = this.ProtectionMode;
      if (protectionWasNeccessary)
      {
        this.Unprotect(WORKSHEET_PROTECTION_PASSWORD);
      }

      // The chart, its title and its axis titles are set up only once; later runs keep the same
      // chart and just replace its series.
      if (null == chartObject)
      {
        chartObject = chartObjects.Add(CHART_LEFT, CHART_TOP, CHART_WIDTH, CHART_HEIGHT);
        chart = chartObject.Chart;
        chart.ProtectData = false;
        chart.ProtectFormatting = false;
        chart.ProtectGoalSeek = false;
        chart.ProtectSelection = false;
        chart.ChartType = Excel.XlChartType.xlXYScatter;
        chart.HasTitle = true;
        chart.ChartTitle.Text = "Euklidische Distanz/Y-Wert Chart";
        Excel.Axis xAxis = (Excel.Axis)chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary);
        xAxis.HasTitle = true;
        xAxis.AxisTitle.Text = "Euklidische Distanz";
        Excel.Axis yAxis = (Excel.Axis)chart.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary);
        yAxis.HasTitle = true;
        yAxis.AxisTitle.Text = "Y-Werte";
      }

      // Old series are removed first so each run shows only the current points.
      Excel.SeriesCollection seriesCollection = (Excel.SeriesCollection)chart.SeriesCollection(missing);
      deleteAllSeries(seriesCollection);

      // prepare sorted Y values
      Excel.Range firstCellOfYValues = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, COLUMN_NUMBER_RANKING];
      // Covers column AG from row 9 to its last used cell, which holds the ranks just written.
      Excel.Range lastCellOfYValues = guessUsedRangeInColumn(firstCellOfYValues);
      Excel.Range yRange = this.get_Range(firstCellOfYValues, lastCellOfYValues);

      IList<string> nearestNeighbourCellXAddrStrs = new List<string>();
      IList<string> nearestNeighbourCellYAddrStrs = new List<string>();
      IList<string> nonNearestNeighbourCellXAddrStrs = new List<string>();
      IList<string> nonNearestNeighbourCellYAddrStrs = new List<string>();

      // Ranks come back as doubles because Excel stores numbers as double; array row r corresponds
      // to sheet row r - 1 + 9.
      object[,] yRankValues = (object[,])yRange.get_Value(missing);
      for (int row = 1; row < yRankValues.GetUpperBound(0) + 1; row++)
      {
        double rank = (double)yRankValues[row, 1];
        int rowNum = row - 1 + ROW_NUMBER_INPUT_DATA_FIRST_ROW;
        // Each point takes its X from column AF (distance) and its Y from the selected Y column in
        // the same row.
        string addrXValue = addressAndRangeHelper.assembleCellAddress(addressAndRangeHelper.toColumnName(COLUMN_NUMBER_EUCLID_DIST), rowNum);
        string addrYValue = addressAndRangeHelper.assembleCellAddress(selectedYColumnName, rowNum);
        // Rank k or better puts the row in the nearest-neighbour series; with k = 8, ranks 1 to 8
        // go to the magenta series and the rest to the black one.
        if (rank <= k)
        {
          nearestNeighbourCellXAddrStrs.Add(addrXValue);
          nearestNeighbourCellYAddrStrs.Add(addrYValue);
        }
        else {
          nonNearestNeighbourCellXAddrStrs.Add(addrXValue);
          nonNearestNeighbourCellYAddrStrs.Add(addrYValue);
        }
      }

      // Each of the two series is created only when it has at least one point; with k equal to the
      // row count, for example, only the nearest-neighbour series exists.
      if (nearestNeighbourCellXAddrStrs.Count > 0)
      {
        Excel.Series nearestNeighbourSeries = seriesCollection.NewSeries();
        nearestNeighbourSeries.MarkerBackgroundColorIndex = (Excel.XlColorIndex)COLOR_INDEX_MAGENTA;
        nearestNeighbourSeries.MarkerForegroundColorIndex = (Excel.XlColorIndex)COLOR_INDEX_MAGENTA;
        nearestNeighbourSeries.Name = "k nächste Nachbarn";
        nearestNeighbourSeries.HasDataLabels = false;
        nearestNeighbourSeries.XValues = addressAndRangeHelper.assembleRange(nearestNeighbourCellXAddrStrs);
        nearestNeighbourSeries.Values = addressAndRangeHelper.assembleRange(nearestNeighbourCellYAddrStrs);
      }

      if (nonNearestNeighbourCellXAddrStrs.Count > 0)
      {
        Excel.Series nonNearestNeighbourSeries = seriesCollection.NewSeries();
        nonNearestNeighbourSeries.MarkerBackgroundColorIndex = (Excel.XlColorIndex)COLOR_INDEX_BLACK;
        nonNearestNeighbourSeries.MarkerForegroundColorIndex = (Excel.XlColorIndex)COLOR_INDEX_BLACK;
        nonNearestNeighbourSeries.Name = "Nicht ausgewählt";
        nonNearestNeighbourSeries.HasDataLabels = false;
        nonNearestNeighbourSeries.XValues = addressAndRangeHelper.assembleRange(nonNearestNeighbourCellXAddrStrs);
        nonNearestNeighbourSeries.Values = addressAndRangeHelper.assembleRange(nonNearestNeighbourCellYAddrStrs);
      }

      // The estimate is one point with X taken from B2 and Y from row 7 of the Y column, plotted
      // on the secondary axis group.
      Excel.Series estimationValue = seriesCollection.NewSeries();

      // Whatever B2 held is replaced by this 0 on every draw, so the estimate sits at distance 0.
      Excel.Range minLocationDummyRange = this.get_Range("$B$2", missing);
      minLocationDummyRange.Value2 = 0;

      estimationValue.MarkerBackgroundColorIndex = (Excel.XlColorIndex)COLOR_INDEX_RED;
      estimationValue.MarkerForegroundColorIndex = (Excel.XlColorIndex)COLOR_INDEX_RED;
      estimationValue.XValues = minLocationDummyRange;
      Excel.Range targetDataRefRange = (Excel.Range)this.Cells[ROW_NUMBER_REFERENCE_DATA, targetDataColumnNumber];
      estimationValue.Values = targetDataRefRange;
      estimationValue.Name = "Schätzwert";
      estimationValue.HasDataLabels = false;
      estimationValue.AxisGroup = Excel.XlAxisGroup.xlSecondary;

      // The secondary value axis takes the primary one's minimum and maximum, so the estimate
      // point uses the same Y scale as the data points; its labels are hidden so only the primary
      // scale shows.
      Excel.Axis secondY = (Excel.Axis)chart.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlSecondary);
      Excel.Axis primaryY = (Excel.Axis)chart.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary);
      secondY.MinimumScale = primaryY.MinimumScale;
      secondY.MaximumScale = primaryY.MaximumScale;
     
      secondY.TickLabelPosition = Excel.XlTickLabelPosition.xlTickLabelPositionNone;


      // A secondary category axis is switched on and given the primary X range, with its ticks and
      // labels hidden; only its red border line stays visible.
      chart.set_HasAxis(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlSecondary, true);
      Excel.Axis secondX = (Excel.Axis)chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlSecondary);
      Excel.Axis primaryX = (Excel.Axis)chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary);
      secondX.MinimumScale = primaryX.MinimumScale;
      secondX.MaximumScale = primaryX.MaximumScale;
      secondX.MajorTickMark = Excel.XlTickMark.xlTickMarkNone;
      secondX.MinorTickMark = Excel.XlTickMark.xlTickMarkNone;
      secondX.TickLabelPosition = Excel.XlTickLabelPosition.xlTickLabelPositionNone;

      secondX.Border.ColorIndex = (Excel.XlColorIndex)COLOR_INDEX_RED;
      // The secondary category axis crosses the secondary value axis at the estimate, which draws
      // the red line across the plot at the estimate's height. The cast expects row 7 to hold the
      // number written by button1_Click.
      secondY.CrossesAt = (double)targetDataRefRange.Value2;
      chart.Refresh();
      // Re-protects with contents protection on and with the saved drawing-object, scenario and
      // interface-only flags; the Allow* options are read from the sheet's current Protection
      // settings.
      if (protectionWasNeccessary)
      {
        this.Protect(WORKSHEET_PROTECTION_PASSWORD, drawingObjectsWereProtected, true, scenariosWereProtected, userInterfaceOnly, this.Protection.AllowFormattingCells, this.Protection.AllowFormattingColumns, this.Protection.AllowFormattingRows, this.Protection.AllowInsertingColumns, this.Protection.AllowInsertingRows, this.Protection.AllowInsertingHyperlinks, this.Protection.AllowDeletingColumns, this.Protection.AllowDeletingRows, this.Protection.AllowSorting, this.Protection.AllowFiltering, this.Protection.AllowUsingPivotTables);
      }
    }

    private void deleteAllSeries(Excel.SeriesCollection seriesCollection)
    {
      foreach (Excel.Series series in seriesCollection)
      {
        series.Delete();
      }
    }

    #endregion Chart handling

    #region Checkbox Events

    /// <summary>
    /// All thirty CheckedChanged handlers pass the box that raised the event to
    /// selectInputDataColumn, so one shared method serves every column.
    /// </summary>
    private void checkBox_x1_CheckedChanged(object sender, EventArgs e) 
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x2_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }
    
    private void checkBox_x3_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }
    
    private void checkBox_x4_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x5_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x6_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x7_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x8_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x9_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x10_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x11_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x12_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x13_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x14_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x15_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x16_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x17_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x18_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x19_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x20_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x21_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x22_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x23_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x24_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x25_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x26_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x27_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x28_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x29_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    private void checkBox_x30_CheckedChanged(object sender, EventArgs e)
    {
      selectInputDataColumn((Microsoft.Office.Tools.Excel.Controls.CheckBox)sender);
    }

    /// <summary>
    /// Recolors a column to show whether it is an input. Checked gives a light-blue row 7 cell and
    /// a light-yellow column from row 9 to the last row; unchecked removes both colors. It also
    /// runs when comboBox_y_SelectedIndexChanged unchecks a box, which is why that handler applies
    /// the Y colors only after unchecking.
    /// </summary>
    private void selectInputDataColumn(Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox)
    {
      int currentTargetDataColumnNumber = checkBox.TopLeftCell.Column;
      Excel.Range boundsCell = (Excel.Range)this.Cells[ROW_NUMBER_REFERENCE_DATA, currentTargetDataColumnNumber];
      Excel.Range anchorCell = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, currentTargetDataColumnNumber];
      Excel.Range endCell = (Excel.Range)this.Cells[this.Rows.Count, currentTargetDataColumnNumber];
      Excel.Range dataRange = this.get_Range(anchorCell, endCell);
      if (checkBox.Checked)
      {
        boundsCell.Interior.ColorIndex = COLOR_INDEX_LIGHT_BLUE;
        dataRange.Interior.ColorIndex = COLOR_INDEX_LIGHT_YELLOW;
      }
      else
      {
        boundsCell.Interior.ColorIndex = COLOR_INDEX_NONE;
        dataRange.Interior.ColorIndex = COLOR_INDEX_NONE;
      }
    }

    #endregion Checkbox Events

    #region VSTO generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void InternalStartup() {
      // Attaches every control handler plus the Startup and Shutdown handlers.
      // FinishInitialization calls this before OnStartup, so the handlers are attached when
      // Sheet1_Startup assigns the combo box indexes.
      this.checkBox_x1.CheckedChanged += new System.EventHandler(this.checkBox_x1_CheckedChanged);
      this.checkBox_x2.CheckedChanged += new System.EventHandler(this.checkBox_x2_CheckedChanged);
      this.checkBox_x3.CheckedChanged += new System.EventHandler(this.checkBox_x3_CheckedChanged);
      this.checkBox_x4.CheckedChanged += new System.EventHandler(this.checkBox_x4_CheckedChanged);
      this.checkBox_x5.CheckedChanged += new System.EventHandler(this.checkBox_x5_CheckedChanged);
      this.checkBox_x6.CheckedChanged += new System.EventHandler(this.checkBox_x6_CheckedChanged);
      this.comboBox_k.SelectedIndexChanged += new System.EventHandler(this.comboBox_k_SelectedIndexChanged);
      this.button1.Click += new System.EventHandler(this.button1_Click);
      this.checkBox_x7.CheckedChanged += new System.EventHandler(this.checkBox_x7_CheckedChanged);
      this.checkBox_x8.CheckedChanged += new System.EventHandler(this.checkBox_x8_CheckedChanged);
      this.checkBox_x9.CheckedChanged += new System.EventHandler(this.checkBox_x9_CheckedChanged);
      this.checkBox_x10.CheckedChanged += new System.EventHandler(this.checkBox_x10_CheckedChanged);
      this.checkBox_x11.CheckedChanged += new System.EventHandler(this.checkBox_x11_CheckedChanged);
      this.checkBox_x12.CheckedChanged += new System.EventHandler(this.checkBox_x12_CheckedChanged);
      this.checkBox_x13.CheckedChanged += new System.EventHandler(this.checkBox_x13_CheckedChanged);
      this.checkBox_x14.CheckedChanged += new System.EventHandler(this.checkBox_x14_CheckedChanged);
      this.checkBox_x15.CheckedChanged += new System.EventHandler(this.checkBox_x15_CheckedChanged);
      this.checkBox_x16.CheckedChanged += new System.EventHandler(this.checkBox_x16_CheckedChanged);
      this.checkBox_x17.CheckedChanged += new System.EventHandler(this.checkBox_x17_CheckedChanged);
      this.checkBox_x18.CheckedChanged += new System.EventHandler(this.checkBox_x18_CheckedChanged);
      this.checkBox_x19.CheckedChanged += new System.EventHandler(this.checkBox_x19_CheckedChanged);
      this.checkBox_x20.CheckedChanged += new System.EventHandler(this.checkBox_x20_CheckedChanged);
      this.checkBox_x21.CheckedChanged += new System.EventHandler(this.checkBox_x21_CheckedChanged);
      this.checkBox_x22.CheckedChanged += new System.EventHandler(this.checkBox_x22_CheckedChanged);
      this.checkBox_x23.CheckedChanged += new System.EventHandler(this.checkBox_x23_CheckedChanged);
      this.checkBox_x24.CheckedChanged += new System.EventHandler(this.checkBox_x24_CheckedChanged);
      this.checkBox_x25.CheckedChanged += new System.EventHandler(this.checkBox_x25_CheckedChanged);
      this.checkBox_x26.CheckedChanged += new System.EventHandler(this.checkBox_x26_CheckedChanged);
      this.checkBox_x27.CheckedChanged += new System.EventHandler(this.checkBox_x27_CheckedChanged);
      this.checkBox_x28.CheckedChanged += new System.EventHandler(this.checkBox_x28_CheckedChanged);
      this.checkBox_x29.CheckedChanged += new System.EventHandler(this.checkBox_x29_CheckedChanged);
      this.checkBox_x30.CheckedChanged += new System.EventHandler(this.checkBox_x30_CheckedChanged);
      this.comboBox_y.SelectedIndexChanged += new System.EventHandler(this.comboBox_y_SelectedIndexChanged);
      this.clearFormatButton.Click += new System.EventHandler(this.clearFormatButton_Click);
      this.Shutdown += new System.EventHandler(this.Sheet1_Shutdown);
      this.Startup += new System.EventHandler(this.Sheet1_Startup);
    }
    
    #region Vom Designer generierter Code
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public Sheet1() : 
        base("Sheet1", "Sheet1") {
    }
    
    /// <summary>
    /// Diese Methode wird während der generierten Startsequenz aufgerufen.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    protected override void Initialize() {
      base.Initialize();
      Globals.Sheet1 = this;
      System.Windows.Forms.Application.EnableVisualStyles();
      this.InitializeCachedData();
      // InitializeControls must run before InitializeComponents, which sets properties on the
      // control objects created there.
      this.InitializeControls();
      this.InitializeComponents();
      this.InitializeData();
    }
    
    /// <summary>
    /// Diese Methode wird während der generierten Startsequenz aufgerufen.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    protected override void FinishInitialization() {
      this.InternalStartup();
      this.OnStartup();
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    protected override void InitializeDataBindings() {
      this.BeginInitialization();
      this.BindToData();
      this.EndInitialization();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void InitializeCachedData() {
      // Without a data host there is no cached data to restore; with one, cached members are
      // filled only once its cache is initialized.
      if ((this.DataHost == null)) {
        return;
      }
      if (this.DataHost.IsCacheInitialized) {
        this.DataHost.FillCachedData(this);
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void InitializeData() {
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void BindToData() {
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void StartCaching(string MemberName) {
      this.DataHost.StartCaching(this, MemberName);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void StopCaching(string MemberName) {
      this.DataHost.StopCaching(this, MemberName);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private bool IsCached(string MemberName) {
      return this.DataHost.IsCached(this, MemberName);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void BeginInitialization() {
      this.BeginInit();
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void EndInitialization() {
      this.EndInit();
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void InitializeControls() {
      // Creates the 30 check boxes, two combo boxes and two buttons as host controls on this
      // sheet, each named after its field.
      this.checkBox_x1 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "1CD53F0DB1688014C17191CF1BC8679ECCC681", "1CD53F0DB1688014C17191CF1BC8679ECCC681", this, "checkBox_x1");
      this.checkBox_x2 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "2A6EADFE222C1024242289602508FB20D23392", "2A6EADFE222C1024242289602508FB20D23392", this, "checkBox_x2");
      this.checkBox_x3 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "3B43127123D5353487C3828F32C5FB24A3C773", "3B43127123D5353487C3828F32C5FB24A3C773", this, "checkBox_x3");
      this.checkBox_x4 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "55C8F18845D052546425A8B65A0A4ECAE9C8F5", "55C8F18845D052546425A8B65A0A4ECAE9C8F5", this, "checkBox_x4");
      this.checkBox_x5 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "653C360BA6339C641166A7C763C32AB4787A16", "653C360BA6339C641166A7C763C32AB4787A16", this, "checkBox_x5");
      this.checkBox_x6 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "75DDA9FC27530C748E97ABEE74EAD00A5ECFD7", "75DDA9FC27530C748E97ABEE74EAD00A5ECFD7", this, "checkBox_x6");
      this.checkBox_x7 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "891E285B7843F0846C7886738A985D0BE67178", "891E285B7843F0846C7886738A985D0BE67178", this, "checkBox_x7");
      this.checkBox_x8 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "942FD7A0D9F0B89420E99A639D98DFB3E652B9", "942FD7A0D9F0B89420E99A639D98DFB3E652B9", this, "checkBox_x8");
      this.checkBox_x9 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "1C4DF90441F9D914235180E911C085D5ED2A61", "1C4DF90441F9D914235180E911C085D5ED2A61", this, "checkBox_x9");
      this.checkBox_x10 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "1B93BFFAE107C0148201B88912380FFB15FC81", "1B93BFFAE107C0148201B88912380FFB15FC81", this, "checkBox_x10");
      this.checkBox_x11 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "10F51C1481ADCC1417F1A88813AC9B040BDCF1", "10F51C1481ADCC1417F1A88813AC9B040BDCF1", this, "checkBox_x11");
      this.checkBox_x12 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "1655B15BE199D414DF81833A1F830A4D4DF381", "1655B15BE199D414DF81833A1F830A4D4DF381", this, "checkBox_x12");
      this.checkBox_x13 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "1DCAE246A1C426143621BCD21301C10BDBB3B1", "1DCAE246A1C426143621BCD21301C10BDBB3B1", this, "checkBox_x13");
      this.checkBox_x14 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "1F31533B114B491465D180141A43A5651277A1", "1F31533B114B491465D180141A43A5651277A1", this, "checkBox_x14");
      this.checkBox_x15 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "1241790831F45A141DE1A2B01638C7B91E0081", "1241790831F45A141DE1A2B01638C7B91E0081", this, "checkBox_x15");
      this.checkBox_x16 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "18F2BB90A1C09414AC418E4C17FBD064A69D61", "18F2BB90A1C09414AC418E4C17FBD064A69D61", this, "checkBox_x16");
      this.checkBox_x17 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "3B02167CE3A7AA34AC53A20A35C4965FF31CD3", "3B02167CE3A7AA34AC53A20A35C4965FF31CD3", this, "checkBox_x17");
      this.checkBox_x18 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "101CFEDA61ECD114197191EA1F48D8DE715121", "101CFEDA61ECD114197191EA1F48D8DE715121", this, "checkBox_x18");
      this.checkBox_x19 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "1B9F7747B11A5F143611B54B165A308C2B64D1", "1B9F7747B11A5F143611B54B165A308C2B64D1", this, "checkBox_x19");
      this.checkBox_x20 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "2B2FA98F12C41C249FA285282A57C55B07A552", "2B2FA98F12C41C249FA285282A57C55B07A552", this, "checkBox_x20");
      this.checkBox_x21 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "2975912DF2228F241C42AAD82DFD0EEA6D1552", "2975912DF2228F241C42AAD82DFD0EEA6D1552", this, "checkBox_x21");
      this.checkBox_x22 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "2013A635D2D25024CA82A2A3267FADC7FD5382", "2013A635D2D25024CA82A2A3267FADC7FD5382", this, "checkBox_x22");
      this.checkBox_x23 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "240D7F7DA2E6672445F2923F282F9AC7DDC0D2", "240D7F7DA2E6672445F2923F282F9AC7DDC0D2", this, "checkBox_x23");
      this.checkBox_x24 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "227A806DA20DBB245742A4D12CF9D0E1FECC72", "227A806DA20DBB245742A4D12CF9D0E1FECC72", this, "checkBox_x24");
      this.checkBox_x25 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "2E6335E4A2115D246702A1562EBA05C4CD8B42", "2E6335E4A2115D246702A1562EBA05C4CD8B42", this, "checkBox_x25");
      this.checkBox_x26 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "2C6DE8ADC2876124C2B29A7C2583F9A8516CC2", "2C6DE8ADC2876124C2B29A7C2583F9A8516CC2", this, "checkBox_x26");
      this.checkBox_x27 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "2E1874C9C2EE442470A2B62026592152BB3782", "2E1874C9C2EE442470A2B62026592152BB3782", this, "checkBox_x27");
      this.checkBox_x28 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "22EAAB7FD2C2942470F2B9D5213739EDAD6D22", "22EAAB7FD2C2942470F2B9D5213739EDAD6D22", this, "checkBox_x28");
      this.checkBox_x29 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "2046282E32DF87245422BA842FA2C1EB2A3DB2", "2046282E32DF87245422BA842FA2C1EB2A3DB2", this, "checkBox_x29");
      this.checkBox_x30 = new Microsoft.Office.Tools.Excel.Controls.CheckBox(this.ItemProvider, this.HostContext, "3AB03D7973F76034CCD3B4CC36D438E92E97B3", "3AB03D7973F76034CCD3B4CC36D438E92E97B3", this, "checkBox_x30");
      this.comboBox_k = new Microsoft.Office.Tools.Excel.Controls.ComboBox(this.ItemProvider, this.HostContext, "33ED3A4B330BA03438F3BCD7324A47A8FA6663", "33ED3A4B330BA03438F3BCD7324A47A8FA6663", this, "comboBox_k");
      this.comboBox_y = new Microsoft.Office.Tools.Excel.Controls.ComboBox(this.ItemProvider, this.HostContext, "3834B048E335F534DD238A5431A169AA91D803", "3834B048E335F534DD238A5431A169AA91D803", this, "comboBox_y");
      this.button1 = new Microsoft.Office.Tools.Excel.Controls.Button(this.ItemProvider, this.HostContext, "3E9447A963F90C34B353AA3B32B94778900A83", "3E9447A963F90C34B353AA3B32B94778900A83", this, "button1");
      this.clearFormatButton = new Microsoft.Office.Tools.Excel.Controls.Button(this.ItemProvider, this.HostContext, "333E6DD6C3CC6834BA43BEB0325F90B36A4CD3", "333E6DD6C3CC6834BA43BEB0325F90B36A4CD3", this, "clearFormatButton");
    }
    
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private void InitializeComponents() {
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

      // Column B starts as the Y column, so its box starts disabled and unchecked, matching
      // selectYCellAndColumn.
      this.checkBox_x1.Enabled = false;
      this.checkBox_x1.Name = "checkBox_x1";
      this.checkBox_x1.Text = "x1";

      // x2 to x6 start checked, giving five input columns by default.
      this.checkBox_x2.Checked = true;
      this.checkBox_x2.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBox_x2.Name = "checkBox_x2";
      this.checkBox_x2.Text = "x2";

      this.checkBox_x3.Checked = true;
      this.checkBox_x3.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBox_x3.Name = "checkBox_x3";
      this.checkBox_x3.Text = "x3";

      this.checkBox_x4.Checked = true;
      this.checkBox_x4.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBox_x4.Name = "checkBox_x4";
      this.checkBox_x4.Text = "x4";

      this.checkBox_x5.Checked = true;
      this.checkBox_x5.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBox_x5.Name = "checkBox_x5";
      this.checkBox_x5.Text = "x5";

      this.checkBox_x6.Checked = true;
      this.checkBox_x6.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBox_x6.Name = "checkBox_x6";
      this.checkBox_x6.Text = "x6";
      this.checkBox_x7.Name = "checkBox_x7";
      this.checkBox_x7.Text = "x7";
      this.checkBox_x8.Name = "checkBox_x8";
      this.checkBox_x8.Text = "x8";
      this.checkBox_x9.Name = "checkBox_x9";
      this.checkBox_x9.Text = "x9";
      this.checkBox_x10.Name = "checkBox_x10";
      this.checkBox_x10.Text = "x10";
      this.checkBox_x11.Name = "checkBox_x11";
      this.checkBox_x11.Text = "x11";
      this.checkBox_x12.Name = "checkBox_x12";
      this.checkBox_x12.Text = "x12";
      this.checkBox_x13.Name = "checkBox_x13";
      this.checkBox_x13.Text = "x13";
      this.checkBox_x14.Name = "checkBox_x14";
      this.checkBox_x14.Text = "x14";
      this.checkBox_x15.Name = "checkBox_x15";
      this.checkBox_x15.Text = "x15";
      this.checkBox_x16.Name = "checkBox_x16";
      this.checkBox_x16.Text = "x16";
      this.checkBox_x17.Name = "checkBox_x17";
      this.checkBox_x17.Text = "x17";
      this.checkBox_x18.Name = "checkBox_x18";
      this.checkBox_x18.Text = "x18";
      this.checkBox_x19.Name = "checkBox_x19";
      this.checkBox_x19.Text = "x19";
      this.checkBox_x20.Name = "checkBox_x20";
      this.checkBox_x20.Text = "x20";
      this.checkBox_x21.Name = "checkBox_x21";
      this.checkBox_x21.Text = "x21";
      this.checkBox_x22.Name = "checkBox_x22";
      this.checkBox_x22.Text = "x22";
      this.checkBox_x23.Name = "checkBox_x23";
      this.checkBox_x23.Text = "x23";
      this.checkBox_x24.Name = "checkBox_x24";
      this.checkBox_x24.Text = "x24";
      this.checkBox_x25.Name = "checkBox_x25";
      this.checkBox_x25.Text = "x25";
      this.checkBox_x26.Name = "checkBox_x26";
      this.checkBox_x26.Text = "x26";
      this.checkBox_x27.Name = "checkBox_x27";
      this.checkBox_x27.Text = "x27";
      this.checkBox_x28.Name = "checkBox_x28";
      this.checkBox_x28.Text = "x28";
      this.checkBox_x29.Name = "checkBox_x29";
      this.checkBox_x29.Text = "x29";
      this.checkBox_x30.BackColor = System.Drawing.SystemColors.Window;
      this.checkBox_x30.Name = "checkBox_x30";
      this.checkBox_x30.Text = "x30";
      this.checkBox_x30.UseVisualStyleBackColor = false;
      this.comboBox_k.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      // k can be chosen from 1 to 100; button1_Click parses the chosen string and rejects a k
      // larger than the row count.
      this.comboBox_k.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23",
            "24",
            "25",
            "26",
            "27",
            "28",
            "29",
            "30",
            "31",
            "32",
            "33",
            "34",
            "35",
            "36",
            "37",
            "38",
            "39",
            "40",
            "41",
            "42",
            "43",
            "44",
            "45",
            "46",
            "47",
            "48",
            "49",
            "50",
            "51",
            "52",
            "53",
            "54",
            "55",
            "56",
            "57",
            "58",
            "59",
            "60",
            "61",
            "62",
            "63",
            "64",
            "65",
            "66",
            "67",
            "68",
            "69",
            "70",
            "71",
            "72",
            "73",
            "74",
            "75",
            "76",
            "77",
            "78",
            "79",
            "80",
            "81",
            "82",
            "83",
            "84",
            "85",
            "86",
            "87",
            "88",
            "89",
            "90",
            "91",
            "92",
            "93",
            "94",
            "95",
            "96",
            "97",
            "98",
            "99",
            "100"});
      this.comboBox_k.Name = "comboBox_k";
      this.comboBox_y.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      // The 30 column letters B to AE, one per check box. comboBox_y_SelectedIndexChanged turns
      // the chosen letters into a column number and that number into a check box index.
      this.comboBox_y.Items.AddRange(new object[] {
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z",
            "AA",
            "AB",
            "AC",
            "AD",
            "AE"});
      this.comboBox_y.Name = "comboBox_y";
      this.button1.BackColor = System.Drawing.SystemColors.Control;
      this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.button1.Name = "button1";
      this.button1.Text = "Calc";
      this.button1.UseVisualStyleBackColor = false;
      this.clearFormatButton.BackColor = System.Drawing.SystemColors.Control;
      this.clearFormatButton.ForeColor = System.Drawing.SystemColors.ControlText;
      this.clearFormatButton.Name = "clearFormatButton";
      this.clearFormatButton.Text = "Clear";
      this.clearFormatButton.UseVisualStyleBackColor = false;
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.checkBox_x1.BindingContext = this.BindingContext;
      this.checkBox_x2.BindingContext = this.BindingContext;
      this.checkBox_x3.BindingContext = this.BindingContext;
      this.checkBox_x4.BindingContext = this.BindingContext;
      this.checkBox_x5.BindingContext = this.BindingContext;
      this.checkBox_x6.BindingContext = this.BindingContext;
      this.checkBox_x7.BindingContext = this.BindingContext;
      this.checkBox_x8.BindingContext = this.BindingContext;
      this.checkBox_x9.BindingContext = this.BindingContext;
      this.checkBox_x10.BindingContext = this.BindingContext;
      this.checkBox_x11.BindingContext = this.BindingContext;
      this.checkBox_x12.BindingContext = this.BindingContext;
      this.checkBox_x13.BindingContext = this.BindingContext;
      this.checkBox_x14.BindingContext = this.BindingContext;
      this.checkBox_x15.BindingContext = this.BindingContext;
      this.checkBox_x16.BindingContext = this.BindingContext;
      this.checkBox_x17.BindingContext = this.BindingContext;
      this.checkBox_x18.BindingContext = this.BindingContext;
      this.checkBox_x19.BindingContext = this.BindingContext;
      this.checkBox_x20.BindingContext = this.BindingContext;
      this.checkBox_x21.BindingContext = this.BindingContext;
      this.checkBox_x22.BindingContext = this.BindingContext;
      this.checkBox_x23.BindingContext = this.BindingContext;
      this.checkBox_x24.BindingContext = this.BindingContext;
      this.checkBox_x25.BindingContext = this.BindingContext;
      this.checkBox_x26.BindingContext = this.BindingContext;
      this.checkBox_x27.BindingContext = this.BindingContext;
      this.checkBox_x28.BindingContext = this.BindingContext;
      this.checkBox_x29.BindingContext = this.BindingContext;
      this.checkBox_x30.BindingContext = this.BindingContext;
      this.comboBox_k.BindingContext = this.BindingContext;
      this.comboBox_y.BindingContext = this.BindingContext;
      this.button1.BindingContext = this.BindingContext;
      this.clearFormatButton.BindingContext = this.BindingContext;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    private bool NeedsFill(string MemberName) {
      return this.DataHost.NeedsFill(this, MemberName);
    }
    #endregion
    
    #endregion

    #region Y Auswahl

    /// <summary>
    /// Moves the Y role to the chosen column. Once initialized, it first undoes the old Y column:
    /// it clears the color of rows 9 to the bottom, re-enables its check box (left unchecked) and
    /// clears its red row 7 cell. It then records the new letters and column number, unchecks and
    /// disables the new column's box, and colors the new column's data light orange and its row 7
    /// cell red.
    /// </summary>
    private void comboBox_y_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isInitialized)
      {
        // The old column is found through selectedYColumnName, so it must still hold the previous
        // choice at this point; it is overwritten only further down.
        string formerFirstCellAddress = addressAndRangeHelper.assembleCellAddress(selectedYColumnName, ROW_NUMBER_INPUT_DATA_FIRST_ROW);
        string formerLastCellAddress = addressAndRangeHelper.assembleCellAddress(selectedYColumnName, this.Rows.Count);
        string formerColumnLogicalRangeName = new StringBuilder().Append(formerFirstCellAddress).Append(":").Append(formerLastCellAddress).ToString();
        Excel.Range formerTargetDataColumnRange = this.get_Range(formerColumnLogicalRangeName, missing);
        formerTargetDataColumnRange.Interior.ColorIndex = COLOR_INDEX_NONE;

        // Index = column number - 2, so column B (2) maps to entry 0 (checkBox_x1) and column D
        // (4) to entry 2 (checkBox_x3).
        Microsoft.Office.Tools.Excel.Controls.CheckBox formerTargetDataCheckBox = columnCheckBoxes[targetDataColumnNumber - COLUMN_NUMBER_INPUT_DATA_FIRST_COLUMN];
        formerTargetDataCheckBox.Enabled = true;

        Excel.Range oldTargetDataRefRange = (Excel.Range)this.Cells[ROW_NUMBER_REFERENCE_DATA, targetDataColumnNumber];
        oldTargetDataRefRange.Interior.ColorIndex = COLOR_INDEX_NONE;
      }

      selectedYColumnName = comboBox_y.SelectedItem.ToString();
      string firstCellAddress = addressAndRangeHelper.assembleCellAddress(selectedYColumnName, ROW_NUMBER_INPUT_DATA_FIRST_ROW);

      string lastCellAddress = addressAndRangeHelper.assembleCellAddress(selectedYColumnName, this.Rows.Count);
      string logicalRangeAddrStr = new StringBuilder().Append(firstCellAddress).Append(":").Append(lastCellAddress).ToString();
      Excel.Range targetDataColumnRange = this.get_Range(logicalRangeAddrStr, missing);
      // The column number of the new range's first cell; "AE", for example, gives 31 and thus
      // index 29, the last box.
      targetDataColumnNumber = targetDataColumnRange.Column;
      
      Microsoft.Office.Tools.Excel.Controls.CheckBox targetDataCheckBox = columnCheckBoxes[targetDataColumnNumber - COLUMN_NUMBER_INPUT_DATA_FIRST_COLUMN];
      // Unchecking a checked box raises CheckedChanged, whose handler clears the column's colors,
      // so the Y colors below must be applied afterwards or they would be wiped.
      targetDataCheckBox.Checked = false;
      targetDataCheckBox.Enabled = false;

      targetDataColumnRange.Interior.ColorIndex = COLOR_INDEX_LIGHT_ORANGE;

      Excel.Range targetDataRefRange = (Excel.Range)this.Cells[ROW_NUMBER_REFERENCE_DATA, targetDataColumnNumber];
      targetDataRefRange.Interior.ColorIndex = COLOR_INDEX_RED;
    }

    #endregion

    /// <summary>
    /// Resets formatting for all 30 columns. It removes bold and italic from rows 9 down, gives
    /// input columns their checked or unchecked colors, and gives the Y column its red row 7 cell
    /// and light-orange data. It also blanks result rows 3 and 4 and the distance and rank columns.
    /// </summary>
    private void clearFormatButton_Click(object sender, EventArgs e)
    {
      Excel.XlMousePointer originalMousePointer = Application.Cursor;
      bool originalScreenUpdateing = Application.ScreenUpdating;
      try
      {
        Application.Cursor = Excel.XlMousePointer.xlWait;
        Application.ScreenUpdating = false;
        foreach (Microsoft.Office.Tools.Excel.Controls.CheckBox checkBox in columnCheckBoxes)
        {
          int currentTargetDataColumnNumber = checkBox.TopLeftCell.Column;
          Excel.Range boundsCell = (Excel.Range)this.Cells[ROW_NUMBER_REFERENCE_DATA, currentTargetDataColumnNumber];
          Excel.Range anchorCell = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, currentTargetDataColumnNumber];
          Excel.Range endCell = (Excel.Range)this.Cells[this.Rows.Count, currentTargetDataColumnNumber];
          Excel.Range dataRange = this.get_Range(anchorCell, endCell);
          dataRange.Font.Bold = false;
          dataRange.Font.Italic = false;
          // The Y column is recognized by its number, not by its check box state, because its box
          // is kept unchecked and disabled.
          if (currentTargetDataColumnNumber != targetDataColumnNumber)
          {
            if (checkBox.Checked)
            {
              boundsCell.Interior.ColorIndex = COLOR_INDEX_LIGHT_BLUE;
              dataRange.Interior.ColorIndex = COLOR_INDEX_LIGHT_YELLOW;
            }
            else
            {
              boundsCell.Interior.ColorIndex = COLOR_INDEX_NONE;
              dataRange.Interior.ColorIndex = COLOR_INDEX_NONE;
            }
          }
          else
          {
            boundsCell.Interior.ColorIndex = COLOR_INDEX_RED;
            dataRange.Interior.ColorIndex = COLOR_INDEX_LIGHT_ORANGE;
          }
          // These clears do not depend on the box and run on every pass of the loop; the result is
          // the same as clearing once.
          clearStdevAndCorrelRows();
          clearEucDistAndRankCols();
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.ToString(), "Sheet Initialization Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        Application.Cursor = originalMousePointer;
        Application.ScreenUpdating = originalScreenUpdateing;
      }
    }

    /// <summary>
    /// Blanks rows 3 and 4 in columns B to AE (2 to 2 + 29 = 31), the correlation and
    /// standard-deviation cells of all 30 columns.
    /// </summary>
    private void clearStdevAndCorrelRows()
    {
      Excel.Range firstColOfResultRow = (Excel.Range)this.Cells[ROW_NUMBER_CORR_COEFF, COLUMN_NUMBER_INPUT_DATA_FIRST_COLUMN];
      Excel.Range lastColOfResultRow = (Excel.Range)this.Cells[ROW_NUMBER_STD_DEV, COLUMN_NUMBER_INPUT_DATA_FIRST_COLUMN + 29];
      Excel.Range resultRows = this.get_Range(firstColOfResultRow, lastColOfResultRow);
      resultRows.Value2 = missing;
    }

    /// <summary>
    /// Blanks the distance column AF and the rank column AG from row 9 to each column's last used
    /// cell, and removes bold and italic there. An empty column still yields its row 9 cell, so the
    /// call also works on a sheet with no results yet.
    /// </summary>
    private void clearEucDistAndRankCols() {
      Excel.Range firstColOfEucDistCol = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, COLUMN_NUMBER_EUCLID_DIST];
      Excel.Range eucDistCol = guessUsedRangeInColumn(firstColOfEucDistCol);
      eucDistCol.Value2 = missing;
      eucDistCol.Font.Bold = false;
      eucDistCol.Font.Italic = false;
      firstColOfEucDistCol = (Excel.Range)this.Cells[ROW_NUMBER_INPUT_DATA_FIRST_ROW, COLUMN_NUMBER_RANKING];
      Excel.Range rankCol = guessUsedRangeInColumn(firstColOfEucDistCol);
      rankCol.Value2 = missing;
      rankCol.Font.Bold = false;
      rankCol.Font.Italic = false;
    }

    /// <summary>
    /// Nothing happens on selection, because button1_Click reads comboBox_k when Calc is clicked.
    /// </summary>
    private void comboBox_k_SelectedIndexChanged(object sender, EventArgs e)
    {
      
    }
  }
}
