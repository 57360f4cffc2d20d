// Stands in for part of the DevExpress WinForms suite: the XtraCharts chart control, its series,
// points, labels, views and diagrams. Series and points are kept for real; drawing is not done.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    public enum ViewType { Bar, Spline, Pie }
    public enum SortingMode { None, Ascending, Descending }
    public enum SeriesPointKey { Argument, Value_1 }
    public enum PointView { Values, ArgumentAndValues }
    public enum NumericFormat { General, Percent }
    public enum PieSeriesLabelPosition { Inside, Outside, TwoColumns, Radial, Tangent }

    public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);

    public partial class HotTrackEventArgs : EventArgs
    {
        public HotTrackEventArgs(object obj) { Object = obj; }
        /// <summary>The chart element that was hit.</summary>
        public object Object { get; private set; }
    }

    public partial class ChartControl : Control, ISupportInitialize
    {
        private readonly SeriesCollection mSeries = new SeriesCollection();
        private readonly SeriesBase mSeriesTemplate = new SeriesBase();
        private readonly Legend mLegend = new Legend();
        private Diagram mDiagram;

        public event HotTrackEventHandler ObjectSelected;

        public SeriesCollection Series { get { return mSeries; } }
        public SeriesBase SeriesTemplate { get { return mSeriesTemplate; } }
        public Legend Legend { get { return mLegend; } }

        public Series[] SeriesSerializable
        {
            get { return mSeries.ToArray(); }
            set { mSeries.Clear(); mSeries.AddRange(value); }
        }

        /// <summary>The diagram follows the first series: a pie gets a simple diagram, others an XY diagram.</summary>
        public Diagram Diagram
        {
            get
            {
                if (mSeries.Count == 0) return null;
                bool pie = mSeries[0].ViewType == ViewType.Pie;
                if (mDiagram == null || (mDiagram is SimpleDiagram) != pie)
                    mDiagram = pie ? (Diagram)new SimpleDiagram() : new XYDiagram();
                return mDiagram;
            }
        }

        /// <summary>A click selects the chart's first series, or the chart itself when it has none.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // No hit test is done here. DevExpress passes the element under the pointer, while
            // this stub's argument depends only on whether any series exist.
            if (ObjectSelected != null)
                ObjectSelected(this, new HotTrackEventArgs(mSeries.Count > 0 ? (object)mSeries[0] : this));
        }

        /// <summary>
        /// Both are empty in this stub, while DevExpress's chart defers its updates between
        /// BeginInit and EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class Legend { public bool Visible { get; set; } = true; }
    public partial class Diagram { }
    public partial class XYDiagram : Diagram
    {
        public bool EnableScrolling { get; set; }
        public bool EnableZooming { get; set; }
    }
    public partial class SimpleDiagram : Diagram { public int Dimension { get; set; } }

    public partial class SeriesBase
    {
        public SeriesLabelBase Label { get; set; }
        public SeriesViewBase View { get; set; }
    }

    public partial class Series : SeriesBase
    {
        private readonly SeriesPointCollection mPoints = new SeriesPointCollection();
        private readonly TopNOptions mTopNOptions = new TopNOptions();

        /// <summary>
        /// Only ViewType is recorded here, and View stays null until set. A DevExpress Series made
        /// this way already has a view of the chosen type.
        /// </summary>
        public Series(string name, ViewType viewType) { Name = name; ViewType = viewType; }

        public string Name { get; set; }
        public ViewType ViewType { get; private set; }
        public string LegendText { get; set; }
        public PointOptions PointOptions { get; set; }
        public SeriesPointCollection Points { get { return mPoints; } }
        public SortingMode SeriesPointsSorting { get; set; }
        public SeriesPointKey SeriesPointsSortingKey { get; set; }
        public TopNOptions TopNOptions { get { return mTopNOptions; } }
    }

    public partial class SeriesCollection : List<Series>
    {
        /// <summary>The series of that name, or null.</summary>
        public Series this[string name] { get { return Find(s => s.Name == name); } }
    }

    public partial class SeriesPoint
    {
        public SeriesPoint(object argument) { Argument = Convert.ToString(argument); }
        public string Argument { get; set; }
        public double[] Values { get; set; }
    }

    public partial class SeriesPointCollection : List<SeriesPoint> { }

    public partial class TopNOptions
    {
        public bool Enabled { get; set; }
        public int Count { get; set; }
        public string OthersArgument { get; set; }
    }

    public partial class PointOptions
    {
        private readonly NumericOptions mValueNumericOptions = new NumericOptions();
        public string Pattern { get; set; }
        public PointView PointView { get; set; }
        public NumericOptions ValueNumericOptions { get { return mValueNumericOptions; } }
    }

    public partial class NumericOptions
    {
        public NumericFormat Format { get; set; }
        public int Precision { get; set; }
    }

    public partial class SeriesLabelBase : ISupportInitialize
    {
        public bool Visible { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
    public partial class SideBySideBarSeriesLabel : SeriesLabelBase { public bool LineVisible { get; set; } }
    public partial class PointSeriesLabel : SeriesLabelBase { public bool LineVisible { get; set; } }
    public partial class PieSeriesLabel : SeriesLabelBase
    {
        public bool Antialiasing { get; set; }
        public PieSeriesLabelPosition Position { get; set; }
        public Color TextColor { get; set; }
    }

    public partial class SeriesViewBase { }
    public partial class SplineSeriesView : SeriesViewBase, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
    public partial class PieSeriesView : SeriesViewBase
    {
        private readonly SeriesTitleCollection mTitles = new SeriesTitleCollection();
        public bool RuntimeExploding { get; set; }
        public SeriesTitleCollection Titles { get { return mTitles; } }
    }

    public partial class SeriesTitle
    {
        public StringAlignment Alignment { get; set; }
        public Font Font { get; set; }
    }
    public partial class SeriesTitleCollection : List<SeriesTitle> { }
}
