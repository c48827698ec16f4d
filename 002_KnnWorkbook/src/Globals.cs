namespace KnnWorkbook
{
  /// <summary>
  /// The workbook's host items. Sheet1 sets itself here in Initialize.
  /// </summary>
  internal static class Globals
  {
    internal static Sheet1 Sheet1 { get; set; }
  }
}
