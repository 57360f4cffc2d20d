/*
 * Help window. The constructor builds an address from DXHelper's prefix, the given fragment and
 * DXHelper's suffix, and OnShown loads it into the embedded browser. Present opens a new modeless
 * instance on each call.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Dalsalia.UI.WinForms4DXperience
{
    internal partial class DXFrmHelper : DXFrmTitle
    {

        internal static void Present(string smarturl)
        {
            DXFrmHelper frmHelper = new DXFrmHelper(smarturl);
            frmHelper.Show();
        }

        //--------------------------

        private string mURL = string.Empty;
        internal DXFrmHelper(string smarturl)
        {
            this.InitializeComponent();
            VisibleCommit(false);
            mURL = string.Format("{0}{1}{2}", DXHelper.ManulUrlPre, smarturl, DXHelper.ManulUrlPost);
        }

        //-------------------------

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Loading starts only once the form is visible.
            this.webBrowser.Navigate(mURL);
        }
    }
}
