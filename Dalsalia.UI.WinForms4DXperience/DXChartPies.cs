/*
 * Wraps one chart in a user control that draws pie series and fills them from a dictionary, a
 * DataTable or an array of DataRows. SeriesAdd creates a pie series by name, with an optional
 * top-N limit and a label position. SeriesFill then replaces that series' points, with the table
 * and row overloads first summing their data per argument into a dictionary. Object selections are
 * forwarded through the control's own event, and errors in adding or filling are shown in a dialog
 * instead of propagating.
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
    /// Makes the selection event the one the designer creates a handler for by default.
    /// </summary>
    [DefaultEvent("OnChartObjectSelected")]
    public class DXChartPies : XtraUserControl
    {
        #region 字段

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The only chart here; each series method returns early if it is null or disposed.
        /// </summary>
        private ChartControl chartControl;

        /// <summary>
        /// Forwards the inner chart's object selections, passing the chart as the sender.
        /// </summary>
        public event HotTrackEventHandler OnChartObjectSelected;

        #endregion

        public DXChartPies()
        {
            InitializeComponent();

            // In design mode, the constructor stops here, so the legend stays visible and no
            // selection handler is attached.
            if (this.DesignMode)
            {
                return;
            }

            this.chartControl.Legend.Visible = false;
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
        /// Creates a pie series by name; an existing series with that name is left as it is and the
        /// call returns. Slices are sorted by their first value, largest first. Labels show
        /// argument:value formatted as percentages, and the view gets run-time slice exploding and
        /// a centred title.
        /// </summary>
        public void SeriesAdd(string seriesName, int topNCount, PieSeriesLabelPosition labelPosition)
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
                series = new Series(seriesName, ViewType.Pie);
                series.LegendText = seriesName;
                series.Name = seriesName;
                series.SeriesPointsSorting = SortingMode.Descending;
                series.SeriesPointsSortingKey = SeriesPointKey.Value_1;

                // Any non-zero count switches on Top-N. With a count of 5, the five largest points
                // are kept and the remaining points are grouped under the others argument.
                if (topNCount != 0)
                {
                    series.TopNOptions.Enabled = true;
                    series.TopNOptions.Count = topNCount;
                    series.TopNOptions.OthersArgument = "<其他...>";
                }

                if (series.Label == null)
                {
                    series.Label = new PieSeriesLabel();
                }
                PieSeriesLabel label = series.Label as PieSeriesLabel;
                if (label != null)
                {
                    label.Visible = true;
                    label.Position = labelPosition;
                    // Outside and two-column labels keep the default colour (Color.Empty); every
                    // other position gets black text.
                    label.TextColor = (label.Position == PieSeriesLabelPosition.Outside
                        || label.Position == PieSeriesLabelPosition.TwoColumns) ? Color.Empty : Color.Black;
                    // Antialiasing is turned on only for the radial and tangent label positions.
                    label.Antialiasing = label.Position == PieSeriesLabelPosition.Radial
                        || label.Position == PieSeriesLabelPosition.Tangent;
                }

                if (series.PointOptions == null)
                {
                    series.PointOptions = new PointOptions();
                }
                series.PointOptions.Pattern = "{A}:{V}";
                series.PointOptions.PointView = PointView.ArgumentAndValues;
                // Values are shown as percentages with two decimals; for example, a slice holding
                // 1 of a total of 8 reads 12.50%.
                series.PointOptions.ValueNumericOptions.Format = NumericFormat.Percent;
                series.PointOptions.ValueNumericOptions.Precision = 2;

                if (series.View == null)
                {
                    series.View = new PieSeriesView();
                }

                PieSeriesView pieView = series.View as PieSeriesView;
                if (pieView != null)
                {
                    // RuntimeExploding lets the user pull a slice out of the pie at run time.
                    pieView.RuntimeExploding = true;
                    SeriesTitle piewTitle = new SeriesTitle();
                    piewTitle.Alignment = StringAlignment.Center;
                    piewTitle.Font = new Font("黑体", 10);
                    pieView.Titles.Add(piewTitle);
                }

                this.chartControl.Series.Add(series);

                // Read after the series is added, since the diagram follows the chart's series;
                // Dimension 2 lays several pie series out two per line.
                SimpleDiagram diagram = this.chartControl.Diagram as SimpleDiagram;
                if(diagram != null)
                {
                    diagram.Dimension = 2;
                }
            }
            catch (Exception exp)
            {
                XtraMessageBox.Show("初始化图形数据时发生错误。\n" + ExceptionHelper.GetRealException(exp).Message, "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Empties an existing series and adds one point per dictionary key. A series name that is
        /// not found is ignored. An empty dictionary leaves the pie with no slices, because the
        /// points are cleared before the count check.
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
            // An empty filter makes DataTable.Select return the whole table.
            SeriesFill(seriesName, dt, string.Empty, colName4Args, colName4Values);
        }

        public void SeriesFill(string seriesName, DataTable dt, string whereString4Datatable, string colName4Args, string colName4Values)
        {
            if (dt == null)
            {
                return;
            }
            // If a column is missing, the method returns before any rows are read, so the current
            // slices stay.
            if (!dt.Columns.Contains(colName4Args))
            {
                return;
            }
            if (!dt.Columns.Contains(colName4Values))
            {
                return;
            }

            DataRow[] rows = dt.Select(whereString4Datatable);
            SeriesFill(seriesName, rows,colName4Args,colName4Values);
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
        /// When called from code, disposes the components container, then lets the base control
        /// dispose its children, including the chart.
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
        /// Docks the chart to fill the control with an empty series list; BeginInit and EndInit
        /// bracket the settings so the chart applies them as one batch.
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
            // DXChartPies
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
