/*
 * A user control that lists steps of a running job in a read-only grid, each row an icon for its
 * DXDolingListResults value plus a text. Outside design mode, the constructor binds the grid to a
 * private DataTable with an Int32 Result column and a String Proceed column, and all public
 * methods work on that table. Callers add a row with AddDoItem and find rows by text with IsExist
 * or GetDoItemIndex. They change a row's result with UpdateDoItem or the shortcuts that target the
 * last row. UpdateDoItem also scrolls to the row and pumps the message queue, so changes show
 * during long work on the UI thread.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;

namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXDolingList : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Stays null when the constructor ran in design mode.
        /// </summary>
        private System.Data.DataTable mDT = null;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private GridView gridView1;
        private GridColumn colResult;
        private GridColumn colAction;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox imgComboResults;
        private ImageList imageList;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;

        public DXDolingList():base()
        {
            this.InitializeComponent();
            if (!this.DesignMode)
            {
                this.mDT = new DataTable();
                DataColumn colResult = new DataColumn("Result", typeof(Int32));
                this.mDT.Columns.Add(colResult);
                DataColumn colProceed = new DataColumn("Proceed", typeof(String));
                this.mDT.Columns.Add(colProceed);
                this.gridControl.DataSource = this.mDT;
            }
        }

        public void ClearItems()
        {
            if (this.mDT != null)
            {
                // BeginDataUpdate and EndDataUpdate make the grid refresh once after the clear,
                // rather than once per row.
                this.gridView1.BeginDataUpdate();
                this.mDT.Rows.Clear();
                this.gridView1.EndDataUpdate();
            }
        }

        /// <summary>
        /// An exact, case-sensitive match on the Proceed text. Null and DBNull cells never match,
        /// and any exception gives false.
        /// </summary>
        public Boolean IsExist(String item)
        {
            try
            {
                if (this.mDT == null)
                {
                    return false;
                }
                for (Int32 i = 0; i < this.mDT.Rows.Count; i++)
                {
                    if (this.mDT.Rows[i]["Proceed"] != null &&
                        this.mDT.Rows[i]["Proceed"] != System.DBNull.Value &&
                        this.mDT.Rows[i]["Proceed"].ToString() == item)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public Int32 AddDoItem(DXDolingListResults result, String item)
        {
            if (this.mDT == null)
            {
                return -1;
            }
            // Returns the new row's position in the DataTable, which is the index UpdateDoItem
            // takes.
            DataRow row = this.mDT.NewRow();
            row["Result"] = result;
            row["Proceed"] = item;
            this.mDT.Rows.Add(row);
            return this.mDT.Rows.Count - 1;
        }

        /// <summary>
        /// A startIndex below 0 or past the last row falls back to 0. Example: with 3 rows,
        /// startIndex 5 searches rows 0 to 2. A null or empty item returns -1, as does no match.
        /// </summary>
        public Int32 GetDoItemIndex(Int32 startIndex, String item)
        {
            try
            {
                if (this.mDT == null)
                {
                    return -1;
                }
                if (String.IsNullOrEmpty(item))
                {
                    return -1;
                }

                if (startIndex < 0)
                {
                    startIndex = 0;
                }
                if (startIndex > this.mDT.Rows.Count - 1)
                {
                    startIndex = 0;
                }

                for (Int32 i = startIndex; i < this.mDT.Rows.Count; i++)
                {
                    if (this.mDT.Rows[i]["Proceed"] != null &&
                        this.mDT.Rows[i]["Proceed"] != System.DBNull.Value &&
                        this.mDT.Rows[i]["Proceed"].ToString() == item)
                    {
                        return i;
                    }
                }
                return -1;
            }
            catch
            {
                return -1;
            }
        }

        public void UpdateDoItem(Int32 index, DXDolingListResults result)
        {
            this.UpdateDoItem(index, result, String.Empty);
        }

        /// <summary>
        /// A null or empty proceding keeps the row's text. An index past the end throws inside the
        /// try and is ignored.
        /// </summary>
        public void UpdateDoItem(Int32 index, DXDolingListResults result, String proceding)
        {
            if (this.mDT == null || this.mDT.Rows.Count < 1)
            {
                return;
            }
            if (index < 0)
            {
                return;
            }
            try
            {
                DataRow row = this.mDT.Rows[index];
                row["Result"] = result;
                if (!String.IsNullOrEmpty(proceding))
                {
                    row["Proceed"] = proceding;
                }

                // Scrolls the grid so the updated row is visible.
                this.gridView1.MakeRowVisible(index, true);
                return;
            }
            catch
            {
                return;
            }
            finally
            {
                // Runs on every path that reaches the try, including its returns. DoEvents
                // processes pending messages so the grid repaints, and Join(10) on the current
                // thread pauses it for about 10 ms.
                Application.DoEvents();
                System.Threading.Thread.CurrentThread.Join(10);
            }

        }

        /// <summary>
        /// Targets the last row, the one most recently appended by AddDoItem.
        /// </summary>
        public void UpdateDoItemDoing()
        {
            if (this.mDT == null || this.mDT.Rows.Count < 1)
            {
                return;
            }
            this.UpdateDoItem(this.mDT.Rows.Count - 1, DXDolingListResults.Doing, String.Empty);
        }

        public void UpdateDoItemSucceed()
        {
            if (this.mDT == null || this.mDT.Rows.Count < 1)
            {
                return;
            }
            this.UpdateDoItem(this.mDT.Rows.Count - 1, DXDolingListResults.OK, String.Empty);
        }

        /// <summary>
        /// On an empty table the index is -1, which UpdateDoItem ignores.
        /// </summary>
        public void UpdateDoItemFailed()
        {
            this.UpdateDoItem(this.mDT.Rows.Count - 1, DXDolingListResults.Faild, String.Empty);
        }

        /// <summary>
        /// A non-empty proceed text also replaces the last row's text while the row is marked
        /// failed.
        /// </summary>
        public void UpdateDoItemFailed(String proceed)
        {
            this.UpdateDoItem(this.mDT.Rows.Count - 1, DXDolingListResults.Faild, proceed);
        }

        /// <summary>
        /// Reads Proceed of the focused grid row. It is empty when the value is null or DBNull, or
        /// when reading throws.
        /// </summary>
        public String FocusedCellValue
        {
            get
            {
                try
                {
                    Object cellValue = this.gridView1.GetFocusedRowCellValue("Proceed");
                    if (cellValue == null)
                    {
                        return String.Empty;
                    }
                    return cellValue.ToString();
                }
                catch
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Data row handles start at 0, so the indicator shows 1-based numbers. Negative handles
        /// are left unchanged.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.RowHandle < 0)
            {
                return;
            }
            e.Info.DisplayText = String.Format("{0}", e.RowHandle + 1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Result column shows, through imgComboResults, image n of imageList for value n. The
        /// key names of imageList put failed at 0, blank at 1, doing at 2 and ok at 3.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DXDolingList));
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new GridView();
            this.colResult = new GridColumn();
            this.imgComboResults = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageList = new ImageList(this.components);
            this.colAction = new GridColumn();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgComboResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.Dock = DockStyle.Fill;
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.MainView = this.gridView1;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.imgComboResults,
            this.repositoryItemPictureEdit1});
            this.gridControl.Size = new System.Drawing.Size(372, 259);
            this.gridControl.TabIndex = 1;
            this.gridControl.ViewCollection.AddRange(new BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new GridColumn[] {
            this.colResult,
            this.colAction});
            this.gridView1.GridControl = this.gridControl;
            this.gridView1.IndicatorWidth = 50;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.ReadOnly = true;
            this.gridView1.OptionsNavigation.AutoFocusNewRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            // 
            // colResult
            // 
            this.colResult.Caption = "...";
            this.colResult.ColumnEdit = this.imgComboResults;
            this.colResult.FieldName = "Result";
            this.colResult.ImageIndex = 1;
            this.colResult.MaxWidth = 20;
            this.colResult.Name = "colResult";
            this.colResult.OptionsColumn.AllowSize = false;
            this.colResult.OptionsColumn.FixedWidth = true;
            this.colResult.UnboundType = DevExpress.Data.UnboundColumnType.Bound;
            this.colResult.Visible = true;
            this.colResult.VisibleIndex = 0;
            this.colResult.Width = 20;
            // 
            // imgComboResults
            // 
            this.imgComboResults.AutoHeight = false;
            this.imgComboResults.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.imgComboResults.Items.AddRange(new ImageComboBoxItem[] {
            new ImageComboBoxItem("", 0, 0),
            new ImageComboBoxItem("", 1, 1),
            new ImageComboBoxItem("", 2, 2),
            new ImageComboBoxItem("", 3, 3)});
            this.imgComboResults.LargeImages = this.imageList;
            this.imgComboResults.Name = "imgComboResults";
            this.imgComboResults.SmallImages = this.imageList;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "DoingListResult_Faild.png");
            this.imageList.Images.SetKeyName(1, "DoingListResult_Blank.png");
            this.imageList.Images.SetKeyName(2, "DoingListResult_Doing.png");
            this.imageList.Images.SetKeyName(3, "DoingListResult_Ok.png");
            // 
            // colAction
            // 
            this.colAction.Caption = "事项";
            this.colAction.FieldName = "Proceed";
            this.colAction.MinWidth = 10;
            this.colAction.Name = "colAction";
            this.colAction.Visible = true;
            this.colAction.VisibleIndex = 1;
            this.colAction.Width = 189;
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            // 
            // DXDolingList
            // 
            this.Controls.Add(this.gridControl);
            this.Name = "DXDolingList";
            this.Size = new System.Drawing.Size(372, 259);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgComboResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
