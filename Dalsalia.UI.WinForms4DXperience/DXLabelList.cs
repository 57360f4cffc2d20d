/*
 * Builds a list of clickable link entries and plain text labels from parallel arrays, with
 * optional tooltips. FillData creates the controls; clicking a link records its key and text as
 * the current selection and then calls the overridable OnSelected hook under a wait cursor.
 * Mouse-down on links is passed on through the OnMouseDown event. One tooltip component, created
 * in InitializeComponent, serves every entry and is released in Dispose.
 */
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalsalia.UI.WinForms4DXperience {
    /// <summary>
    /// 标签列表
    /// </summary>
    public class DXLabelList : FlowLayoutPanel {
        /// <summary>
        /// Key of the last clicked link; null until a click and after a replacing FillData.
        /// </summary>
        private object mCurSelectedKey = null;
        private string mCurSelectedText = string.Empty;
        private System.ComponentModel.IContainer components = null;
        private ToolTip toolTip;
        /// <summary>
        /// 选中标识
        /// </summary>
        public object CurSelectedKey { get { return mCurSelectedKey; } set { mCurSelectedKey = value; } }
        /// <summary>
        /// 选中文本
        /// </summary>
        public string CurSelectedText { get { return mCurSelectedText; } set { mCurSelectedText = value; } }

        /// <summary>
        /// When true, each entry gets a flow break so entries stack one per row. It is read only
        /// inside FillData, so changing it later leaves existing entries as they are.
        /// </summary>
        private bool mIsSetBreakAfterEveryItem = true; //每个条目后面换行
        public bool IsSetBreakAfterEveryItem { get { return mIsSetBreakAfterEveryItem; } set { mIsSetBreakAfterEveryItem = value; } }
        public DXLabelList() {
            InitializeComponent();
        }

        //添加数据
        public void FillData(object[] keys, string[] titles, string[] tips, bool isAppend = false) {
            //清空
            if (!isAppend) {
                // Replacing mode also resets the selection so it cannot point at a removed entry.
                this.Controls.Clear();
                mCurSelectedKey = null;
                mCurSelectedText = string.Empty;
            }

            //数据
            if (keys == null || titles == null || tips == null) { return; }
            // Null or mismatched arrays add nothing; for example 3 keys with 2 titles returns
            // here, leaving a replaced list empty.
            if (keys.Length != titles.Length || keys.Length != tips.Length) { return; }
            int iCount = keys.Length;
            try {
                // Batches the additions so the panel lays out once, in the finally block, rather
                // than once per control.
                this.SuspendLayout();
                for (int i = 0; i < iCount; i++) {
                    // A null key marks a non-selectable entry, which becomes a plain Label with no
                    // click handling.
                    if (keys[i] != null) {
                        DXLabLink link = new DXLabLink();
                        link.AutoSize = true;
                        link.Padding = new Padding(0, 3, 0, 3);
                        link.BackColor = Color.Transparent;
                        // Tag carries the key back to link_OnSafetyClick and OnSelected.
                        link.Tag = keys[i];
                        link.Text = titles[i];
                        if (!string.IsNullOrEmpty(tips[i])) {
                            this.toolTip.SetToolTip(link, tips[i]);
                        }
                        link.OnSafetyClick += link_OnSafetyClick;
                        link.MouseDown += link_MouseDown;
                        this.Controls.Add(link);
                        if (IsSetBreakAfterEveryItem) {
                            this.SetFlowBreak(link, true);
                        }
                    } else {
                        Label label = new Label();
                        label.AutoSize = true;
                        label.Padding = new Padding(0, 3, 0, 3);
                        label.Text = titles[i];
                        if (!string.IsNullOrEmpty(tips[i])) {
                            this.toolTip.SetToolTip(label, tips[i]);
                        }
                        this.Controls.Add(label);
                        if (IsSetBreakAfterEveryItem) {
                            this.SetFlowBreak(label, true);
                        }
                    }
                }
            } finally {
                this.ResumeLayout();
            }
        }
        void link_OnSafetyClick(object sender, DXSafetyClickEventArgs e) {
            DXLabLink link = sender as DXLabLink;
            if (link == null) { return; }
            if (link.Tag == null) { return; }

            this.mCurSelectedKey = link.Tag;
            this.mCurSelectedText = link.Text;

            // Any exception from OnSelected is swallowed, and the cursor is restored in every
            // case.
            try {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                this.OnSelected(link.Tag);
            } catch { } finally { this.Cursor = System.Windows.Forms.Cursors.Default; }
        }
        /// <summary>
        /// Override to react to a selection; it receives the clicked link's key.
        /// </summary>
        protected virtual void OnSelected(object tag) { }

        public event EventHandler<MouseEventArgs> OnMouseDown;
        void link_MouseDown(object sender, MouseEventArgs e) {
            // The sender passed on is the link itself, not this panel.
            if (OnMouseDown != null) { OnMouseDown(sender, e); }
        }

        protected override void Dispose(bool disposing) {
            // Disposing the container also disposes the shared tooltip.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();
            this.BackColor = Color.White;
            this.Name = "PnlList";
            this.Size = new Size(215, 200);
            this.ResumeLayout(false);
        }
    }
}
