/*
 * Holds settings shared across the library: a StyleController created on first use and shared by
 * edit controls, and help URL fragments that the host program sets.
 */
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 控件公共设置：默认样式控制器和在线帮助地址
    /// </summary>
    public static class DXHelper
    {
        private static StyleController mDefaultStyleControler;

        /// <summary>
        /// 编辑框共用的默认样式控制器
        /// </summary>
        public static IStyleController DefaultStyleControler
        {
            get
            {
                // Created on the first read, and every later read returns that same instance.
                if (mDefaultStyleControler == null)
                {
                    mDefaultStyleControler = new StyleController();
                }
                return mDefaultStyleControler;
            }
        }

        /// <summary>
        /// 在线帮助地址前缀，由调用程序设置
        /// </summary>
        public static string ManulUrlPre = string.Empty;

        /// <summary>
        /// 在线帮助地址后缀，由调用程序设置
        /// </summary>
        public static string ManulUrlPost = string.Empty;
    }
}
