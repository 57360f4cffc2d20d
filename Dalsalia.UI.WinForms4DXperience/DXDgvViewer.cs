/*
 * Shows a DataTable read-only in a DevExpress grid, using either a plain GridView or a
 * BandedGridView with column bands. Callers first register per-column rules in lists and
 * dictionaries: hidden, width, alignment, format, merge, sum, picture, unbound expression columns,
 * bands and format conditions. Each DataSource assignment then rebuilds the columns and applies
 * all the rules in one pass, restores a saved layout, sizes the visible columns, builds format
 * conditions once and fills the bands. At run time the constructor creates the plain view, and
 * SetViewAsBandedGrid swaps it out; AddBand calls must precede that swap, and rules that act on
 * the live view must follow it. View events are turned into control events: focus changes raise
 * OnSelectedKeyValueChanged, Enter or double-click raise OnUserStrike, and column moves raise
 * OnLayoutExport, with flag fields guarding re-entry and internal filling.
 */
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Dalsalia.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Convert = System.Convert;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 文件名：DXDgvViewer.cs
    /// 文件功能描述：使用DevExpress.XtraGrid.GridControl、DevExpress.XtraGrid.Views.BandedGridView表格控件，显示表格数据。
    /// </summary>
    public class DXDgvViewer : XtraUserControl
    {
        #region 变量
        /// <summary>
        /// 指示当前的查看器是否正在进行内部填充操作。
        /// </summary>
        private bool mIsSystemFilling;

        /// <summary>
        /// The view that data is bound to. At run time the constructor sets it to the plain
        /// GridView, and SetViewAsBandedGrid replaces it with the banded view. It stays null at
        /// design time, and many members test for that and do nothing.
        /// </summary>
        private DevExpress.XtraGrid.Views.Base.BaseView mCurView;
        /// <summary>
        /// The plain view. SetViewAsBandedGrid disposes it and sets it to null, so after that call
        /// at most one of this field and mView4BandedGrid is non-null, and most members branch on
        /// whichever one is set.
        /// </summary>
        private GridView mView4Grid;
        /// <summary>
        /// Created only by SetViewAsBandedGrid. When set, it is also mCurView and the grid's
        /// MainView.
        /// </summary>
        private BandedGridView mView4BandedGrid;

        /// <summary>
        /// 需要SUM计算的列
        /// </summary>
        private IList<string> mColumnsComputeSum = new List<string>();

        /// <summary>
        /// 列文本的水平对齐方式
        /// </summary>
        private IDictionary<string, DataGridViewContentAlignment> mColumnsAlignment = new Dictionary<string, DataGridViewContentAlignment>();

        /// <summary>
        /// 列格式化
        /// </summary>
        private IDictionary<string, string> mColumnsFormat = new Dictionary<string, string>();

        /// <summary>
        /// 列的最小宽度
        /// </summary>
        private IDictionary<string, int> mColumnsMiniWidth = new Dictionary<string, int>();

        /// <summary>
        /// 列的最大宽度
        /// </summary>
        private IDictionary<string, int> mColumnsMaxWidth = new Dictionary<string, int>();

        /// <summary>
        /// 多表头
        /// </summary>
        private IList<string> mBands = new List<string>();

        /// <summary>
        /// 多表头及对应的列名
        /// </summary>
        private IDictionary<string, string[]> mBandColumns = new Dictionary<string, string[]>();

        /// <summary>
        /// 要隐藏起来的列名
        /// </summary>
        private IList<string> mColumnsHidden = new List<string>();

        /// <summary>
        /// 额外增加的列
        /// </summary>
        private IList<DXDgvViewerUnboundColumn> mUnboundColumns = new List<DXDgvViewerUnboundColumn>();

        /// <summary>
        /// 指示格式化条件是否已填充。
        /// </summary>
        private bool mIsFormatConditionFilled = false;

        /// <summary>
        /// 格式化条件定义
        /// </summary>
        private ArrayList mStyleFormatConditions = new ArrayList();

        private ArrayList mStyleFormatExpressions = new ArrayList();

        /// <summary>
        /// 最多的记录行数，当超过此行数，则提醒用户缩小查询范围。小于等于0，则表示没有限制。
        /// </summary>
        private int mMaxRows;

        /// <summary>
        /// 多行列的单元格自动合并
        /// </summary>
        private IList<string> mColumnsMerge = new List<string>();

        /// <summary>
        /// 正在FocusedRowChanged
        /// </summary>
        private bool mIsRowEnter;

        private DXDgvViewerStyle mViewerStyle = DXDgvViewerStyle.Default;

        /// <summary>
        /// 图像列字段名
        /// </summary>
        private IList<string> mColumnsPicture = new List<string>();

        /// <summary>
        /// Width per picture field, filled together with mColumnsPicture by AddPictureColumn.
        /// During binding it becomes both the picture editor's best-fit width and the column's
        /// maximum width.
        /// </summary>
        private IDictionary<string, int> mDic4ColumnsPictureWidth = new Dictionary<string, int>();

        /// <summary>
        /// When true, column moves raise no OnLayoutExport. mIsSystemFilling has the same effect,
        /// but only while DataSource is being set.
        /// </summary>
        private bool mIsStopLayoutExport;

        /// <summary>
        /// Read when a view is built, so a value set before SetViewAsBandedGrid carries into the
        /// banded view. The property setter also writes it to the live view at run time.
        /// </summary>
        private bool mIsAllowMultiSelect;

        /// <summary>
        /// 正在用户敲回车
        /// </summary>
        private bool mIsOnUserStriking;

        /// <summary>
        /// Container for designer components. Dispose disposes it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The one grid control, created in InitializeComponent and docked to fill this control.
        /// Both views are registered in its view collection.
        /// </summary>
        private GridControl gridControl;
        #endregion //变量

        #region 属性
        /// <summary>
        /// 当前数据准备使用的视图。
        /// </summary>
        public DevExpress.XtraGrid.Views.Base.BaseView CurView
        {
            // Null at design time. After SetViewAsBandedGrid it returns the banded view, so a
            // reference taken earlier points to the disposed plain view.
            get { return mCurView; }
        }

        /// <summary>
        /// Returns null at design time and after SetViewAsBandedGrid has run, so callers have to
        /// test it before use.
        /// </summary>
        public GridView View4Grid
        {
            get { return mView4Grid; }
        }

        /// <summary>
        /// Null until SetViewAsBandedGrid is called.
        /// </summary>
        public BandedGridView View4BandedGrid
        {
            get { return mView4BandedGrid; }
        }

        /// <summary>
        /// Raised by the ColumnPositionChanged handler of either view with a MemoryStream that
        /// holds the saved layout. A handler has to seek the stream back to 0 before reading it.
        /// </summary>
        public event EventHandler<DXDgvViewerLayoutExportEventArgs> OnLayoutExport;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsStopLayoutExport
        {
            get { return mIsStopLayoutExport; }
            set { mIsStopLayoutExport = value; }
        }

        private string mDefaultLayoutString = string.Empty;

        public event EventHandler<EventArgs> OnUserStrike;

        /// <summary>
        /// Layout text that each DataSource assignment encodes as UTF-8 and restores into the
        /// current view, after the column rules and before the width pass.
        /// </summary>
        public string DefaultLayoutString
        {
            get { return mDefaultLayoutString; }
            set
            {
                // The value is ignored outside run time, so a layout string set at design time is
                // never stored.
                if (!DXUIStyle.DrarorelRunTime)
                {
                    return;
                }

                // Only stored here, not applied to the view; it takes effect on the next
                // DataSource assignment.
                mDefaultLayoutString = value;
            }
        }

        /// <summary>
        /// Kept so that a caption set before SetViewAsBandedGrid is applied to the banded view when
        /// that view is created.
        /// </summary>
        private string mViewCaptain = string.Empty;

        /// <summary>
        /// 表格标题
        /// </summary>
        public string ViewCaptain
        {
            get { return mViewCaptain; }
            set
            {
                mViewCaptain = value;

                // A null or empty value is stored but leaves a caption already shown on the view
                // in place, because ShowViewCaption is never switched off here.
                if (!string.IsNullOrEmpty(value))
                {
                    // When both views are null, as at design time, only the stored value changes.
                    if (mView4BandedGrid != null)
                    {
                        mView4BandedGrid.ViewCaption = value;
                        mView4BandedGrid.OptionsView.ShowViewCaption = true;
                    }
                    else if (mView4Grid != null)
                    {
                        mView4Grid.ViewCaption = value;
                        mView4Grid.OptionsView.ShowViewCaption = true;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to true. The view setup code only switches the indicator off when this is
        /// false, and otherwise leaves the view's own default.
        /// </summary>
        private bool mIsShowIndicator = true;

        /// <summary>
        /// 显示或隐藏行指示器
        /// </summary>
        public bool IsShowIndicator
        {
            get { return mIsShowIndicator; }
            set
            {
                mIsShowIndicator = value;

                // Views exist only at run time, which the constructor guards. Outside run time the
                // value is only stored, and SetViewAsBandedGrid reads the stored value.
                if (DXUIStyle.DrarorelRunTime)
                {
                    if (mView4BandedGrid != null)
                    {
                        mView4BandedGrid.OptionsView.ShowIndicator = value;
                    }
                    else
                    {
                        mView4Grid.OptionsView.ShowIndicator = value;
                    }
                }
            }
        }

        private bool mAllColumnsSortable = true;

        /// <summary>
        /// 是否可以对每列排序
        /// </summary>
        public bool AllColumnsSortable
        {
            // Read only while DataSource is being set, so a change reaches the columns on the next
            // binding, not the current one.
            get { return mAllColumnsSortable; }
            set { mAllColumnsSortable = value; }
        }


        /// <summary>
        /// 获取或设置一个值，指示是否可以多选
        /// </summary>
        public bool IsAllowMultiSelect
        {
            get { return mIsAllowMultiSelect; }
            set
            {
                mIsAllowMultiSelect = value;

                // Only at run time is the live view written; at design time the value is just
                // stored and is read when a view is built.
                if (DXUIStyle.DrarorelRunTime)
                {
                    if (mView4BandedGrid != null)
                    {
                        // Both branches keep row selection mode, and only the MultiSelect flag
                        // differs.
                        if (value)
                        {
                            mView4BandedGrid.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                            mView4BandedGrid.OptionsSelection.MultiSelect = true;
                        }
                        else
                        {
                            mView4BandedGrid.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                            mView4BandedGrid.OptionsSelection.MultiSelect = false;
                        }
                    }
                    else
                    {
                        if (value)
                        {
                            mView4Grid.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                            mView4Grid.OptionsSelection.MultiSelect = true;
                        }
                        else
                        {
                            mView4Grid.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                            mView4Grid.OptionsSelection.MultiSelect = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the column collection of whichever view exists, testing the plain view first.
        /// The binding code and the cell methods use it to find columns by field name or by Name.
        /// </summary>
        private GridColumnCollection mColumns
        {
            get
            {
                // Returns null before any view exists, which happens at design time when the
                // constructor builds no view.
                if (mCurView == null)
                {
                    return null;
                }

                if (mView4Grid != null)
                {
                    return mView4Grid.Columns;
                }
                else if (mView4BandedGrid != null)
                {
                    return mView4BandedGrid.Columns;
                }

                return null;
            }
        }

        /// <summary>
        /// 如果DataSource为null，将返回0，而不是Grid.DefaultView.Rows.Count。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DataRowsCount
        {
            get
            {
                // Returns 0 when the grid is missing or disposed, or when no view exists.
                // Otherwise it returns the view's DataRowCount, which counts the data rows left
                // after filtering and excludes group rows.
                if (gridControl == null || gridControl.IsDisposed)
                {
                    return 0;
                }

                if (mCurView != null)
                {
                    return mCurView.DataRowCount;
                }
                else
                {
                    return 0;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsHaveDataRows
        {
            get
            {
                // True for one or more data rows in the view. A filter that hides every row makes
                // this false even when the table itself has rows.
                if (DataRowsCount > 0)
                {
                    return true;
                }

                return false;
            }
        }

        public DataRow[] DataRowsInView
        {
            get
            {
                // The array is sized from DataRowsCount, which reads mCurView. The loops read the
                // concrete view, which after construction is the same object.
                var aRows = new DataRow[DataRowsCount];
                // Row handles 0 to DataRowCount - 1 are data rows, so the loop reads each one with
                // GetDataRow in the view's current order. For example, a table of 10 rows filtered
                // down to 3 gives an array of 3.
                if (mView4Grid != null)
                {
                    for (int row = 0; row < mView4Grid.DataRowCount; row++)
                    {
                        aRows[row] = mView4Grid.GetDataRow(row);
                    }
                }
                else if (mView4BandedGrid != null)
                {
                    for (int row = 0; row < mView4BandedGrid.DataRowCount; row++)
                    {
                        aRows[row] = mView4BandedGrid.GetDataRow(row);
                    }
                }

                // At design time both views are null and DataRowsCount is 0, so an empty array is
                // returned.
                return aRows;
            }
        }

        /// <summary>
        /// 如果数据控件为空，此属性可能会返回空。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable DataSource
        {
            get
            {
                if (gridControl == null || gridControl.IsDisposed)
                {
                    return null;
                }

                // The as cast gives null when the grid is bound to something other than a
                // DataTable.
                return gridControl.DataSource as DataTable;
            }

            set
            {
                try
                {
                    // This flag stays set for the whole binding, and the finally block always
                    // clears it, so layout changes made by the code (restore, widths, inserted
                    // columns) do not raise OnLayoutExport.
                    mIsSystemFilling = true;

                    // This return still passes through the finally block, so the flag is cleared.
                    if (gridControl == null || gridControl.IsDisposed)
                    {
                        return;
                    }

                    // The cached key value is cleared before binding, so the first
                    // FocusedRowChanged after a rebind sees the difference and raises
                    // OnSelectedKeyValueChanged.
                    mCurSelectedValue = string.Empty;

                    // When no key column is set, the first column of the first non-empty table
                    // becomes the key. It is taken from ColumnName, and later tables keep that
                    // choice, because the name is never cleared here.
                    if (string.IsNullOrEmpty(KeyColumnName) && value != null && value.Columns.Count > 0)
                    {
                        KeyColumnName = value.Columns[0].ColumnName;
                    }

                    if (value != null)
                    {
                        // Any exception from here on is caught and dropped. The steps after the
                        // failing one are skipped, and no error reaches the caller; the row-limit
                        // warning at the end is one of those later steps.
                        try
                        {
                            // Binding replaces the column set: PopulateColumns rebuilds every
                            // column from the new table, so all per-column settings below are
                            // reapplied on each assignment, and columns added earlier are dropped.
                            gridControl.DataSource = value;

                            // Columns are populated on the grid's default view, which at run time
                            // is the view set as MainView, the same one held in mCurView.
                            gridControl.DefaultView.PopulateColumns();

                            if (mColumns != null)
                            {
                                // Unbound columns are queued here and added after the loop, so
                                // mColumns is not changed while it is being enumerated. The key is
                                // the real column, and the break below keeps this to one queued
                                // column per real column in each pass.
                                IDictionary<GridColumn, GridColumn> unboundColumnsToAdd = new Dictionary<GridColumn, GridColumn>();
                                foreach (GridColumn column in mColumns)
                                {
                                    #region "隐藏列及不允许显示"

                                    // A hidden column is also removed from the customization form
                                    // and cannot be shown again by the user. A column that is not
                                    // in the list is forced visible on every bind.
                                    if (mColumnsHidden.Contains(column.FieldName))
                                    {
                                        column.Visible = false;
                                        column.OptionsColumn.AllowShowHide = false;
                                        column.OptionsColumn.ShowInCustomizationForm = false;
                                    }
                                    else
                                    {
                                        column.Visible = true;
                                    }

                                    #endregion //"隐藏列及不允许显示"

                                    #region "图像处理"

                                    // Each picture column gets its own new repository editor in
                                    // Squeeze mode, and a cell with no image shows the editor's
                                    // null text.
                                    if (mColumnsPicture.Contains(column.FieldName))
                                    {
                                        RepositoryItemPictureEdit pictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
                                        pictureEdit.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
                                        pictureEdit.NullText = "暂无图像";
                                        column.ColumnEdit = pictureEdit;
                                        // A picture width both sets the editor's best-fit width
                                        // and caps the column. A max width set through
                                        // AddColumnsMaxWidth is applied next and wins.
                                        if (mDic4ColumnsPictureWidth.ContainsKey(column.FieldName))
                                        {
                                            pictureEdit.BestFitWidth = mDic4ColumnsPictureWidth[column.FieldName];
                                            column.MaxWidth = mDic4ColumnsPictureWidth[column.FieldName];
                                        }
                                    }

                                    #endregion //"图像处理"

                                    #region "列宽度控制"

                                    // The max width is applied before the min width. When both are
                                    // registered for a field, each is taken from its own
                                    // dictionary with no check that min is below max.
                                    if (mColumnsMaxWidth.ContainsKey(column.FieldName))
                                    {
                                        column.MaxWidth = mColumnsMaxWidth[column.FieldName];
                                    }

                                    if (mColumnsMiniWidth.ContainsKey(column.FieldName))
                                    {
                                        column.MinWidth = mColumnsMiniWidth[column.FieldName];
                                    }

                                    if (mColumnsAlignment.ContainsKey(column.FieldName))
                                    {
                                        string alignment = mColumnsAlignment[column.FieldName].ToString();
                                        // Only the horizontal part of the enum name counts, and
                                        // the vertical part is ignored. For example, MiddleLeft
                                        // ends in Left and gives Near, TopCenter gives Center, and
                                        // BottomRight, or any other name such as NotSet, gives
                                        // Far.
                                        column.AppearanceCell.TextOptions.HAlignment = alignment.EndsWith("Left") ? DevExpress.Utils.HorzAlignment.Near : (alignment.EndsWith("Center") ? DevExpress.Utils.HorzAlignment.Center : DevExpress.Utils.HorzAlignment.Far);
                                        column.AppearanceCell.Options.UseTextOptions = true;
                                    }

                                    // Written on every column on every binding, so
                                    // AllColumnsSortable turns sorting on or off for all columns
                                    // together; there is no per-column sort list.
                                    column.OptionsColumn.AllowSort = mAllColumnsSortable ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

                                    #endregion //"列宽度控制"

                                    #region "表达式列"

                                    // An unbound column is inserted only when it is named to
                                    // follow this column and is not yet present. The ColumnByName
                                    // check stops a duplicate on rebind. It is added after the
                                    // loop, right after this column in the visible order.
                                    foreach (var col in mUnboundColumns)
                                    {
                                        // Matching uses column.Name, not FieldName, so
                                        // DisplayAfterRealColumn has to hold the grid column's
                                        // Name.
                                        if (col.DisplayAfterRealColumn == column.Name && mColumns.ColumnByName(col.Name) == null)
                                        {
                                            // The column type follows the active view, because a
                                            // banded view needs BandedGridColumn objects so that
                                            // they can be placed in bands.
                                            GridColumn newCol = mView4BandedGrid != null ? new BandedGridColumn() : new GridColumn();
                                            newCol.Caption = col.Name;
                                            newCol.Name = col.Name;
                                            newCol.FieldName = col.Name;
                                            // Caption, Name and FieldName all take the unbound
                                            // column's Name. That name is therefore what format
                                            // conditions and band lists have to use to reach it,
                                            // since both look columns up by field name.
                                            newCol.DisplayFormat.FormatString = col.DisplayFormatString;
                                            newCol.DisplayFormat.FormatType = col.DisplayFormatType;
                                            newCol.UnboundExpression = col.Expression;
                                            newCol.UnboundType = col.ColumnType;

                                            unboundColumnsToAdd.Add(column, newCol);

                                            break;
                                        }
                                    }

                                    #endregion //"表达式列"

                                    #region "列合并"

                                    // Merging is written both ways, so a column that is not in the
                                    // list has merging explicitly switched off.
                                    if (mColumnsMerge.Contains(column.FieldName))
                                    {
                                        if (column.OptionsColumn.AllowMerge != DevExpress.Utils.DefaultBoolean.True)
                                        {
                                            column.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
                                        }
                                    }
                                    else
                                    {
                                        if (column.OptionsColumn.AllowMerge != DevExpress.Utils.DefaultBoolean.False)
                                        {
                                            column.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
                                        }
                                    }

                                    #endregion //"列合并"

                                    #region "列汇总"

                                    // The sum is only set up when no summary format exists yet, so
                                    // a summary configured elsewhere is left untouched. The footer
                                    // itself is switched on in AddColumnsComputeSum.
                                    if (mColumnsComputeSum.Contains(column.FieldName))
                                    {
                                        if (string.IsNullOrEmpty(column.SummaryItem.DisplayFormat))
                                        {
                                            column.SummaryItem.DisplayFormat = "{0}";
                                            column.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                        }
                                    }

                                    #endregion //"列汇总"

                                    #region "列格式化"

                                    // A named format applies only to columns with no format string
                                    // yet. Names are compared after upper-casing, and names that
                                    // are not listed leave the column unformatted.
                                    if (mColumnsFormat.ContainsKey(column.FieldName) && string.IsNullOrEmpty(column.DisplayFormat.FormatString))
                                    {
                                        switch (mColumnsFormat[column.FieldName].ToUpper())
                                        {
                                            case "P2":
                                                column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                                // The .NET p2 format shows the value as a percentage
                                                // with two decimals, so a stored 0.125 appears as
                                                // 12.50 with a percent sign, placed as the current
                                                // culture requires.
                                                column.DisplayFormat.FormatString = "p2";
                                                break;
                                            case "SMALLDATE":
                                                column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                                // This pattern drops the time of day, while
                                                // FULLDATETIME below keeps it on a 24-hour clock.
                                                column.DisplayFormat.FormatString = "yyyy-MM-dd";
                                                break;
                                            case "FULLDATETIME":
                                                column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                                column.DisplayFormat.FormatString = "yyyy-MM-dd HH:mm:ss";
                                                break;
                                        }
                                    }

                                    #endregion //"列格式化"
                                }

                                foreach (KeyValuePair<GridColumn, GridColumn> pair in unboundColumnsToAdd)
                                {
                                    // Each queued column is added to the view and then placed in
                                    // the visible order.
                                    mColumns.Add(pair.Value);
                                    // Adding 1 to the real column's VisibleIndex puts the new
                                    // column right after it and pushes the later columns one place
                                    // to the right. If the real column is hidden, its VisibleIndex
                                    // is -1, so the unbound column lands at 0, the first position.
                                    pair.Value.VisibleIndex = pair.Key.VisibleIndex + 1;
                                }

                                #region "自适应列（智适应）"

                                // The saved layout is restored after the per-column rules and
                                // before the width pass. The width pass therefore overrides any
                                // saved widths of visible columns, while saved visibility and
                                // order decide which columns get measured.
                                if (!string.IsNullOrEmpty(mDefaultLayoutString))
                                {
                                    // The string is read back as UTF-8 bytes, so it has to hold
                                    // layout text in the form that RestoreLayoutFromStream reads.
                                    MemoryStream mstreamForLayout = new MemoryStream(Encoding.UTF8.GetBytes(mDefaultLayoutString));
                                    mCurView.RestoreLayoutFromStream(mstreamForLayout);
                                }

                                foreach (GridColumn column in mColumns)
                                {
                                    // Hidden columns keep their width, including the ones hidden
                                    // through AddColumnsHidden or by the restored layout.
                                    if (column.Visible)
                                    {
                                        // Width rule: take the best-fit width, cap it at 260, then
                                        // add 12%. For example, a best fit of 100 gives 112, and
                                        // 300 is capped to 260 and gives 291. Convert.ToInt16
                                        // rounds to the nearest value, with halves going to even.
                                        int iProfessionalWidth = column.GetBestWidth();
                                        // The cap is applied before the 12% growth, so the widest
                                        // possible result is 291, which fits in an Int16.
                                        if (iProfessionalWidth > 260)
                                        {
                                            iProfessionalWidth = 260;
                                        }

                                        iProfessionalWidth = Convert.ToInt16(iProfessionalWidth * 1.12);

                                        column.Width = iProfessionalWidth;
                                    }
                                }

                                #endregion //"自适应列（智适应）"

                                #region "格式化条件"

                                // Format conditions are built only on the first binding that
                                // reaches this point. Conditions added afterwards, or a Clear, do
                                // not reach the view until the control is rebuilt.
                                if (!mIsFormatConditionFilled)
                                {
                                    // The flag is set before the loop, so a failure inside the
                                    // loop still stops later bindings from building the conditions
                                    // again.
                                    mIsFormatConditionFilled = true;

                                    // Each stored item becomes a new StyleFormatCondition. A
                                    // non-empty Expression wins over Condition/Value1/Value2.
                                    // Without a column name it colours the whole row; with a
                                    // column name it is bound to that column by field name.
                                    foreach (DXDgvViewerFormatCondition item in mStyleFormatConditions)
                                    {
                                        // A new view condition is made for each stored item. The
                                        // stored DXDgvViewerFormatCondition is only read and is
                                        // never handed to the view.
                                        StyleFormatCondition cond = new StyleFormatCondition();

                                        #region "表达式格式化"

                                        if (!string.IsNullOrEmpty(item.Expression))
                                        {
                                            cond.Condition = FormatConditionEnum.Expression;
                                            cond.Expression = item.Expression;
                                            if (string.IsNullOrEmpty(item.ColumnName))
                                            {
                                                // With ApplyToRow the appearance covers the whole
                                                // row of each record that matches the expression.
                                                cond.ApplyToRow = true;
                                            }
                                            else
                                            {
                                                cond.ApplyToRow = false;
                                                if (mView4BandedGrid != null)
                                                {
                                                    // The lookup is by field name, so for an unbound
                                                    // column its Name is the string that matches here.
                                                    cond.Column = mView4BandedGrid.Columns.ColumnByFieldName(item.ColumnName);
                                                }
                                                else
                                                {
                                                    cond.Column = mView4Grid.Columns.ColumnByFieldName(item.ColumnName);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (mView4BandedGrid != null)
                                            {
                                                cond.Column = mView4BandedGrid.Columns.ColumnByFieldName(item.ColumnName);
                                            }
                                            else
                                            {
                                                cond.Column = mView4Grid.Columns.ColumnByFieldName(item.ColumnName);
                                            }

                                            // The item's own Condition, Value1 and Value2 are
                                            // copied as they are, and IsApplyToRow picks row or
                                            // cell. ColumnName still picks the column whose values
                                            // are compared.
                                            cond.Condition = item.Condition;
                                            cond.Value1 = item.Value1;
                                            cond.Value2 = item.Value2;

                                            cond.ApplyToRow = item.IsApplyToRow;
                                        }

                                        #endregion //"表达式格式化"

                                        #region "单元格格式或整行格式化"

                                        // Only one appearance kind applies per item: back colour,
                                        // fore colour, or bold of this control's font.
                                        if (item.UserFor == DXDgvViewerFormatConditionUserFor.BackColor)
                                        {
                                            cond.Appearance.Options.UseBackColor = true;
                                            cond.Appearance.BackColor = item.DisplayColor;
                                        }
                                        else if (item.UserFor == DXDgvViewerFormatConditionUserFor.ForeColor)
                                        {
                                            cond.Appearance.Options.UseForeColor = true;
                                            cond.Appearance.ForeColor = item.DisplayColor;
                                        }
                                        else if (item.UserFor == DXDgvViewerFormatConditionUserFor.StrongFont)
                                        {
                                            cond.Appearance.Options.UseFont = true;
                                            // The bold font is taken from this control's Font at
                                            // binding time, so a later change to Font does not
                                            // reach conditions that are already built.
                                            cond.Appearance.Font = new Font(this.Font, FontStyle.Bold);
                                        }

                                        #endregion //"单元格格式或整行格式化"

                                        if (mView4BandedGrid != null)
                                        {
                                            mView4BandedGrid.FormatConditions.Add(cond);
                                        }
                                        else if (mView4Grid != null)
                                        {
                                            mView4Grid.FormatConditions.Add(cond);
                                        }
                                    }
                                }

                                #endregion //"格式化条件"

                                #region "BAND数据填充"

                                // Bands are filled only when they are still empty, so a rebind
                                // does not add the same columns a second time. Each band caption
                                // must be a key in mBandColumns, which holds when bands come from
                                // mBands through AddBand.
                                if (mView4BandedGrid != null && mBands.Count > 0 && mBandColumns.Count > 0)
                                {
                                    // Walks the bands that SetViewAsBandedGrid created from
                                    // mBands.
                                    foreach (GridBand band in mView4BandedGrid.Bands)
                                    {
                                        if (band.Columns.Count <= 0)
                                        {
                                            // Looked up by caption. Each band was created with a
                                            // caption from mBands, and AddBand puts every caption
                                            // into both mBands and mBandColumns the first time it
                                            // is used.
                                            string[] aColumns = mBandColumns[band.Caption];
                                            foreach (string columnName in aColumns)
                                            {
                                                BandedGridColumn col = mView4BandedGrid.Columns.ColumnByFieldName(columnName);
                                                // Columns are found by field name, and a band
                                                // receives them in the order given to AddBand.
                                                band.Columns.Add(col);
                                            }
                                        }
                                    }
                                }

                                #endregion //"BAND数据填充"

                                // The warning fires at MaxRows or more rows, not only above it,
                                // because a query that hits its row cap returns exactly MaxRows
                                // rows. A value of 0 or less disables it.
                                if (this.MaxRows > 0 && value.Rows.Count >= this.MaxRows)
                                {
                                    // A modal message box, shown after the data is already bound,
                                    // so the rows are still on screen once the user closes it.
                                    XtraMessageBox.Show(string.Format("符合条件的数据可能超过{0}行，请尝试缩小查询范围。", MaxRows));
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // A null table unbinds the grid but keeps the key column name and all
                        // column rules.
                        gridControl.DataSource = null;
                    }
                }
                finally
                {
                    // Cleared on every exit path, including the early return and swallowed
                    // exceptions, so later column moves made by the user export layouts again.
                    mIsSystemFilling = false;
                }
            }
        }

        /// <summary>
        /// 关键索引字段所在的列名
        /// </summary>
        [Description("关键索引字段所在的列名")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string KeyColumnName
        {
            // The field whose value identifies a row, read by SelectedKeyValue, SelectedKeyValues
            // and PositionToRow(object). When it is empty, DataSource fills it from the first
            // table column.
            get { return mKeyColumnName; }
            set { mKeyColumnName = value; }
        }

        public int SelectedRowsCount
        {
            get
            {
                // Reads the selected row count of whichever view exists.
                if (mView4BandedGrid != null)
                {
                    return mView4BandedGrid.SelectedRowsCount;
                }
                else
                {
                    return mView4Grid.SelectedRowsCount;
                }
            }
        }

        /// <summary>
        /// Empty by default, which lets the first DataSource assignment choose the key column.
        /// </summary>
        private string mKeyColumnName = "";
        /// <summary>
        /// The key text last seen by mCurView_FocusedRowChanged, which compares against it. The
        /// DataSource setter clears it before each binding.
        /// </summary>
        private string mCurSelectedValue = string.Empty;

        /// <summary>
        /// 自发地返回当前活动选定行的关键值。
        /// </summary>
        [Description("当前选定行的关键值")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedKeyValue
        {
            get
            {
                try
                {
                    if (gridControl == null || gridControl.IsDisposed)
                    {
                        return string.Empty;
                    }

                    // A negative focused handle means no data row has focus, for example in an
                    // empty grid or when a group row is focused, so no key is read.
                    if ((mView4Grid != null && mView4Grid.FocusedRowHandle < 0) || (mView4BandedGrid != null && mView4BandedGrid.FocusedRowHandle < 0))
                    {
                        return string.Empty;
                    }

                    object oValue = null;

                    if (mView4Grid != null)
                    {
                        oValue = mView4Grid.GetRowCellValue(mView4Grid.FocusedRowHandle, KeyColumnName);
                    }
                    else if (mView4BandedGrid != null)
                    {
                        oValue = mView4BandedGrid.GetRowCellValue(mView4BandedGrid.FocusedRowHandle, KeyColumnName);
                    }

                    // A DBNull cell is not null here, but its ToString gives an empty string, so a
                    // missing key also reads as empty.
                    if (oValue == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return oValue.ToString();
                    }
                }
                catch
                {
                    // Any failure in the lookup gives an empty string instead of an exception.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 返回所有选定行的关键值。
        /// </summary>
        [Description("当前选定行的关键值")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrayList SelectedKeyValues
        {
            get
            {
                try
                {
                    if (gridControl == null || gridControl.IsDisposed)
                    {
                        return new ArrayList();
                    }

                    // Selected rows are only collected while a data row has focus. Otherwise an
                    // empty list is returned, even if rows were selected.
                    if ((mView4Grid != null && mView4Grid.FocusedRowHandle < 0) || (mView4BandedGrid != null && mView4BandedGrid.FocusedRowHandle < 0))
                    {
                        return new ArrayList();
                    }

                    ArrayList aValues = new ArrayList();

                    if (mView4BandedGrid != null)
                    {
                        int[] aRows = mView4BandedGrid.GetSelectedRows();
                        if (aRows == null)
                        {
                            return new ArrayList();
                        }

                        foreach (int iRow in aRows)
                        {
                            // Each selected handle adds the text of its key cell, in the order
                            // GetSelectedRows returns them. A failure on any one row turns the
                            // whole result into an empty list through the catch below.
                            aValues.Add(mView4BandedGrid.GetRowCellValue(iRow, KeyColumnName).ToString());
                        }
                    }
                    else
                    {
                        int[] aRows = mView4Grid.GetSelectedRows();
                        if (aRows == null)
                        {
                            return new ArrayList();
                        }

                        foreach (int iRow in aRows)
                        {
                            aValues.Add(mView4Grid.GetRowCellValue(iRow, KeyColumnName).ToString());
                        }
                    }

                    return aValues;
                }
                catch
                {
                    return new ArrayList();
                }
            }
        }

        /// <summary>
        /// 最多的记录行数，当超过此行数，则提醒用户缩小查询范围。小于等于0，则表示没有限制。
        /// </summary>
        [Description("最多的记录行数，当超过此行数，则提醒用户缩小查询范围。小于等于0，则表示没有限制。")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxRows
        {
            get { return mMaxRows; }
            set { mMaxRows = value; }
        }

        private bool mIsShowGroupPanel = true;

        /// <summary>
        /// 是否显示分组面板。
        /// </summary>
        public bool IsShowGroupPanel
        {
            get { return mIsShowGroupPanel; }
            set
            {
                mIsShowGroupPanel = value;

                // The constructor and SetViewAsBandedGrid both reset the field to false, so a
                // value meant for the banded view has to be set after that call.
                if (gridControl != null && !gridControl.IsDisposed)
                {
                    if (mView4Grid != null)
                    {
                        mView4Grid.OptionsView.ShowGroupPanel = value;
                    }
                    else if (mView4BandedGrid != null)
                    {
                        mView4BandedGrid.OptionsView.ShowGroupPanel = value;
                    }
                }
            }
        }

        /// <summary>
        /// 正在用户敲回车
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsOnUserStriking
        {
            // Also set and cleared around each OnUserStrike call. Setting it to true from outside
            // stops Enter and double-click from raising OnUserStrike until it is cleared.
            get { return mIsOnUserStriking; }
            set { mIsOnUserStriking = value; }
        }
        #endregion //属性

        #region 方法

        /// <summary>
        /// 当选择当前行时发生。
        /// </summary>
        public event EventHandler OnSelectedKeyValueChanged;

        /// <summary>
        /// 设置指定标题的band是否可见。
        /// </summary>
        /// <param name="bandCaption">band的标题。</param>
        /// <param name="isVisible">指定的visible状态。</param>
        public void VisibleBand(string bandCaption, bool isVisible)
        {
            // Bands exist only on the banded view, so without that view the call does nothing.
            if (mView4BandedGrid == null)
            {
                return;
            }

            try
            {
                // The band is looked up by the given string. Bands made by SetViewAsBandedGrid
                // carry the caption as both Name and Caption, and any failure here is ignored.
                GridBand band = mView4BandedGrid.Bands[bandCaption];
                if (band == null)
                {
                    return;
                }

                band.Visible = isVisible;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 添加一个band。
        /// </summary>
        /// <param name="bandCaption">band的title。</param>
        /// <param name="columns">包含的列。</param>
        public void AddBand(string bandCaption, string[] columns)
        {
            // Each caption is stored once, in call order, and that order is the order in which the
            // bands are created later.
            if (!mBands.Contains(bandCaption))
            {
                mBands.Add(bandCaption);
            }

            // The first column list for a caption is kept, and a later call with the same caption
            // does not replace it.
            if (!mBandColumns.Keys.Contains(bandCaption))
            {
                mBandColumns.Add(bandCaption, columns);
            }
        }

        /// <summary>
        /// 设置以MutliHeader的GridView作为表格的视图。
        /// </summary>
        public void SetViewAsBandedGrid()
        {
            // Switches the control from the default GridView to a BandedGridView. The old view is
            // disposed, so this needs to run once, after construction at run time. A second call
            // finds mView4Grid null.
            mIsShowGroupPanel = false;
            mViewerStyle = DXDgvViewerStyle.Grid;

            // The banded view is added to the grid's view collection and made the main view before
            // the old view is disposed, so the grid always has a live main view.
            mView4BandedGrid = new BandedGridView();
            this.gridControl.ViewCollection.Add(mView4BandedGrid);
            this.gridControl.MainView = mView4BandedGrid;
            mCurView = this.gridControl.MainView;

            // Disposing the plain view also drops the handlers the constructor attached to it.
            // Settings written to it earlier, such as the footer from AddColumnsComputeSum or cell
            // merging from AddColumnsMerge, are not copied, so those calls belong after this
            // method.
            mView4Grid.Dispose();
            mView4Grid = null;

            // The options copy the defaults of the plain view set in the constructor, so both
            // layouts behave the same: read-only, no add or delete, and odd rows highlighted.
            mView4BandedGrid.OptionsView.ShowGroupPanel = mIsShowGroupPanel;
            mView4BandedGrid.OptionsView.ColumnAutoWidth = false;
            mView4BandedGrid.OptionsView.EnableAppearanceOddRow = true;
            mView4BandedGrid.OptionsView.ShowGroupedColumns = true;

            if (!string.IsNullOrEmpty(mViewCaptain))
            {
                mView4BandedGrid.OptionsView.ShowViewCaption = true;
                mView4BandedGrid.ViewCaption = mViewCaptain;
            }

            mView4BandedGrid.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            mView4BandedGrid.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            mView4BandedGrid.OptionsBehavior.Editable = false;
            mView4BandedGrid.OptionsBehavior.AutoExpandAllGroups = true;
            mView4BandedGrid.OptionsCustomization.AllowBandMoving = true;
            mView4BandedGrid.OptionsCustomization.AllowBandResizing = true;
            mView4BandedGrid.OptionsCustomization.AllowColumnMoving = true;
            mView4BandedGrid.OptionsCustomization.AllowColumnResizing = true;
            mView4BandedGrid.OptionsBehavior.SummariesIgnoreNullValues = true;
            mView4BandedGrid.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            mView4BandedGrid.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            // The same indicator width the constructor gives the plain view. The indicator column
            // holds the row numbers that mCurView_CustomDrawRowIndicator writes.
            mView4BandedGrid.IndicatorWidth = 45;

            if (!mIsShowIndicator)
            {
                mView4BandedGrid.OptionsView.ShowIndicator = false;
            }

            if (mIsAllowMultiSelect)
            {
                // Only MultiSelect is switched on here, and MultiSelectMode keeps the view's
                // default, while the IsAllowMultiSelect setter also sets RowSelect.
                mView4BandedGrid.OptionsSelection.MultiSelect = true;
            }

            // Handlers are attached here because the plain view that carried them has been
            // disposed.
            mCurView.DoubleClick += mCurView_DoubleClick;
            mCurView.KeyDown += mCurView_KeyDown;
            mView4BandedGrid.FocusedRowChanged += mCurView_FocusedRowChanged;
            mView4BandedGrid.CustomDrawRowIndicator += mCurView_CustomDrawRowIndicator;
            // The banded view gets its own ColumnPositionChanged handler, which saves this view's
            // layout.
            mView4BandedGrid.ColumnPositionChanged += new EventHandler(mView4BandedGrid_ColumnPositionChanged);

            #region "表头"

            // Bands are created from captions registered so far, so AddBand calls must come before
            // this method. Columns join the bands later, when DataSource is set.
            foreach (string bandCaption in mBands)
            {
                GridBand band = new GridBand();
                band.Caption = bandCaption;
                band.Name = bandCaption;

                // Band headers use a fixed bold 9-point font chosen by name, whatever this
                // control's Font is.
                band.AppearanceHeader.Font = new Font("宋体", 9F, FontStyle.Bold);
                band.AppearanceHeader.Options.UseFont = true;
                band.AppearanceHeader.Options.UseTextOptions = true;
                band.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                // Pressing a band header does nothing.
                band.OptionsBand.AllowPress = false;

                mView4BandedGrid.Bands.Add(band);
            }

            #endregion //"表头"
        }

        /// <summary>
        /// Raises OnLayoutExport with the saved layout whenever the user moves a column. It is
        /// suppressed during internal binding or when IsStopLayoutExport is set. The stream is
        /// handed over at its end position, and any failure is swallowed.
        /// </summary>
        void mView4BandedGrid_ColumnPositionChanged(object sender, EventArgs e)
        {
            // The DataSource setter sets this flag, so moves caused by the layout restore or by
            // inserted unbound columns during binding do not export a layout.
            if (mIsSystemFilling)
            {
                return;
            }

            if (mIsStopLayoutExport)
            {
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                if (OnLayoutExport != null)
                {
                    // The stream is created only when someone listens. It is not disposed here, so
                    // it passes to the handler.
                    MemoryStream stream = new MemoryStream();
                    mView4BandedGrid.SaveLayoutToStream(stream);

                    OnLayoutExport(this, new DXDgvViewerLayoutExportEventArgs(stream));
                }
            }
            catch
            {
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same steps as the banded handler, but saves the plain view's layout. The constructor
        /// attaches it, and it goes away when SetViewAsBandedGrid disposes the plain view.
        /// </summary>
        void mView4Grid_ColumnPositionChanged(object sender, EventArgs e)
        {
            if (mIsSystemFilling)
            {
                return;
            }

            if (mIsStopLayoutExport)
            {
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                if (OnLayoutExport != null)
                {
                    MemoryStream stream = new MemoryStream();
                    mView4Grid.SaveLayoutToStream(stream);

                    OnLayoutExport(this, new DXDgvViewerLayoutExportEventArgs(stream));
                }
            }
            catch
            {
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 支持键值字段显示系统支持Web颜色文本。
        /// </summary>
        /// <param name="colourFieldName">含有Web颜色说明字段名称。</param>
        public void EnableSupportShowWebColors4ForeColor(string colourFieldName)
        {
            if (mCurView == null)
            {
                return;
            }

            // The names come from DXUIStyle.SystemWebColorNames, and each name is used both in the
            // expression text and in Color.FromName.
            foreach (string webColourName in DXUIStyle.SystemWebColorNames)
            {
                // For a field named Colour and the colour name Red, the expression becomes
                // [Colour] = 'Red', with Color.FromName("Red") as the fore colour. A failure on
                // one name skips only that name.
                try
                {
                    // One fore-colour rule per system web colour name: rows whose field text
                    // equals that name are drawn in that colour. The rules only take effect if
                    // added before the first binding that builds the format conditions.
                    AddStyleFormatCondition(new DXDgvViewerFormatCondition(DXDgvViewerFormatConditionUserFor.ForeColor, string.Format("[{0}] = '{1}'", colourFieldName, webColourName), Color.FromName(webColourName)));
                }
                catch (Exception)
                {
                }
            }
        }

        void mCurView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.RowHandle < 0)
            {
                return;
            }

            // Row handles start at 0, so the indicator shows numbers from 1. Negative handles,
            // such as group rows, keep their default text.
            e.Info.DisplayText = string.Format("{0}", e.RowHandle + 1);
        }

        void mCurView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (mCurView == null)
            {
                return;
            }

            // This re-entry guard stops the event from firing again if a handler moves the focus.
            if (mIsRowEnter)
            {
                return;
            }

            try
            {
                // Set inside the try, so the finally block clears it even when a handler throws.
                mIsRowEnter = true;

                // The event fires only when the key text really changes, so focusing another row
                // with the same key stays silent.
                if (mCurSelectedValue != SelectedKeyValue)
                {
                    // SelectedKeyValue is empty when no data row has focus, so moving from a row
                    // with a key to an empty grid also raises the event.
                    if (OnSelectedKeyValueChanged != null)
                    {
                        OnSelectedKeyValueChanged(this, EventArgs.Empty);
                    }
                }

                // Read again after the handlers have run, so if a handler moved the focus, the
                // stored key is the one of the newly focused row.
                mCurSelectedValue = SelectedKeyValue;
            }
            finally
            {
                mIsRowEnter = false;
            }
        }

        /// <summary>
        /// 处理用户键盘操作事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mCurView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter counts only when no strike is already running and a data row has focus.
                if (!IsOnUserStriking && ((mView4Grid != null && mView4Grid.FocusedRowHandle >= 0) || (mView4BandedGrid != null && mView4BandedGrid.FocusedRowHandle >= 0)))
                {
                    if (OnUserStrike != null)
                    {
                        try
                        {
                            Cursor = Cursors.WaitCursor;

                            IsOnUserStriking = true;
                            OnUserStrike(this, EventArgs.Empty);
                        }
                        finally
                        {
                            IsOnUserStriking = false;

                            // The cursor is set back to Hand, matching the grid cursor set in the
                            // constructor, rather than Default.
                            Cursor = Cursors.Hand;
                        }

                        // Marked handled only when a handler was called. With no OnUserStrike
                        // subscriber, or with no focused data row, Enter falls through to
                        // base.OnKeyDown.
                        e.Handled = true;

                        return;
                    }
                }
            }
            else if (e.Control && e.KeyCode == Keys.C) //拷贝
            {
                try
                {
                    Cursor = Cursors.WaitCursor;

                    if (mView4BandedGrid != null)
                    {
                        // Copies only the focused cell's value. The clipboard is retried 2 times
                        // 100 ms apart, and the data stays on the clipboard after exit.
                        Clipboard.SetDataObject(mView4BandedGrid.FocusedValue, true, 2, 100);
                    }
                    else if (mView4Grid != null)
                    {
                        Clipboard.SetDataObject(mView4Grid.FocusedValue, true, 2, 100);
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }

                // Ctrl+C is always marked handled and is never forwarded to base.OnKeyDown.
                e.Handled = true;
                return;
            }

            // Keys not handled above go to this control's own OnKeyDown, so subscribers to the
            // control's KeyDown event see them with the view's event args.
            base.OnKeyDown(e);
        }

        void mCurView_DoubleClick(object sender, EventArgs e)
        {
            if (mCurView == null)
            {
                return;
            }

            // IsOnUserStriking blocks re-entry while an OnUserStrike handler is still running.
            if (IsOnUserStriking)
            {
                return;
            }

            //这里进来，表示在表格里双击

            if (OnUserStrike != null && !IsOnUserStriking)
            {
                // Where the double-click landed is not checked, only that a data row has focus, so
                // the focused row's strike fires whatever part of the grid was double-clicked.
                if ((mView4BandedGrid != null && mView4BandedGrid.FocusedRowHandle >= 0) || (mView4Grid != null && mView4Grid.FocusedRowHandle >= 0))
                {
                    try
                    {
                        Cursor = Cursors.WaitCursor;

                        IsOnUserStriking = true;
                        OnUserStrike(this, EventArgs.Empty);
                    }
                    finally
                    {
                        IsOnUserStriking = false;

                        Cursor = Cursors.Hand;
                    }
                }
            }
        }

        /// <summary>
        /// 添加一个需要求和计算的列。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void AddColumnsComputeSum(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            // The field starts non-null. This check only rebuilds the list if it is ever null.
            if (mColumnsComputeSum == null)
            {
                mColumnsComputeSum = new List<string>();
            }

            if (!mColumnsComputeSum.Contains(field))
            {
                mColumnsComputeSum.Add(field);
            }

            // The footer is switched on in the view that exists now. A view created later by
            // SetViewAsBandedGrid does not get it.
            if (gridControl != null && !gridControl.IsDisposed)
            {
                if (mView4Grid != null)
                {
                    mView4Grid.OptionsView.ShowFooter = true;
                }
                else if (mView4BandedGrid != null)
                {
                    mView4BandedGrid.OptionsView.ShowFooter = true;
                }
            }
        }

        /// <summary>
        /// 添加一个需要求和计算的列组。
        /// </summary>
        /// <param name="fields">字段名称数组。</param>
        public void AddColumnsComputeSum(string[] fields)
        {
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            foreach (string field in fields)
            {
                AddColumnsComputeSum(field);
            }
        }

        /// <summary>
        /// 移除一个需要求和计算的列。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void RemoveColumnsComputeSum(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsComputeSum == null)
            {
                return;
            }

            // Removing a name only changes what later bindings set up. Summary items already set
            // on existing columns stay.
            if (mColumnsComputeSum.Contains(field))
            {
                mColumnsComputeSum.Remove(field);
            }

            if (gridControl != null && !gridControl.IsDisposed)
            {
                if (mView4Grid != null)
                {
                    // The footer stays on while any sum column remains, and turns off once the
                    // list is empty.
                    if (mColumnsComputeSum.Count > 0)
                    {
                        mView4Grid.OptionsView.ShowFooter = true;
                    }
                    else
                    {
                        mView4Grid.OptionsView.ShowFooter = false;
                    }
                }
                else if (mView4BandedGrid != null)
                {
                    if (mColumnsComputeSum.Count > 0)
                    {
                        mView4BandedGrid.OptionsView.ShowFooter = true;
                    }
                    else
                    {
                        mView4BandedGrid.OptionsView.ShowFooter = false;
                    }
                }
            }
        }

        /// <summary>
        /// 移除一个需要求和计算的列组。
        /// </summary>
        /// <param name="fields">字段名称数组。</param>
        public void RemoveColumnsComputeSum(string[] fields)
        {
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            foreach (string field in fields)
            {
                RemoveColumnsComputeSum(field);
            }
        }

        /// <summary>
        /// 添加一个列的水平对齐方式。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void AddColumnsAlignment(string field, DataGridViewContentAlignment alignment)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsAlignment == null)
            {
                mColumnsAlignment = new Dictionary<string, DataGridViewContentAlignment>();
            }

            // A later call for the same field replaces the earlier alignment.
            if (mColumnsAlignment.ContainsKey(field))
            {
                mColumnsAlignment[field] = alignment;
            }
            else
            {
                mColumnsAlignment.Add(field, alignment);
            }
        }

        /// <summary>
        /// 移出一个列的水平对齐方式。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void RemoveColumnsAlignment(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsAlignment == null)
            {
                return;
            }

            if (!mColumnsAlignment.ContainsKey(field))
            {
                return;
            }

            mColumnsAlignment.Remove(field);
        }

        /// <summary>
        /// 移出一个列的水平对齐方式。
        /// </summary>
        /// <param name="fields">字段名称。</param>
        public void RemoveColumnsAlignment(string[] fields)
        {
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            foreach (string field in fields)
            {
                RemoveColumnsAlignment(field);
            }
        }

        /// <summary>
        /// 添加一个列的格式化字符串。
        /// </summary>
        /// <param name="field">字段名称。</param>
        /// <param name="format">格式化字符串。</param>
        public void AddColumnsFormat(string field, string format)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            // An empty format is ignored rather than clearing an entry; RemoveColumnsFormat clears
            // an entry.
            if (string.IsNullOrEmpty(format))
            {
                return;
            }

            if (mColumnsFormat == null)
            {
                mColumnsFormat = new Dictionary<string, string>();
            }

            if (mColumnsFormat.ContainsKey(field))
            {
                mColumnsFormat[field] = format;
            }
            else
            {
                mColumnsFormat.Add(field, format);
            }
        }

        /// <summary>
        /// 移出一个列的格式化字符串。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void RemoveColumnsFormat(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsFormat == null)
            {
                return;
            }

            if (!mColumnsFormat.ContainsKey(field))
            {
                return;
            }

            mColumnsFormat.Remove(field);
        }

        /// <summary>
        /// 添加一个列的最小宽度。
        /// </summary>
        /// <param name="field">字段名称。</param>
        /// <param name="width">宽度大小。</param>
        public void AddColumnsMiniWidth(string field, int width)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            // Zero or negative widths are ignored, so no minimum of zero can be stored.
            if (width <= 0)
            {
                return;
            }

            if (mColumnsMiniWidth == null)
            {
                mColumnsMiniWidth = new Dictionary<string, int>();
            }

            if (mColumnsMiniWidth.ContainsKey(field))
            {
                mColumnsMiniWidth[field] = width;
            }
            else
            {
                mColumnsMiniWidth.Add(field, width);
            }
        }

        /// <summary>
        /// 移出一个列的最小宽度。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void RemoveColumnsMiniWidth(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsMiniWidth == null)
            {
                return;
            }

            if (!mColumnsMiniWidth.ContainsKey(field))
            {
                return;
            }

            mColumnsMiniWidth.Remove(field);
        }

        /// <summary>
        /// 添加一个列的最大宽度。
        /// </summary>
        /// <param name="field">字段名称。</param>
        /// <param name="width">宽度大小。</param>
        public void AddColumnsMaxWidth(string field, int width)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            // Zero or negative widths are ignored, and a later call for the same field replaces
            // the stored maximum.
            if (width <= 0)
            {
                return;
            }

            if (mColumnsMaxWidth == null)
            {
                mColumnsMaxWidth = new Dictionary<string, int>();
            }

            if (mColumnsMaxWidth.ContainsKey(field))
            {
                mColumnsMaxWidth[field] = width;
            }
            else
            {
                mColumnsMaxWidth.Add(field, width);
            }
        }

        /// <summary>
        /// 移出一个列的最大宽度。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void RmoveColumnsMaxWidth(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsMaxWidth == null)
            {
                return;
            }

            if (!mColumnsMaxWidth.ContainsKey(field))
            {
                return;
            }

            mColumnsMaxWidth.Remove(field);
        }

        /// <summary>
        /// 添加一个需要合并的字段列。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void AddColumnsMerge(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsMerge == null)
            {
                mColumnsMerge = new List<string>();
            }

            if (!mColumnsMerge.Contains(field))
            {
                // AllowCellMerge is set only when the field is new, so repeating the call after
                // SetViewAsBandedGrid does not switch merging on in the banded view.
                mColumnsMerge.Add(field);

                if (mView4BandedGrid != null)
                {
                    // Enabling merge at view level is required for the per-column AllowMerge flags
                    // set during binding to have any effect.
                    mView4BandedGrid.OptionsView.AllowCellMerge = true;
                }

                if (mView4Grid != null)
                {
                    mView4Grid.OptionsView.AllowCellMerge = true;
                }
            }
        }

        /// <summary>
        /// 添加一个需要隐藏的列。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void AddColumnsHidden(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsHidden == null)
            {
                mColumnsHidden = new List<string>();
            }

            // Duplicates are ignored. The list is read only during binding, so hiding takes effect
            // on the next DataSource assignment.
            if (!mColumnsHidden.Contains(field))
            {
                mColumnsHidden.Add(field);
            }
        }

        /// <summary>
        /// 添加一系列需要隐藏的列。
        /// </summary>
        /// <param name="fields">字段名称数组。</param>
        public void AddColumnsHidden(string[] fields)
        {
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            foreach (string field in fields)
            {
                AddColumnsHidden(field);
            }
        }

        /// <summary>
        /// 移出一个需要隐藏的列。
        /// </summary>
        /// <param name="field">字段名称。</param>
        public void RemoveColumnsHidden(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsHidden == null)
            {
                return;
            }

            // Once a field is off the list, the next binding shows it again, because columns not
            // in the list are forced visible.
            if (mColumnsHidden.Contains(field))
            {
                mColumnsHidden.Remove(field);
            }
        }

        /// <summary>
        /// 添加一个额外列。
        /// </summary>
        /// <param name="col">新增的额外的列。</param>
        public void AddUnboundColumn(DXDgvViewerUnboundColumn col)
        {
            if (mUnboundColumns == null)
            {
                mUnboundColumns = new List<DXDgvViewerUnboundColumn>();
            }

            // Duplicates are found with the list's Contains, so the same object is not added
            // twice.
            if (!mUnboundColumns.Contains(col))
            {
                mUnboundColumns.Add(col);
            }
        }

        /// <summary>
        /// Registers a field to be shown as images, with its width; both are applied on the next
        /// binding.
        /// </summary>
        public void AddPictureColumn(string field,int width)
        {
            if (string.IsNullOrEmpty(field))
            {
                return;
            }

            if (mColumnsPicture == null)
            {
                mColumnsPicture = new List<string>();
            }

            if (mDic4ColumnsPictureWidth == null)
            {
                mDic4ColumnsPictureWidth = new Dictionary<string, int>();
            }

            if (!mColumnsPicture.Contains(field))
            {
                mColumnsPicture.Add(field);
                // The width is recorded only on the first call for a field, and later calls with a
                // new width are ignored.
                mDic4ColumnsPictureWidth.Add(field,width);
            }
        }

        /// <summary>
        /// 添加一个单元格条件格式化。
        /// </summary>
        /// <param name="condition">要格式化的项目。</param>
        public void AddStyleFormatCondition(DXDgvViewerFormatCondition condition)
        {
            if (condition == null)
            {
                return;
            }

            // Stored conditions become view conditions only on the first binding, so they have to
            // be added before it.
            mStyleFormatConditions.Add(condition);
        }

        /// <summary>
        /// 清除单元格的条件格式化。
        /// </summary>
        public void ClearStyleFormatCondition()
        {
            // Only the stored list is emptied; conditions already added to the view stay.
            mStyleFormatConditions.Clear();
        }

        #endregion

        #region "Row&Cell Method"

        /// <summary>
        /// 设置第一个选定行在给定列columnName上的值。
        /// </summary>
        /// <param name="columnName">列名称。</param>
        /// <param name="value"></param>
        public void SetSelectedRowCellValue(string columnName, object value)
        {
            if (gridControl == null || gridControl.IsDisposed)
            {
                return;
            }

            if (mCurView == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(columnName))
            {
                return;
            }

            // The column is matched by field name, and an unknown field leaves the grid untouched.
            if (mColumns.ColumnByFieldName(columnName) == null)
            {
                return;
            }

            int[] aSelectedRows = null;

            if (mView4Grid != null)
            {
                aSelectedRows = mView4Grid.GetSelectedRows();
            }
            else if (mView4BandedGrid != null)
            {
                aSelectedRows = mView4BandedGrid.GetSelectedRows();
            }

            if (aSelectedRows == null || aSelectedRows.Length == 0)
            {
                return;
            }

            try
            {
                if (this.mView4Grid != null)
                {
                    // Only the first selected row is written.
                    this.mView4Grid.SetRowCellValue(aSelectedRows[0], columnName, value);
                }
                else if (this.mView4BandedGrid != null)
                {
                    this.mView4BandedGrid.SetRowCellValue(aSelectedRows[0], columnName, value);
                }
            }
            catch (Exception)
            {
                //IGNORE
            }
        }

        /// <summary>
        /// 自发地返回在给定的列rowIndex及列columnName返回当前活动行的值。
        /// </summary>
        /// <typeparam name="T">指定的数据类型。</typeparam>
        /// <param name="rowIndex">行索引值。</param>
        /// <param name="columnName">列名称。</param>
        public T GetRowCellValue<T>(int rowIndex, string columnName)
        {
            // rowIndex is a row handle. Negative handles, such as group rows, give default(T).
            if (rowIndex < 0)
            {
                return default(T);
            }

            if (gridControl == null || gridControl.IsDisposed)
            {
                return default(T);
            }

            if (mCurView == null)
            {
                return default(T);
            }

            if (string.IsNullOrEmpty(columnName))
            {
                return default(T);
            }

            if (mColumns.ColumnByFieldName(columnName) == null)
            {
                return default(T);
            }

            object cellValue = null;

            if (mView4BandedGrid != null)
            {
                cellValue = mView4BandedGrid.GetRowCellValue(rowIndex, columnName);
            }
            else if (mView4Grid != null)
            {
                cellValue = mView4Grid.GetRowCellValue(rowIndex, columnName);
            }

            // A DBNull value, or a value that cannot be cast to T by unboxing, gives default(T).
            // An int column read as long therefore yields 0, not the value.
            if (cellValue == DBNull.Value)
            {
                return default(T);
            }

            try
            {
                // When the cell is null and T is a value type, the unbox throws and the catch
                // returns default(T); for a reference type T, null is returned.
                return (T)cellValue;
            }
            catch (InvalidCastException)
            {
                return default(T);
            }
            catch (ArgumentException)
            {
                return default(T);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// 自发地返回在给定的的列columnName返回当前活动行的值。
        /// </summary>
        /// <typeparam name="T">指定的数据类型。</typeparam>
        /// <param name="columnName">列名称。</param>
        public T GetSelectedRowCellValue<T>(string columnName)
        {
            int[] aSelectedRows = null;

            if (mView4BandedGrid != null)
            {
                aSelectedRows = mView4BandedGrid.GetSelectedRows();
            }
            else if (mView4Grid != null)
            {
                aSelectedRows = mView4Grid.GetSelectedRows();
            }

            if (aSelectedRows == null || aSelectedRows.Length == 0)
            {
                return default(T);
            }

            // Uses the first selected row, which need not be the focused row.
            return GetRowCellValue<T>(aSelectedRows[0], columnName);
        }

        public void PositionToRow(object keyValue)
        {
            // Uses the current KeyColumnName, which the first binding fills from the first table
            // column when none was set.
            PositionToRow(KeyColumnName, keyValue);
        }

        public void PositionToRow(string columnHeaderText, object keyValue)
        {
            // 定位到该列的值等于keyValue的第一行。
            GridView view = mView4BandedGrid != null ? mView4BandedGrid : mView4Grid;
            if (view == null || string.IsNullOrEmpty(columnHeaderText))
            {
                return;
            }

            for (int row = 0; row < view.DataRowCount; row++)
            {
                // Values are compared as text. For example, keyValue 5 matches a cell holding the
                // integer 5 or the string "5", and a null keyValue becomes an empty string that
                // matches the first null or DBNull cell.
                if (Convert.ToString(view.GetRowCellValue(row, columnHeaderText)) == Convert.ToString(keyValue))
                {
                    // Only the first match is focused. With no match, the focus stays where it
                    // was.
                    view.FocusedRowHandle = row;
                    return;
                }
            }
        }

        /// <summary>
        /// 删除当前行。
        /// </summary>
        public void DeleteCurrentRow()
        {
            int iCurRowIndex = -1;

            if (mView4Grid != null)
            {
                // When both views exist, the banded view's focused row wins.
                iCurRowIndex = mView4Grid.FocusedRowHandle;
            }

            if (mView4BandedGrid != null)
            {
                iCurRowIndex = mView4BandedGrid.FocusedRowHandle;
            }

            if (iCurRowIndex < 0)
            {
                return;
            }

            DeleteRow(iCurRowIndex);
        }

        /// <summary>
        /// 删除指定的行。
        /// </summary>
        /// <param name="rowIndex">指定的行索引</param>
        public void DeleteRow(int rowIndex)
        {
            if (rowIndex < 0)
            {
                return;
            }

            // The row handle is mapped to its data row, so a sorted or filtered view deletes the
            // row the user sees.
            if (rowIndex >= mCurView.RowCount)
            {
                return;
            }

            try
            {
                // The view's DataSource is the bound table. For any other source the cast gives
                // null and nothing is removed.
                DataTable dtbl = mCurView.DataSource as DataTable;
                if (dtbl != null)
                {
                    mCurView.BeginUpdate();
                    // Rows.Remove takes the row out of the table rather than marking it Deleted,
                    // so it does not show up as a pending deletion in GetChanges.
                    dtbl.Rows.Remove(((GridView)mCurView).GetDataRow(rowIndex));
                    mCurView.EndUpdate();
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion //"Row&Cell Method"

        #region 构造

        public DXDgvViewer()
        {
            // InitializeComponent has to run first, because the view setup below uses gridControl.
            InitializeComponent();

            #region "设置相应UI触发机制"

            // Views and handlers are built only at run time. At design time the control holds just
            // the bare GridControl, and most members see null views.
            if (DXUIStyle.DrarorelRunTime)
            {
                // The strike handlers set this same Hand cursor back after their wait cursor.
                gridControl.Cursor = Cursors.Hand;

                mView4Grid = new GridView();
                this.gridControl.ViewCollection.Add(mView4Grid);
                this.gridControl.MainView = mView4Grid;
                mCurView = this.gridControl.MainView;

                if (mView4Grid != null)
                {
                    // The group panel starts hidden whatever the field's initial value.
                    mIsShowGroupPanel = false;
                    mView4Grid.OptionsView.ShowGroupPanel = mIsShowGroupPanel;
                    mView4Grid.OptionsView.ColumnAutoWidth = false;
                    mView4Grid.OptionsView.EnableAppearanceOddRow = true;
                    mView4Grid.OptionsView.ShowGroupedColumns = true;

                    if (!string.IsNullOrEmpty(mViewCaptain))
                    {
                        mView4Grid.OptionsView.ShowViewCaption = true;
                        mView4Grid.ViewCaption = mViewCaptain;
                    }

                    mView4Grid.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
                    mView4Grid.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
                    mView4Grid.OptionsBehavior.Editable = false;
                    mView4Grid.OptionsBehavior.AutoExpandAllGroups = true;
                    mView4Grid.OptionsBehavior.SummariesIgnoreNullValues = true;   //是否有空值也计入汇总
                    mView4Grid.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;

                    mView4Grid.OptionsCustomization.AllowColumnMoving = true;
                    mView4Grid.OptionsCustomization.AllowColumnResizing = true;
                    mView4Grid.FocusRectStyle = DrawFocusRectStyle.RowFocus;
                    mView4Grid.IndicatorWidth = 45;

                    if (!mIsShowIndicator)
                    {
                        mView4Grid.OptionsView.ShowIndicator = false;
                    }

                    if (mIsAllowMultiSelect)
                    {
                        mView4Grid.OptionsSelection.MultiSelect = true;
                    }

                    // DoubleClick and KeyDown are hooked through mCurView, which here is this
                    // view. SetViewAsBandedGrid attaches the same handlers to the banded view when
                    // it replaces this one.
                    mCurView.DoubleClick += mCurView_DoubleClick;
                    mCurView.KeyDown += mCurView_KeyDown;
                    mView4Grid.FocusedRowChanged += mCurView_FocusedRowChanged;
                    mView4Grid.CustomDrawRowIndicator += mCurView_CustomDrawRowIndicator;
                    mView4Grid.ColumnPositionChanged += new EventHandler(mView4Grid_ColumnPositionChanged);
                }
            }

            #endregion //"设置相应UI触发机制"
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed first, then the base class disposes the child
            // controls, including the grid.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid control, docks it to fill this control and adds it. BeginInit and
        /// EndInit bracket the setup so the grid applies its settings together at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(607, 417);
            this.gridControl.TabIndex = 0;
            // 
            // DXDgvViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Name = "DXDgvViewer";
            this.Size = new System.Drawing.Size(607, 417);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion //构造
    }
}
