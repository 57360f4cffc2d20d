/*
 * A DevExpress date editor that, under DXUIStyle.DrarorelRunTime, refuses empty input and starts
 * at today's date; in every mode it resets any width below 90 pixels to 90.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience {
    public class DXDateEdit : DateEdit {

        private System.ComponentModel.IContainer components;

        public DateTime Value {
            // Parses the displayed text rather than reading EditValue. When the text does not
            // parse, the editor is reset to today and today is returned, so reading the value can
            // change the control.
            get {
                DateTime datatTime = DateTime.Now.Date;
                if(DateTime.TryParse(this.Text, out datatTime) == true) {
                    return datatTime;
                }
                this.EditValue = DateTime.Now.Date;
                return DateTime.Now.Date;
            }
            set {
                // Outside the runtime style, writes are ignored.
                if(DXUIStyle.DrarorelRunTime == false) {
                    return;
                }
                this.EditValue = value;
            }
        }

        public DXDateEdit() {
            // 该调用是 Windows 窗体设计器所必需的。
            InitializeComponent();
            if(DXUIStyle.DrarorelRunTime == true) {
                this.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
                this.EditValue = DateTime.Now.Date;

                this.PropertiesChanged += DXDateEdit_PropertiesChanged;
            }
            this.SizeChanged += new System.EventHandler(this.DXDateEdit_SizeChanged);
        }

        void DXDateEdit_PropertiesChanged(object sender, EventArgs e) {
            this.TabStop = !this.Properties.ReadOnly;
        }


        /// <summary>
        /// Setting Width here raises SizeChanged again, but 90 no longer passes the check, so it
        /// stops after one extra call.
        /// </summary>
        private void DXDateEdit_SizeChanged(object sender, System.EventArgs e) {
            if(this.Width < 90) {
                this.Width = 90;
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region DevExpress代码自动生成组
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        #endregion
    }
}
