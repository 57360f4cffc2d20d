// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraGrid.Columns): grid columns and their
// collection. Visibility, order and width are kept by the column's view; unbound columns compute their values.
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Contains }

    public partial class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public DefaultBoolean AllowMerge { get; set; }
        public bool AllowShowHide { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool FixedWidth { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool TabStop { get; set; } = true;
    }

    public partial class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public AutoFilterCondition AutoFilterCondition { get; set; }
    }

    public partial class GridColumn
    {
        private readonly AppearanceObjectEx mAppearanceCell = new AppearanceObjectEx();
        private readonly FormatInfo mDisplayFormat = new FormatInfo();
        private readonly OptionsColumn mOptionsColumn = new OptionsColumn();
        private readonly OptionsColumnFilter mOptionsFilter = new OptionsColumnFilter();
        private readonly GridColumnSummaryItem mSummaryItem;
        internal int mVisibleIndex = -1;
        private int mWidth = 75, mMinWidth = 20, mMaxWidth;
        private DataTable mCalcSource, mCalcTable;
        private DataColumn mCalcColumn;

        public GridColumn() { mSummaryItem = new GridColumnSummaryItem(this); }

        /// <summary>The view that holds this column; null until it is added to one.</summary>
        public GridView View { get; internal set; }

        public AppearanceObjectEx AppearanceCell { get { return mAppearanceCell; } }
        public string Caption { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get { return mDisplayFormat; } }
        public string FieldName { get; set; }
        public int ImageIndex { get; set; }
        public string Name { get; set; }
        public OptionsColumn OptionsColumn { get { return mOptionsColumn; } }
        public OptionsColumnFilter OptionsFilter { get { return mOptionsFilter; } }
        public bool ReadOnly { get { return mOptionsColumn.ReadOnly; } }
        public GridColumnSummaryItem SummaryItem { get { return mSummaryItem; } }
        /// <summary>An expression over the row's fields, e.g. "[Price] * [Qty]"; its value is computed per row.</summary>
        public string UnboundExpression { get; set; }
        public UnboundColumnType UnboundType { get; set; }

        public int MinWidth { get { return mMinWidth; } set { mMinWidth = value; Width = mWidth; } }
        /// <summary>0 means no limit.</summary>
        public int MaxWidth { get { return mMaxWidth; } set { mMaxWidth = value; Width = mWidth; } }

        /// <summary>Kept between MinWidth and MaxWidth; a change raises the view's ColumnWidthChanged.</summary>
        public int Width
        {
            get { return mWidth; }
            set
            {
                int width = Math.Max(value, mMinWidth);
                if (mMaxWidth > 0) width = Math.Min(width, mMaxWidth);
                if (width == mWidth) return;
                mWidth = width;
                if (View != null) View.OnColumnWidthChanged(this);
            }
        }

        /// <summary>The place among the shown columns, -1 when hidden.</summary>
        public int VisibleIndex
        {
            get { return mVisibleIndex; }
            set
            {
                if (View != null) View.SetVisibleIndex(this, value, true);
                else mVisibleIndex = value;
            }
        }

        /// <summary>Showing a hidden column puts it after the shown ones.</summary>
        public bool Visible
        {
            get { return mVisibleIndex >= 0; }
            set { if (value != Visible) VisibleIndex = value ? int.MaxValue : -1; }
        }

        /// <summary>The width that fits the caption and every cell's text, or a picture editor's best-fit width.</summary>
        public int GetBestWidth()
        {
            RepositoryItemPictureEdit picture = ColumnEdit as RepositoryItemPictureEdit;
            if (picture != null && picture.BestFitWidth > 0) return picture.BestFitWidth;
            System.Drawing.Font font = View != null && View.GridControl != null ? View.GridControl.Font : Control.DefaultFont;
            int width = TextRenderer.MeasureText(string.IsNullOrEmpty(Caption) ? FieldName ?? "" : Caption, font).Width;
            for (int row = 0; View != null && row < View.DataRowCount; row++)
            {
                width = Math.Max(width, TextRenderer.MeasureText(View.GetRowCellDisplayText(row, this), font).Width);
            }

            return width + 12;
        }

        internal bool IsUnbound { get { return !string.IsNullOrEmpty(UnboundExpression); } }

        /// <summary>Evaluates UnboundExpression on a copy of a DataTable row; null for other rows or a bad expression.</summary>
        internal object GetUnboundValue(object row)
        {
            // Only rows that come as a DataRowView get a value, and the expression is read as an
            // ADO.NET DataColumn expression on a one-row copy of the table. The library computes
            // unbound columns for rows of any data source and reads UnboundExpression in its own
            // criteria language, so expressions using functions found only in that language give
            // null here.
            DataRowView rowView = row as DataRowView;
            if (rowView == null) return null;
            try
            {
                if (mCalcSource != rowView.Row.Table || mCalcColumn.Expression != UnboundExpression)
                {
                    mCalcSource = rowView.Row.Table;
                    mCalcTable = mCalcSource.Clone();
                    mCalcColumn = mCalcTable.Columns.Add(Guid.NewGuid().ToString("N"), UnboundDataType(), UnboundExpression);
                }

                mCalcTable.Rows.Clear();
                mCalcTable.ImportRow(rowView.Row);
                return mCalcTable.Rows[0][mCalcColumn];
            }
            catch (Exception ex) when (ex is DataException || ex is ArgumentException || ex is InvalidCastException || ex is FormatException)
            {
                return null;
            }
        }

        private Type UnboundDataType()
        {
            // Only Decimal gets a typed column in this stub; every other UnboundType value is
            // computed as object. The library gives Integer, String, DateTime and Boolean columns
            // their own types.
            switch (UnboundType)
            {
                case UnboundColumnType.Decimal: return typeof(decimal);
                default: return typeof(object);
            }
        }

        internal virtual void Detach() { View = null; }
    }

    public partial class GridColumnCollection : CollectionBase
    {
        private readonly GridView mView;

        internal GridColumnCollection(GridView view) { mView = view; }

        public GridColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }

        public GridColumn Add(GridColumn column) { List.Add(column); return column; }
        public void AddRange(GridColumn[] columns) { foreach (GridColumn column in columns) Add(column); }

        public GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (GridColumn column in InnerList) if (column.FieldName == fieldName) return column;
            return null;
        }

        public GridColumn ColumnByName(string name)
        {
            foreach (GridColumn column in InnerList) if (column.Name == name) return column;
            return null;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            GridColumn column = (GridColumn)value;
            column.View = mView;
            if (column.mVisibleIndex >= 0) mView.SetVisibleIndex(column, column.mVisibleIndex, false);
            mView.RefreshDisplay();
        }

        protected override void OnRemove(int index, object value)
        {
            mView.SetVisibleIndex((GridColumn)value, -1, false);
            ((GridColumn)value).Detach();
        }

        protected override void OnRemoveComplete(int index, object value) { mView.RefreshDisplay(); }

        protected override void OnClear() { foreach (GridColumn column in InnerList) column.Detach(); }

        protected override void OnClearComplete() { mView.RefreshDisplay(); }
    }
}
