/*
 * A PopupContainerEdit that holds back TextChanged while the user types and raises it once typing
 * pauses for DelayTime ms, which is 500 by default. Each key press without Ctrl restarts a
 * System.Timers.Timer and sets keysPressed, which makes OnTextChanged swallow the event. When the
 * timer elapses, it sets TimerElapsed and marshals DelayOver to the UI thread, which raises
 * TextChanged and moves the caret to the end. Enter on non-blank text, or any key while a visible
 * button tagged "Delete" exists, raises the event at once and focuses a DXDgvViewer in the popup.
 * After such an immediate raise, isEntered makes the next timer tick be skipped.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;

namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXDelayPopupContainerEdit : DevExpress.XtraEditors.PopupContainerEdit
    {
        /// <summary>
        /// 是否执行了
        /// </summary>
        private bool TimerElapsed = false;
        /// <summary>
        /// 按键被按下
        /// </summary>
        private bool keysPressed = false;

        /// <summary>
        /// The delay in ms; setting it also sets the timer interval.
        /// </summary>
        private int delayTime = 500;
        public int DelayTime
        {
            get { return this.delayTime; }
            set
            {
                this.delayTime = value;
                // Keeps DelayTimer.Interval in step with the stored value. The timer exists from
                // construction on, so this is valid at any time.
                this.DelayTimer.Interval = value;
            }
        }

        /// <summary>
        /// Setting this to true lets the next TextChanged through even during typing, since
        /// OnTextChanged passes the event whenever TimerElapsed is set and then clears the flag.
        /// </summary>
        public bool ExecuteImmediately
        {
            get { return this.TimerElapsed; }
            set
            {
                this.TimerElapsed = value;
            }
        }

        /// <summary>
        /// 正在进行中
        /// </summary>
        private System.Timers.Timer DelayTimer = null;

        /// <summary>
        /// 是否包含CTRL按键
        /// </summary>
        private bool isHasCtrlKey = false;

        /// <summary>
        /// 是否已经按回车进入下一个程序了。
        /// </summary>
        private bool isEntered = false;

        private System.ComponentModel.IContainer components;

        public DXDelayPopupContainerEdit()
            : base()
        {
            this.InitializeComponent();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handler
            // marshals DelayOver with Invoke.
            this.DelayTimer = new System.Timers.Timer((double)this.delayTime);
            this.DelayTimer.Elapsed+=new ElapsedEventHandler(DelayTimer_Elapsed);
        }

        private void DelayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // A tick that arrives after an immediate raise is dropped once, clearing
                // isEntered, because the event has already been raised.
                if (!this.isEntered )
                {
                    this.DelayTimer.Enabled = false;
                    this.TimerElapsed = true;
                    // Invoke blocks this pool thread until DelayOver has run on the UI thread.
                    // Exceptions, such as those raised when the handle no longer exists, are
                    // swallowed by the catch.
                    this.Invoke(new DelayOverHandler(this.DelayOver), null);
                }
                else
                {
                    this.isEntered = false;
                }
            }
            catch
            {
            }
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            // Remembered for the following KeyPress, so keys typed with Ctrl skip the delay logic
            // and go straight to the base handler.
            this.isHasCtrlKey=e.Control;
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!this.isHasCtrlKey)
            {
                Boolean hasDeleteBtn = false;
                if (this.Properties.Buttons.Count > 0)
                {
                    foreach (EditorButton btn in this.Properties.Buttons)
                    {
                        if (btn.Tag != null &&
                            btn.Tag.ToString() == "Delete" &&
                            btn.Visible)
                        {
                            hasDeleteBtn = true;
                            break;
                        }
                    }
                }
                // With a visible Delete-tagged button, any key raises the event at once, not only
                // Enter.
                if ((e.KeyChar == '\r' && 
                    this.Text.Trim() != string.Empty)||hasDeleteBtn)
                {
                    this.DelayTimer.Enabled = false;
                    this.TimerElapsed = true;
                    this.isEntered = true;
                    this.Invoke(new DelayOverHandler(this.DelayOver), null);
                    // PopupControl must be set here. Focus goes to the first DXDgvViewer among its
                    // direct child controls.
                    foreach (Control control in this.Properties.PopupControl.Controls)
                    {
                        if (control is DXDgvViewer)
                        {
                            control.Select();
                            control.Focus();
                            break;
                        }
                    }
                    // Returns without calling base.OnKeyPress, so KeyPress subscribers do not see
                    // this key.
                    return;
                }
                // Typing starts a new countdown, so a flag left by an earlier Enter must not skip
                // its first tick.
                this.isEntered = false;
                if (!this.DelayTimer.Enabled)
                {
                    this.DelayTimer.Enabled = true;
                }
                else
                {
                    // Turning Enabled off and on restarts the countdown, so the delay is measured
                    // from the latest key.
                    this.DelayTimer.Enabled = false;
                    this.DelayTimer.Enabled = true;
                }
                this.keysPressed = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Swallowed events leave both flags set. The next pass-through, from the timer or from
            // a text change not caused by typing, clears them.
            if (this.TimerElapsed || (!this.keysPressed))
            {
                this.TimerElapsed = false;
                this.keysPressed = false;
                base.OnTextChanged(e);
            }
        }

        private void DelayOver()
        {
            this.OnTextChanged(new EventArgs());
            // Places the caret after the last character with nothing selected.
            this.Select(this.Text.Length, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The timer is disposed only on explicit disposal.
                this.DelayTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        public delegate void DelayOverHandler();
    }
}
