/*
 * Edits a date and time through a DateTime mask and exposes it as Value. In design mode, or when
 * DXUIStyle.DrarorelRunTime is false, the getter returns a fixed placeholder instead of reading
 * EditValue. Width is held at 125 or more in every mode.
 */
using System;

namespace Dalsalia.UI.WinForms4DXperience {
	public class DXTextEdit4DateTime : DXTextEdit {
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 获取或设置控件的当前值。
		/// 设计时会返回1981-5-21 00:00:01的日期。
		/// 
		/// 返回值始终为控件所输入的值。
		/// </summary>
		public DateTime Value {
			get {
				if (this.DesignMode || !DXUIStyle.DrarorelRunTime) {
					return new DateTime(1981, 5, 21, 0, 0, 1);
				}

				// Null input is turned off at run time; a null EditValue would convert to
				// DateTime.MinValue.
				return Convert.ToDateTime(this.EditValue);
			}
			set {
				if (this.DesignMode) {
					return;
				}
				if (this.IsDesignMode) {
					return;
				}

				// Assigns only when the text differs, which avoids raising change events for a
				// value that has not changed.
				if (this.Text != value.ToString("yyyy-MM-dd HH:mm:ss")) {
					this.Text = value.ToString("yyyy-MM-dd HH:mm:ss");
				}
			}
		}

		public DXTextEdit4DateTime() {
			InitializeComponent();

			this.Width = 125;

			if (DXUIStyle.DrarorelRunTime) {
				this.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
				this.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
				this.Properties.Mask.EditMask = "F";
			}

			this.SizeChanged += new System.EventHandler(this.DXTextEdit4DateTime_SizeChanged);
		}

		private void DXTextEdit4DateTime_SizeChanged(object sender, System.EventArgs e) {
			if (this.Width < 125) {
				this.Width = 125;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
	}
}
