/*
 * Gives two blank 32 by 32 bitmaps, each a new Bitmap that the caller owns and disposes.
 */
using System.Drawing;

namespace Dalsalia.UI.WinForms4DXperience.Properties
{
    /// <summary>
    /// 程序集资源（空白图像，每次读取返回新图像）
    /// </summary>
    internal class Resources
    {
        internal static Bitmap MsgBoxIcon_Succeed { get { return new Bitmap(32, 32); } }
        internal static Bitmap MsgBoxIcon_Warning { get { return new Bitmap(32, 32); } }
    }
}
