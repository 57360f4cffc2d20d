/*
 * Base form for the WinForms layer. It remembers each form class's position and size in the
 * current user's registry and shows a waiting bar and a centered busy image while work runs. It
 * also keeps a static list of forms registered by up to three id strings, so callers can find an
 * existing window by type and key and then show or close it. After the form is shown, a one-shot
 * timer calls the OnPrepareAfterShown hook with the busy display on, and closing is refused until
 * that hook returns. Validation tracking, the Escape and F11 keys, and an aspect-ratio lock on
 * resizing apply to every derived form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Collections;

namespace Dalsalia.UI.WinForms4DXperience
{
    public partial class DXFrm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Set by Shutdown just before Close, so a derived form's closing code can tell a forced
        /// shutdown from a normal one.
        /// </summary>
        protected bool IsSystemClosingForcely = false;

        /// <summary>
        /// Forms that received a non-empty IdKey are listed here; disposed entries are pruned only
        /// inside Find.
        /// </summary>
        private static IList<DXFrm> mFrms = new List<DXFrm>();

        private static System.Random mPresentRandom = new System.Random(DateTime.Now.Millisecond);

        public DXFrm()
        {
            InitializeComponent();

            // The style hooks and the dispose-on-close handler are attached only when
            // DXUIStyle.LeonpiRunTime is true.
            if (DXUIStyle.LeonpiRunTime)
            {
                if (this.ParentForm == null)
                {
                    this.StartPosition = FormStartPosition.CenterScreen;
                }
                // Keeps the waiting bar out of the tab order; the TabStopChanged handler reverts
                // any later attempt to turn it back on.
                this.labWaiting.TabStop = false;
                this.labWaiting.GradientColor2 = DXUIStyle.PreColor4DarkDarkDark; ;
                this.labWaiting.GradientColor1 = DXUIStyle.PreColor4Light;
                this.labWaiting.TabStopChanged+=new EventHandler(labWaiting_TabStopChanged);
                this.BackColorChanged += new EventHandler(DXFrm_BackColorChanged);
                this.FormClosed += new FormClosedEventHandler(DXFrm_FormClosed);
            }
        }

        /// <summary>
        /// Disposes the form once it has closed, which matters for forms shown with ShowDialog
        /// because Close does not dispose those. Errors during disposal are ignored.
        /// </summary>
        private void DXFrm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                DXFrm frm = sender as DXFrm;
                if (frm != null && frm.IsDisposed==false)
                {
                    frm.Dispose();
                }
            }
            catch 
            { }
        }

        /// <summary>
        /// Refreshes the bar's gradient from DXUIStyle whenever the back color changes, so the bar
        /// follows the current style colors.
        /// </summary>
        private void DXFrm_BackColorChanged(object sender, EventArgs e)
        {
            this.labWaiting.GradientColor2 = DXUIStyle.PreColor4DarkDarkDark; ;
            this.labWaiting.GradientColor1 = DXUIStyle.PreColor4Light;
        }

        //----------------------------


        readonly string keyPre = "SOFTWARE\\Galraria\\Wellario\\Wellario.Common.WinForms";
        //----------------------------
        private Timer mAfterShownTimer;

        /// <summary>
        /// True only while ValidateChildren runs; exposed through IsFormTotalValidating.
        /// </summary>
        private bool mIsFormTotalValidating = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool IsPrepareingAfterShown
        {
            get { return mIsPrepareingAfterShown; }
        }
        private bool mIsPrepareingAfterShown = false;
        //-------------------------------
        
        private int mBlockTopHeight = 35;
        public int BlockTopHeight
        {
            get { return mBlockTopHeight; }
            // Moves the waiting bar to the new height and repaints, so OnPaint redraws the
            // separator lines beneath it.
            set { mBlockTopHeight = value; this.labWaiting.Top = value; this.Invalidate(); } 
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Two one-pixel lines just below the top block. With the default height 35 they fall
            // at y=38 (style pen) and y=39 (WhiteSmoke), directly under the 3-pixel waiting bar
            // placed at y=35.
            e.Graphics.DrawLine(DXUIStyle.PrePen4DarkDarkDark, new Point(0, this.mBlockTopHeight+3), new Point(this.Width, this.mBlockTopHeight+3));
            e.Graphics.DrawLine(Pens.WhiteSmoke, new Point(0, this.mBlockTopHeight + 3+1), new Point(this.Width, this.mBlockTopHeight + 3+1));
        }

        /// <summary>
        /// Lets derived Validating handlers know whether the current check is part of a whole-form
        /// validation.
        /// </summary>
        protected bool IsFormTotalValidating
        {
            get { return mIsFormTotalValidating; }
        }

        private bool mFixedAspectRatio = true;
        public bool FixedAspectRatio
        {
            get { return this.mFixedAspectRatio; }
            set { this.mFixedAspectRatio = value; }
        }
        private string mIdKey1 = string.Empty;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string IdKey1
        {
            get { return this.mIdKey1; }
            // A non-empty key registers the form for Find. Setting a key again, or setting another
            // key, adds the form only once, and clearing a key does not remove it.
            set { this.mIdKey1 = value;
                if (DesignMode == false && string.IsNullOrEmpty(this.mIdKey1) == false)
                {
                    if (mFrms == null)
                    {
                        mFrms = new List<DXFrm>();
                    }
                    if (mFrms.Contains(this) == false)
                    {
                        mFrms.Add(this);
                    }
                }
            }
        }
        private string mIdKey2 = string.Empty;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string IdKey2
        {
            get { return this.mIdKey2; }
            set
            {  this.mIdKey2 = value;
                if (DesignMode == false && string.IsNullOrEmpty(this.mIdKey2) == false)
                {
                    if (mFrms == null)
                    {
                        mFrms = new List<DXFrm>();
                    }
                    if (mFrms.Contains(this) == false)
                    {
                        mFrms.Add(this);
                    }
                }
            }
        }
        private string mIdKey3 = string.Empty;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string IdKey3
        {
            get { return this.mIdKey3; }
            set { this.mIdKey3 = value;
                if (DesignMode == false && string.IsNullOrEmpty(this.mIdKey3) == false)
                {
                    if (mFrms == null)
                    {
                        mFrms = new List<DXFrm>();
                    }
                    if (mFrms.Contains(this) == false)
                    {
                        mFrms.Add(this);
                    }
                }
            }
        }

        private bool mIsShowWaitingBar = true;
        public bool IsShowWaitingBar
        {
            get { return mIsShowWaitingBar; }
            set { mIsShowWaitingBar = value; this.labWaiting.Visible = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsAnimationing
        {
            get { return mIsAnimationing; }
        }
        //-------------------
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.DesignMode == true)
            {
                return;
            }

            try
            {
                // CreateSubKey opens the per-user key, or creates it on first run, so later reads
                // and writes have a target.
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPre);
                string formTypeString = this.GetType().ToString();
                if (rk != null)
                {
                    int x = this.Location.X;
                    int y = this.Location.Y;
                    // Values are stored per form type under names like 'Ns.FrmA_X', so all
                    // instances of one form class share one remembered position. When no value
                    // exists, the current location is the default, which leaves the designer
                    // position unchanged.
                    object Xo = rk.GetValue(String.Format("{0}_{1}", formTypeString, "X"), this.Location.X);
                    object Yo = rk.GetValue(String.Format("{0}_{1}", formTypeString, "Y"), this.Location.Y);
                    // A stored value that does not parse leaves 0 in x or y.
                    int.TryParse(Xo.ToString(), out x);
                    int.TryParse(Yo.ToString(), out y);
                    // The position is restored only when both coordinates are non-negative; the
                    // size below is applied without such a check.
                    if (x >= 0 && y >= 0)
                    {
                        this.Left = x;
                        this.Top = y;
                    }

                    int width = this.Width;
                    int height = this.Height;
                    object Widtho = rk.GetValue(String.Format("{0}_{1}", formTypeString, "Width"), this.Width);
                    object Heighto = rk.GetValue(String.Format("{0}_{1}", formTypeString, "Height"), this.Height);
                    int.TryParse(Widtho.ToString(), out width);
                    int.TryParse(Heighto.ToString(), out height);
                    this.Width = width;
                    this.Height = height;

                    rk.Close();
                }
                // The save handlers are attached after restoring, so setting Left, Top, Width and
                // Height above does not write back to the registry.
                this.ResizeEnd += new EventHandler(this.Frm_ResizeEnd);
                this.LocationChanged += new EventHandler(this.Frm_LocationChanged);
                
            }
            catch
            { }



        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (DesignMode == true)
            {
                return;
            }
            
            // The busy display is turned on and mIsPrepareingAfterShown is set before the timer
            // starts, so OnClosing refuses to close until the tick has run.
            this.StartAnimation();
            mIsPrepareingAfterShown = true;
            try
            {
                this.mAfterShownTimer = new Timer();
                // Next(25, 75) yields 25 to 74 ms. OnPrepareAfterShown therefore runs from the
                // message loop after OnShown has returned.
                this.mAfterShownTimer.Interval = new System.Random(DateTime.Now.Millisecond).Next(25, 75);
                this.mAfterShownTimer.Tick += new EventHandler(mAfterShownTimer_Tick);
                this.mAfterShownTimer.Start();
            }
            catch { }



        }

        private void mAfterShownTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.mAfterShownTimer != null)
                {
                    // Stopped before the hook runs, so the tick fires only once.
                    this.mAfterShownTimer.Stop();

                    this.OnPrepareAfterShown();
                }
            }
            catch (Exception)
            {
                if (this.mAfterShownTimer != null)
                {
                    this.mAfterShownTimer.Stop();
                }

            }
            finally
            {
                // Whatever the hook does, including throwing, the busy display is turned off and
                // closing is allowed again.
                this.StopAnimation();
                mIsPrepareingAfterShown = false;
            }
        }

        /// <summary>
        /// Override point that runs once after the form is visible, while the wait cursor and
        /// waiting bar are active.
        /// </summary>
        protected virtual void OnPrepareAfterShown()
        { }

        private void Frm_LocationChanged(object sender, EventArgs e)
        {
            if (DesignMode == true)
            {
                return;
            }

            // Skipped while maximized or minimized, so those window coordinates don't replace the
            // remembered normal position.
            if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            string formTypeString = this.GetType().ToString();
            Microsoft.Win32.RegistryKey rk = null;
            try
            {
                rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPre);
                if (rk != null)
                {
                    rk.SetValue(String.Format("{0}_{1}", formTypeString, "X"), this.Location.X);
                    rk.SetValue(String.Format("{0}_{1}", formTypeString, "Y"), this.Location.Y);

                }
            }
            catch 
            { }
            finally
            {
                // Closed in finally, so the key handle is released even when SetValue throws.
                if (rk!=null)
                {
                    rk.Close();
                }
            }
 
        }

        private void Frm_ResizeEnd(object sender, EventArgs e)
        {
            if (DesignMode == true)
            {
                return;
            }

            string formTypeString = this.GetType().ToString();
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPre);
                if (rk != null)
                {
                    // Written only when the user finishes resizing, not for every intermediate
                    // size.
                    rk.SetValue(String.Format("{0}_{1}", formTypeString, "Width"), this.Width);
                    rk.SetValue(String.Format("{0}_{1}", formTypeString, "Height"), this.Height);

                    rk.Close();
                }
            }
            catch
            { }

        }

        private void labWaiting_TabStopChanged(object sender, EventArgs e)
        {
            // Forces TabStop back to false whenever something enables it.
            if (this.labWaiting.TabStop == true)
            {
                this.labWaiting.TabStop = false;
            }
        }

        public void ShowTip(Control control,ToolTipIcon icon, string title,string text)
        {
            if (this.TipInformer == null)
            {
                return;
            }
            // Icon and title are assigned before the control check, so they change even when
            // nothing is shown.
            this.TipInformer.ToolTipIcon = icon;
            this.TipInformer.ToolTipTitle = title;
            if (control == null || control.IsDisposed == true)
            {
                return;
            }
            // The balloon points inside the control and stays for 2000 ms; for a 100×20 control it
            // appears at (60, 10). Focus then moves to that control.
            this.TipInformer.Show(text, control, control.Width * 3 / 5, control.Height / 2, 2 * 1000);
            control.Focus();
        }
        public void ShowTipFailed(Control control, string text,string title)
        {
            this.ShowTip(control, ToolTipIcon.Warning,title, text);
        }

        public void ShowTipValidateFailed(Control control,string text)
        {
            this.ShowTip(control, ToolTipIcon.Warning, "数据验证失败", text);
        }

        public override bool ValidateChildren()
        {
            // The flag brackets the base call, so Validating handlers raised by it see
            // IsFormTotalValidating as true.
            this.mIsFormTotalValidating = true;
            bool valid = base.ValidateChildren();
            this.mIsFormTotalValidating = false;
            return valid;
        }

        public override bool ValidateChildren(ValidationConstraints validationConstraints)
        {
            this.mIsFormTotalValidating = true;
            bool valid = base.ValidateChildren(validationConstraints);
            this.mIsFormTotalValidating = false;
            return valid;
        }

        //---------------------------

        private void Frm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
        }

        public static void ClearMemoriedSizeAndLocationDatas()
        {
            // Nothing is deleted unless the user confirms.
            if (DXMsgConfirm.Show("您确定要清除印特程序所有的窗口的大小和启动位置记忆数据？") == false)
            {
                return;
            }
            try
            {
                using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Galraria\\Wellario"))
                {
                    if (rk == null)
                    {
                        return;
                    }
                    // Removes the subtree that OnLoad and the location and size handlers use,
                    // which wipes the remembered bounds of every form type. If the subtree is
                    // absent, DeleteSubKeyTree throws and the warning below is shown.
                    rk.DeleteSubKeyTree("Wellario.Common.WinForms");
                }
                XtraMessageBox.Show("操作成功。");
            }
            catch 
            {
                XtraMessageBox.Show("清除窗口大写和位置记忆数据时发生错误。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning); 
            }
        }

        public static DXFrm Find(string formTypeString, int idKeyIndex,string idKeyString)
        {
            try
            {
                if (idKeyIndex != 1 && idKeyIndex != 2 && idKeyIndex != 3)
                {
                    return null;
                }
                // Removes disposed forms one per pass and restarts the foreach, because changing a
                // List while enumerating it throws. The loop ends on a pass that finds none.
                while (true)
                {
                    bool removed = false;
                    foreach (DXFrm frm in mFrms)
                    {
                        if (frm.IsDisposed == true)
                        {
                            DXFrm.mFrms.Remove(frm);
                            removed = true;
                            break;
                        }
                    }
                    if (removed == false)
                    {
                        break;
                    }
                }
                // The first live form whose full type name matches and whose selected key equals
                // idKeyString is returned; an idKeyIndex outside 1 to 3 already returned null
                // above.
                foreach (DXFrm frm in mFrms)
                {
                    if (frm.IsDisposed == false && frm.GetType().ToString() == formTypeString)
                    {
                        switch (idKeyIndex)
                        {
                            case 1:
                                if (frm.IdKey1.Equals(idKeyString))
                                {
                                    return frm;
                                }
                                break;
                            case 2:
                                if (frm.IdKey2.Equals(idKeyString))
                                {
                                    return frm;
                                }
                                break;
                            case 3:
                                if (frm.IdKey3.Equals(idKeyString))
                                {
                                    return frm;
                                }
                                break;
                        }
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }

        }
        public static void Show(DXFrm frm, bool isShowDialog = false)

        {
            if (frm == null || frm.IsDisposed == true)

            {

                return;

            }

            // A minimized form is restored before showing, so it comes up visible.
            if (frm.WindowState == FormWindowState.Minimized)

            {

                frm.WindowState = FormWindowState.Normal;

            }

            if (isShowDialog == true)

            {
                // Modal display blocks until the form closes.
                frm.ShowDialog();

            }

            else

            {

                if (frm.Visible == false)

                {

                    frm.Visible = true;

                }

                // An already-open form is shown again and brought to the front.
                frm.Show();

                frm.BringToFront();

            }

        }
        public static void Shutdown(string formTypeString, int idKeyIndex, string idKeyString,bool isForcely)
        {
            // Does nothing when no live form matches. Otherwise the flag is set first so the
            // closing logic can read it.
            DXFrm frm=DXFrm.Find(formTypeString, idKeyIndex,idKeyString);
            if (frm == null || frm.IsDisposed == true)
            {
                return;
            }
            frm.IsSystemClosingForcely = isForcely;
            frm.Close();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape closes any derived form. KeyPreview is on, so this runs before the focused
            // control gets the key.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
                e.Handled = true;
                return;
            }
            // 增加对全屏/退出全屏的快捷键
            if (e.KeyCode == Keys.F11)
            {
                // F11 toggles only between Normal and Maximized, and only when the maximize box is
                // enabled; a minimized form is left alone.
                if (this.MaximizeBox == true)
                {
                    if (this.WindowState == FormWindowState.Maximized)
                    {
                        this.WindowState = FormWindowState.Normal;
                    }
                    else if (this.WindowState == FormWindowState.Normal)
                    {
                        this.WindowState = FormWindowState.Maximized;
                    }
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {

            // Closing is cancelled while OnPrepareAfterShown is pending or running, including
            // closes from Escape or Shutdown.
            if (mIsPrepareingAfterShown == true)
            {
                e.Cancel = true;
                return;
            }
            this.StopAnimation();


            base.OnClosing(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (this.labWaiting != null)
            {
                // The waiting bar always spans the client width.
                this.labWaiting.Width = this.ClientRectangle.Width;
            }

            // In the designer a 4:3 ratio is enforced; at run time the ratio comes from DXUIStyle
            // when ApplyFixedAspectRatio is on.
            if (this.DesignMode == true && this.FixedAspectRatio==true)
            {
                if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Minimized)
                {
                    return;
                }
                int maxWidth=4*this.Height/3;
                // Width follows height, so a height of 300 gives a width of 400. A one-pixel
                // difference is tolerated, so rounding and the resize raised by setting Width
                // don't keep adjusting it.
                if (Math.Abs(this.Width - maxWidth) > 1)
                {
                    this.Width = maxWidth;
                }
            }
            else if (DXUIStyle.ApplyFixedAspectRatio == true && this.FixedAspectRatio == true)
            {
                if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Minimized)
                {
                    return;
                }
                int maxWidth = DXUIStyle.FixedAspectRatioWidth * this.Height / DXUIStyle.FixedAspectRatioHeight;
                if (Math.Abs(this.Width - maxWidth) > 1)
                {
                    SuspendLayout();
                    this.Width = maxWidth;
                    ResumeLayout();
                }
            }

            this.Invalidate(false);

        }

        public virtual void StartAnimation()
        {
            this.StartAnimation(true);
        }
        public virtual void StartAnimation(bool isShowLabel)
        {
            if (this.IsDisposed == true)
            {
                return;
            }
            // The wait cursor is set before the later checks, so it shows even when the bar cannot
            // be started.
            this.Cursor = Cursors.WaitCursor;
            if (this.Handle == IntPtr.Zero)
            {
                return;
            }
            if (this.labWaiting == null)
            {
                return;
            }

            if (this.labWaiting.IsDisposed == true)
            {
                return;
            }
            if (this.IsDisposed == true)
            {
                return;
            }
            if (this.Handle == IntPtr.Zero)
            {
                return;
            }
            if (this.labWaiting == null)
            {
                return;
            }

            if (this.labWaiting.IsDisposed == true)
            {
                return;
            }

            this.mIsAnimationing = true;

            if (isShowLabel == true && DXUIStyle.LeonpiRunTime && this.DesignMode == false)
            {
                try
                {
                    if (this.mLabAnimation == null || this.mLabAnimation.IsDisposed == true)
                    {
                        // The busy image label is created on first use and then reused; a disposed
                        // one is replaced.
                        this.mLabAnimation = new Label();
                        this.mLabAnimation.AutoSize = false;
                        this.mLabAnimation.Width = 200;
                        this.mLabAnimation.Height =50;
                        this.mLabAnimation.BackColor = Color.Transparent;
                        this.mLabAnimation.Image = Imgs.DXFrm_OperateWaiting;
                        this.Controls.Add(this.mLabAnimation);
                    }
                
                    // Centered on the form: for an 800×600 form, the 200×50 label sits at (300,
                    // 275).
                    this.mLabAnimation.Left = (this.Width - this.mLabAnimation.Width) / 2;
                    this.mLabAnimation.Top = (this.Height - this.mLabAnimation.Height) / 2;
                    this.mLabAnimation.Visible = true;
                    this.mLabAnimation.BringToFront();
                    this.mLabAnimation.Show();
                }
                catch 
                { }

            }

            // Starts the waiting bar; mIsAnimationing was already set to true above.
            labWaiting.Start = true;
            
        }
        public virtual void StopAnimation()
        {
            if (this.IsDisposed == true)
            {
                return;
            }
            this.Cursor = Cursors.Default;

            if (this.labWaiting != null && this.labWaiting.IsDisposed == false)
            {
                labWaiting.Start = false;
            }
            // DoEvents lets the stopped bar and the hidden label repaint right away, before the
            // caller continues.
            Application.DoEvents();

            if (DXUIStyle.LeonpiRunTime && this.DesignMode == false)
            {
                try
                {
                    if (this.mLabAnimation != null && this.mLabAnimation.IsDisposed == false)
                    {
                        this.mLabAnimation.Visible = false;
                        this.mLabAnimation.SendToBack();
                    }
                }
                catch
                {
                    // On failure the reference is dropped, so the next StartAnimation builds a new
                    // label.
                    this.mLabAnimation = null;
                }

            }
            Application.DoEvents();
            this.mIsAnimationing = false;
        }

        private Label mLabAnimation;
        private bool mIsAnimationing = false;

    }
}
