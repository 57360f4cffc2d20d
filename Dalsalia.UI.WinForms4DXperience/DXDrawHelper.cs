/*
 * Static GDI+ helpers that fill a rectangle with a linear gradient and build a rounded-rectangle
 * path. The one-color gradient overload fades from the color at full alpha to the same color at
 * alpha 255 / factor. The rounded-rectangle overloads default to a 4-pixel corner radius and build
 * the path at the origin from the width and height alone.
 */
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.Utils;
namespace Dalsalia.UI.WinForms4DXperience
{
    public static class DXDrawHelper
    {
        public static void DrawGradualRectangle(Graphics graphics, Rectangle rectangle, Color originalColor, int factor, LinearGradientMode gradientMode)
        {
            int alpha = 255;
            // Integer division: factor 2 gives alpha 127, factor 1 stays opaque, factor 0 throws
            // DivideByZeroException, and a factor above 255 gives 0, which is fully transparent.
            DrawGradualRectangle(graphics, rectangle, Color.FromArgb(alpha, originalColor), Color.FromArgb(alpha / factor, originalColor), gradientMode);
        }

        public static void DrawGradualRectangle(Graphics graphics, Rectangle rectangle, Color fromColor, Color toColor, LinearGradientMode gradientMode)
        {
            var rectanglePath = new GraphicsPath();
            rectanglePath.AddRectangle(rectangle);

            // The using block disposes the brush, and the path is disposed once the fill has
            // finished.
            using (var linearGradientBrush = new LinearGradientBrush(rectangle, fromColor, toColor, gradientMode))
            {
                graphics.FillPath(linearGradientBrush, rectanglePath);
            }
            rectanglePath.Dispose();
        }

        /// <summary>
        /// Only Width and Height are used, so the path starts at (0,0) whatever the rectangle's
        /// location.
        /// </summary>
        public static GraphicsPath GetRoundCornerRectangle(Rectangle rectangle)
        {
            return GetRoundCornerRectangle(rectangle.Width, rectangle.Height);
        }

        public static GraphicsPath GetRoundCornerRectangle(int rectangleWidth, int rectangleHeight)
        {
            return GetRoundCornerRectangle(4, rectangleWidth, rectangleHeight);
        }

        /// <summary>
        /// Traces clockwise from the top-left corner, with each corner a quarter arc in a square of
        /// side 2 × cornerRadius, joined by straight edges. Example: radius 4 on 100×50 gives a top
        /// edge from (4,0) to (96,0) and a right edge from (100,4) to (100,46). The figure is not
        /// closed explicitly, but FillPath closes it when filling.
        /// </summary>
        public static GraphicsPath GetRoundCornerRectangle(int cornerRadius, int rectangleWidth, int rectangleHeight)
        {
            var roundCornerRectangle = new GraphicsPath();

            roundCornerRectangle.AddArc(0, 0, 2 * cornerRadius, 2 * cornerRadius, 180, 90);
            roundCornerRectangle.AddLine(cornerRadius, 0, rectangleWidth - cornerRadius, 0);

            roundCornerRectangle.AddArc(rectangleWidth - 2 * cornerRadius, 0, 2 * cornerRadius, 2 * cornerRadius, 270, 90);
            roundCornerRectangle.AddLine(rectangleWidth, cornerRadius, rectangleWidth, rectangleHeight - cornerRadius);

            roundCornerRectangle.AddArc(rectangleWidth - 2 * cornerRadius, rectangleHeight - 2 * cornerRadius, 2 * cornerRadius, 2 * cornerRadius, 0, 90);
            roundCornerRectangle.AddLine(rectangleWidth - cornerRadius, rectangleHeight, cornerRadius, rectangleHeight);

            roundCornerRectangle.AddArc(0, rectangleHeight - 2 * cornerRadius, 2 * cornerRadius, 2 * cornerRadius, 90, 90);
            roundCornerRectangle.AddLine(0, rectangleHeight - cornerRadius, 0, cornerRadius);

            return roundCornerRectangle;
        }
    }
}
