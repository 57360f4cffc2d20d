// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraEditors.XtraForm): a form stays where its
// start position and its OnLoad put it. Mono places a form by StartPosition when its handle is made, as .NET does,
// and once more right after OnLoad, which would undo a location set in OnLoad; from then on the form is placed
// manually, which changes nothing on .NET.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class XtraForm
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.StartPosition = FormStartPosition.Manual;
        }
    }
}
