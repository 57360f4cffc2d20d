/*
 * Turns a button editor into a file-path picker. Clicking an editor button opens an open-file
 * dialog set up from OFDInitialDirectory, OFDFileFilter and IsMultiSelect, and the confirmed path
 * or paths are written to EditValue. The constructor wires the button and click handlers only when
 * DXUIStyle.DrarorelRunTime is true; otherwise the control stays a plain DXButtonEdit. Each dialog
 * lasts for one click: it is created, shown modally and disposed, and focus then returns to the
 * editor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Dalsalia.UI.WinForms4DXperience {
	public class DXButtonEdit4PathOfFile : DXButtonEdit {
		#region Properties

		private string mInitialDirectory = string.Empty;
		/// <summary>
		/// Hidden from designer serialization, so it has to be set in code. It is applied only when
		/// it is non-empty and the directory exists at click time.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string OFDInitialDirectory {
			get {
				return mInitialDirectory;
			}
			set {
				mInitialDirectory = value;
			}
		}

		/// <summary>
		/// Passed unchanged to OpenFileDialog.Filter. That property throws ArgumentException on
		/// click unless the text is made of description|pattern pairs.
		/// </summary>
		private string mFileFilter = string.Empty;
		/// <summary>
		/// 获取或设置文件过滤规则。如“文本文件|*.txt|所有文件|*.*”或“Excel文件|*.xls|所有文件|*.*”。
		/// </summary>
		public string OFDFileFilter {
			get {
				return mFileFilter;
			}
			set {
				mFileFilter = value;
			}
		}

		/// <summary>
		/// Read once when the dialog is set up and again in FileOk, where it decides the EditValue
		/// format.
		/// </summary>
		private bool mIsMultiSelect = false;
		/// <summary>
		/// 获取或设置一个值。此值指示是否可以选择多个文件。
		/// </summary>
		public bool IsMultiSelect {
			get { return mIsMultiSelect; }
			set { mIsMultiSelect = value; }
		}

		#endregion //Properties

		#region Variables

		private int mSelectedFileNumbers = 0;
		private System.ComponentModel.IContainer components;

		#endregion //Variables

		public DXButtonEdit4PathOfFile() {
			InitializeComponent();

			if (!DXUIStyle.DrarorelRunTime) {
				return;
			}

			this.Properties.Buttons.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(Buttons_CollectionChanged);
			this.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.DXButtonEdit4PathOfFile_ButtonClick);
		}

		#region Behavoire

		/// <summary>
		/// On every Add, the first button gets the open-file glyph and image, not the button that
		/// was just added.
		/// </summary>
		private void Buttons_CollectionChanged(object sender, CollectionChangeEventArgs e) {
			if (e.Action == System.ComponentModel.CollectionChangeAction.Add) {
				this.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
				this.Properties.Buttons[0].Image = Dalsalia.UI.WinForms4DXperience.Imgs.Button_OpenFile;
			}
		}

		/// <summary>
		/// Any editor button opens the dialog, because e.Button is not checked.
		/// </summary>
		private void DXButtonEdit4PathOfFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
			// The dialog is disposed once it closes, which runs the empty Disposed handler.
			OpenFileDialog objOFD = new OpenFileDialog();
			if (!string.IsNullOrEmpty(mInitialDirectory)
				&& Directory.Exists(mInitialDirectory)) {
				objOFD.InitialDirectory = mInitialDirectory;
			}
			objOFD.Multiselect = mIsMultiSelect;
			objOFD.Filter = mFileFilter;
			// Keeps the older dialog style instead of the Vista-style one.
			objOFD.AutoUpgradeEnabled = false;
			objOFD.FileOk += new System.ComponentModel.CancelEventHandler(this.objOFD_FileOk);
			objOFD.Disposed += new System.EventHandler(this.objOFD_Disposed);
			// The dialog result is ignored. EditValue changes only in FileOk, which runs on
			// confirm, so Cancel leaves it as it was.
			objOFD.ShowDialog();
			objOFD.Dispose();
			this.Focus();
		}

		/// <summary>
		/// Runs while the dialog is still open. Setting e.Cancel keeps it open, which is what
		/// happens when the sender is not an OpenFileDialog.
		/// </summary>
		private void objOFD_FileOk(object sender, CancelEventArgs e) {
			OpenFileDialog objOFD = sender as OpenFileDialog;
			if (objOFD == null) {
				e.Cancel = true;
				return;
			}

			if (mIsMultiSelect) {
				System.Text.StringBuilder strbPath = new System.Text.StringBuilder();
				// Joins the paths with ';' and adds no trailing separator. For example, picks A
				// and B give "A;B", and a single pick gives just its path.
				for (int i = 0; i < objOFD.FileNames.Length; i++) {
					if (strbPath.Length > 0) {
						strbPath.Append(";");
					}
					strbPath.Append(objOFD.FileNames[i]);
				}
				this.EditValue = strbPath.ToString();
			} else {
				this.EditValue = objOFD.FileName;
			}
		}

		private void objOFD_Disposed(object sender, System.EventArgs e) {
		}

		#endregion //Behavoire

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
