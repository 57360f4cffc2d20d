// Stands in for part of the DevExpress WinForms suite: the XtraTreeList tree list, handing nodes
// and display to a WinForms TreeView; its view and column options are stored values.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList : TreeView
    {
        private readonly TreeListColumnCollection mColumns = new TreeListColumnCollection();
        private readonly TreeListOptionsView mOptionsView = new TreeListOptionsView();
        private readonly TreeListOptionsSelection mOptionsSelection = new TreeListOptionsSelection();

        public TreeListColumnCollection Columns { get { return mColumns; } }
        public TreeListOptionsView OptionsView { get { return mOptionsView; } }
        public TreeListOptionsSelection OptionsSelection { get { return mOptionsSelection; } }

        /// <summary>Adds a node under parentNode (null: a root node); nodeData is an array of column values or one value.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNode node = new TreeListNode(nodeData as object[] ?? new[] { nodeData });
            (parentNode == null ? Nodes : parentNode.Nodes).Add(node);
            return node;
        }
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

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode : TreeNode
    {
        private readonly object[] mValues;
        public TreeListNode(object[] values) : base(values.Length > 0 ? System.Convert.ToString(values[0]) : string.Empty) { mValues = values; }
        /// <summary>The node's value in the column at that index, or null.</summary>
        public object GetValue(int columnIndex) { return columnIndex < mValues.Length ? mValues[columnIndex] : null; }
    }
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
