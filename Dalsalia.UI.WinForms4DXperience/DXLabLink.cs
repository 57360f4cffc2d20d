/*
 * LinkLabel that raises OnSafetyClick on each click but ignores a click that arrives while a
 * handler is still running, such as one handled by a message loop pumped inside that handler.
 */
using System;
using System.Windows.Forms;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 链接标签：点击时触发安全点击事件，事件处理期间的再次点击被忽略
    /// </summary>
    public class DXLabLink : LinkLabel
    {
        private bool mIsClicking = false;

        /// <summary>
        /// 安全点击事件
        /// </summary>
        public event EventHandler<DXSafetyClickEventArgs> OnSafetyClick;

        protected override void OnClick(EventArgs e)
        {
            // The ordinary Click event still fires every time; only OnSafetyClick is guarded.
            base.OnClick(e);
            if (mIsClicking || OnSafetyClick == null)
            {
                return;
            }
            try
            {
                mIsClicking = true;
                OnSafetyClick(this, new DXSafetyClickEventArgs());
            }
            finally
            {
                // Runs in finally, so the flag is cleared even when a handler throws and the link
                // keeps responding to later clicks.
                mIsClicking = false;
            }
        }
    }
}
