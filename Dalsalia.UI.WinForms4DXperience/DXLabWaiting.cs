/*
 * Busy indicator control that paints a two-color gradient and scrolls it on a WinForms timer. Each
 * tick moves an offset forward by Speed and invalidates the control. OnPaint turns that offset
 * into a brush translation along the chosen axis. The band is drawn only while Start is true, and
 * turning Start off resets the offset so the band starts again from the beginning.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 等待条：运行时渐变色带按定时器滚动
    /// </summary>
    public class DXLabWaiting : Control
    {
        /// <summary>
        /// 渐变滚动方向
        /// </summary>
        public enum ScrollGradientAlign
        {
            Horizontal,
            Vertical,
        }

        private Timer mTimer = new Timer();
        private int mOffset = 0;

        public DXLabWaiting()
        {
            // Double-buffered user painting avoids flicker on each repaint from the timer, and
            // ResizeRedraw repaints when the band length changes.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.mTimer.Tick += new EventHandler(mTimer_Tick);
        }

        private Color mGradientColor1 = Color.White;
        public Color GradientColor1
        {
            get { return mGradientColor1; }
            set { mGradientColor1 = value; this.Invalidate(); }
        }

        private Color mGradientColor2 = Color.Purple;
        public Color GradientColor2
        {
            get { return mGradientColor2; }
            set { mGradientColor2 = value; this.Invalidate(); }
        }

        /// <summary>
        /// 滚动间隔（毫秒）
        /// </summary>
        public int Interval
        {
            get { return mTimer.Interval; }
            // Values below 1 are raised to 1, so 0 or -10 becomes 1, because Timer rejects
            // intervals below 1.
            set { mTimer.Interval = Math.Max(1, value); }
        }

        /// <summary>
        /// 每次滚动的像素数
        /// </summary>
        public int Speed { get; set; } = 5;

        public ScrollGradientAlign ScrollWay { get; set; } = ScrollGradientAlign.Horizontal;

        /// <summary>
        /// 是否在滚动；停止时色带回到起点
        /// </summary>
        public bool Start
        {
            get { return mTimer.Enabled; }
            set
            {
                // The timer runs only while Start is true, so a stopped control gets no ticks and
                // its offset stays put.
                mTimer.Enabled = value;
                if (value == false)
                {
                    mOffset = 0;
                }
                this.Invalidate();
            }
        }

        private void mTimer_Tick(object sender, EventArgs e)
        {
            mOffset += Speed;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            bool horizontal = ScrollWay == ScrollGradientAlign.Horizontal;
            int length = horizontal ? this.Width : this.Height;
            // When stopped, or when the control is one pixel long or has no area, only the base
            // background is painted.
            if (this.Start == false || length <= 1 || this.Width <= 0 || this.Height <= 0)
            {
                return;
            }
            // 半个控件长的渐变按镜像平铺，偏移量使色带滚动
            Rectangle band = horizontal ? new Rectangle(0, 0, length / 2, this.Height) : new Rectangle(0, 0, this.Width, length / 2);
            using (LinearGradientBrush brush = new LinearGradientBrush(band, mGradientColor1, mGradientColor2, horizontal ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical))
            {
                // TileFlipXY mirrors every other copy of the half-length band, so color 1 to color
                // 2 and then back again forms one smooth period as long as the whole control.
                brush.WrapMode = WrapMode.TileFlipXY;
                // Wraps at the full length: with Width 200 and Speed 5, offsets go 0, 5, …, 195
                // and then 200 becomes 0, which matches the mirrored 200-pixel period, so the band
                // shows no jump.
                int offset = mOffset % length;
                // Append applies this shift after the gradient's own transform, so it moves the
                // whole pattern along the axis.
                brush.TranslateTransform(horizontal ? offset : 0, horizontal ? 0 : offset, MatrixOrder.Append);
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer belongs to this control and is disposed with it, so no tick reaches a
                // control that has been disposed.
                mTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
