/*
 * Draws a transparent caption of fixed height: a short tick, the trimmed TipText in black, then a
 * gradient rule from the end of the text across the control. When DXUIStyle.DrarorelRunTime is
 * true, the constructor sets the painting styles and hooks four change handlers. These push
 * AutoSize, BackColor, Height and TabStop back to false, Transparent, 18 and false, whatever a
 * caller assigns.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dalsalia.UI.WinForms4DXperience {
	public class DXLabTip : System.Windows.Forms.Control {
		#region Variables

		private System.ComponentModel.IContainer components;
		private int leftOffSet = 2;

		#endregion //Variables

		public DXLabTip() {
			InitializeComponent();

			if (!DXUIStyle.DrarorelRunTime) {
				return;
			}
			// SupportsTransparentBackColor must be set before BackColor becomes Transparent, or
			// that assignment throws. ResizeRedraw repaints the rule, which spans the width,
			// whenever the control is resized.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.FixedHeight, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.AutoSize = false;
            this.AutoSizeChanged += new EventHandler(this.TipLabel_AutoSizeChanged);
			this.BackColor = Color.Transparent;
			this.BackColorChanged += new EventHandler(this.TipLabel_BackColorChanged);
			this.Height = 18;
			this.SizeChanged += new EventHandler(this.TipLabel_SizeChanged);
			this.TabStop = false;
			this.TabStopChanged += new EventHandler(this.LabTip_TabStopChanged);
		}

		private string mTipText = "";
		/// <summary>
		/// 获取或设置提示文本。
		/// </summary>
		public string TipText {
			get {
				return mTipText;
			}
			set {
				// Null or empty input becomes empty, and other text is trimmed, e.g. "  Name "
				// becomes "Name". Either way the control then repaints.
				if (string.IsNullOrEmpty(value)) {
					mTipText = string.Empty;
				} else {
					mTipText = value.Trim();
				}

				this.Invalidate();
			}
		}


		private void LabTip_TabStopChanged(object sender, EventArgs e) {
			if (this.TabStop) {
				this.TabStop = false;
			}
		}

		private void TipLabel_AutoSizeChanged(object sender, System.EventArgs e) {
			if (this.AutoSize) {
				this.AutoSize = false;
			}
		}
		private void TipLabel_SizeChanged(object sender, System.EventArgs e) {
			// Resetting Height raises SizeChanged once more, but the check then fails, so the
			// calls stop.
			if (this.Height != 18) {
				this.Height = 18;
			}
		}
		private void TipLabel_BackColorChanged(object sender, System.EventArgs e) {
			if (this.BackColor != Color.Transparent) {
				this.BackColor = Color.Transparent;
			}
		}


		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);

			// With Height 18 and a 9-point font, the tick runs from x 0 to 2 at y 9, and the text
			// starts at x 3, y 9 - 4 - 1 = 4.
			e.Graphics.DrawLine(Pens.Black, 0, this.Height / 2, leftOffSet, this.Height / 2);
			e.Graphics.DrawString(mTipText, this.Font, Brushes.Black, leftOffSet + 1, this.Height / 2 - (int)this.Font.Size / 2 - 1);
			// Start of the rule: the rounded text width plus 2 for the tick and 2 for spacing. For
			// example, a width of 40.3 gives 44.
			int SumWidth = Convert.ToInt16(e.Graphics.MeasureString(this.TipText, this.Font).Width) + leftOffSet + 2;
			DXDrawHelper.DrawGradualRectangle(e.Graphics,
				new System.Drawing.Rectangle(SumWidth, this.Height / 2, this.Width, 1), Color.Black, 5, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.TipText = "提示文本";
			this.ResumeLayout(false);
		}


	}
}
