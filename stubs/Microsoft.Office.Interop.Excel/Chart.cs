// Stand-in for Excel's object model (the host, which can't be had here): chart objects, charts, axes
// and series that keep what they are given. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class ChartObjects : IEnumerable
    {
        private readonly Worksheet sheet;
        private readonly List<ChartObject> items = new List<ChartObject>();

        internal ChartObjects(Worksheet sheet) { this.sheet = sheet; }

        /// <summary>
        /// As in Excel, no chart can be added while the sheet protects its drawing objects.
        /// </summary>
        public ChartObject Add(double Left, double Top, double Width, double Height)
        {
            // Unlike Excel, where UserInterfaceOnly protection (ProtectionMode here) still lets
            // code add charts, this check ignores ProtectionMode.
            if (sheet.ProtectContents && sheet.ProtectDrawingObjects)
            {
                throw new InvalidOperationException("The sheet is protected: no chart can be added.");
            }
            // Left, Top, Width and Height are ignored, so nothing keeps the position or size that
            // Excel gives the new chart object.
            ChartObject item = new ChartObject();
            items.Add(item);
            return item;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ChartObject
    {
        public ChartObject() { Chart = new Chart(); }

        public Chart Chart { get; private set; }
    }

    public class Chart
    {
        private readonly Dictionary<int, Axis> axes = new Dictionary<int, Axis>();
        private readonly SeriesCollection seriesCollection = new SeriesCollection();

        public Chart() { ChartTitle = new ChartTitle(); }

        public bool ProtectData { get; set; }
        public bool ProtectFormatting { get; set; }
        public bool ProtectGoalSeek { get; set; }
        public bool ProtectSelection { get; set; }
        public XlChartType ChartType { get; set; }
        public bool HasTitle { get; set; }
        public ChartTitle ChartTitle { get; private set; }

        public object Axes(object Type, object AxisGroup)
        {
            int key = (int)Type * 10 + (int)AxisGroup;
            Axis axis;
            if (!axes.TryGetValue(key, out axis))
            {
                axis = axes[key] = new Axis(seriesCollection, (XlAxisType)Type, (XlAxisGroup)AxisGroup);
            }
            return axis;
        }

        /// <summary>
        /// Index is ignored and the whole collection comes back; Excel returns a single Series when
        /// an index is given.
        /// </summary>
        public object SeriesCollection(object Index)
        {
            return seriesCollection;
        }

        public void set_HasAxis(object Index1, object Index2, object RHS)
        {
            ((Axis)Axes(Index1, Index2)).Shown = (bool)RHS;
        }

        /// <summary>
        /// Empty here; in Excel, Refresh redraws the chart at once.
        /// </summary>
        public void Refresh() { }
    }

    public class ChartTitle
    {
        public string Text { get; set; }
    }

    public class AxisTitle
    {
        public string Text { get; set; }
    }

    public class Border
    {
        public object ColorIndex { get; set; }
    }

    public class Axis
    {
        private readonly SeriesCollection series;
        private readonly XlAxisType type;
        private readonly XlAxisGroup group;
        private double? minimumScale;
        private double? maximumScale;

        internal Axis(SeriesCollection series, XlAxisType type, XlAxisGroup group)
        {
            this.series = series;
            this.type = type;
            this.group = group;
            AxisTitle = new AxisTitle();
            Border = new Border();
        }

        internal bool Shown { get; set; }

        public bool HasTitle { get; set; }
        public AxisTitle AxisTitle { get; private set; }
        public Border Border { get; private set; }
        public XlTickLabelPosition TickLabelPosition { get; set; }
        public XlTickMark MajorTickMark { get; set; }
        public XlTickMark MinorTickMark { get; set; }
        public double CrossesAt { get; set; }

        /// <summary>
        /// Unless set, the smallest value plotted on this axis (0 when nothing is plotted).
        /// </summary>
        public double MinimumScale
        {
            // Excel's automatic scale rounds outward to tidy tick values; this stub gives the raw
            // extreme of the plotted numbers instead.
            get { return minimumScale ?? Plotted().DefaultIfEmpty().Min(); }
            set { minimumScale = value; }
        }

        /// <summary>
        /// Unless set, the largest value plotted on this axis (0 when nothing is plotted).
        /// </summary>
        public double MaximumScale
        {
            get { return maximumScale ?? Plotted().DefaultIfEmpty().Max(); }
            set { maximumScale = value; }
        }

        private IEnumerable<double> Plotted()
        {
            return series.Cast<Series>().Where(s => s.AxisGroup == group)
                .Select(s => (type == XlAxisType.xlValue ? s.Values : s.XValues) as Range)
                .Where(r => r != null).SelectMany(r => r.Numbers());
        }
    }

    /// <summary>
    /// Enumerates a copy, so series can be deleted while it is enumerated.
    /// </summary>
    public class SeriesCollection : IEnumerable
    {
        internal readonly List<Series> items = new List<Series>();

        public Series NewSeries()
        {
            Series series = new Series(this);
            items.Add(series);
            return series;
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToArray().GetEnumerator();
        }
    }

    public class Series
    {
        private readonly SeriesCollection owner;

        internal Series(SeriesCollection owner)
        {
            this.owner = owner;
            AxisGroup = XlAxisGroup.xlPrimary;
        }

        public XlColorIndex MarkerBackgroundColorIndex { get; set; }
        public XlColorIndex MarkerForegroundColorIndex { get; set; }
        public string Name { get; set; }
        public bool HasDataLabels { get; set; }
        public object XValues { get; set; }
        public object Values { get; set; }
        public XlAxisGroup AxisGroup { get; set; }

        public object Delete()
        {
            owner.items.Remove(this);
            return null;
        }
    }
}
