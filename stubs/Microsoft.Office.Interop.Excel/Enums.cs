// Stand-in for Excel's object model (the host, which can't be had here): the enumerations that the
// project names, with the members it names.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlMousePointer { xlDefault = -4143, xlWait = 2 }

    public enum XlDirection { xlUp = -4162 }

    public enum XlReferenceStyle { xlA1 = 1 }

    public enum XlLineStyle { xlLineStyleNone = -4142 }

    public enum XlChartType { xlXYScatter = -4169 }

    public enum XlAxisType { xlCategory = 1, xlValue = 2 }

    public enum XlAxisGroup { xlPrimary = 1, xlSecondary = 2 }

    public enum XlColorIndex { }

    public enum XlTickLabelPosition { xlTickLabelPositionNone = -4142 }

    public enum XlTickMark { xlTickMarkNone = -4142 }
}
