/*
 * Supplies images as blank bitmaps, five of 16 by 16 pixels and two of 32 by 32. Each read builds
 * a separate Bitmap, which the caller then owns and should dispose.
 */
using System.Drawing;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 控件使用的图像（空白图像，每次读取返回新图像）
    /// </summary>
    public static class Imgs
    {
        public static Image Button_Common { get { return new Bitmap(16, 16); } }
        public static Image Button_OpenDirectory { get { return new Bitmap(16, 16); } }
        public static Image Button_OpenFile { get { return new Bitmap(16, 16); } }
        public static Image Button_OpenQQDialog { get { return new Bitmap(16, 16); } }
        public static Image CMS_Delete { get { return new Bitmap(16, 16); } }
        public static Image DXFrm_OperateWaiting { get { return new Bitmap(32, 32); } }
        public static Image MsgBoxIcon_Information { get { return new Bitmap(32, 32); } }
    }
}
