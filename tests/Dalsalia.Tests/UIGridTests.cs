/*
 * Tests the grid controls, their column rules and the paged query layer. DXDgvViewer and
 * DXDgvEditor take their rules and Init_ calls first, then get data bound, and are checked through
 * their GridView or BandedGridView. They are also checked through the inner DataGridView that
 * Display finds, where Raise simulates user keys and clicks by invoking protected On methods.
 * Dialogs the controls open are counted and closed by Answer's timer. PagedQueryer serves 25
 * numbered rows to ViewDataOperator and records the conditions it was given, so tests can check
 * which where and order conditions reached it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalsalia.Data.SQL;
using Dalsalia.UI.WinForms4DXperience;
using Dalsalia.UI.WinForms4DXperience.Data;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace Dalsalia.Tests
{
    public class UIGridTests
    {
        /// <summary>
        /// Row type for ArrayList binding. InnerOrder is the field the editor's move commands
        /// renumber.
        /// </summary>
        public class Item
        {
            public string Name { get; set; }
            public int Qty { get; set; }
            public bool Done { get; set; }
            public int InnerOrder { get; set; }
            public string Memo { get; set; }
        }

        // The calling program's own queryer: 25 numbered rows, paged as asked; it records what it was given.
        class PagedQueryer : ViewDataQueryer
        {
            /// <summary>
            /// These fields keep the last arguments, so tests can tell whether the operator passed
            /// new conditions or reused remembered ones.
            /// </summary>
            public SQLWhereCondition LastWhere;
            public SQLOrderByCondition LastOrder;
            public bool LastPaging;

            public override DataTable QueryModelView(string modelFullName, SQLWhereCondition wc, SQLOrderByCondition oc, int pageSize, int curPage, ref int totalPage, ref int totalRow, bool isUsePaging)
            {
                LastWhere = wc; LastOrder = oc; LastPaging = isUsePaging;
                DataTable t = new DataTable();
                t.Columns.Add("N", typeof(int));
                totalRow = 25;
                // With pageSize 10, totalPage is (25 + 9) / 10 = 3. Page 3 starts at row 20 and
                // ends at min(25, 30), giving 5 rows. With paging off, all 25 rows come back on
                // one page.
                totalPage = isUsePaging ? (25 + pageSize - 1) / pageSize : 1;
                int first = isUsePaging ? (curPage - 1) * pageSize : 0;
                for (int n = first; n < (isUsePaging ? Math.Min(25, first + pageSize) : 25); n++) t.Rows.Add(n);
                return t;
            }

            public override Dictionary<string, decimal> ComputeModelView(SQLWhereCondition wc, List<GridColumn> summaryColumns)
            {
                // Returns 300 only when wc is the same object as the last query's condition, so a
                // test can tell whether Compute received the remembered condition.
                return summaryColumns.ToDictionary(c => c.FieldName, c => wc == LastWhere ? 300m : 0m);
            }
        }

        // A calling program sets the run-time flag when it starts.
        public UIGridTests() { DXUIStyle.DrarorelRunTime = true; }

        /// <summary>
        /// Three rows with known sums: Price totals 7, and Price times Qty gives 10, 3 and 3. The
        /// Photo column is never filled.
        /// </summary>
        static DataTable Fruits()
        {
            DataTable t = new DataTable();
            t.Columns.Add("Id", typeof(int)).Caption = "编号";
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Price", typeof(decimal));
            t.Columns.Add("Qty", typeof(int));
            t.Columns.Add("Day", typeof(DateTime));
            t.Columns.Add("Color", typeof(string));
            t.Columns.Add("Photo", typeof(byte[]));
            t.Rows.Add(1, "Apple", 2.5m, 4, new DateTime(2024, 1, 2), "Red");
            t.Rows.Add(2, "Pear", 3m, 1, new DateTime(2024, 1, 3), "Green");
            t.Rows.Add(3, "Plum", 1.5m, 2, new DateTime(2024, 1, 4), "Purple");
            return t;
        }

        // The grid the user sees inside a control.
        static DataGridView Display(Control control)
        {
            // Single throws unless there is exactly one of each, which fails the test.
            return control.Controls.OfType<GridControl>().Single().Controls.OfType<DataGridView>().Single();
        }

        // What the user's key press or double-click does on a control.
        internal static void Raise(Control control, string method, EventArgs e)
        {
            // Finds a non-public instance method whose one parameter is exactly the runtime type
            // of e, for example OnKeyDown(KeyEventArgs), and invokes it.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        // Runs call; each dialog it opens is handed to answer, which must close it. Returns how many opened.
        static int Answer(Action call, Action<Form> answer)
        {
            int count = 0;
            // Forms open before the call are ignored. Unlike the forms tests' helper, there is no
            // deadline here, so answer must close each form or the call never returns.
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f.Visible && seen.Add(f)) { count++; answer(f); }
                    }
                };
                timer.Start();
                call();
            }
            return count;
        }

        static GridBand EditorBands(DXDgvEditor ed)
        {
            // Builds two bands with one column each. The second band gets true, and later tests
            // hide it as Bands[1].
            GridBand band = ed.Init_01_AddBand("明细", false);
            ed.Init_02_AddColumn(band, "Name", "名称", 60);
            ed.Init_02_AddColumn(ed.Init_01_AddBand("数量", true), "Qty", "数量", 60);
            return band;
        }

        [Fact]
        public void Viewer_AppliesColumnRulesWhenBound()
        {
            using (DXDgvViewer v = new DXDgvViewer())
            {
                // These rules are only recorded here; they apply to the generated columns when
                // DataSource is set.
                v.AddColumnsHidden("Color");
                v.AddColumnsComputeSum("Price");
                v.AddColumnsFormat("Day", "SmallDate");
                v.AddColumnsMaxWidth("Name", 50);
                v.AddColumnsMiniWidth("Qty", 90);
                v.AddColumnsAlignment("Qty", DataGridViewContentAlignment.MiddleRight);
                v.AddColumnsMerge("Name");
                v.AddPictureColumn("Photo", 40);
                v.AddUnboundColumn(new DXDgvViewerUnboundColumn("colPrice", "Amount", "[Price] * [Qty]"));
                v.AddStyleFormatCondition(new DXDgvViewerFormatCondition(DXDgvViewerFormatConditionUserFor.BackColor, "Qty", "[Qty] > 2", Color.Red));
                v.AllColumnsSortable = false;
                v.IsShowGroupPanel = true;
                v.MaxRows = 3;

                // Three rows reach MaxRows: the user is warned once.
                Assert.Equal(1, Answer(() => v.DataSource = Fruits(), f => f.Close()));

                GridView view = v.View4Grid;
                // The first column, Id, becomes the key, and the first row is selected, with its
                // key read back as the string "1".
                Assert.Equal("Id", v.KeyColumnName);
                Assert.Equal("1", v.SelectedKeyValue);
                Assert.False(view.Columns["Color"].Visible);
                Assert.True(view.OptionsView.ShowFooter);
                // The footer sum over Price is 2.5 + 3 + 1.5 = 7.
                Assert.Equal(7m, view.Columns["Price"].SummaryItem.SummaryValue);
                // The SmallDate format name maps to a yyyy-MM-dd display format.
                Assert.Equal("yyyy-MM-dd", view.Columns["Day"].DisplayFormat.FormatString);
                Assert.InRange(view.Columns["Name"].Width, 1, 50);
                Assert.True(view.Columns["Qty"].Width >= 90);
                Assert.Equal(HorzAlignment.Far, view.Columns["Qty"].AppearanceCell.TextOptions.HAlignment);
                Assert.Equal(DefaultBoolean.True, view.Columns["Name"].OptionsColumn.AllowMerge);
                Assert.IsType<RepositoryItemPictureEdit>(view.Columns["Photo"].ColumnEdit);
                Assert.Equal(40, view.Columns["Photo"].Width);
                Assert.Equal(DefaultBoolean.False, view.Columns["Price"].OptionsColumn.AllowSort);
                // The unbound Amount column is placed right after Price. For the first row it is
                // 2.5 × 4 = 10.
                Assert.Equal(view.Columns["Price"].VisibleIndex + 1, view.Columns["Amount"].VisibleIndex);
                Assert.Equal(10m, v.GetRowCellValue<decimal>(0, "Amount"));
                Assert.Same(view.Columns["Qty"], view.FormatConditions[0].Column);
                Assert.Equal(Color.Red, view.FormatConditions[0].Appearance.BackColor);
                Assert.True(v.IsShowGroupPanel);
            }
        }

        [Fact]
        public void Viewer_BandedViewFillsBandsAndHidesThem()
        {
            using (DXDgvViewer v = new DXDgvViewer())
            {
                // Bands are declared before the banded view exists. Amount, added after, still
                // lands in its band, giving that band three columns.
                v.AddBand("基本", new[] { "Id", "Name" });
                v.AddBand("金额", new[] { "Price", "Qty", "Amount" });
                v.SetViewAsBandedGrid();
                v.AddUnboundColumn(new DXDgvViewerUnboundColumn("colPrice", "Amount", "[Price] * [Qty]"));
                v.DataSource = Fruits();

                BandedGridView view = v.View4BandedGrid;
                Assert.Same(view, v.CurView);
                Assert.Equal(3, view.Bands["金额"].Columns.Count);
                // Row 2 is Plum: 1.5 × 2 = 3.
                Assert.Equal(3m, v.GetRowCellValue<decimal>(2, "Amount"));
                v.VisibleBand("金额", false);
                Assert.False(view.Bands["金额"].Visible);
                Assert.True(view.Bands["基本"].Visible);
            }
        }

        [Fact]
        public void Viewer_ReadsWritesAndPositionsTheSelection()
        {
            using (DXDgvViewer v = new DXDgvViewer())
            {
                int changed = 0;
                // Binding selects the first row and raises the change event once.
                v.OnSelectedKeyValueChanged += (s, e) => changed++;
                v.IsAllowMultiSelect = true;
                DataTable t = Fruits();
                v.DataSource = t;
                Assert.Equal(3, v.DataRowsCount);
                Assert.Equal(1, changed);

                // PositionToRow with an int finds the row by key value, so it moves to Id 3, not
                // to index 3, and raises a second change.
                v.PositionToRow(3);
                Assert.Equal("3", v.SelectedKeyValue);
                Assert.Equal(2, changed);
                // The overload with a column name finds the row by that column's value.
                v.PositionToRow("Name", "Pear");
                Assert.Equal("Pear", v.GetSelectedRowCellValue<string>("Name"));
                // Writes through to the bound table row (Pear) and leaves the other rows
                // unchanged.
                v.SetSelectedRowCellValue("Price", 9m);
                Assert.Equal(9m, t.Rows[1]["Price"]);
                Assert.Equal(2.5m, v.GetRowCellValue<decimal>(0, "Price"));

                // The user selects the first and last rows.
                DataGridView grid = Display(v);
                // Selection made on the inner grid is reported back as a count and as key strings
                // in row order.
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                grid.Rows[2].Selected = true;
                Assert.Equal(2, v.SelectedRowsCount);
                Assert.Equal(new ArrayList { "1", "3" }, v.SelectedKeyValues);
            }
        }

        [Fact]
        public void Viewer_DeletesTheCurrentAndAGivenRow()
        {
            using (DXDgvViewer v = new DXDgvViewer())
            {
                DataTable t = Fruits();
                v.DataSource = t;
                // The user sorts by Id, highest first.
                t.DefaultView.Sort = "Id DESC";
                // Under the descending sort, this moves to Id 3 and deletes that row from the
                // table itself.
                v.PositionToRow(3);
                v.DeleteCurrentRow();
                Assert.Equal(new[] { 1, 2 }, t.Rows.Cast<DataRow>().Select(r => (int)r["Id"]));
                // Index 5 is past the end and removes nothing. Index 0 is a view index: under the
                // descending sort it is Id 2, so only Id 1 remains and becomes selected.
                v.DeleteRow(5);
                v.DeleteRow(0);
                Assert.Equal("1", v.SelectedKeyValue);
                Assert.Single(v.DataRowsInView);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Viewer_StrikesOnEnterAndDoubleClickButNotWhileStriking(bool banded)
        {
            using (DXDgvViewer v = new DXDgvViewer())
            {
                // Runs the same checks on both the plain view and the banded view.
                if (banded) v.SetViewAsBandedGrid();
                v.DataSource = Fruits();
                int strikes = 0;
                v.OnUserStrike += (s, e) => strikes++;
                DataGridView grid = Display(v);

                // Enter and a double-click each raise one strike.
                Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Raise(grid, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(2, strikes);

                // While IsOnUserStriking is set, neither gesture raises a strike, so the count
                // stays at 2.
                v.IsOnUserStriking = true;
                Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Raise(grid, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(2, strikes);
            }
        }

        [Fact]
        public void Viewer_ExportsTheLayoutWhenAColumnMovesAndRestoresIt()
        {
            string layout = null;
            using (DXDgvViewer v = new DXDgvViewer())
            {
                v.DataSource = Fruits();
                // Moving a column raises the layout export, and the handler keeps the string.
                v.OnLayoutExport += (s, e) => layout = e.LayoutString;
                v.View4Grid.Columns["Price"].VisibleIndex = 0;
            }

            Assert.Contains("Price", layout);
            using (DXDgvViewer v = new DXDgvViewer())
            {
                // The layout is set before binding and applied when the columns appear: Price
                // moves to 0 and Id shifts to 1.
                v.DefaultLayoutString = layout;
                v.DataSource = Fruits();
                Assert.Equal(0, v.View4Grid.Columns["Price"].VisibleIndex);
                Assert.Equal(1, v.View4Grid.Columns["Id"].VisibleIndex);
            }
        }

        [Fact]
        public void Editor_BuildsTypedColumnsAndAddsItemsFromTheNewItemRow()
        {
            using (DXDgvEditor ed = new DXDgvEditor())
            {
                GridBand band = ed.Init_01_AddBand("明细", false);
                BandedGridColumn name = ed.Init_02_AddColumn_TextEdit(band, "Name", "名称", 80, false, 20);
                BandedGridColumn done = ed.Init_02_AddColumn_CheckEdit(band, "Done", "完成", 40, false);
                ed.Init_02_AddColumn_CalcEdit(band, "Qty", "数量", 60, false, 0, null, true, 0);
                BandedGridColumn photo = ed.Init_02_AddColumn_PictureEdit(band, "Photo", "图片", 40);
                RepositoryItemButtonEdit button = ed.Init_02_AddColumn_ButtonEdit(band, "Code", "编码", 60);
                BandedGridColumn rate = ed.Init_02_AddColumn_TrackBar(band, "Rate", "进度", 60);
                DataTable units = new DataTable();
                units.Columns.Add("Id");
                units.Columns.Add("Text");
                units.Rows.Add("1", "个");
                BandedGridColumn unit = ed.Init_02_AddColumn_GridLookUp(band, "Unit", "单位", 60, "Id", "Text", new[] { "Id" }, units);
                BandedGridColumn kind = ed.Init_02_AddColumn_Combo(band, "Kind", "类别", 60, new ArrayList { "A", "B" });
                ed.Init_02_AddColumn_Popup(band, "Memo", "备注", 60, new DXPopupContainerPanel(), true, true, false);

                Assert.IsType<RepositoryItemTextEdit>(name.ColumnEdit);
                Assert.IsType<RepositoryItemCheckEdit>(done.ColumnEdit);
                // The calc column built with these arguments gets the edit mask f0.
                Assert.Equal("f0", ((RepositoryItemTextEdit)ed.CurView.Columns["Qty"].ColumnEdit).Mask.EditMask);
                Assert.IsType<RepositoryItemPictureEdit>(photo.ColumnEdit);
                Assert.Same(button, ed.CurView.Columns["Code"].ColumnEdit);
                // The track-bar editor's maximum is 100.
                Assert.Equal(100, ((RepositoryItemTrackBar)rate.ColumnEdit).Maximum);
                Assert.Same(units, ((RepositoryItemGridLookUpEdit)unit.ColumnEdit).DataSource);
                Assert.Equal(2, ((RepositoryItemComboBox)kind.ColumnEdit).Items.Count);
                Assert.IsType<RepositoryItemDXPopupContainerEdit>(ed.CurView.Columns["Memo"].ColumnEdit);
                Assert.Equal(9, band.Columns.Count);

                ArrayList list = new ArrayList { new Item { Name = "a", Qty = 1 }, new Item { Name = "b", Qty = 2 } };
                // Focusing the new-item row raises OnNewArrayListItem. The handler must add the
                // item to the list itself, after which focus lands on the new row, handle 2.
                ed.OnNewArrayListItem += (s, e) => list.Add(new Item { Name = "new" });
                ed.DataSourceAsArrayList = list;
                // The Qty summary is computed at binding: 1 + 2 = 3.
                Assert.Equal(3m, ed.CurView.Columns["Qty"].SummaryItem.SummaryValue);
                ed.CurView.FocusedRowHandle = GridControl.NewItemRowHandle;
                Assert.Equal(3, list.Count);
                Assert.Equal(2, ed.FocusedRowHandle);

                DataTable t = new DataTable();
                t.Columns.Add("Name");
                t.Rows.Add("a");
                // The DataTable path works the same way through OnNewDataRowItem, so focus lands
                // on handle 1.
                ed.OnNewDataRowItem += (s, e) => t.Rows.Add("new");
                ed.DataSourceAsDataTable = t;
                ed.CurView.FocusedRowHandle = GridControl.NewItemRowHandle;
                Assert.Equal(2, t.Rows.Count);
                Assert.Equal(1, ed.FocusedRowHandle);
            }
        }

        [Fact]
        public void Editor_ReadOnlyAndColumnAndBandVisibility()
        {
            using (Form form = new Form())
            using (DXDgvEditor ed = new DXDgvEditor { Dock = DockStyle.Fill })
            {
                form.Controls.Add(ed);
                EditorBands(ed);
                ed.MarkColumnReadOnly("Qty", true);
                Assert.True(ed.CurView.Columns["Qty"].ReadOnly);
                Item item = new Item { Name = "a" };
                ed.DataSourceAsArrayList = new ArrayList { item };
                form.Show();
                DataGridView grid = Display(ed);
                // The user types z in the name cell.
                Action type = () =>
                {
                    grid.CurrentCell = grid.Rows[0].Cells[0];
                    // BeginEdit returns false when the view is not editable, so typing then
                    // changes nothing.
                    if (grid.BeginEdit(true)) { grid.EditingControl.Text = "z"; grid.EndEdit(); }
                };

                // ReadOnly turns off editing, removes the new-item row and drops the tab stop, so
                // the typed z is ignored.
                ed.ReadOnly = true;
                Assert.False(ed.CurView.OptionsBehavior.Editable);
                Assert.Equal(NewItemRowPosition.None, ed.CurView.OptionsView.NewItemRowPosition);
                Assert.False(ed.TabStop);
                type();
                Assert.Equal("a", item.Name);
                // Clearing ReadOnly brings back editing and the bottom new-item row. Only the
                // read-only Qty column keeps a back colour.
                ed.ReadOnly = false;
                type();
                Assert.Equal("z", item.Name);
                Assert.Equal(NewItemRowPosition.Bottom, ed.CurView.OptionsView.NewItemRowPosition);
                Assert.True(ed.CurView.Columns["Qty"].AppearanceCell.Options.UseBackColor);
                Assert.False(ed.CurView.Columns["Name"].AppearanceCell.Options.UseBackColor);

                // Hides a single column and a whole band by their names.
                ed.MarkColumnVisible("Name", false);
                Assert.False(ed.GetColumnIsVisible("Name"));
                ed.MarkBandVisible("数量", false);
                Assert.False(ed.CurView.Bands[1].Visible);
            }
        }

        [Fact]
        public void Editor_ContextMenuMovesItemsAndAsksBeforeDelete()
        {
            using (DXDgvEditor ed = new DXDgvEditor())
            {
                EditorBands(ed);
                // Adds the predefined context-menu items to the menu.
                ed.Init_03_AddPredefineMenuItem(null);
                // InnerOrder starts as 3, 2, 1 in list order.
                ArrayList list = new ArrayList { new Item { Name = "a", InnerOrder = 3 }, new Item { Name = "b", InnerOrder = 2 }, new Item { Name = "c", InnerOrder = 1 } };
                ed.DataSourceAsArrayList = list;
                int openings = 0;
                ed.OnCmsOpenning += (s, e) => openings++;
                ContextMenuStrip menu = ed.ContextMenuStrip;
                Func<string, ToolStripItem> item = text => menu.Items.Cast<ToolStripItem>().First(i => i.Text.StartsWith(text));

                ed.FocusedRowHandle = 2;
                // Opening the menu raises OnCmsOpenning and enables the items for the focused row:
                // on the last row, up is allowed and down is not.
                Raise(menu, "OnOpening", new CancelEventArgs());
                Assert.Equal(1, openings);
                Assert.True(item("上移一行").Enabled);
                Assert.False(item("下移一行").Enabled);
                // Moving c up swaps c and b in the list, while InnerOrder keeps 3, 2, 1 by
                // position, so c now has 2 and b has 1.
                item("上移一行").PerformClick();
                Assert.Equal(new[] { "a", "c", "b" }, list.Cast<Item>().Select(i => i.Name));
                Assert.Equal(new[] { 3, 2, 1 }, list.Cast<Item>().Select(i => i.InnerOrder));

                ed.FocusedRowHandle = 0;
                Raise(menu, "OnOpening", new CancelEventArgs());
                // Moving the first row down gives c, a, b.
                item("下移一行").PerformClick();
                Assert.Equal(new[] { "c", "a", "b" }, list.Cast<Item>().Select(i => i.Name));

                DXDgvEditorCmsMenuOperationEventArgs operation = null;
                ed.OnCmsMenuOperation += (s, e) => operation = e;
                // Delete asks first. Cancel raises no operation event; OK raises a Delete event
                // carrying a row index but leaves removal to the handler, which the test does with
                // DeleteRow, leaving a and b.
                Assert.Equal(1, Answer(() => item("删除 (&D)").PerformClick(), f => f.DialogResult = DialogResult.Cancel));
                Assert.Null(operation);
                Assert.Equal(1, Answer(() => item("删除 (&D)").PerformClick(), f => f.DialogResult = DialogResult.OK));
                Assert.Equal(DXDgvEditorCmsMenuOperations.Delete, operation.Operation);
                ed.DeleteRow(operation.RowIndex);
                Assert.Equal(new[] { "a", "b" }, list.Cast<Item>().Select(i => i.Name));
            }
        }

        [Fact]
        public void Editor_ExportsTheLayoutOnAWidthChangeOnceInitedAndRestoresIt()
        {
            string layout = null;
            using (DXDgvEditor ed = new DXDgvEditor())
            {
                EditorBands(ed);
                ed.OnLayoutExport += (s, e) => layout = e.LayoutString;
                // Width changes export no layout until IsCompleteIniting is set, so setup code can
                // resize columns without triggering exports.
                ed.CurView.Columns["Name"].Width = 100;
                Assert.Null(layout);
                ed.IsCompleteIniting = true;
                ed.CurView.Columns["Name"].Width = 120;
                Assert.NotNull(layout);
            }

            using (DXDgvEditor ed = new DXDgvEditor())
            {
                EditorBands(ed);
                // Assigning a layout after the columns exist applies it immediately, with no data
                // bound.
                ed.DefaultLayoutString = layout;
                Assert.Equal(120, ed.CurView.Columns["Name"].Width);
            }
        }

        [Fact]
        public void Editor_PopupColumnRaisesItsButtonOnF3()
        {
            using (Form form = new Form())
            using (DXDgvEditor ed = new DXDgvEditor { Dock = DockStyle.Fill })
            {
                form.Controls.Add(ed);
                GridBand band = ed.Init_01_AddBand("明细", false);
                // Adds a popup column with an extra editor button.
                ed.Init_02_AddColumn_Popup(band, "Memo", "备注", 60, new DXPopupContainerPanel(), true, true, false, extendButton: new EditorButton());
                ed.DataSourceAsArrayList = new ArrayList { new Item { Memo = "x" } };
                ButtonPressedEventArgs pressed = null;
                ed.OnPopupContainerEditButtonClick += (s, e) => pressed = e;
                form.Show();

                // The user types F3 in the cell.
                DataGridView grid = Display(ed);
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Assert.True(grid.BeginEdit(true));
                // F3 in the cell editor raises OnPopupContainerEditButtonClick, and the reported
                // button carries the tag AuxiliaryAccounting.
                Raise(grid.EditingControl, "OnKeyDown", new KeyEventArgs(Keys.F3));
                Assert.Equal("AuxiliaryAccounting", pressed.Button.Tag);
            }
        }

        [Fact]
        public void DolingList_AddsUpdatesAndFindsSteps()
        {
            using (DXDolingList steps = new DXDolingList())
            {
                // AddDoItem returns the new row's index, starting at 0.
                Assert.Equal(0, steps.AddDoItem(DXDolingListResults.Doing, "连接"));
                steps.AddDoItem(DXDolingListResults.Blank, "校验");
                steps.AddDoItem(DXDolingListResults.Doing, "连接");
                // UpdateDoItemSucceed marks the last added step, row 2, which ends with the same
                // stored result as row 1's OK.
                steps.UpdateDoItemSucceed();
                steps.UpdateDoItem(0, DXDolingListResults.Faild);
                // Updating with text also replaces the step's text, which is why the old text is
                // no longer found.
                steps.UpdateDoItem(1, DXDolingListResults.OK, "校验通过");

                GridView view = (GridView)steps.Controls.OfType<GridControl>().Single().MainView;
                // The Result column stores the enum as an int: Faild reads 0 and OK reads 3.
                Assert.Equal(new object[] { 0, 3, 3 }, Enumerable.Range(0, 3).Select(i => view.GetRowCellValue(i, "Result")));
                Assert.Equal("连接", steps.FocusedCellValue);
                Assert.True(steps.IsExist("校验通过"));
                Assert.False(steps.IsExist("校验"));
                // The search starts at the given index: from 1 it finds the second 连接 at 2. A
                // start past the end (9 of 3 rows) returns 0, the first match.
                Assert.Equal(2, steps.GetDoItemIndex(1, "连接"));
                Assert.Equal(0, steps.GetDoItemIndex(9, "连接"));
                steps.ClearItems();
                // After clearing, a search finds nothing and returns -1.
                Assert.Equal(-1, steps.GetDoItemIndex(0, "连接"));
            }
        }

        [Fact]
        public void ViewDataOperator_PagesSortsAndFiltersThroughTheQueryer()
        {
            PagedQueryer q = new PagedQueryer();
            ViewDataOperator op = new ViewDataOperator { IsEnablePaging = true, PageSize = 10 };
            // Query before Active throws, and Active may be called only once.
            Assert.Throws<Exception>(() => op.Query(null, null));
            op.Active("Shop.Fruit", q);
            Assert.Throws<Exception>(() => op.Active("Shop.Fruit", q));

            SQLWhereCondition wc = new SQLWhereCondition();
            SQLOrderByCondition oc = new SQLOrderByCondition();
            // The first query returns page 1 (first N is 0) and sets the totals to 3 pages and 25
            // rows.
            Assert.Equal(0, op.Query(wc, oc).Rows[0]["N"]);
            Assert.Equal(3, op.TotalPage);
            Assert.Equal(25, op.TotalRow);
            // Passing null conditions with MoveToNextPage reuses the remembered where condition.
            // Pages 2 and 3 start at 10 and hold 5 rows, and going past the last page returns
            // null.
            Assert.Equal(10, op.Query(null, null, ViewDataOperator.QueryAUTOStyles.MoveToNextPage).Rows[0]["N"]);
            Assert.Same(wc, q.LastWhere);
            Assert.Equal(5, op.Query(null, null, ViewDataOperator.QueryAUTOStyles.MoveToNextPage).Rows.Count);
            Assert.Null(op.Query(null, null, ViewDataOperator.QueryAUTOStyles.MoveToNextPage));

            SQLOrderByCondition byName = new SQLOrderByCondition();
            // Changing the sort restarts at page 1 with the new order and the remembered where
            // condition.
            Assert.Equal(0, op.Query(null, byName, ViewDataOperator.QueryAUTOStyles.ChangeSortConditions).Rows[0]["N"]);
            Assert.Same(wc, q.LastWhere);
            Assert.Same(byName, q.LastOrder);
            // QueryALL returns all 25 rows but still sends the remembered condition, not the new
            // one passed in.
            Assert.Equal(25, op.Query(new SQLWhereCondition(), null, ViewDataOperator.QueryAUTOStyles.QueryALL).Rows.Count);
            Assert.Same(wc, q.LastWhere);
            // Compute reaches the queryer with the remembered condition, which yields 300.
            Assert.Equal(300m, op.Compute(wc, new List<GridColumn> { new GridColumn { FieldName = "N" } })["N"]);
        }

        [Fact]
        public void ViewDataOperator_WithPagingOffQueriesWithTheGivenConditions()
        {
            PagedQueryer q = new PagedQueryer();
            ViewDataOperator op = new ViewDataOperator();
            op.Active("Shop.Fruit", q);
            SQLWhereCondition wc = new SQLWhereCondition();
            SQLOrderByCondition oc = new SQLOrderByCondition();
            // With paging off, the query passes the given conditions straight through and reports
            // no paging.
            Assert.Equal(25, op.Query(wc, oc).Rows.Count);
            Assert.Same(wc, q.LastWhere);
            Assert.Same(oc, q.LastOrder);
            Assert.False(q.LastPaging);
            // Here too QueryALL keeps the first where condition.
            op.Query(new SQLWhereCondition(), null, ViewDataOperator.QueryAUTOStyles.QueryALL);
            Assert.Same(wc, q.LastWhere);
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(9, false)]
        [InlineData(10, true)]
        [InlineData(201, false)]
        public void ViewDataOperator_ActiveWithPagingTakesPageSizesFrom10To200(int pageSize, bool accepted)
        {
            ViewDataOperator op = new ViewDataOperator { IsEnablePaging = true, PageSize = pageSize };
            // With paging on, Active accepts only page sizes from 10 to 200: 0, 9 and 201 throw,
            // and 10 passes.
            Exception error = Record.Exception(() => op.Active("Shop.Fruit", new PagedQueryer()));
            Assert.Equal(accepted, error == null);
        }

        [Fact]
        public void Helper_ShadesReadOnlyColumns()
        {
            GridView view = new GridView();
            GridColumn fixedColumn = view.Columns.Add(new GridColumn { FieldName = "Id" });
            GridColumn free = view.Columns.Add(new GridColumn { FieldName = "Name" });
            fixedColumn.OptionsColumn.ReadOnly = true;
            // Only columns whose OptionsColumn.ReadOnly is set get the light read-only back
            // colour, and UseBackColor is turned on for them alone.
            DXDgvHelper.DrawReadOnlyColumnBackColor(view);
            Assert.Equal(DXUIStyle.PreColor4ReadOnlyLight, fixedColumn.AppearanceCell.BackColor);
            Assert.True(fixedColumn.AppearanceCell.Options.UseBackColor);
            Assert.False(free.AppearanceCell.Options.UseBackColor);
        }
    }
}
