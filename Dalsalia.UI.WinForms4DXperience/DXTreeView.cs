/*
 * Sets up a TreeList to look like a plain tree view. It has no column headers, grid lines or row
 * indicator, and one read-only column named Default that cannot be moved or customized. When
 * DXUIStyle.DrarorelRunTime is false, the constructor returns early and the tree has no columns.
 */
namespace Dalsalia.UI.WinForms4DXperience {
	public class DXTreeView : DevExpress.XtraTreeList.TreeList {
		private DevExpress.XtraTreeList.Columns.TreeListColumn mColumn;
		private System.ComponentModel.IContainer components;

		public DXTreeView() {
			InitializeComponent();

			if (!DXUIStyle.DrarorelRunTime) {
				return;
			}

			this.OptionsView.ShowColumns = false;
			this.OptionsView.ShowHorzLines = false;
			this.OptionsView.ShowVertLines = false;
			this.OptionsView.ShowIndicator = false;

			this.OptionsSelection.InvertSelection = true;

			// Created in code each time the control is built, so it exists only when the flag is
			// true.
			this.mColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.mColumn.Name = "Default";
			this.mColumn.OptionsColumn.AllowEdit = false;
			this.mColumn.OptionsColumn.AllowMove = false;
			this.mColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.mColumn.OptionsColumn.ShowInCustomizationForm = false;
			this.mColumn.OptionsColumn.ReadOnly = true;
			this.mColumn.Visible = true;
			this.mColumn.VisibleIndex = 0;
			this.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.mColumn
			});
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
