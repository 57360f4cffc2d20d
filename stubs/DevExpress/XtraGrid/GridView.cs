// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraGrid.Views.Grid): the grid view with its
// columns, cell values, focused and selected rows, events and layout (saved as XML); options are stored values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus }
    /// <summary>
    /// Only RowSelect is defined here, while the DevExpress enum also has CellSelect, so no cell
    /// selection mode can be asked for through this stub.
    /// </summary>
    public enum GridMultiSelectMode { RowSelect }
    /// <summary>
    /// The DevExpress enum also has Top, which is missing here, so a new item row can be placed
    /// only at the bottom or not at all.
    /// </summary>
    public enum NewItemRowPosition { None, Bottom }

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);
    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

    public partial class RowClickEventArgs : EventArgs { }

    public partial class RowIndicatorCustomDrawEventArgs : EventArgs
    {
        private readonly IndicatorObjectInfoArgs mInfo = new IndicatorObjectInfoArgs();
        /// <summary>
        /// Only the row handle and Info are carried here, while the DevExpress arguments also give
        /// Graphics, Bounds, Appearance and a Handled flag for custom drawing.
        /// </summary>
        public RowIndicatorCustomDrawEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
        public IndicatorObjectInfoArgs Info { get { return mInfo; } }
    }

    public partial class GridOptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public bool AutoExpandAllGroups { get; set; }
        public bool CopyToClipboardWithColumnHeaders { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool FocusLeaveOnTab { get; set; }
        public bool ReadOnly { get; set; }
        public bool SummariesIgnoreNullValues { get; set; }
    }

    public partial class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
    }

    public partial class GridOptionsDetail { public bool EnableMasterViewMode { get; set; } = true; }

    public partial class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public partial class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
        public bool EnterMoveNextColumn { get; set; }
        public bool UseTabKey { get; set; } = true;
    }

    public partial class GridOptionsSelection
    {
        public bool InvertSelection { get; set; }
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
    }

    public partial class GridOptionsView
    {
        public bool AllowCellMerge { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
        public bool EnableAppearanceOddRow { get; set; }
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowGroupedColumns { get; set; }
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowViewCaption { get; set; }
    }

    public partial class GridViewAppearances
    {
        private readonly AppearanceObject mFocusedRow = new AppearanceObject();
        public AppearanceObject FocusedRow { get { return mFocusedRow; } }
    }

    public partial class GridView : BaseView
    {
        internal GridColumnCollection mColumns;
        internal GridOptionsView mOptionsView = new GridOptionsView();
        internal GridOptionsCustomization mOptionsCustomization = new GridOptionsCustomization();
        private readonly StyleFormatConditionCollection mFormatConditions = new StyleFormatConditionCollection();
        private readonly GridViewAppearances mAppearance = new GridViewAppearances();
        private readonly GridOptionsBehavior mOptionsBehavior = new GridOptionsBehavior();
        private readonly GridOptionsDetail mOptionsDetail = new GridOptionsDetail();
        private readonly ColumnViewOptionsFind mOptionsFind = new ColumnViewOptionsFind();
        private readonly GridOptionsMenu mOptionsMenu = new GridOptionsMenu();
        private readonly GridOptionsNavigation mOptionsNavigation = new GridOptionsNavigation();
        private readonly GridOptionsSelection mOptionsSelection = new GridOptionsSelection();
        private readonly List<int> mSelected = new List<int>();
        private int mFocusedRowHandle = GridControl.InvalidRowHandle;
        private object mFocusedRow;
        private bool mIsRestoring;

        public GridView() { mColumns = new GridColumnCollection(this); }

        public event CellValueChangedEventHandler CellValueChanged;
        /// <summary>Raised with the column as sender when a column moves, is shown or is hidden.</summary>
        public event EventHandler ColumnPositionChanged;
        public event ColumnEventHandler ColumnWidthChanged;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event RowClickEventHandler RowClick;

        public GridColumnCollection Columns { get { return mColumns; } }
        public StyleFormatConditionCollection FormatConditions { get { return mFormatConditions; } }
        public GridViewAppearances Appearance { get { return mAppearance; } }
        public GridOptionsBehavior OptionsBehavior { get { return mOptionsBehavior; } }
        public GridOptionsCustomization OptionsCustomization { get { return mOptionsCustomization; } }
        public GridOptionsDetail OptionsDetail { get { return mOptionsDetail; } }
        public ColumnViewOptionsFind OptionsFind { get { return mOptionsFind; } }
        public GridOptionsMenu OptionsMenu { get { return mOptionsMenu; } }
        public GridOptionsNavigation OptionsNavigation { get { return mOptionsNavigation; } }
        public GridOptionsSelection OptionsSelection { get { return mOptionsSelection; } }
        public GridOptionsView OptionsView { get { return mOptionsView; } }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public int IndicatorWidth { get; set; } = -1;
        public string ViewCaption { get; set; }
        /// <summary>The stand-in has no filter or find panel: no filter text, never a visible find panel.</summary>
        public string FilterPanelText { get { return string.Empty; } }
        public bool IsFindPanelVisible { get { return false; } }

        /// <summary>The column of the focused cell; the first shown column when none was chosen.</summary>
        public GridColumn FocusedColumn { get; set; }

        /// <summary>A data row index, NewItemRowHandle, or InvalidRowHandle when there is no row.</summary>
        public int FocusedRowHandle
        {
            get { return mFocusedRowHandle; }
            set { SetFocusedRow(value); }
        }

        public object FocusedValue
        {
            get
            {
                GridColumn column = FocusedColumn != null && FocusedColumn.View == this ? FocusedColumn : ShownColumns.FirstOrDefault();
                return column == null ? null : GetRowCellValue(mFocusedRowHandle, column);
            }
        }

        public int SelectedRowsCount { get { return mSelected.Count; } }

        public int[] GetSelectedRows()
        {
            int[] rows = mSelected.ToArray();
            Array.Sort(rows);
            return rows;
        }

        /// <summary>The row's value of a field of the data source or of a column (unbound columns are computed).</summary>
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            GridColumn column = mColumns.ColumnByFieldName(fieldName);
            if (column != null) return GetRowCellValue(rowHandle, column);
            return GetFieldValue(GetRow(rowHandle), fieldName);
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            object row = GetRow(rowHandle);
            if (row == null) return null;
            return column.IsUnbound ? column.GetUnboundValue(row) : GetFieldValue(row, column.FieldName);
        }

        public object GetFocusedRowCellValue(string fieldName) { return GetRowCellValue(mFocusedRowHandle, fieldName); }

        public DataRow GetDataRow(int rowHandle)
        {
            DataRowView row = GetRow(rowHandle) as DataRowView;
            return row == null ? null : row.Row;
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            object row = GetRow(rowHandle);
            if (row == null) return;
            DataRowView rowView = row as DataRowView;
            if (rowView != null)
            {
                rowView.Row[fieldName] = value ?? DBNull.Value;
            }
            else
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(row)[fieldName];
                if (property == null) return;
                if (value != null && !property.PropertyType.IsInstanceOfType(value)) value = property.Converter.ConvertFrom(value);
                property.SetValue(row, value);
            }

            if (CellValueChanged != null) CellValueChanged(this, new CellValueChangedEventArgs());
            RefreshDisplay();
        }

        /// <summary>Scrolls the grid to the row.</summary>
        public void MakeRowVisible(int rowHandle, bool invalidate)
        {
            // The invalidate argument is ignored here. A handle that is negative or past the
            // displayed rows, such as a group or new item row handle, leaves the scroll position
            // as it was.
            GridDisplay display = GridControl == null ? null : GridControl.Display;
            if (display != null && rowHandle >= 0 && rowHandle < display.Rows.Count) display.FirstDisplayedScrollingRowIndex = rowHandle;
        }

        /// <summary>Makes one column for each field of the data source, in its order, all shown.</summary>
        public override void PopulateColumns()
        {
            BeginUpdate();
            mColumns.Clear();
            IList list = List;
            ITypedList typed = list as ITypedList;
            PropertyDescriptorCollection fields = typed != null ? typed.GetItemProperties(null)
                : list != null && list.Count > 0 ? TypeDescriptor.GetProperties(list[0]) : PropertyDescriptorCollection.Empty;
            DataView rows = list as DataView;
            foreach (PropertyDescriptor field in fields)
            {
                GridColumn column = CreateColumn();
                column.FieldName = field.Name;
                column.Caption = rows != null && rows.Table.Columns.Contains(field.Name) ? rows.Table.Columns[field.Name].Caption : field.DisplayName;
                column.Name = "col" + field.Name;
                column.Visible = true;
                mColumns.Add(column);
            }

            EndUpdate();
        }

        /// <summary>Writes the columns' names, fields, places and widths (and a banded view's bands) as UTF-8 XML.</summary>
        public override void SaveLayoutToStream(Stream stream)
        {
            XElement root = new XElement("XtraSerializer", new XAttribute("version", "1.0"));
            foreach (GridColumn column in mColumns)
            {
                root.Add(new XElement("Column", new XAttribute("Name", column.Name ?? ""), new XAttribute("FieldName", column.FieldName ?? ""),
                    new XAttribute("VisibleIndex", column.VisibleIndex), new XAttribute("Width", column.Width)));
            }

            SaveLayout(root);
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), CloseOutput = false }))
            {
                root.Save(writer);
            }
        }

        /// <summary>Applies a saved layout to the columns found by name (or field); raises no column events.</summary>
        public override void RestoreLayoutFromStream(Stream stream)
        {
            // This reads only the Column elements that this stub writes. The DevExpress serializer
            // writes nested property elements instead, so a layout saved by DevExpress matches no
            // columns here and leaves them as they were.
            XElement root = XElement.Load(stream);
            BeginUpdate();
            mIsRestoring = true;
            try
            {
                var items = root.Elements("Column")
                    .Select(e => new { Column = mColumns.ColumnByName((string)e.Attribute("Name")) ?? mColumns.ColumnByFieldName((string)e.Attribute("FieldName")), Index = (int)e.Attribute("VisibleIndex"), Width = (int)e.Attribute("Width") })
                    .Where(x => x.Column != null).ToList();
                foreach (var item in items)
                {
                    item.Column.Width = item.Width;
                    item.Column.Visible = false;
                }

                foreach (var item in items.Where(x => x.Index >= 0).OrderBy(x => x.Index)) item.Column.VisibleIndex = item.Index;
                RestoreLayout(root);
            }
            finally
            {
                mIsRestoring = false;
                EndUpdate();
            }
        }

        internal virtual void SaveLayout(XElement root) { }
        internal virtual void RestoreLayout(XElement root) { }
        internal virtual GridColumn CreateColumn() { return new GridColumn(); }
        internal virtual bool IsShown(GridColumn column) { return column.Visible; }

        /// <summary>The columns the grid shows, in their visible order.</summary>
        internal List<GridColumn> ShownColumns
        {
            get { return mColumns.Cast<GridColumn>().Where(IsShown).OrderBy(c => c.VisibleIndex).ToList(); }
        }

        /// <summary>Moves a column to a place among the shown ones (-1 hides it) and numbers the shown columns again.</summary>
        internal void SetVisibleIndex(GridColumn column, int index, bool raise)
        {
            List<GridColumn> shown = mColumns.Cast<GridColumn>().Where(c => c.Visible && c != column).OrderBy(c => c.VisibleIndex).ToList();
            int old = column.mVisibleIndex;
            if (index >= 0) shown.Insert(Math.Min(index, shown.Count), column);
            column.mVisibleIndex = -1;
            for (int i = 0; i < shown.Count; i++) shown[i].mVisibleIndex = i;
            if (column.mVisibleIndex == old) return;
            if (raise && !mIsRestoring && ColumnPositionChanged != null) ColumnPositionChanged(column, EventArgs.Empty);
            RefreshDisplay();
        }

        internal void OnColumnWidthChanged(GridColumn column)
        {
            if (!mIsRestoring && ColumnWidthChanged != null) ColumnWidthChanged(this, new ColumnEventArgs());
            RefreshDisplay();
        }

        internal string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            object value = GetRowCellValue(rowHandle, column);
            if (value == null || value == DBNull.Value) return string.Empty;
            string format = column.DisplayFormat.FormatString;
            IFormattable formattable = value as IFormattable;
            if (string.IsNullOrEmpty(format) || formattable == null) return value.ToString();
            return format.Contains("{") ? string.Format(format, value) : formattable.ToString(format, null);
        }

        /// <summary>Selection made in the grid with multi-select on.</summary>
        internal void SetSelection(IEnumerable rows)
        {
            mSelected.Clear();
            foreach (int row in rows) mSelected.Add(row);
        }

        private void SetFocusedRow(int rowHandle)
        {
            int count = DataRowCount;
            if (rowHandle >= count) rowHandle = count > 0 ? count - 1 : GridControl.InvalidRowHandle;
            object row = GetRow(rowHandle);
            if (rowHandle == mFocusedRowHandle && row == mFocusedRow) return;
            mFocusedRowHandle = rowHandle;
            mFocusedRow = row;
            mSelected.Clear();
            if (rowHandle >= 0) mSelected.Add(rowHandle);
            if (GridControl != null && GridControl.MainView == this) GridControl.Display.SyncFocus();
            if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(rowHandle));
        }

        /// <summary>A new data source focuses its first row; rows that go away move the focus to the last one left.</summary>
        protected override void OnDataChanged(bool reset)
        {
            if (reset)
            {
                mFocusedRowHandle = GridControl.InvalidRowHandle;
                mFocusedRow = null;
                if (mColumns.Count == 0) PopulateColumns();
            }

            int count = DataRowCount;
            mSelected.RemoveAll(row => row >= count);
            if (count == 0)
            {
                mFocusedRowHandle = GridControl.InvalidRowHandle;
                mFocusedRow = null;
                mSelected.Clear();
            }
            else if (mFocusedRowHandle >= 0 || mFocusedRowHandle == GridControl.InvalidRowHandle)
            {
                SetFocusedRow(mFocusedRowHandle == GridControl.InvalidRowHandle ? 0 : mFocusedRowHandle);
            }

            base.OnDataChanged(reset);
        }

        internal void RaiseRowClick(RowClickEventArgs e) { if (RowClick != null) RowClick(this, e); }
        internal void RaiseCustomDrawRowIndicator(RowIndicatorCustomDrawEventArgs e) { if (CustomDrawRowIndicator != null) CustomDrawRowIndicator(this, e); }

        private static object GetFieldValue(object row, string fieldName)
        {
            if (row == null || string.IsNullOrEmpty(fieldName)) return null;
            DataRowView rowView = row as DataRowView;
            if (rowView != null) return rowView.Row.Table.Columns.Contains(fieldName) ? rowView.Row[fieldName] : null;
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[fieldName];
            return property == null ? null : property.GetValue(row);
        }
    }
}

namespace DevExpress.XtraGrid.Drawing
{
    public partial class IndicatorObjectInfoArgs
    {
        public string DisplayText { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    /// <summary>Only the namespace is imported; the stand-in has no layout view.</summary>
    internal static class LayoutViewNamespace { }
}
