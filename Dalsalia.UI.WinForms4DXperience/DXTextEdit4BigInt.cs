/*
 * Edits a whole number through a right-aligned numeric mask and exposes it as a long clamped to
 * the range MiniValue..MaxValue. Reading Value is not passive: an entry out of range is clamped
 * and written back to Text.
 */
using System.Windows.Forms;

namespace Dalsalia.UI.WinForms4DXperience {
	public class DXTextEdit4BigInt : DXTextEdit {
		private System.ComponentModel.IContainer components;

		private long mMiniValue = 0;
		/// <summary>
		/// 允许的最小值。默认值为零。
		/// </summary>
		public long MiniValue {
			get {
				return mMiniValue;
			}
			set {
				mMiniValue = value;
			}
		}

		private long mMaxValue = 999999999;
		/// <summary>
		/// 允许的最大值。默认值为999999999。
		/// </summary>
		public long MaxValue {
			get {
				return mMaxValue;
			}
			set {
				mMaxValue = value;
			}
		}

		private bool mIsAllowNegative = false;
		/// <summary>
		/// 是否允许负值。默认值为false。
		/// 也即最小值会设为-999999999。
		/// </summary>
		public bool IsAllowNegative {
			get {
				return mIsAllowNegative;
			}
			// Enabling this overwrites MiniValue with -999999999, and disabling it leaves
			// MiniValue alone. So set IsAllowNegative before any custom MiniValue.
			set {
				mIsAllowNegative = value;
				if (mIsAllowNegative) {
					mMiniValue = -999999999;
				}
			}
		}

		/// <summary>
		/// 获取或设置控件的当前值。
		/// 如果大于最大值，则会返回最大值。如果小于最小值，则会返回最小值。
		/// 如果值为非有效值，则会返回0。
		/// </summary>
		public long Value {
			get {
				// With the default bounds, text 1234567890 yields 999999999, text -5 yields 0, and
				// text that does not parse yields 0.
				long onVlaue = 0;

				if (this.EditValue == null) {
					return 0;
				}

				// Uses the default long.TryParse rules, so group separators or a decimal point, as
				// in 12.5, fail and give 0.
				if (long.TryParse(this.EditValue.ToString(), out onVlaue)) {
					if (onVlaue > this.MaxValue) {
						onVlaue = this.MaxValue;
						this.Text = onVlaue.ToString();
					}
					if (onVlaue < this.MiniValue) {
						onVlaue = this.MiniValue;
						this.Text = onVlaue.ToString();
					}
					return onVlaue;
				} else {
					return 0;
				}
			}
			// Clamps like the getter, checking the maximum first and then the minimum, before
			// writing Text.
			set {
				if (value > this.MaxValue) {
					value = this.MaxValue;
				}
				if (value < this.MiniValue) {
					value = this.MiniValue;
				}

				this.Text = value.ToString();
			}
		}

		public DXTextEdit4BigInt() {
			InitializeComponent();

			if (!DXUIStyle.DrarorelRunTime) {
				return;
			}

			this.Properties.Appearance.Options.UseTextOptions = true;
			this.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;

			// f0 allows no decimal places. UseMaskAsDisplayFormat shows the same format when the
			// editor is not being edited.
			this.Properties.Mask.EditMask = "f0";
			this.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.Properties.Mask.UseMaskAsDisplayFormat = true;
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
