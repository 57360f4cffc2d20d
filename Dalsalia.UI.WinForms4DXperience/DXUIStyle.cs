/*
 * Static, process-wide style state for the control library. It holds the run-time flags that host
 * programs set at startup and the active color scheme, exposed as colors, a pen and a brush. It
 * also holds a highlight color, a list of web color names and settings for a fixed aspect ratio.
 * Everything is a public static field or property, so a change is seen by any code that reads it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 界面风格：当前配色方案、运行时标志和固定宽高比设置
    /// </summary>
    public static class DXUIStyle
    {
        #region 运行时标志

        /// <summary>
        /// 控件运行时标志。调用程序启动时设为true后，控件才创建视图、处理器和样式；默认false，使设计器保持轻量。
        /// </summary>
        public static bool DrarorelRunTime = false;

        /// <summary>
        /// 窗体运行时标志（DXFrm读取）。调用程序启动时设为true后，窗体才启用样式、居中、等待动画和关闭时释放。
        /// </summary>
        public static bool LeonpiRunTime = false;

        #endregion

        #region 配色方案

        /// <summary>
        /// This one scheme is created when the type is initialized, and the properties below read
        /// its colors, pen and brush.
        /// </summary>
        private static DXUIPreItem mPreItem = new DXUIPreItem("Default",
            Color.FromArgb(0, 102, 153), Color.FromArgb(51, 153, 204), Color.FromArgb(153, 204, 255), Color.FromArgb(230, 242, 255),
            Color.FromArgb(238, 238, 238), Color.FromArgb(250, 250, 235));

        public static Color PreColor4DarkDarkDark { get { return mPreItem.Color4DarkDarkDark; } }
        public static Color PreColor4Light { get { return mPreItem.Color4Light; } }
        public static Color PreColor4ReadOnlyLight { get { return mPreItem.Color4ReadOnlyLight; } }
        public static Pen PrePen4DarkDarkDark { get { return mPreItem.Pen4DarkDarkDark; } }
        /// <summary>
        /// DXMsgConfirm draws its text with this shared brush and does not dispose it.
        /// </summary>
        public static Brush PreBrush4DarkDarkDark { get { return mPreItem.Brush4DarkDarkDark; } }

        /// <summary>
        /// 编辑模式下选中条目的背景色
        /// </summary>
        public static Color Highlight = Color.FromArgb(255, 236, 179);

        /// <summary>
        /// 系统支持的Web颜色名称（不含系统界面颜色和透明色）
        /// </summary>
        public static IEnumerable<string> SystemWebColorNames
        {
            get
            {
                // Walks every KnownColor value and keeps the ones that are not system interface
                // colors and are fully opaque, which drops Transparent because its alpha is 0.
                foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
                {
                    Color color = Color.FromKnownColor(known);
                    if (color.IsSystemColor == false && color.A == 255)
                    {
                        // A lazy iterator, so the names are built again on every enumeration.
                        yield return color.Name;
                    }
                }
            }
        }

        #endregion

        #region 固定宽高比

        /// <summary>
        /// 运行时窗体是否按固定宽高比调整宽度
        /// </summary>
        public static bool ApplyFixedAspectRatio = false;
        /// <summary>
        /// Width and height terms of the ratio, 4:3 by default.
        /// </summary>
        public static int FixedAspectRatioWidth = 4;
        public static int FixedAspectRatioHeight = 3;

        #endregion
    }
}
