using System;
using System.Collections.Generic;
using System.Globalization;
using Excel = Microsoft.Office.Interop.Excel;

namespace KnnWorkbook
{
  /// <summary>
  /// Builds column names, A1 cell addresses and ranges for the sheet it is constructed with.
  /// </summary>
  public class AddressAndRangeHelper
  {
    private Microsoft.Office.Tools.Excel.Worksheet worksheet;

    public AddressAndRangeHelper(Microsoft.Office.Tools.Excel.Worksheet worksheet)
    {
      this.worksheet = worksheet;
    }

    /// <summary>
    /// Converts a column number to its letters. Example: 2 gives "B", 27 gives "AA", 33 gives "AG".
    /// </summary>
    public string toColumnName(int columnNumber)
    {
      string columnName = string.Empty;
      while (columnNumber > 0)
      {
        columnName = (char)('A' + (columnNumber - 1) % 26) + columnName;
        columnNumber = (columnNumber - 1) / 26;
      }
      return columnName;
    }

    /// <summary>
    /// Example: "B" and 9 give "B9".
    /// </summary>
    public string assembleCellAddress(string columnName, int rowNumber)
    {
      return columnName + rowNumber.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Example: 2 and 17 give "$B$17" when absolute, else "B17".
    /// </summary>
    public string assembleCellAddress(int columnNumber, int rowNumber, bool absolute)
    {
      string prefix = absolute ? "$" : string.Empty;
      return prefix + toColumnName(columnNumber) + prefix + rowNumber.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The absolute form, as get_Address writes cells in messages.
    /// </summary>
    public string assembleCellAddress(int columnNumber, int rowNumber)
    {
      return assembleCellAddress(columnNumber, rowNumber, true);
    }

    /// <summary>
    /// One range over all the given cells; the addresses are joined with commas, as
    /// highlightKNearestNeighbours does.
    /// </summary>
    public Excel.Range assembleRange(IList<string> cellAddresses)
    {
      return worksheet.get_Range(string.Join(",", cellAddresses), Type.Missing);
    }
  }
}
