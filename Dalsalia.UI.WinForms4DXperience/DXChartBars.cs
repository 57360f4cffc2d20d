/*
 * Wraps one chart in a user control that draws bar series and fills them from a dictionary, a
 * DataTable or an array of DataRows. A caller first creates a named series with SeriesAdd and then
 * calls any SeriesFill overload with the same name. The table overloads narrow the table to rows,
 * the row overload folds the rows into an argument-to-value dictionary, and the dictionary
 * overload replaces the series points. Object selections on the chart are passed on through the
 * control's own event, and failures while adding or filling are shown in an error dialog instead
 * of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Dalsalia.GTException;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
	/// <summary>
	/// Makes the selection event the one the Windows Forms designer wires up by default when the
	/// control is double-clicked.
	/// </summary>
	[DefaultEvent("OnChartObjectSelected")]
    public class DXChartBars
        : XtraUserControl
    {
        #region 字段

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The only chart in this control; every series method works on it and returns early when
        /// it is null or already disposed.
        /// </summary>
        private ChartControl chartControl;

        /// <summary>
        /// Re-raised for each object selection the inner chart reports; the sender handed on is the
        /// chart, not this control.
        /// </summary>
        public event HotTrackEventHandler OnChartObjectSelected;

        #endregion

        public DXChartBars()
        {
            InitializeComponent();
            // The handler can only be attached after InitializeComponent, because the chart field
            // is created there.
            this.chartControl.ObjectSelected += new HotTrackEventHandler(chartControl_ObjectSelected);
        }

        #region 属性

        #endregion

        #region 事件

        void chartControl_ObjectSelected(object sender, HotTrackEventArgs e)
        {
            if (OnChartObjectSelected != null)
            {
                OnChartObjectSelected(sender, e);
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Creates a bar series under the given name, and does nothing if a series with that name
        /// already exists, so repeated calls leave the chart unchanged. Points are sorted by
        /// argument in ascending order, so the order in which they are filled does not matter. Each
        /// point label reads argument:value.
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
                series = new Series(seriesName, ViewType.Bar);
                series.LegendText = seriesName;
                series.Name = seriesName;
                series.SeriesPointsSortingKey = SeriesPointKey.Argument;
                series.SeriesPointsSorting = SortingMode.Ascending;
                if (series.PointOptions == null)
                {
                    series.PointOptions = new PointOptions();
                }
                series.PointOptions.Pattern = "{A}:{V}";
                series.PointOptions.PointView = PointView.ArgumentAndValues;

                this.chartControl.Series.Add(series);

                // The diagram is read only after the series is added, because the chart's diagram
                // kind follows its series; the cast skips zoom and scroll when the diagram is not
                // XY.
                XYDiagram diagram = this.chartControl.Diagram as XYDiagram;
                if (diagram != null)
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
        /// Replaces every point of an existing series with one point per key. An unknown series
        /// name is ignored without notice. An empty dictionary clears the series, because the
        /// points are removed before the count check.
        /// </summary>
        public void SeriesFill(string seriesName, IDictionary<string, double> argusAndvalues)
        {
            if (String.IsNullOrEmpty(seriesName))
            {
                return;
            }
            if (argusAndvalues == null)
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
            // Passing an empty filter makes DataTable.Select return every row of the table.
            SeriesFill(seriesName, dt, string.Empty, colName4Args, colName4Values);
        }

        public void SeriesFill(string seriesName, DataTable dt, string whereString4Datatable, string colName4Args, string colName4Values)
        {
            if (dt == null)
            {
                return;
            }
            // A missing argument or value column leaves the chart as it is, rather than failing
            // later on the row lookups.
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
        /// Disposes the components container when called from code, then lets the base control
        /// dispose its child controls, the chart among them.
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
        /// Docks the chart to fill the control and starts it with no series; BeginInit and EndInit
        /// bracket the setup so the chart takes all of the settings in one batch.
        /// </summary>
        private void InitializeComponent()
        {
            SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new SideBySideBarSeriesLabel();
            this.chartControl = new ChartControl();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            this.SuspendLayout();
            // 
            // chartControl
            // 
            this.chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartControl.Location = new System.Drawing.Point(0, 0);
            this.chartControl.Name = "chartControl";
            this.chartControl.SeriesSerializable = new Series[0];
            sideBySideBarSeriesLabel1.LineVisible = true;
            this.chartControl.SeriesTemplate.Label = sideBySideBarSeriesLabel1;
            this.chartControl.Size = new System.Drawing.Size(150, 150);
            this.chartControl.TabIndex = 1;
            // 
            // DXChartBars
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chartControl);
            this.Name = "DXChartPies";
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
