/*
 * Wraps one chart in a user control that draws spline series and fills them from a dictionary, a
 * DataTable or an array of DataRows. A series must first be created by name with SeriesAdd. After
 * that, a SeriesFill overload with the same name replaces its points, with the table and row
 * overloads folding their data into an argument-to-value dictionary first. Chart object selections
 * are forwarded through the control's own event, and errors in adding or filling are shown in a
 * dialog rather than thrown.
 */
using System;
using System.Data;
using System.Drawing;
using Dalsalia.GTException;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Collections.Generic;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// Lets the forms designer bind this selection event by default.
    /// </summary>
    [DefaultEvent("OnChartObjectSelected")]
    public class DXChartLines : XtraUserControl
    {
        #region 字段

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The only chart in this control; the series methods bail out when it is null or disposed.
        /// </summary>
        private ChartControl chartControl;

        /// <summary>
        /// Passes on the inner chart's object selections, with the chart as the sender.
        /// </summary>
        public event HotTrackEventHandler OnChartObjectSelected;

        #endregion

        public DXChartLines()
        {
            InitializeComponent();

            // When DesignMode is true, the constructor returns here and the forwarding handler is
            // not attached.
            if (this.DesignMode)
            {
                return;
            }

            this.chartControl.ObjectSelected += new HotTrackEventHandler(chartControl_ObjectSelected);
        }

        #region 属性

        #endregion

        #region 事件

        void chartControl_ObjectSelected(object sender, HotTrackEventArgs e)
        {
            if(OnChartObjectSelected != null)
            {
                OnChartObjectSelected(sender,e);
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// Adds a spline series named after its argument, and returns without changes if that name
        /// is already in use. Points are sorted ascending by argument, so a time-like or
        /// numeric-text argument draws left to right whatever the fill order. No point label
        /// pattern is set here.
        /// </summary>
        public void SeriesAdd(string seriesName)
        {
            if (String.IsNullOrEmpty(seriesName))
            {
                return;
            }
            if (this.chartControl == null || this.chartControl.IsDisposed)
            {
                return;
            }
            try
            {
                Series series = this.chartControl.Series[seriesName];
                if (series != null)
                {
                    return;
                }
                series = new Series(seriesName, ViewType.Spline);
                series.LegendText = seriesName;
                series.Name = seriesName;
                series.SeriesPointsSorting = SortingMode.Ascending;
                series.SeriesPointsSortingKey = SeriesPointKey.Argument;

                if (series.View == null)
                {
                    series.View = new SplineSeriesView();
                }

                if (series.View is SplineSeriesView)
                {
                    SeriesTitle splineTitle = new SeriesTitle();
                    splineTitle.Alignment = StringAlignment.Center;
                    splineTitle.Font = new Font("黑体", 10);
                }

                this.chartControl.Series.Add(series);

                // Looked up after the series is added, because the diagram depends on the chart's
                // series; when the diagram is not XY, zoom and scroll are not touched.
                XYDiagram diagram = this.chartControl.Diagram as XYDiagram;
                if(diagram != null)
                {
                    diagram.EnableZooming = true;
                    diagram.EnableScrolling = true;
                }
            }
            catch (Exception exp)
            {
                XtraMessageBox.Show("初始化图形数据时发生错误。\n" + ExceptionHelper.GetRealException(exp).Message, "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clears an existing series and adds one point per dictionary key. An unknown name does
        /// nothing, and an empty dictionary leaves the series empty, because the points are cleared
        /// before the count is checked.
        /// </summary>
        public void SeriesFill(string seriesName, IDictionary<string, double> argusAndvalues)
        {
            if(String.IsNullOrEmpty(seriesName))
            {
                return;
            }
            if(argusAndvalues == null)
            {
                return;
            }
            if (this.chartControl == null || this.chartControl.IsDisposed)
            {
                return;
            }
            try
            {
                Series series = this.chartControl.Series[seriesName];
                if(series != null)
                {
                    series.Points.Clear();

                    if (argusAndvalues.Count == 0)
                    {
                        return;
                    }

                    foreach (string arg in argusAndvalues.Keys)
                    {
                        SeriesPoint sp = new SeriesPoint(arg);
                        sp.Values = new double[] { argusAndvalues[arg] };
                        series.Points.Add(sp);
                    }
                }
            }
            catch (Exception exp)
            {
                XtraMessageBox.Show("初始化图形数据时发生错误。\n" + ExceptionHelper.GetRealException(exp).Message, "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public void SeriesFill(string seriesName, DataTable dt, string colName4Args, string colName4Values)
        {
            if (dt == null)
            {
                return;
            }
            // An empty filter string makes Select return all rows.
            SeriesFill(seriesName, dt, string.Empty, colName4Args, colName4Values);
        }

        public void SeriesFill(string seriesName, DataTable dt, string whereString4Datatable, string colName4Args, string colName4Values)
        {
            if (dt == null)
            {
                return;
            }
            // If either column is missing, the method returns before any row is read, so the chart
            // keeps its current points.
            if (!dt.Columns.Contains(colName4Args))
            {
                return;
            }
            if (!dt.Columns.Contains(colName4Values))
            {
                return;
            }

            DataRow[] rows = dt.Select(whereString4Datatable);
            SeriesFill(seriesName, rows, colName4Args, colName4Values);
        }

        /// <summary>
        /// Builds one total per distinct argument text. For example, rows (Jan,4), (Jan,1), (Feb,2)
        /// give Jan=5 and Feb=2. A DBNull argument becomes an empty string and is stored under the
        /// placeholder key. An unconvertible value, DBNull included, adds 0 because the conversion
        /// exception is caught and ignored.
        /// </summary>
        public void SeriesFill(string seriesName, DataRow[] rows, string colName4Args, string colName4Values)
        {
            if (String.IsNullOrEmpty(seriesName))
            {
                return;
            }
            if (rows == null)
            {
                return;
            }
            if (String.IsNullOrEmpty(colName4Args) || String.IsNullOrEmpty(colName4Values))
            {
                return;
            }

            #region 获取数据
            IDictionary<string, double> argusAndValues = new Dictionary<string, double>();

            foreach (DataRow row in rows)
            {
                string argu = string.Empty;
                if (row[colName4Args] != DBNull.Value || row[colName4Args] != null)
                {
                    argu = row[colName4Args].ToString();
                }
                if (string.IsNullOrEmpty(argu))
                {
                    argu = "[空]";
                }
                double values = 0;
                if (row[colName4Args] != DBNull.Value || row[colName4Args] != null)
                {
                    try
                    {
                        values = Convert.ToDouble(row[colName4Values]);
                    }
                    catch { }
                }

                if (argusAndValues.ContainsKey(argu))
                {
                    argusAndValues[argu] += values;
                }
                else
                {
                    argusAndValues.Add(argu, values);
                }
            }
            #endregion

            SeriesFill(seriesName, argusAndValues);
        }

        #endregion

        /// <summary>
        /// When disposing from code, releases the components container, then defers to the base
        /// control, which disposes the hosted chart.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the chart to fill the control with no series, and sets spline as the template
        /// view; the Begin/EndInit pairs make the chart apply the grouped settings together.
        /// </summary>
        private void InitializeComponent()
        {
            PointSeriesLabel pointSeriesLabel1 = new PointSeriesLabel();
            SplineSeriesView splineSeriesView1 = new SplineSeriesView();
            this.chartControl = new ChartControl();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(splineSeriesView1)).BeginInit();
            this.SuspendLayout();
            // 
            // chartControl
            // 
            this.chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartControl.Location = new System.Drawing.Point(0, 0);
            this.chartControl.Name = "chartControl";
            this.chartControl.SeriesSerializable = new Series[0];
            pointSeriesLabel1.LineVisible = true;
            this.chartControl.SeriesTemplate.Label = pointSeriesLabel1;
            this.chartControl.SeriesTemplate.View = splineSeriesView1;
            this.chartControl.Size = new System.Drawing.Size(150, 150);
            this.chartControl.TabIndex = 2;
            // 
            // DXChartLines
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chartControl);
            this.Name = "DXChartLines";
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(splineSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
