/*
 * Tests the DevExpress-based chart wrappers, the tree combo box and the Chinese localizers. Sales
 * builds a small table with a repeated name and a null name, so the chart tests can check summing
 * per argument and how a null argument is labelled. Points reads the hosted ChartControl, the
 * wrapper's first child control, into an argument-to-value map for exact comparison. The
 * tree-combo test opens a real form and drives the popup TreeView by raising key events. The
 * localizer test swaps process-wide Active localizers and restores them in finally.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalsalia.UI.WinForms4DXperience;
using Dalsalia.UI.WinForms4DXperience.Localizer;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraPivotGrid.Localization;
using Xunit;

namespace Dalsalia.Tests
{
    public class UIChartsTests
    {
        static DataTable Sales()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Qty", typeof(double));
            // Two "A" rows (2 and 3), one "B" row (1) and one row with a null name (4) give sums
            // of A=5, B=1 and null=4.
            dt.Rows.Add("A", 2.0); dt.Rows.Add("A", 3.0); dt.Rows.Add("B", 1.0); dt.Rows.Add(null, 4.0);
            return dt;
        }

        static Dictionary<string, double> Points(Control chartHost, string name)
        {
            // ToDictionary throws on a repeated argument, so the helper also checks that each
            // argument appears as only one point.
            return ((ChartControl)chartHost.Controls[0]).Series[name].Points.ToDictionary(p => p.Argument, p => p.Values[0]);
        }

        [Fact]
        public void ChartBars_FillSumsPerArgumentAndForwardsSelection()
        {
            using (DXChartBars bars = new DXChartBars())
            {
                bars.SeriesAdd("s");
                DataTable dt = Sales();
                bars.SeriesFill("s", dt, "Name", "Qty");
                // Rows with the same argument are summed, and a null argument is shown as "[空]".
                Assert.Equal(new Dictionary<string, double> { { "A", 5 }, { "B", 1 }, { "[空]", 4 } }, Points(bars, "s"));
                bars.SeriesFill("s", dt, "Qty > 1.5", "Name", "Qty");
                // The filter "Qty > 1.5" keeps both A rows (2 and 3) and the null row (4) but
                // drops B (1). Each fill replaces the series' earlier points.
                Assert.Equal(new Dictionary<string, double> { { "A", 5 }, { "[空]", 4 } }, Points(bars, "s"));
                bars.SeriesFill("s", new[] { dt.Rows[2] }, "Name", "Qty");
                Assert.Equal(new Dictionary<string, double> { { "B", 1 } }, Points(bars, "s"));
                bars.SeriesFill("s", new Dictionary<string, double> { { "X", 7 } });
                Assert.Equal(new Dictionary<string, double> { { "X", 7 } }, Points(bars, "s"));

                object selected = null;
                bars.OnChartObjectSelected += (s, e) => selected = e.Object;
                // A left click at (5,5) on the chart must reach OnChartObjectSelected with the
                // series as the selected object.
                UIGridTests.Raise(bars.Controls[0], "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Same(((ChartControl)bars.Controls[0]).Series["s"], selected);
            }
        }

        [Fact]
        public void ChartLines_SplineSeriesFilledFromDataTable()
        {
            using (DXChartLines lines = new DXChartLines())
            {
                lines.SeriesAdd("s");
                // "Name <> 'B'" also drops the null-name row, because comparing a null with <>
                // does not match in DataTable filters. That leaves only A = 2 + 3 = 5.
                lines.SeriesFill("s", Sales(), "Name <> 'B'", "Name", "Qty");
                Assert.IsType<SplineSeriesView>(((ChartControl)lines.Controls[0]).Series["s"].View);
                Assert.Equal(new Dictionary<string, double> { { "A", 5 } }, Points(lines, "s"));
            }
        }

        [Fact]
        public void ChartPies_TopNLabelPositionAndPercentages()
        {
            using (DXChartPies pies = new DXChartPies())
            {
                pies.SeriesAdd("s", 2, PieSeriesLabelPosition.Radial);
                // A second SeriesAdd with the same name must not change the series: the top-N
                // count of 2 and the Radial position from the first call remain.
                pies.SeriesAdd("s", 0, PieSeriesLabelPosition.Outside);
                pies.SeriesFill("s", Sales().Select(), "Name", "Qty");
                Series series = ((ChartControl)pies.Controls[0]).Series["s"];
                Assert.True(series.TopNOptions.Enabled);
                Assert.Equal(2, series.TopNOptions.Count);
                PieSeriesLabel label = (PieSeriesLabel)series.Label;
                Assert.Equal(PieSeriesLabelPosition.Radial, label.Position);
                Assert.Equal(Color.Black, label.TextColor);
                Assert.Equal(NumericFormat.Percent, series.PointOptions.ValueNumericOptions.Format);
                // Top-N limits what is shown, not the points: A, B and the null name still give
                // three points from the four rows.
                Assert.Equal(3, series.Points.Count);
            }
        }

        [Fact]
        public void CmbTree_ShowsTreeSelectsByDataAndRaisesUserPick()
        {
            // DrarorelRunTime is set before the control is created.
            DXUIStyle.DrarorelRunTime = true;
            using (Form form = new Form())
            {
                DXCmbTree cmb = new DXCmbTree();
                form.Controls.Add(cmb);
                form.Show();
                NodeDataItem a = new NodeDataItem("A");
                a.AddSub(new NodeDataItem("B"));
                cmb.Items.Add(a);
                cmb.SelectedData = "B";
                // The text shows the path from root to selected node, joined with ">".
                Assert.Equal("A>B", cmb.Text);

                cmb.ShowPopup();
                TreeView tree = (TreeView)cmb.Properties.PopupControl.Controls[0];
                Assert.Equal("B", tree.SelectedNode.Text);
                Assert.Equal("A", tree.SelectedNode.Parent.Text);
                int raised = 0;
                // The handler is attached after SelectedData is set in code, so only picks made in
                // the popup are counted.
                cmb.OnSelectedItemChanged += (s, e) => raised++;
                // With a minimum level of 1, pressing Return on the root node (level 0) is
                // ignored. At -1 the same key selects it.
                cmb.MiniSelectedNodeLevel = 1;
                tree.SelectedNode = tree.Nodes[0];
                UIGridTests.Raise(tree, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal(0, raised);
                cmb.MiniSelectedNodeLevel = -1;
                UIGridTests.Raise(tree, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal(1, raised);
                Assert.Equal("A", cmb.SelectedData);
                // Picking the root makes both the data and the text just "A", with no ">" path.
                Assert.Equal("A", cmb.Text);
            }
        }

        [Fact]
        public void Localizers_ActiveGiveChineseText()
        {
            // Active localizers are static for the process, so the originals are saved and then
            // restored in finally.
            DevExpress.XtraEditors.Controls.Localizer editors = DevExpress.XtraEditors.Controls.Localizer.Active;
            GridLocalizer grid = GridLocalizer.Active;
            BarLocalizer bars = BarLocalizer.Active;
            PivotGridLocalizer pivot = PivotGridLocalizer.Active;
            try
            {
                DevExpress.XtraEditors.Controls.Localizer.Active = new CHXtraEditorsLocalizer();
                GridLocalizer.Active = new CHXtraGridLocalizer();
                BarLocalizer.Active = new CHXtraBarsLocalizer();
                PivotGridLocalizer.Active = new CHXtraPivotGridLocalizer();
                Assert.Equal("确定", DevExpress.XtraEditors.Controls.Localizer.Active.GetLocalizedString(StringId.XtraMessageBoxOkButtonText));
                Assert.Equal("自适应宽度（所有列）", GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnBestFitAllColumns));
                Assert.Equal("最小化主菜单", BarLocalizer.Active.GetLocalizedString(BarString.RibbonToolbarMinimizeRibbon));
                Assert.Equal("总计", PivotGridLocalizer.Active.GetLocalizedString(PivotGridStringId.GrandTotal));
                // The pivot localizer's ColumnArea text equals that of a new default
                // PivotGridLocalizer, so it is not translated.
                Assert.Equal(new PivotGridLocalizer().GetLocalizedString(PivotGridStringId.ColumnArea), PivotGridLocalizer.Active.GetLocalizedString(PivotGridStringId.ColumnArea));
            }
            finally
            {
                DevExpress.XtraEditors.Controls.Localizer.Active = editors;
                GridLocalizer.Active = grid;
                BarLocalizer.Active = bars;
                PivotGridLocalizer.Active = pivot;
            }
        }
    }
}
