// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraGrid): the grid control, its summaries and
// format conditions. The control keeps the data source and its views; a DataGridView inside shows the main view, with
// a footer line under it for the column summaries.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum FormatConditionEnum { None, Equal, Expression }

    public partial class GridControl : Control, ISupportInitialize
    {
        /// <summary>The handle of no row.</summary>
        public const int InvalidRowHandle = int.MinValue;
        /// <summary>The handle of the row where the user types a new item.</summary>
        public const int NewItemRowHandle = int.MinValue + 1;

        private object mDataSource;
        private BaseView mMainView;
        private readonly ViewRepositoryCollection mViewCollection = new ViewRepositoryCollection();
        private readonly RepositoryItemCollection mRepositoryItems = new RepositoryItemCollection();
        internal readonly GridDisplay Display;
        internal readonly GridFooter Footer;

        public GridControl()
        {
            Display = new GridDisplay(this) { Dock = DockStyle.Fill };
            Footer = new GridFooter(Display) { Dock = DockStyle.Bottom, Visible = false };
            Controls.Add(Display);
            Controls.Add(Footer);
        }

        /// <summary>A DataTable, DataView or list; every assignment rebinds the main view.</summary>
        public object DataSource
        {
            get { return mDataSource; }
            set
            {
                mDataSource = value;
                if (mMainView != null) mMainView.OnDataSourceChanged();
            }
        }

        public BaseView MainView
        {
            get { return mMainView; }
            set
            {
                mMainView = value;
                if (value == null) return;
                if (!mViewCollection.Contains(value)) mViewCollection.Add(value);
                value.GridControl = this;
            }
        }

        public BaseView DefaultView { get { return mMainView; } }
        public ViewRepositoryCollection ViewCollection { get { return mViewCollection; } }
        public RepositoryItemCollection RepositoryItems { get { return mRepositoryItems; } }

        public void BeginInit() { }
        public void EndInit() { Display.Sync(); }
    }

    public partial class ViewRepositoryCollection : CollectionBase
    {
        public int Add(BaseView view) { return List.Add(view); }
        public void AddRange(BaseView[] views) { foreach (BaseView view in views) Add(view); }
        public bool Contains(BaseView view) { return List.Contains(view); }
    }

    /// <summary>A footer summary of one column, computed from the view's rows when read.</summary>
    public partial class GridColumnSummaryItem
    {
        private readonly GridColumn mColumn;

        internal GridColumnSummaryItem(GridColumn column) { mColumn = column; }

        public string DisplayFormat { get; set; }
        /// <summary>The field summed; empty means the column's own field.</summary>
        public string FieldName { get; set; }
        public IFormatProvider Format { get; set; }
        public SummaryItemType SummaryType { get; set; } = SummaryItemType.None;

        /// <summary>Sum and Average as decimal over the non-empty values; null for None.</summary>
        public object SummaryValue
        {
            get
            {
                GridView view = mColumn.View;
                if (view == null || SummaryType == SummaryItemType.None) return null;
                string field = string.IsNullOrEmpty(FieldName) ? mColumn.FieldName : FieldName;
                decimal sum = 0;
                int count = 0;
                for (int row = 0; row < view.DataRowCount; row++)
                {
                    object value = view.GetRowCellValue(row, field);
                    if (value == null || value == DBNull.Value) continue;
                    sum += Convert.ToDecimal(value);
                    count++;
                }

                // Only Sum is handled on its own; any other type that is not None, including
                // Count, Min and Max, falls through to the average of the non-empty values. The
                // library gives the row count for Count and the smallest or largest value for Min
                // and Max. For values 2, 4 and DBNull, a Count item shows 3 here, not 2.
                if (SummaryType == SummaryItemType.Sum) return sum;
                return count == 0 ? (object)null : sum / count;
            }
        }

        /// <summary>The footer text: SummaryValue through DisplayFormat ("{0}" when empty) and Format.</summary>
        public string SummaryText
        {
            get { return string.Format(Format, string.IsNullOrEmpty(DisplayFormat) ? "{0}" : DisplayFormat, SummaryValue); }
        }
    }

    public partial class StyleFormatCondition
    {
        private readonly AppearanceObjectEx mAppearance = new AppearanceObjectEx();

        public AppearanceObjectEx Appearance { get { return mAppearance; } }
        public bool ApplyToRow { get; set; }
        public GridColumn Column { get; set; }
        public FormatConditionEnum Condition { get; set; }
        public string Expression { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
    }

    public partial class StyleFormatConditionCollection : CollectionBase
    {
        public StyleFormatCondition this[int index] { get { return (StyleFormatCondition)List[index]; } }
        public int Add(StyleFormatCondition condition) { return List.Add(condition); }
    }

    /// <summary>
    /// Shows the main grid view: columns in visible order, cell text from the view (virtual mode), the focused row,
    /// and the row numbers the view's CustomDrawRowIndicator gives. User actions go back to the view.
    /// </summary>
    internal sealed class GridDisplay : DataGridView
    {
        private readonly GridControl mOwner;
        private bool mSyncing;

        public GridDisplay(GridControl owner)
        {
            mOwner = owner;
            VirtualMode = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = true;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        private GridView View { get { return mOwner.MainView as GridView; } }

        /// <summary>Rebuilds columns and rows from the main view; skipped while a user action is going back to it.</summary>
        internal void Sync()
        {
            GridView view = View;
            if (view == null || mSyncing) return;
            mSyncing = true;
            try
            {
                Rows.Clear();
                Columns.Clear();
                foreach (GridColumn column in view.ShownColumns)
                {
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.Tag = column;
                    col.HeaderText = string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption;
                    col.Width = Math.Max(column.Width, 5);
                    col.SortMode = DataGridViewColumnSortMode.Programmatic;
                    HorzAlignment align = column.AppearanceCell.TextOptions.HAlignment;
                    col.DefaultCellStyle.Alignment = align == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter
                        : align == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
                    if (column.AppearanceCell.Options.UseBackColor) col.DefaultCellStyle.BackColor = column.AppearanceCell.BackColor;
                    Columns.Add(col);
                }

                if (Columns.Count > 0) RowCount = view.DataRowCount;
                RowHeadersVisible = view.OptionsView.ShowIndicator;
                if (view.IndicatorWidth > 4) RowHeadersWidth = view.IndicatorWidth;
                MultiSelect = view.OptionsSelection.MultiSelect;
            }
            finally
            {
                mSyncing = false;
            }

            SyncFocus();
        }

        internal void SyncFocus()
        {
            GridView view = View;
            if (view == null || mSyncing) return;
            if (Rows.Count != view.DataRowCount && Columns.Count > 0)
            {
                Sync();
                return;
            }

            mSyncing = true;
            try
            {
                int row = view.FocusedRowHandle;
                if (row >= 0 && row < Rows.Count && Columns.Count > 0 && (CurrentCell == null || CurrentCell.RowIndex != row))
                {
                    CurrentCell = Rows[row].Cells[CurrentCell == null ? 0 : CurrentCell.ColumnIndex];
                }
            }
            catch (InvalidOperationException)
            {
                // The grid cannot move its current cell right now (e.g. inside its own event); the view keeps the focus.
            }
            finally
            {
                mSyncing = false;
            }
        }

        /// <summary>Runs a user action on the view without rebuilding the display under it.</summary>
        private void FromUser(Action<GridView> action)
        {
            GridView view = View;
            if (view == null || mSyncing) return;
            mSyncing = true;
            try { action(view); }
            finally { mSyncing = false; }
        }

        private GridColumn ColumnAt(int index) { return index >= 0 && index < Columns.Count ? (GridColumn)Columns[index].Tag : null; }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            GridView view = View;
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (view != null && column != null) e.Value = view.GetRowCellDisplayText(e.RowIndex, column);
            base.OnCellValueNeeded(e);
        }

        /// <summary>A cell edit begins only while the view and the column allow it, as they are set at that moment.</summary>
        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            GridView view = View;
            GridColumn column = ColumnAt(e.ColumnIndex);
            e.Cancel = view == null || column == null || !view.OptionsBehavior.Editable || view.OptionsBehavior.ReadOnly
                || column.ReadOnly || !column.OptionsColumn.AllowEdit || column.IsUnbound;
            base.OnCellBeginEdit(e);
        }

        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValuePushed(e);
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (column != null) FromUser(view => view.SetRowCellValue(e.RowIndex, column.FieldName, e.Value));
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            e.Control.KeyDown -= Editor_KeyDown;
            e.Control.KeyDown += Editor_KeyDown;
        }

        /// <summary>Keys typed in a cell go to the column's repository item, as its in-place editor would send them.</summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            GridColumn column = CurrentCell == null ? null : ColumnAt(CurrentCell.ColumnIndex);
            if (column != null && column.ColumnEdit != null) column.ColumnEdit.RaiseKeyDown(sender, e);
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (CurrentCell != null)
            {
                int row = CurrentCell.RowIndex;
                GridColumn column = ColumnAt(CurrentCell.ColumnIndex);
                FromUser(view => { view.FocusedColumn = column; view.FocusedRowHandle = row; });
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!MultiSelect) return;
            ArrayList rows = new ArrayList();
            foreach (DataGridViewRow row in SelectedRows) rows.Add(row.Index);
            FromUser(view => view.SetSelection(rows));
        }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            GridColumn column = e.Column.Tag as GridColumn;
            if (column != null) FromUser(view => column.VisibleIndex = e.Column.DisplayIndex);
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            GridColumn column = e.Column.Tag as GridColumn;
            if (column != null) FromUser(view => column.Width = e.Column.Width);
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            GridColumn column = ColumnAt(e.ColumnIndex);
            DataView rows = View == null ? null : View.List as DataView;
            // Header clicks sort only when the source is a DataView whose table has the column.
            // They write that view's Sort string, toggling "[Field]" and "[Field] DESC", so the
            // sort stays on the shared DataView. The library's grid sorts any data source in its
            // own data layer and leaves the source's own sort as it is.
            if (column == null || rows == null || column.OptionsColumn.AllowSort == DefaultBoolean.False || !rows.Table.Columns.Contains(column.FieldName)) return;
            rows.Sort = rows.Sort == "[" + column.FieldName + "]" ? "[" + column.FieldName + "] DESC" : "[" + column.FieldName + "]";
        }

        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (View != null && e.RowIndex >= 0) View.RaiseRowClick(new RowClickEventArgs());
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            if (View != null) View.RaiseDoubleClick();
            base.OnDoubleClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (View != null) View.RaiseKeyDown(e);
            if (!e.Handled) base.OnKeyDown(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Enter && View != null)
            {
                KeyEventArgs e = new KeyEventArgs(keyData);
                View.RaiseKeyDown(e);
                if (e.Handled) return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>Each repaint of the rows shows or hides the footer as the view says and redraws it.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            mOwner.Footer.Visible = View != null && View.OptionsView.ShowFooter;
            mOwner.Footer.Invalidate();
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (View == null || e.ColumnIndex != -1 || e.RowIndex < 0) return;
            RowIndicatorCustomDrawEventArgs args = new RowIndicatorCustomDrawEventArgs(e.RowIndex);
            View.RaiseCustomDrawRowIndicator(args);
            if (args.Info.DisplayText == null) return;
            e.PaintBackground(e.ClipBounds, false);
            TextRenderer.DrawText(e.Graphics, args.Info.DisplayText, Font, e.CellBounds, ForeColor);
            e.Handled = true;
        }
    }

    /// <summary>The footer line under the rows: each column's SummaryText under that column.</summary>
    internal sealed class GridFooter : Control
    {
        private readonly GridDisplay mDisplay;

        public GridFooter(GridDisplay display)
        {
            mDisplay = display;
            Height = display.RowTemplate.Height;
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (DataGridViewColumn col in mDisplay.Columns)
            {
                GridColumn column = col.Tag as GridColumn;
                if (column == null || column.SummaryItem.SummaryType == SummaryItemType.None || !col.Displayed) continue;
                Rectangle bounds = mDisplay.GetColumnDisplayRectangle(col.Index, false);
                TextRenderer.DrawText(e.Graphics, column.SummaryItem.SummaryText, Font, new Rectangle(bounds.X, 0, bounds.Width, Height), ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Right | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
