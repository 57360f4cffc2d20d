// Stands in for part of the DevExpress WinForms suite: the XtraTreeList tree list, handing
// display to a WinForms TreeView; its view and column options are stored values.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList : TreeView
    {
        /// <summary>
        /// The TreeView base draws only nodes, so these columns and the view options change nothing
        /// on screen by themselves, unlike in the DevExpress tree list.
        /// </summary>
        private readonly TreeListColumnCollection mColumns = new TreeListColumnCollection();
        private readonly TreeListOptionsView mOptionsView = new TreeListOptionsView();
        private readonly TreeListOptionsSelection mOptionsSelection = new TreeListOptionsSelection();

        public TreeListColumnCollection Columns { get { return mColumns; } }
        public TreeListOptionsView OptionsView { get { return mOptionsView; } }
        public TreeListOptionsSelection OptionsSelection { get { return mOptionsSelection; } }
    }

    public partial class TreeListColumnCollection : List<TreeListColumn> { }

    public partial class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    public partial class TreeListOptionsSelection { public bool InvertSelection { get; set; } }
}

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumn
    {
        private readonly TreeListOptionsColumn mOptionsColumn = new TreeListOptionsColumn();
        public string Name { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public TreeListOptionsColumn OptionsColumn { get { return mOptionsColumn; } }
    }

    public partial class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ReadOnly { get; set; }
    }
}
