// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraGrid.Views.Base): the base of grid views,
// holding the rows of the grid control's data source, and the view event arguments.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public partial class CellValueChangedEventArgs : EventArgs { }

    public partial class ColumnEventArgs : EventArgs { }

    public partial class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int focusedRowHandle) { FocusedRowHandle = focusedRowHandle; }
        public int FocusedRowHandle { get; private set; }
    }

    public partial class ColumnViewOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
    }

    /// <summary>
    /// The rows of the grid control's data source: a DataTable is read through its DefaultView, any other list as it
    /// is. Changes a list reports (DataTable, DataView, binding lists) reach the view at once; an ArrayList's changes
    /// show after EndDataUpdate or a new DataSource.
    /// </summary>
    public partial class BaseView : Component, ISupportInitialize
    {
        private GridControl mGridControl;
        private IList mList;
        private int mUpdateCount, mDataUpdateCount;

        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyDown;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return mGridControl; }
            set { mGridControl = value; OnDataSourceChanged(); }
        }

        public object DataSource { get { return mGridControl == null ? null : mGridControl.DataSource; } }
        public int DataRowCount { get { return mList == null ? 0 : mList.Count; } }
        public int RowCount { get { return DataRowCount; } }

        internal IList List { get { return mList; } }

        public void BeginUpdate() { mUpdateCount++; }

        public void EndUpdate()
        {
            if (mUpdateCount > 0) mUpdateCount--;
            RefreshDisplay();
        }

        public void BeginDataUpdate() { mDataUpdateCount++; }

        public void EndDataUpdate()
        {
            if (mDataUpdateCount > 0) mDataUpdateCount--;
            if (mDataUpdateCount == 0) OnDataChanged(false);
        }

        public virtual void PopulateColumns() { }
        public virtual void SaveLayoutToStream(Stream stream) { }
        public virtual void RestoreLayoutFromStream(Stream stream) { }

        public void BeginInit() { }
        public void EndInit() { }

        internal void OnDataSourceChanged()
        {
            IBindingList old = mList as IBindingList;
            if (old != null) old.ListChanged -= List_ListChanged;
            object source = DataSource;
            IListSource listSource = source as IListSource;
            mList = listSource != null ? listSource.GetList() : source as IList;
            IBindingList now = mList as IBindingList;
            if (now != null) now.ListChanged += List_ListChanged;
            OnDataChanged(true);
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (mDataUpdateCount == 0) OnDataChanged(false);
        }

        /// <summary>Called when the rows may have changed; reset is true for a new data source.</summary>
        protected virtual void OnDataChanged(bool reset) { RefreshDisplay(); }

        internal object GetRow(int rowHandle)
        {
            return mList != null && rowHandle >= 0 && rowHandle < mList.Count ? mList[rowHandle] : null;
        }

        internal void RefreshDisplay()
        {
            if (mUpdateCount == 0 && mGridControl != null && mGridControl.MainView == this) mGridControl.Display.Sync();
        }

        internal void RaiseDoubleClick() { if (DoubleClick != null) DoubleClick(this, EventArgs.Empty); }
        internal void RaiseKeyDown(KeyEventArgs e) { if (KeyDown != null) KeyDown(this, e); }

        protected override void Dispose(bool disposing)
        {
            IBindingList list = mList as IBindingList;
            if (disposing && list != null) list.ListChanged -= List_ListChanged;
            base.Dispose(disposing);
        }
    }
}
