/*
 * Wraps a DevExpress GridControl with one BandedGridView into a reusable editing control. Its
 * bands, columns and cell editors are added at run time through the Init_01/Init_02/Init_03
 * methods. Data is bound through DataSourceAsArrayList or DataSourceAsDataTable. New-item creation
 * and row deletion branch on which of the two is bound, and moving rows works only for an
 * ArrayList. Grid events are handled privately and raised again as the control's own events. A
 * built-in context menu sets each item's Enabled state from focus, data source and ReadOnly
 * whenever it opens. Much of the setup and event wiring takes effect only when
 * DXUIStyle.DrarorelRunTime is true; otherwise the view keeps the defaults from
 * InitializeComponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using Dalsalia.Data;
using Dalsalia.GTRuntime;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;


namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 基于DevExpress.XtraGrid的数据编辑器
    /// </summary>
    public class DXDgvEditor : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// 系统架包数据时，会引起CellValueChanged、DataSouceChanged对应的事件提前于上述函数运行
        /// 通过这个变量可以指示哪些事件是系统引起的，此时不触发自定义事件
        /// </summary>
        public bool IsSystemFilling;

        /// <summary>
        /// 编辑器的初始化不是在构造函数，这个属性可以判断是否执行完毕，然后进一步调用一些属性
        /// </summary>
        public bool IsCompleteIniting;

        #region 成员变量

        /// <summary>
        /// 自带的右键菜单
        /// </summary>
        private ContextMenuStrip mCmsBase = new ContextMenuStrip();

        /// <summary>
        /// 是否显示页脚汇总区
        /// </summary>
        private bool mIsShowFooter = true;

        /// <summary>
        /// 是否显示合并列区
        /// </summary>
        private bool mIsShowBand = true;

        /// <summary>
        /// 是否显示行号
        /// </summary>
        private bool mIsShowIndicator = true;

        /// <summary>
        /// 是否自动调安列宽
        /// </summary>
        private bool mIsColumnAutoWidth = true;

        /// <summary>
        /// 新增行位置，缺省是底部
        /// </summary>
        private NewItemRowPosition mNewItemRowPosition = NewItemRowPosition.Bottom;

        /// <summary>
        /// 缺省格式文本
        /// </summary>
        private string mDefaultLayoutString = string.Empty;

        /// <summary>
        /// 编辑条件是否只读
        /// </summary>
        private bool mReadOnly;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The grid and its one banded view are created in InitializeComponent; view is the grid's
        /// MainView, and every configuration, band and column method in this class works through
        /// it.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridControl;
        private BandedGridView view;
        #endregion

        #region 事件定义

        /// <summary>
        /// 改变单元格的值
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> OnCellValueChanged;

        /// <summary>
        /// 指出新建的条目，并响应参数请求时产生
        /// </summary>
        public event EventHandler<EventArgs> OnNewArrayListItem;

        /// <summary>
        /// 指出新建的条目，并响应参数请求时产生
        /// </summary>
        public event EventHandler<EventArgs> OnNewDataRowItem;
        /// <summary>
        /// 当前焦点行发生改变时引发事件
        /// </summary>
        public event EventHandler<EventArgs> OnFocusedRowChanged;

        /// <summary>
        /// 发生自带的右键菜单操作
        /// </summary>
        public event EventHandler<DXDgvEditorCmsMenuOperationEventArgs> OnCmsMenuOperation;

        /// <summary>
        /// 右键菜单正在打开
        /// </summary>
        public event EventHandler<EventArgs> OnCmsOpenning;

        /// <summary>
        /// 当改变列宽时
        /// </summary>
        public event EventHandler<DXDgvViewerLayoutExportEventArgs> OnLayoutExport;
        /// <summary>
        /// 点击行
        /// </summary>
        public event EventHandler<RowClickEventArgs> OnRowClick;
        public event EventHandler<KeyEventArgs> OnKeyDown;

        /// <summary>
        /// 当点击按扭而事件弹出容器时
        /// </summary>
        public event EventHandler<ButtonPressedEventArgs> OnPopupContainerEditButtonClick;

        /// <summary>
        /// 当点击
        /// </summary>
        public event EventHandler<ButtonPressedEventArgs> OnButtonEditClick;
        #endregion

        #region 属性定义

        /// <summary>
        /// 主Vie对象
        /// </summary>
        public BandedGridView CurView
        {
            get { return this.view; }
        }

        /// <summary>
        /// 判断表格数据源设置是否正确
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDataSourceValidateOK
        {
            get { return true; }
        }

        /// <summary>
        /// 是否显示页脚汇总
        /// </summary>
        public bool IsShowFooter
        {
            get
            {
                return mIsShowFooter;
            }
            set
            {
                // The backing field is always updated, but the view only receives the change when
                // DXUIStyle.DrarorelRunTime is true; otherwise the getter reports a value the grid
                // does not show. IsShowBand, IsShowIndicator and IsColumnAutoWidth follow the same
                // pattern.
                mIsShowFooter = value;
                if (DXUIStyle.DrarorelRunTime)
                {
                    this.view.OptionsView.ShowFooter = value;
                }
            }
        }

        /// <summary>
        /// 是否显示合并列
        /// </summary>
        public bool IsShowBand
        {
            get
            {
                return mIsShowBand;
            }
            set
            {
                mIsShowBand = value;
                if (DXUIStyle.DrarorelRunTime)
                {
                    this.view.OptionsView.ShowBands = value;
                }
            }
        }

        /// <summary>
        /// 是否显示行号（缺省显示）
        /// </summary>
        public bool IsShowIndicator
        {
            get
            {
                return mIsShowIndicator;
            }
            set
            {
                mIsShowIndicator = value;
                if (DXUIStyle.DrarorelRunTime)
                {
                    this.view.OptionsView.ShowIndicator = value;
                }
            }
        }

        public bool IsColumnAutoWidth
        {
            get
            {
                return mIsColumnAutoWidth;
            }
            set
            {
                mIsColumnAutoWidth = value;
                if (DXUIStyle.DrarorelRunTime)
                {
                    this.view.OptionsView.ColumnAutoWidth = value;
                }
            }
        }

        /// <summary>
        /// 新建行位置（缺省Bottom）
        /// </summary>
        public NewItemRowPosition NewItemRowPosition
        {
            get
            {
                return mNewItemRowPosition;
            }
            set
            {
                // Stored separately so the ReadOnly setter can restore it when editing is turned
                // back on. The view receives the value even while ReadOnly is true, so setting
                // this after ReadOnly = true brings the new-item row back; set ReadOnly last.
                mNewItemRowPosition = value;

                if (DXUIStyle.DrarorelRunTime)
                {
                    this.view.OptionsView.NewItemRowPosition = value;
                }
            }
        }

        /// <summary>
        /// 获取数据源为DataTable的类型
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable DataSourceAsDataTable
        {
            get
            {
                return this.gridControl.DataSource as DataTable;
            }
            set
            {
                // IsSystemFilling is raised only for the duration of the assignment, so handlers
                // that run synchronously while the grid rebinds can tell the change came from
                // binding and not from the user; within this class view_ColumnWidthChanged reads
                // it.
                this.IsSystemFilling = true;
                this.gridControl.DataSource = value;
                this.IsSystemFilling = false;
            }
        }

        /// <summary>
        /// 获取数据源为ArryList或IEnumebale类型时的ArrayList引用
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrayList DataSourceAsArrayList
        {
            get
            {
                // Yields null whenever the bound source is not an ArrayList, including when a
                // DataTable is bound; the editing paths below test this property first and only
                // then fall back to DataSourceAsDataTable.
                return this.gridControl.DataSource as ArrayList;
            }
            set
            {
                this.IsSystemFilling = true;
                this.gridControl.DataSource = value;
                this.IsSystemFilling = false;
            }
        }

        /// <summary>
        /// 编辑条件是否只读。这个属性不能改变编辑器的运行主题
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get
            {
                return this.mReadOnly;
            }
            set
            {
                // The flag is kept even outside DrarorelRunTime, so ReadOnly reports it there
                // although the view, menu and tab stop are left untouched.
                this.mReadOnly = value;
                if (!DXUIStyle.DrarorelRunTime)
                    return;

                // Read-only turns off cell editing and hides the new-item row. Turning it off
                // restores the position last chosen through NewItemRowPosition, so Top stays Top
                // rather than going back to the Bottom default.
                this.view.OptionsBehavior.Editable = !value;
                if (value == true)
                {
                    this.view.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
                }
                else
                {
                    this.view.OptionsView.NewItemRowPosition = mNewItemRowPosition;
                }

                // Only visible columns are recoloured, so a column that is hidden while ReadOnly
                // changes keeps its earlier shading when it is shown again.
                foreach (GridColumn c in this.view.Columns)
                {
                    if (c.Visible)
                    {
                        if (value == true)
                        {
                            c.AppearanceCell.BackColor = DXUIStyle.PreColor4ReadOnlyLight;
                            c.AppearanceCell.Options.UseBackColor = true;
                        }
                        else
                        {
                            // Columns whose own ReadOnly reports true keep their read-only shading
                            // when the editor as a whole becomes editable again. Columns made
                            // read-only through the isReadOnly overloads or MarkColumnReadOnly are
                            // among them.
                            if (!c.ReadOnly)
                            {
                                c.AppearanceCell.Options.UseBackColor = false;
                            }
                        }
                    }
                }
                // A read-only editor is also taken out of its form's Tab order.
                this.TabStop = !value;
            }
        }

        /// <summary>
        /// 获取当前焦点行号
        /// </summary>	
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FocusedRowHandle
        {
            get
            {
                // Returns -1 outside DrarorelRunTime or when the view is missing; otherwise the
                // raw grid handle, which can itself be negative, for instance on the new-item row.
                if (DXUIStyle.DrarorelRunTime)
                {
                    if (this.view != null)
                    {
                        return this.view.FocusedRowHandle;
                    }

                    return -1;
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                if (DXUIStyle.DrarorelRunTime)
                {
                    // Only data-row handles are accepted. With DataRowCount 5, values 0 to 4 move
                    // focus, while -1, 5 or the new-item row's negative handle are ignored without
                    // error.
                    if (value >= 0 && value <= this.view.DataRowCount - 1)
                    {
                        this.view.FocusedRowHandle = value;
                    }
                }
            }
        }

        /// <summary>
        /// 加载存贮的格式布局文本
        /// </summary>
        public string DefaultLayoutString
        {
            get
            {
                return mDefaultLayoutString;
            }
            set
            {
                // Outside DrarorelRunTime the value is not even stored, so the getter keeps
                // returning the empty default.
                if (!DXUIStyle.DrarorelRunTime)
                    return;

                mDefaultLayoutString = value;
                if (!string.IsNullOrEmpty(mDefaultLayoutString))
                {
                    // The layout text is encoded as UTF-8 and restored through a memory stream; a
                    // null or empty string leaves the current layout as it is.
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(mDefaultLayoutString));
                    this.view.RestoreLayoutFromStream(ms);
                }
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public DXDgvEditor()
        {
            InitializeComponent();

            // Everything in this block is skipped outside DrarorelRunTime, event hookups included.
            // In that mode the editor raises no OnCellValueChanged, OnFocusedRowChanged or
            // OnRowClick, handles no Ctrl+C copy and has no context menu.
            if (DXUIStyle.DrarorelRunTime)
            {
                // Users may resize bands and columns but cannot move or reparent them, so the
                // structure built by the Init methods stays fixed; resizing is what feeds
                // view_ColumnWidthChanged.
                view.OptionsCustomization.AllowBandMoving = false;
                view.OptionsCustomization.AllowBandResizing = true;
                view.OptionsCustomization.AllowChangeBandParent = false;
                view.OptionsCustomization.AllowChangeColumnParent = false;
                view.OptionsCustomization.AllowColumnMoving = false;
                view.OptionsCustomization.AllowColumnResizing = true;
                view.OptionsCustomization.AllowQuickHideColumns = false;

                view.CellValueChanged += new CellValueChangedEventHandler(view_CellValueChanged);
                view.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(view_FocusedRowChanged);
                view.RowClick += new RowClickEventHandler(view_RowClick);
                view.KeyDown += new KeyEventHandler(view_KeyDown);

                view.OptionsView.NewItemRowPosition = mNewItemRowPosition;
                if (IsShowFooter == false)
                {
                    view.OptionsView.ShowFooter = false;
                }

                if (IsShowBand == false)
                {
                    view.OptionsView.ShowBands = false;
                }
                if (mIsShowIndicator == false)
                {
                    view.OptionsView.ShowIndicator = false;
                }
                if (mIsColumnAutoWidth == false)
                {
                    view.OptionsView.ColumnAutoWidth = false;
                }

                // FocusLeaveOnTab is on and the Tab key is not used for cell navigation, so Tab
                // moves focus out of the grid to the next control instead of to the next cell.
                // Inside a row, Enter moves to the next column, as set in InitializeComponent.
                view.OptionsBehavior.FocusLeaveOnTab = true;
                // Group-panel, footer and column-header menus are turned off, so mCmsBase is the
                // only right-click menu.
                view.OptionsMenu.EnableGroupPanelMenu = false;
                view.OptionsMenu.EnableFooterMenu = false;
                view.OptionsMenu.EnableColumnMenu = false;
                view.OptionsNavigation.UseTabKey = false;
                view.OptionsDetail.EnableMasterViewMode = false;

                //配置右键菜单
                this.ContextMenuStrip = this.mCmsBase;
                if (!string.IsNullOrEmpty(mDefaultLayoutString))
                {
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(mDefaultLayoutString));
                    this.view.RestoreLayoutFromStream(ms);
                }
                // The Opening handler recomputes every item's Enabled state each time the menu
                // opens, so items added later through the Init_03 methods are covered too.
                mCmsBase.Opening += new CancelEventHandler(mCmsBase_Opening);
            }
        }
        #endregion

        #region ------- 作 废 ---------

        public void EnableIsDirtyShow()
        {
            if (this.view == null)
                return;

            // Adds a row-level format condition that shows in bold every row whose IsDirty field
            // is True; HighPriority lets this font win over the row's other appearances. Each call
            // adds one more identical condition.
            var gridFormatRule = new StyleFormatCondition();
            gridFormatRule.Expression = " [IsDirty] = True";
            gridFormatRule.Condition = FormatConditionEnum.Expression;
            gridFormatRule.ApplyToRow = true;
            gridFormatRule.Appearance.Font = new Font(gridFormatRule.Appearance.Font, FontStyle.Bold);
            gridFormatRule.Appearance.Options.UseFont = true;
            gridFormatRule.Appearance.Options.HighPriority = true;

            this.view.FormatConditions.Add(gridFormatRule);
        }
        #endregion


        #region 事件响应：右键菜单
        private void mCmsBase_Opening(object sender, CancelEventArgs e)
        {
            foreach (ToolStripItem toolSM in mCmsBase.Items)
            {
                // Items whose text is "-" are left alone.
                if (toolSM.Text == "-")
                    continue;

                if (toolSM is ToolStripMenuItem)
                {
                    var menuItem = toolSM as ToolStripMenuItem;
                    menuItem.Enabled = true;        //先处于一种可用状态

                    // The move rules recognise the captions set in Init_03_AddPredefineMenuItem by
                    // their prefix and apply only while an ArrayList is bound. With a DataTable
                    // the move items stay enabled unless ReadOnly is set.
                    if (menuItem.Text.StartsWith("上移一行") && DataSourceAsArrayList != null)
                    {
                        // Move up is disabled on the first row, on a negative handle and when fewer
                        // than two rows exist.
                        if (view.FocusedRowHandle < 1 || view.RowCount < 2)
                        { menuItem.Enabled = false; }
                        else
                        { menuItem.Enabled = !this.ReadOnly; }
                    }
                    // Move down is disabled on the last list item; with 5 items, handle 4 equals
                    // Count - 1. It is also disabled on negative handles and when fewer than two
                    // rows are shown.
                    if (menuItem.Text.StartsWith("下移一行") && DataSourceAsArrayList != null)
                    {
                        if (view.FocusedRowHandle == DataSourceAsArrayList.Count - 1 || view.FocusedRowHandle < 0 || view.RowCount < 2)
                        { menuItem.Enabled = false; }
                        else
                        { menuItem.Enabled = !this.ReadOnly; }
                    }

                    // Items tagged "FocusedRowHandle", which is the Delete item, need a focused
                    // data row. A negative handle, such as the new-item row's, disables them.
                    if (menuItem.Tag != null && menuItem.Tag.ToString() == "FocusedRowHandle")
                    {
                        if (view.FocusedRowHandle < 0)
                        { menuItem.Enabled = false; }
                        else
                        { menuItem.Enabled = !this.ReadOnly; }
                    }

                    // ReadOnly has the last word: every enabled menu item is disabled while the
                    // editor is read-only, including items merged in through
                    // Init_03_AddMenuByMerge.
                    if (menuItem.Enabled && this.ReadOnly)
                    {
                        menuItem.Enabled = false;
                    }
                }
            }

            // This notification is raised once per opening, after every menu item is processed.
            if (OnCmsOpenning != null)
            {
                OnCmsOpenning.Invoke(mCmsBase, EventArgs.Empty);
            }
        }
        #endregion

        #region 事件响应：自建的事件

        /// <summary>
        /// Reacts to focus changes so that entering the new-item row, which has a negative handle,
        /// asks the host to create the item. While the find panel is shown or a filter is active,
        /// the handler returns at once and OnFocusedRowChanged is not raised either. When ReadOnly
        /// is true, creation is skipped but the event is still forwarded.
        /// </summary>
        private void view_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            //不支持找寻状态
            if (view.IsFindPanelVisible)
                return;

            //不支持按查询条件找寻状态
            if (!string.IsNullOrEmpty(view.FilterPanelText))
                return;

            if (!this.ReadOnly)
            {
                try
                {
                    if (DataSourceAsArrayList != null)
                    {
                        ArrayList list = this.DataSourceAsArrayList;
                        // A negative handle means focus went to a non-data row such as the
                        // new-item row. The grid is held in BeginUpdate while OnNewArrayListItem
                        // subscribers run; if one of them adds an item to the end of the bound
                        // list, the next step focuses that item.
                        if (e.FocusedRowHandle < 0)
                        {
                            view.BeginUpdate();
                            if (OnNewArrayListItem != null)
                            {
                                OnNewArrayListItem(this, e);
                            }

                            // Focus goes to the last list index: a list that grew from 3 to 4
                            // items gets handle 3, and one that stayed at 3 gets handle 2. If this
                            // assignment raises FocusedRowChanged again, the handle is
                            // non-negative and this branch is not entered again.
                            view.FocusedRowHandle = list.Count - 1;
                            view.EndUpdate();
                        }
                    }
                    else if (DataSourceAsDataTable != null)
                    {
                        DataTable dt = DataSourceAsDataTable;
                        if (e.FocusedRowHandle < 0)
                        {
                            // A bound DataTable follows the same flow: OnNewDataRowItem is raised
                            // and focus moves to the last row of dt.Rows. An exception from either
                            // branch is absorbed, and OnFocusedRowChanged is still raised
                            // afterwards.
                            view.BeginUpdate();
                            if (OnNewDataRowItem != null)
                            {
                                OnNewDataRowItem(this, e);
                            }

                            view.FocusedRowHandle = dt.Rows.Count - 1;
                            view.EndUpdate();
                        }
                    }
                }
                catch (Exception ex)
                { }
            }
            // Raised for every focus change that passes the find and filter checks, with the view,
            // not this control, as sender.
            if (OnFocusedRowChanged != null)
            {
                OnFocusedRowChanged(sender, e);
            }
        }

        /// <summary>
        /// Forwards each cell edit with this control as sender; exceptions thrown by subscribers
        /// are absorbed here and never reach the grid.
        /// </summary>
        private void view_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                if (this.OnCellValueChanged != null)
                {
                    this.OnCellValueChanged(this, e);
                }
            }
            catch (Exception exx)
            { }
        }

        /// <summary>
        /// Forwards row clicks with the view as sender; subscriber exceptions are absorbed.
        /// </summary>
        private void view_RowClick(object sender, RowClickEventArgs e)
        {
            try
            {
                if (OnRowClick != null)
                {
                    OnRowClick(sender, e);
                }
            }
            catch (Exception exx)
            { }
        }

        /// <summary>
        /// 响应按键操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void view_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C copies only the focused cell's value as text, not the selected rows. The
            // method is virtual, so a subclass can take over the key handling; it is wired to the
            // view in the constructor.
            try
            {
                //自动复制
                if (e.Control && e.KeyCode == Keys.C)
                {
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;

                        if (gridControl.MainView is BandedGridView)
                        {
                            // SetDataObject keeps the text on the clipboard after the application
                            // exits (true). It retries twice, 100 ms apart, when the clipboard is
                            // busy. A null cell value makes ToString throw; the outer catch
                            // absorbs it and e.Handled stays false.
                            Clipboard.SetDataObject(((BandedGridView)(gridControl.MainView)).FocusedValue.ToString(), true, 2, 100);
                        }
                        else
                        {
                            Clipboard.SetDataObject(((GridView)(gridControl.MainView)).FocusedValue.ToString(), true, 2, 100);
                        }
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }

                    // Marking the key handled stops the grid from processing Ctrl+C itself.
                    e.Handled = true;
                }
            }
            catch (Exception ex) 
            { }

        }

        /// <summary>
        /// Draws 1-based numbers in the row indicator: handle 0 shows "1" and handle 9 shows "10".
        /// Negative handles, such as the new-item row's, keep the default indicator. IndicatorWidth
        /// 35 from InitializeComponent leaves room for a few digits.
        /// </summary>
        private void view_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.RowHandle < 0) return;

            e.Info.DisplayText = string.Format("{0}", e.RowHandle + 1);
        }
        #endregion


        #region　基本编辑控件过程定义
        /// <summary>
        /// 增加时间区一级
        /// </summary>
        /// <param name="captain"></param>
        /// <param name="isFixedWidth"></param>
        /// <returns></returns>
        public GridBand Init_01_AddBand(string captain, bool isFixedWidth)
        {
            // Adds a top-level band with a centred header. FixedWidth is only ever set to true
            // here, so a false argument leaves the band's default. Columns are attached to the
            // returned band through Init_02_AddColumn.
            GridBand band = new GridBand();
            band.Caption = captain;
            if (isFixedWidth == true)
            {
                band.OptionsBand.FixedWidth = isFixedWidth;
            }
            band.AppearanceHeader.Options.UseTextOptions = true;
            band.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.view.Bands.Add(band);

            return band;
        }

        /// <summary>
        /// 增加列
        /// </summary>
        /// <param name="band"></param>
        /// <param name="fieldName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_AddColumn(GridBand band, string fieldName, string captain, int minWidth)
        {
            // Base of every column overload: the column is registered with both the view and the
            // band, and sorting is turned off. The other Init_02 methods build on the column it
            // returns.
            BandedGridColumn ret = new BandedGridColumn();
            ret.FieldName = fieldName;
            ret.Caption = captain;
            ret.Visible = true;
            ret.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.view.Columns.Add(ret);
            band.Columns.Add(ret);
            // The width is clamped to 40..350 and used as both minimum and initial width: 20
            // becomes 40, 500 becomes 350 and 120 stays 120.
            if (minWidth < 40)
            {
                minWidth = 40;
            }
            if (minWidth > 350)
            {
                minWidth = 350;
            }
            ret.MinWidth = minWidth;
            ret.Width = minWidth;
            return ret;
        }

        /// <summary>
        /// 增加列
        /// </summary>
        /// <param name="band"></param>
        /// <param name="fieldName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        /// <param name="isReadOnly"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_AddColumn(GridBand band, string fieldName, string captain, int minWidth, bool isReadOnly)
        {
            // A read-only column rejects editing, is skipped by Tab and gets the shared read-only
            // background. The editor-wide ReadOnly setter leaves that background in place when
            // editing is re-enabled.
            BandedGridColumn c = this.Init_02_AddColumn(band, fieldName, captain, minWidth);
            if (c != null)
            {
                if (isReadOnly)
                {
                    c.OptionsColumn.AllowEdit = false;
                    c.OptionsColumn.TabStop = false;
                    c.OptionsColumn.ReadOnly = true;
                    c.AppearanceCell.BackColor = DXUIStyle.PreColor4ReadOnlyLight;
                    c.AppearanceCell.Options.UseBackColor = true;
                }
            }
            return c;
        }

        /// <summary>
        /// 增加列
        /// </summary>
        /// <param name="band"></param>
        /// <param name="fieldName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        /// <param name="isReadOnly"></param>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_AddColumn(GridBand band, string fieldName, string captain, int minWidth, bool isReadOnly, DevExpress.Utils.HorzAlignment alignment)
        {
            BandedGridColumn c = this.Init_02_AddColumn(band, fieldName, captain, minWidth, isReadOnly);
            // HorzAlignment.Default means leave the cell alignment unchanged; any other value is
            // applied together with UseTextOptions so that it takes effect.
            if (c != null && alignment != DevExpress.Utils.HorzAlignment.Default)
            {
                c.AppearanceCell.TextOptions.HAlignment = alignment;
                c.AppearanceCell.Options.UseTextOptions = true;
            }
            return c;
        }

        /// <summary>
        /// 增加列
        /// </summary>
        /// <param name="band"></param>
        /// <param name="fieldName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        /// <param name="isReadOnly"></param>
        /// <param name="alignment"></param>
        /// <param name="isSum"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_AddColumn(GridBand band, string fieldName, string captain, int minWidth, bool isReadOnly, DevExpress.Utils.HorzAlignment alignment, bool isSum)
        {
            BandedGridColumn c = this.Init_02_AddColumn(band, fieldName, captain, minWidth, isReadOnly, alignment);
            if (c != null)
            {
                if (isSum)
                {
                    // The footer shows the column's sum, visible only while IsShowFooter is true.
                    c.SummaryItem.FieldName = fieldName;
                    c.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                }
            }
            return c;
        }

        /// <summary>
        /// 增加列,CheckEdit
        /// </summary>
        /// <param name="band"></param>
        /// <param name="fieldName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        /// <param name="isReadOnly"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_AddColumn_CheckEdit(GridBand band, string fieldName, string captain, int minWidth, bool isReadOnly)
        {
            // Column edited by a check box, added with default alignment and optionally read-only.
            BandedGridColumn c = this.Init_02_AddColumn(band, fieldName, captain, minWidth, isReadOnly, DevExpress.Utils.HorzAlignment.Default);
            if (c == null)
                return null;

            RepositoryItemCheckEdit repository = new RepositoryItemCheckEdit();
            c.ColumnEdit = repository;

            return c;
        }

        /// <summary>
        /// 增加列，TextEdit
        /// </summary>
        /// <param name="band"></param>
        /// <param name="feildName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        /// <param name="isAllowNullInput"></param>
        /// <param name="textMaxLength"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_AddColumn_TextEdit(GridBand band, string feildName, string captain, int minWidth, bool isAllowNullInput, int textMaxLength)
        {
            BandedGridColumn c = this.Init_02_AddColumn(band, feildName, captain, minWidth, false, DevExpress.Utils.HorzAlignment.Default);
            if (c == null)
                return null;

            // The column itself is always editable (isReadOnly false); AllowNullInput decides
            // whether the text editor lets the user clear the value to null.
            RepositoryItemTextEdit repository = new RepositoryItemTextEdit();
            if (isAllowNullInput == true)
            {
                repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            }
            else
            {
                repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            }
            // A length of 0 or less keeps the editor's default limit.
            if (textMaxLength > 0)
            {
                repository.MaxLength = textMaxLength;
            }
            c.ColumnEdit = repository;

            return c;
        }

        /// <summary>
        /// 增加列，PictureEdit
        /// </summary>
        /// <param name="band"></param>
        /// <param name="feildName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_AddColumn_PictureEdit(GridBand band, string feildName, string captain, int minWidth)
        {
            // Pictures are shown scaled by Zoom in a read-only column. The NullText of a single
            // space keeps empty cells visually blank.
            BandedGridColumn c = this.Init_02_AddColumn(band, feildName, captain, minWidth, true);
            if (c == null)
                return null;

            RepositoryItemPictureEdit repository = new RepositoryItemPictureEdit();
            repository.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            repository.NullText = " ";

            c.ColumnEdit = repository;
            return c;
        }

        /// <summary>
        /// 增加列，ButtonEdit
        /// </summary>
        /// <param name="band"></param>
        /// <param name="feildName"></param>
        /// <param name="captain"></param>
        /// <param name="miniWidth"></param>
        /// <returns></returns>
        public RepositoryItemButtonEdit Init_02_AddColumn_ButtonEdit(GridBand band, string feildName, string captain, int miniWidth)
        {
            BandedGridColumn c = this.Init_02_AddColumn(band, feildName, captain, miniWidth, false, DevExpress.Utils.HorzAlignment.Default);
            if (c == null)
                return null;

            RepositoryItemButtonEdit repository = new RepositoryItemButtonEdit();
            // HideTextEditor makes the cell show only buttons, so the value cannot be typed in;
            // clicks are passed on through OnButtonEditClick. The repository, not the column, is
            // returned so the caller can add or change buttons.
            repository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            c.ColumnEdit = repository;
            // The field name is stored in the repository's Tag, identifying the column the buttons
            // belong to.
            repository.Tag = feildName;
            repository.ButtonClick += new ButtonPressedEventHandler(Edit_ButtonClick);

            return repository;
        }

        //当按扭被点击时
        private void Edit_ButtonClick(object sender , ButtonPressedEventArgs e)
        {
            if(OnButtonEditClick!=null)
                OnButtonEditClick(sender, e);
        }

        /// <summary>
        /// 增加列，CalcEdit
        /// </summary>
        /// <param name="band"></param>
        /// <param name="feildName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        /// <param name="isAllowNullInput"></param>
        /// <param name="precision"></param>
        /// <param name="mask"></param>
        /// <param name="isSum"></param>
        /// <param name="textMaxLength"></param>
        public void Init_02_AddColumn_CalcEdit(GridBand band, string feildName, string captain, int minWidth, bool isAllowNullInput, int precision, string mask, bool isSum, int textMaxLength)
        {
            // Numeric column built on a masked text editor, right-aligned and optionally summed in
            // the footer, with the number of decimals fixed by precision. Nothing is returned, so
            // the column cannot be adjusted further through this call.
            BandedGridColumn c = this.Init_02_AddColumn(band, feildName, captain, minWidth, false, DevExpress.Utils.HorzAlignment.Default, isSum);
            if (c == null)
                return;

            RepositoryItemTextEdit repository = new RepositoryItemTextEdit();
            if (isAllowNullInput == true)
            {
                repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            }
            else
            {
                repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            }
            repository.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            if (textMaxLength > 0)
            {
                repository.MaxLength = textMaxLength;
            }
            // The mask is "f" followed by the decimal count: precision 2 gives f2, so 12.5 shows
            // as 12.50, and precision 0 gives f0 for whole numbers. BeepOnError sounds when input
            // does not fit the numeric mask.
            if (precision == 0)
            {
                repository.Mask.EditMask = "f0";
            }
            else
            {
                repository.Mask.EditMask = "f" + precision.ToString();
            }
            repository.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            repository.Mask.BeepOnError = true;

            c.ColumnEdit = repository;
        }

        /// <summary>
        /// 增加列，TrackBar
        /// </summary>
        /// <param name="band"></param>
        /// <param name="feildName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        public BandedGridColumn Init_02_AddColumn_TrackBar(GridBand band, string feildName, string captain, int minWidth)
        {
            BandedGridColumn c = this.Init_02_AddColumn(band, feildName, captain, minWidth, false, DevExpress.Utils.HorzAlignment.Default, false);
            if (c == null)
                return null;

            // The footer shows the column's average, using a NumberFormatInfo with zero percent
            // decimals as the summary format; the track bar runs from 0 to 100.
            c.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Average;
            System.Globalization.NumberFormatInfo info = new System.Globalization.NumberFormatInfo();
            info.PercentDecimalDigits = 0;

            c.SummaryItem.Format = info;
            RepositoryItemTrackBar repository = new RepositoryItemTrackBar();
            repository.Maximum = 100;
            repository.Minimum = 0;
            c.ColumnEdit = repository;

            return c;
        }

        /// <summary>
        /// 增加列，GridLookUp
        /// </summary>
        /// <param name="band"></param>
        /// <param name="feildName"></param>
        /// <param name="captain"></param>
        /// <param name="minWidth"></param>
        /// <param name="valueFieldName"></param>
        /// <param name="displayFieldName"></param>
        /// <param name="columnsToHidden"></param>
        /// <param name="datasource"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_AddColumn_GridLookUp(GridBand band, string feildName, string captain, int minWidth,
            string valueFieldName, string displayFieldName, string[] columnsToHidden, DataTable datasource)
        {
            BandedGridColumn c = this.Init_02_AddColumn(band, feildName, captain, minWidth, false, DevExpress.Utils.HorzAlignment.Default);
            if (c == null)
                return c;

            // Lookup column whose popup is a grid over datasource: the cell stores valueFieldName
            // and shows displayFieldName, and typed text filters the popup rows by prefix.
            // ImmediatePopup is off; edit_EditValueChanging opens the popup 500 ms after typing
            // pauses instead.
            RepositoryItemGridLookUpEdit repository = new RepositoryItemGridLookUpEdit();
            repository.DisplayMember = displayFieldName;                                    //显示成员，支持多列
            repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.StartsWith;
            repository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            // A fresh GUID gives each lookup repository a distinct Name.
            repository.Name = Guid.NewGuid().ToString();    //名称
            repository.ShowFooter = false;
            repository.ImmediatePopup = false;
            repository.ValueMember = valueFieldName;
            repository.NullText = "";

            repository.DataSource = datasource;

            // The popup grid is browse-only, with no adding, deleting or editing. Its auto-filter
            // row matches by Contains, as set in the loop below.
            repository.View.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            repository.View.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            repository.View.OptionsBehavior.Editable = false;
            //使其进入一种只读状态
            repository.View.OptionsBehavior.ReadOnly = true;
            repository.View.OptionsView.ColumnAutoWidth = false;                            //禁用自动宽

            repository.View.OptionsView.ShowAutoFilterRow = true;
            repository.View.OptionsView.ShowGroupPanel = false;                             //隐含组面板
            repository.View.OptionsView.ShowHorzLines = false;

            repository.View.Appearance.FocusedRow.BackColor = DXUIStyle.Highlight;		        //编辑模式选中条目颜色
            repository.View.Appearance.FocusedRow.Options.UseBackColor = true;

            // QueryPopUp hides the columns listed in Tag the first time the popup opens;
            // EditValueChanging drives the delayed popup.
            repository.QueryPopUp += new CancelEventHandler(edit_QueryPopUp);
            repository.EditValueChanging += new ChangingEventHandler(edit_EditValueChanging);

            if (columnsToHidden != null)
            {
                // Columns found now are hidden at once. The list is also kept in Tag so that
                // edit_QueryPopUp can hide columns for which ColumnByFieldName returns null at
                // this point.
                repository.Tag = columnsToHidden;
                foreach (string colName in columnsToHidden)
                {
                    var gridCol = repository.View.Columns.ColumnByFieldName(colName);
                    if (gridCol != null)
                    {
                        gridCol.Visible = false;
                    }
                }
            }

            foreach (GridColumn gridCol in repository.View.Columns)
            {
                gridCol.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            }

            c.ColumnEdit = repository;

            return c;
        }

        /// <summary>
        /// 当用户编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void edit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // Delays the lookup popup while the user types: every change restarts a 500 ms timer,
            // and the popup opens only once typing pauses. edit_Temp remembers the editor that
            // changed last, so one timer serves all lookup columns and only the most recent editor
            // gets the popup.
            this.edit_Temp = sender as DevExpress.XtraEditors.GridLookUpEdit;
            if (this.edit_Temp == null)
                return;

            if (DelayTimer == null)
            {
                DelayTimer = new System.Timers.Timer(500);
                DelayTimer.Elapsed += new System.Timers.ElapsedEventHandler(DelayTimer_Elapsed);
            }

            // Disabling and re-enabling restarts the interval from zero. Keys at 0, 300 and 600 ms
            // therefore fire the timer once, at 1100 ms.
            if (DelayTimer.Enabled == false)
            {
                DelayTimer.Enabled = true;
            }
            else
            {
                DelayTimer.Enabled = false;
                DelayTimer.Enabled = true;
            }
        }
        /// <summary>
        /// Shared by the changing handler, the timer callback and DelayOver; the timer is created
        /// on the first lookup edit and disposed in Dispose.
        /// </summary>
        private System.Timers.Timer DelayTimer;
        private DevExpress.XtraEditors.GridLookUpEdit edit_Temp;

        ///<summary>
        /// 时间到后被调用
        ///</summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
        void DelayTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so the timer is stopped there and the popup is
            // opened through Invoke on the control's UI thread. Invoke blocks until DelayOver
            // finishes.
            DelayTimer.Enabled = false;
            this.Invoke(new DelayOverHandler(DelayOver));
        }

        /// <summary>
        /// 时间过完
        /// </summary>
        private delegate void DelayOverHandler();

        /// <summary>
        /// 当时间过完后
        /// </summary>
        private void DelayOver()
        {
            // Opens the popup of the editor recorded by the most recent EditValueChanging call.
            this.edit_Temp.ShowPopup();
        }


        /// <summary>
        /// 当弹出窗口即将弹出时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void edit_QueryPopUp(object sender, CancelEventArgs e)
        {
            var edit = sender as DevExpress.XtraEditors.GridLookUpEdit;
            if (edit == null)
                return;

            // A missing Tag, or one that is not a non-empty string array, means there is nothing
            // to hide.
            if (edit.Properties == null || edit.Properties.Tag==null)
                return;

            var hideCols = edit.Properties.Tag as string[];
            if (hideCols == null || hideCols.Length == 0)
                return ;


            // Matching is exact and case-sensitive against each popup column's FieldName.
            foreach (GridColumn col in edit.Properties.View.Columns)
            {
                foreach (string s in hideCols)
                {
                    if (s == col.FieldName)
                    {
                        col.Visible = false;
                        break;
                    }
                }
            }

            // Clearing Tag makes the hiding a one-off for this Properties object: later popups
            // stop at the Tag check above, and columns shown again afterwards stay visible.
            edit.Properties.Tag = null;
        }
        #endregion

        #region　控件过程扩展定义：Combo
        /// <summary>
        /// 增加列Combo
        /// </summary>
        /// <param name="band"></param>
        /// <param name="fieldName"></param>
        /// <param name="captain"></param>
        /// <param name="miniWidth"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_AddColumn_Combo(GridBand band, string fieldName, string captain, int miniWidth, ArrayList list)
        {
            // A null list adds no column and returns null; an empty list gives a combo with no
            // items.
            if (list == null)
                return null;

            BandedGridColumn c = this.Init_02_AddColumn(band, fieldName, captain, miniWidth);
            if (c == null)
                return null;

            RepositoryItemComboBox res = new RepositoryItemComboBox();
            res.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            // Items are copied when the column is created, so later changes to list do not reach
            // the combo. The Standard text style lets the user type in the cell as well as pick.
            foreach (object s in list)
            {
                res.Items.Add(s);
            }
            c.ColumnEdit = res;

            return c;
        }

        /// <summary>
        /// 增加列，对Combo数据源进行转化
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public BandedGridColumn Init_02_Combo_SourceEdit(string fieldName, ArrayList list)
        {
            if (list == null)
                return null;

            // Replaces the editor of an existing column found by field name, for example to
            // refresh the items of a combo column. A field with no column returns null and changes
            // nothing.
            BandedGridColumn c = this.view.Columns[fieldName];
            if (c == null)
                return null;

            RepositoryItemComboBox res = new RepositoryItemComboBox();
            res.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            foreach (object s in list)
            {
                res.Items.Add(s);
            }
            c.ColumnEdit = res;

            return c;
        }
        #endregion

        #region ＜控件过程扩展定义：Popup需要定义一个DXFilterPopControlExtend＞

        /// <summary>
        /// 增加列Popup
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="captain"></param>
        /// <param name="miniWidth"></param>
        /// <param name="panel"></param>
        /// <param name="isTextEdit"></param>
        /// <param name="closeOnLostFocus"></param>
        /// <param name="isShowByDoubleClick"></param>
        public void Init_02_AddColumn_Popup(GridBand band, string fieldName, string captain, int miniWidth, DXPopupContainerPanel panel,
            bool isTextEdit, bool closeOnLostFocus, bool isShowByDoubleClick, bool isValidateTextWhenInPutOtherKey = true,
            bool isFocusOnInPutOtherKeyed = true, bool isShowPopupWhenInPutOtherKey = true, EditorButton extendButton = null)
        {
            // Column whose popup hosts the caller's DXPopupContainerPanel inside a new
            // DXPopupContainerControl; the three OtherKey flags are passed to that control
            // unchanged. The panel then answers the four Query callbacks wired below. A null panel
            // adds nothing.
            if (panel == null)
                return;

            BandedGridColumn c = this.Init_02_AddColumn(band, fieldName, captain, miniWidth);
            if (c == null)
                return;

            // Auto-filter and filtering are both turned off for this column.
            c.OptionsFilter.AllowAutoFilter = false;
            c.OptionsFilter.AllowFilter = false;

            RepositoryItemDXPopupContainerEdit repository = new RepositoryItemDXPopupContainerEdit();
            //本控制是为了解决PopUp框Resize遇到的精确弹出问题
            var pcontrol = new DXPopupContainerControl(isValidateTextWhenInPutOtherKey, isFocusOnInPutOtherKeyed, isShowPopupWhenInPutOtherKey);
            // With closeOnLostFocus false, the popup stays open when focus leaves it or the user
            // clicks outside.
            if (!closeOnLostFocus)
            {
                repository.CloseOnLostFocus = false;
                repository.CloseOnOuterMouseClick = false;
            }
            panel.Dock = DockStyle.Fill;
            panel.ParentDXPopupContainerControl = pcontrol;
            //Porperty.【推荐窗体大小】
            if (panel.MinimumSize.Width == 0 || panel.MinimumSize.Height == 0)
            {
                // A zero in either MinimumSize dimension counts as no recommended size; a 300x200
                // panel then makes 300x200 the popup's minimum size.
                pcontrol.MinimumSize = panel.Size;
            }
            else
            {
                // Otherwise the panel's MinimumSize, such as 400x250, becomes the popup's starting
                // size.
                pcontrol.Size = panel.MinimumSize;
            } 
            // The panel must stay the first control of pcontrol, because every Query handler below
            // reaches it as PopupControl.Controls[0].
            pcontrol.Controls.Add(panel);

            if (isTextEdit)
            {
                repository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            }
            repository.PopupControl = pcontrol;

            repository.QueryDisplayText += new QueryDisplayTextEventHandler(popupContainerEdit_QueryDisplayText);
            repository.QueryPopUp += new CancelEventHandler(popupContainerEdit_QueryPopUp);
            repository.QueryCloseUp += new CancelEventHandler(popupContainerEdit_QueryCloseUp);
            repository.QueryResultValue += new QueryResultValueEventHandler(popupContainerEdit_QueryResultValue);

            if (extendButton != null)
            {
                // The extra button becomes the default button. Its clicks, and F3 in the cell, are
                // forwarded through OnPopupContainerEditButtonClick.
                extendButton.IsDefaultButton = true;
                repository.Buttons.Add(extendButton);
                repository.ButtonClick += new ButtonPressedEventHandler(PopupContainerEdit_ButtonClick);
                repository.KeyDown += new KeyEventHandler(PopupContainerEdit_KeyDown);
            }

            if (isShowByDoubleClick == true)
            {
                // With this setting, a double-click opens the popup.
                repository.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.DoubleClick;
            }

            c.ColumnEdit = repository;
        }

        /// <summary>
        /// Passes the sender and the pressed button unchanged to OnPopupContainerEditButtonClick.
        /// </summary>
        public void PopupContainerEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (OnPopupContainerEditButtonClick != null)
            {
                OnPopupContainerEditButtonClick(sender, e);
            }
        }

        private void PopupContainerEdit_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F3 mimics a button press: a new EditorButton tagged "AuxiliaryAccounting" is
                // raised through the same event, so subscribers tell it from a real click by that
                // Tag.
                if (e.KeyCode == Keys.F3)
                {
                    ButtonPressedEventArgs e2 = new ButtonPressedEventArgs(new EditorButton());
                    e2.Button.Tag = "AuxiliaryAccounting";

                    if (OnPopupContainerEditButtonClick != null)
                    {
                        OnPopupContainerEditButtonClick(sender, e2);
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// When the popup closes, the panel turns the editor's value into the one stored in the
        /// cell. If Controls[0] is not a DXPopupContainerPanel, the resulting exception is absorbed
        /// and e.Value keeps its value.
        /// </summary>
        void popupContainerEdit_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            try
            {
                DXPopupContainerEdit editor = sender as DXPopupContainerEdit;
                if (editor != null)
                {
                    DXPopupContainerPanel panel = editor.Properties.PopupControl.Controls[0] as DXPopupContainerPanel;
                    e.Value = panel.QueryResultValue(e.Value);
                }
            }
            catch (Exception exx) { }
        }

        /// <summary>
        /// The panel may veto closing: a true result from QueryCloseUp, judged on the owner
        /// editor's current EditValue, keeps the popup open.
        /// </summary>
        void popupContainerEdit_QueryCloseUp(object sender, CancelEventArgs e)
        {
            try
            {
                RepositoryItemDXPopupContainerEdit editor = sender as RepositoryItemDXPopupContainerEdit;
                if (editor != null)
                {
                    DXPopupContainerPanel panel = editor.Properties.PopupControl.Controls[0] as DXPopupContainerPanel;
                    e.Cancel = panel.QueryCloseUp(editor.OwnerEdit.EditValue);
                }
            }
            catch (Exception exx) { }
        }

        void popupContainerEdit_QueryPopUp(object sender, CancelEventArgs e)
        {
            try
            {
                DXPopupContainerEdit editor = sender as DXPopupContainerEdit;
                if (editor != null)
                {
                    DXPopupContainerPanel panel = editor.Properties.PopupControl.Controls[0] as DXPopupContainerPanel;
                    // The panel decides whether the popup opens, given the grid's focused cell
                    // value and the editor's text style; a true result cancels the popup.
                    e.Cancel = panel.QueryPopUp(view.FocusedValue, editor.Properties.TextEditStyle);
                }
            }
            catch (Exception exx) { }
        }

        /// <summary>
        /// The cell text is whatever the panel makes of the edit value, so the cell shows that text
        /// even while the popup is closed. A missing panel or an exception leaves the default text.
        /// </summary>
        void popupContainerEdit_QueryDisplayText(object sender, QueryDisplayTextEventArgs e)
        {
            try
            {
                RepositoryItemDXPopupContainerEdit editor = sender as RepositoryItemDXPopupContainerEdit;
                if (editor != null)
                {
                    DXPopupContainerPanel cp = editor.PopupControl.Controls[0] as DXPopupContainerPanel;
                    if (cp != null)
                    {
                        e.DisplayText = cp.QueryDisplayText(e.EditValue);
                    }
                }
            }
            catch (Exception exx)
            { }
        }
        #endregion

        #region 事件响应：菜单

        /// <summary>
        /// 增加预定义的菜单项
        /// </summary>
        /// <param name="menuItemString"></param>
        public void Init_03_AddPredefineMenuItem(string menuItemString)
        {
            // A null or empty spec installs all four standard items: Delete, DeleteAll, MoveUp and
            // MoveDown.
            if (string.IsNullOrEmpty(menuItemString))
            {
                menuItemString = "Delete;DeleteAll;MoveUp;MoveDown";
            }

            // A separator divides the new items from any already in the menu.
            if (mCmsBase.Items.Count > 0)
            {
                mCmsBase.Items.Add("-");
            }

            // Tokens are separated by ';' and compared case-insensitively. A "-" token adds a
            // separator, and unknown tokens are ignored. For example, "delete;-;moveup" gives
            // Delete, a separator, then Move up.
            foreach (string s in menuItemString.ToUpper().Split(';'))
            {
                if (s == "DELETE")
                {
                    ToolStripMenuItem tsi = new ToolStripMenuItem("删除 (&D)");
                    tsi.Image = Imgs.CMS_Delete;
                    // This Tag makes mCmsBase_Opening disable the item whenever no data row is
                    // focused.
                    tsi.Tag = "FocusedRowHandle";       //特指
                    tsi.Click += new EventHandler(menuDelete_Click);
                    mCmsBase.Items.Add(tsi);

                    continue;
                }
                if (s == "DELETEALL")
                {
                    ToolStripMenuItem tsi = new ToolStripMenuItem("删除全部");
                    tsi.Click += new EventHandler(menuDeleteAll_Click);
                    mCmsBase.Items.Add(tsi);

                    continue;
                }
                if (s == "MOVEUP")
                {
                    // mCmsBase_Opening recognises the move items by the start of this caption, so
                    // editing the caption text changes which enabling rule applies.
                    ToolStripMenuItem tsi = new ToolStripMenuItem("上移一行 (&S)");
                    tsi.Click += new EventHandler(menuMoveUp_Click);
                    mCmsBase.Items.Add(tsi);

                    continue;
                }

                if (s == "MOVEDOWN")
                {
                    ToolStripMenuItem tsi = new ToolStripMenuItem("下移一行 (&X)");
                    tsi.Click += new EventHandler(menuMoveDown_Click);
                    mCmsBase.Items.Add(tsi);

                    continue;
                }
                if (s == "-")
                {
                    mCmsBase.Items.Add("-");
                }
            }
        }

        /// <summary>
        /// Appends an external ContextMenuStrip's items after a separator using
        /// ToolStripManager.Merge. In the merged menu, those items are also disabled whenever
        /// ReadOnly is true.
        /// </summary>
        public void Init_03_AddMenuByMerge(ContextMenuStrip menuStripToInsert)
        {            
            if (menuStripToInsert == null)
            {
                return;
            }

            if (mCmsBase.Items.Count > 0)
            {
                mCmsBase.Items.Add("-");
            }

            ToolStripManager.Merge(menuStripToInsert, mCmsBase);
        }

        /// <summary>
        /// Swaps the focused list item with the one below it. Only ArrayList sources are handled,
        /// and mCmsBase_Opening disables this item on the last row.
        /// </summary>
        void menuMoveDown_Click(object sender, EventArgs e)
        {
            if (this.view.DataRowCount < 2)
            {
                return;
            }

            if (DataSourceAsArrayList != null)
            {
                view.BeginDataUpdate();
                // Reverse(index, 2) swaps two neighbours: [A, B, C] with focus on 0 becomes [B, A,
                // C].
                this.DataSourceAsArrayList.Reverse(view.FocusedRowHandle, 2);

                try
                {
                    object o1 = DataSourceAsArrayList[view.FocusedRowHandle];
                    object o2 = DataSourceAsArrayList[view.FocusedRowHandle + 1];

                    if (o1 != null)
                    {
                        // For each of the two swapped items that exposes an InnerOrder property,
                        // checked through RuntimeHelper, that number is adjusted by one. A failure
                        // there is absorbed and the swap stays in place.
                        if (RuntimeHelper.ObjectIsHaveProperty(o1, "InnerOrder"))
                        {
                            int i = System.Convert.ToInt32(RuntimeHelper.ObjectGetPropertyValue(o1, "InnerOrder"));
                            RuntimeHelper.ObjectSetPropertyValue(o1, "InnerOrder", i + 1);
                        }
                    }

                    if (o2 != null)
                    {
                        if (RuntimeHelper.ObjectIsHaveProperty(o2, "InnerOrder"))
                        {
                            int i = System.Convert.ToInt32(RuntimeHelper.ObjectGetPropertyValue(o2, "InnerOrder"));
                            RuntimeHelper.ObjectSetPropertyValue(o2, "InnerOrder", i - 1);
                        }
                    }
                }
                catch
                { }

                view.EndDataUpdate();

            }
        }

        /// <summary>
        /// Counterpart of menuMoveDown_Click that swaps the focused item with the one above it.
        /// Focus on the first row or on a negative handle returns at once.
        /// </summary>
        void menuMoveUp_Click(object sender, EventArgs e)
        {
            if (this.view.FocusedRowHandle - 1 < 0)
            {
                return;
            }

            if (DataSourceAsArrayList != null)
            {
                view.BeginDataUpdate();
                // Reverse(index - 1, 2) swaps the item with its predecessor: [A, B, C] with focus
                // on 2 becomes [A, C, B].
                this.DataSourceAsArrayList.Reverse(view.FocusedRowHandle - 1, 2);

                try
                {
                    object o1 = DataSourceAsArrayList[view.FocusedRowHandle];
                    object o2 = DataSourceAsArrayList[view.FocusedRowHandle - 1];
                    if (o1 != null)
                    {
                        if (RuntimeHelper.ObjectIsHaveProperty(o1, "InnerOrder"))
                        {
                            int i = System.Convert.ToInt32(RuntimeHelper.ObjectGetPropertyValue(o1, "InnerOrder"));
                            RuntimeHelper.ObjectSetPropertyValue(o1, "InnerOrder", i - 1);
                        }
                    }

                    if (o2 != null)
                    {
                        if (RuntimeHelper.ObjectIsHaveProperty(o2, "InnerOrder"))
                        {
                            int i = System.Convert.ToInt32(RuntimeHelper.ObjectGetPropertyValue(o2, "InnerOrder"));
                            RuntimeHelper.ObjectSetPropertyValue(o2, "InnerOrder", i + 1);
                        }
                    }
                }
                catch
                { }

                view.EndDataUpdate();
            }
        }

        /// <summary>
        /// After confirmation only OnCmsMenuOperation is raised. This handler removes nothing
        /// itself, so deleting is up to the subscriber, for instance through DeleteRow.
        /// </summary>
        void menuDeleteAll_Click(object sender, EventArgs e)
        {
            if (!DXMsgConfirm.Show("您确定要删除所有的数据行？"))
                return;

            if (OnCmsMenuOperation != null)
            {
                OnCmsMenuOperation(this, new DXDgvEditorCmsMenuOperationEventArgs(this.view.FocusedRowHandle, DXDgvEditorCmsMenuOperations.DeleteAll));
            }
        }

        /// <summary>
        /// Requires a focused data row and a confirmation; the event carries the focused handle,
        /// which a subscriber can pass to DeleteRow.
        /// </summary>
        void menuDelete_Click(object sender, EventArgs e)
        {
            if (this.view.FocusedRowHandle < 0)
                return;

            if (!DXMsgConfirm.Show("您确定要删除当前行？"))
                return;

            if (OnCmsMenuOperation != null)
            {
                OnCmsMenuOperation(this, new DXDgvEditorCmsMenuOperationEventArgs(this.view.FocusedRowHandle, DXDgvEditorCmsMenuOperations.Delete));
            }
        }
        #endregion

        #region 成员方法

        /// <summary>
        /// 删除指定的行
        /// </summary>
        /// <param name="rowIndex">行号</param>
        public void DeleteRow(int rowIndex)
        {
            // Indexes outside 0..RowCount-1 are ignored.
            if (rowIndex < 0)
                return;

            if (rowIndex >= view.RowCount)
                return;

            try
            {
                view.BeginDataUpdate();

                // An ArrayList source is tried first; otherwise the row is removed from the bound
                // DataTable. DataRowCollection.RemoveAt takes the row out entirely instead of
                // marking it Deleted, so DataTable change tracking does not record the deletion.
                if (DataSourceAsArrayList != null)
                {
                    DataSourceAsArrayList.RemoveAt(rowIndex);
                    view.EndDataUpdate();

                    // Focus stays at the same index, which now holds the next item, or goes to the
                    // top when the last item was removed. With 5 items, deleting index 4 leaves 4
                    // and focuses 0, while deleting index 2 focuses 2.
                    if (rowIndex >= DataSourceAsArrayList.Count)
                    {
                        view.FocusedRowHandle = 0;
                    }
                    else
                    {
                        view.FocusedRowHandle = rowIndex;
                    }
                }
                else
                {
                    DataSourceAsDataTable.Rows.RemoveAt(rowIndex);
                    view.EndDataUpdate();

                    if (rowIndex >= DataSourceAsDataTable.Rows.Count)
                    {
                        view.FocusedRowHandle = 0;
                    }
                    else
                    {
                        view.FocusedRowHandle = rowIndex;
                    }
                }
            }
            catch (Exception exx)
            { }
        }

        /// <summary>
        /// 在忙的时候，挂起控件工作
        /// </summary>
        public void BeginDataUpdate()
        {
            // Call BeginDataUpdate and EndDataUpdate in pairs. Between them the view does not
            // react to data source changes, so a caller can make many list changes with a single
            // refresh at the end.
            if (view != null)
            {
                view.BeginDataUpdate();
            }
        }

        /// <summary>
        /// 不引起视觉扰动
        /// </summary>
        public void EndDataUpdate()
        {
            if (view != null)
            {
                view.EndDataUpdate();
            }
        }

        /// <summary>
        /// 将某列变为只读
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="isReadOnly"></param>
        public void MarkColumnReadOnly(string colName, bool isReadOnly)
        {
            try
            {
                if (string.IsNullOrEmpty(colName))
                {
                    return;
                }

                var col = view.Columns.ColumnByFieldName(colName);
                if (col == null)
                {
                    return;
                }

                // Only OptionsColumn.ReadOnly is set, not AllowEdit or TabStop, so the column's
                // values cannot be changed; the background follows the flag. A null, empty or
                // unknown field name does nothing.
                col.OptionsColumn.ReadOnly = isReadOnly;
                if (isReadOnly)
                {
                    col.AppearanceCell.BackColor = DXUIStyle.PreColor4ReadOnlyLight;
                    col.AppearanceCell.Options.UseBackColor = true;
                }
                else
                { 
                    col.AppearanceCell.Options.UseBackColor = false;
                }
            }
            catch (Exception exx)
            { }
        }

        /// <summary>
        /// 隐藏某列
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="isVisible"></param>
        public void MarkColumnVisible(string colName, bool isVisible)
        {
            try
            {
                if (string.IsNullOrEmpty(colName))
                {
                    return;
                }

                var col = view.Columns.ColumnByFieldName(colName);
                if (col == null)
                {
                    return;
                }

                col.Visible = isVisible;
            }
            catch (Exception exx)
            { }
        }

        /// <summary>
        /// 隐藏合并列上的某合并区域
        /// </summary>
        /// <param name="bandCaptain"></param>
        /// <param name="isVisible"></param>
        public void MarkBandVisible(string bandCaptain, bool isVisible)
        {
            try
            {
                if (string.IsNullOrEmpty(bandCaptain))
                {
                    return;
                }

                // Only the top-level bands collection is searched, and only the first band with
                // that caption changes.
                foreach (GridBand x in this.view.Bands)
                {
                    if (x.Caption == bandCaptain)
                    {
                        x.Visible = isVisible;
                        break;
                    }
                }
            }
            catch (Exception exx)
            { }
        }

        /// <summary>
        /// 获取列是否隐藏
        /// </summary>
        /// <returns></returns>
        public bool GetColumnIsVisible(string colName)
        {
            // A false result means hidden or not found: an empty name, an unknown field and an
            // exception all yield false.
            try
            {
                if (string.IsNullOrEmpty(colName))
                {
                    return false;
                }

                var col = view.Columns.ColumnByFieldName(colName);
                if (col == null)
                {
                    return false;
                }

                return col.Visible;
            }
            catch (Exception exx)
            {
                return false;
            }
        }
        #endregion

        #region 事件响应：列宽变化

        void view_ColumnPositionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 当界面上列宽改变，请请求存贮列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void view_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            // Layout export starts only after a caller sets IsCompleteIniting to true, and not
            // while IsSystemFilling is set. Widths produced during setup and binding are therefore
            // not reported as user changes.
            if (this.IsCompleteIniting == false)
                return;

            if (this.IsSystemFilling == true)
                return;

            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (OnLayoutExport != null)
                {
                    // The whole view layout, not just the changed width, is saved into a new
                    // MemoryStream handed to OnLayoutExport, with the wait cursor shown meanwhile;
                    // exceptions are absorbed and the cursor is restored.
                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    this.view.SaveLayoutToStream(ms);

                    OnLayoutExport(this, new DXDgvViewerLayoutExportEventArgs(ms));
                }
            }
            catch { }
            finally
            {
                this.Cursor = Cursors.Default;
            }

        }
        #endregion


        /// <summary>
        /// Allows or forbids the find panel. While the find panel is visible,
        /// view_FocusedRowChanged ignores focus changes.
        /// </summary>
        public void IsCanSelectByCtrlF(bool isCan)
        {
            this.view.OptionsFind.AllowFindPanel = isCan;
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Besides the designer components, the lookup delay timer is released. It exists only if a
        /// lookup value was ever edited.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && DelayTimer != null)
            {
                DelayTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and its single banded view, docks the grid to fill the control, and
        /// wires the indicator-drawing and column-layout handlers; unlike the constructor's
        /// handlers, these are attached in every mode. The view starts with the footer shown, the
        /// group panel and horizontal lines hidden, and inverted selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.view = new BandedGridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.view)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.Dock = DockStyle.Fill;
            this.gridControl.Location = new Point(0, 0);
            this.gridControl.MainView = this.view;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new Size(429, 189);
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.view });
            // 
            // view
            // 
            this.view.FocusRectStyle = DrawFocusRectStyle.CellFocus;
            this.view.GridControl = this.gridControl;
            this.view.IndicatorWidth = 35;
            this.view.Name = "view";
            this.view.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            this.view.OptionsBehavior.FocusLeaveOnTab = true;
            this.view.OptionsNavigation.EnterMoveNextColumn = true;
            this.view.OptionsSelection.InvertSelection = true;
            this.view.OptionsView.ShowFooter = true;
            this.view.OptionsView.ShowGroupPanel = false;
            this.view.OptionsView.ShowHorzLines = false;
            this.view.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.view_CustomDrawRowIndicator);
            this.view.ColumnWidthChanged += new ColumnEventHandler(this.view_ColumnWidthChanged);
            this.view.ColumnPositionChanged += new EventHandler(this.view_ColumnPositionChanged);
            // 
            // DXDgvEditor
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Name = "DXDgvEditor";
            this.Size = new Size(429, 189);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
