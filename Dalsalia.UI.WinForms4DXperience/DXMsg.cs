/*
 * Base for message dialogs: a fixed, centered form with no maximize, minimize or taskbar entry. It
 * paints a 3-pixel theme-color bar across the top and an icon centered in the left margin.
 * Subclasses draw their own lines of text starting at TextLeftMargin, and use MaxWidthOfString to
 * widen the form to fit. Changing IconImage or ThemeColor repaints the form at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 消息提示窗体基类：左侧绘制图标，顶部绘制主题色条，文本由子类从TextLeftMargin处逐行绘制
    /// </summary>
    public class DXMsg : XtraForm
    {
        /// <summary>
        /// 文本左边距（图标位于其左侧）
        /// </summary>
        protected const int TextLeftMargin = 60;
        /// <summary>
        /// 文本上边距
        /// </summary>
        protected const int TextTopMargin = 10;
        /// <summary>
        /// 行距倍数（相对字体高度）
        /// </summary>
        protected const float TextLineWeight = 1.2f;

        public DXMsg()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            // 文本较短时窗体也留出图标和按钮的位置
            this.MinimumSize = new Size(260, 0);
        }

        private Image mIconImage;
        /// <summary>
        /// 提示图标
        /// </summary>
        public Image IconImage
        {
            get { return mIconImage; }
            set { mIconImage = value; this.Invalidate(); }
        }

        private Color mThemeColor = Color.FromArgb(0, 102, 153);
        /// <summary>
        /// 主题色
        /// </summary>
        public Color ThemeColor
        {
            get { return mThemeColor; }
            set { mThemeColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// 各行文本中最宽一行的像素宽度，加上与左边距一半相等的右边距
        /// </summary>
        protected int MaxWidthOfString(string[] texts)
        {
            // A null array or null entries count as width 0, so the result is at least the
            // 30-pixel right margin.
            int max = 0;
            if (texts != null)
            {
                foreach (string text in texts)
                {
                    // Measured with the form's current font, so the result depends on the font in
                    // effect when this is called.
                    max = Math.Max(max, TextRenderer.MeasureText(text ?? string.Empty, this.Font).Width);
                }
            }
            // For example, a widest line of 200 px gives 200 + 60/2 = 230, and DXMsgConfirm then
            // adds TextLeftMargin again to get the full width.
            return max + TextLeftMargin / 2;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (SolidBrush brush = new SolidBrush(mThemeColor))
            {
                // Repainted on every paint, so the 3-pixel bar follows width changes and
                // ThemeColor.
                e.Graphics.FillRectangle(brush, 0, 0, this.ClientSize.Width, 3);
            }
            if (mIconImage != null)
            {
                // (60 − width) / 2 centers the icon in the left margin; a 32-pixel icon is drawn
                // at x 14, y 16.
                e.Graphics.DrawImage(mIconImage, (TextLeftMargin - mIconImage.Width) / 2, TextTopMargin + 6, mIconImage.Width, mIconImage.Height);
            }
        }
    }
}
