/*
 * A DevExpress popup editor that shows a hierarchy of NodeDataItem objects in a TreeView inside
 * its dropdown, and shows the chosen item's value or path as the editor text. Callers fill Items
 * with root items and build depth with AddSub. The tree is built from those items on the first
 * popup that finds it empty, and Enter or a double-click commits the highlighted node. The
 * SelectedData setter and the commit path share mSelectedItem, the text and the tooltip, and both
 * find items by equality of DataItem. The popup and the tree exist only under
 * DXUIStyle.DrarorelRunTime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Dalsalia.Data;

namespace Dalsalia.UI.WinForms4DXperience {
	/// <summary>
	/// 以树形展示的列表控件
	/// </summary>
	public class DXCmbTree : PopupContainerEdit {
		/// <summary>
		/// Created only when running under DXUIStyle.DrarorelRunTime; stays null otherwise, so
		/// every popup path checks it first.
		/// </summary>
		private PopupContainerControl mContainerControl;
		/// <summary>
		/// Created lazily by the first popup and docked into mContainerControl; null before that,
		/// so FindNode, ClearAll and the SelectedData setter treat a null tree as nothing to
		/// update.
		/// </summary>
		private TreeView mTreeView;

		/// <summary>
		/// Holds the DataItem value, not the NodeDataItem wrapper; written by the SelectedData
		/// setter and by mOnSelected.
		/// </summary>
		private object mSelectedItem;
		private bool mDXIsAutoBinding = false;

		/// <summary>
		/// 当控件下拉列表框选项改变时出发事件
		/// </summary>
		public event EventHandler OnSelectedItemChanged;

		/// <summary>
		/// 节点数据
		/// </summary>
		private IList<NodeDataItem> mItems = new List<NodeDataItem>();

		private System.ComponentModel.IContainer components;

		public bool DXIsAutoBinding {
			get { return mDXIsAutoBinding; }
			set { mDXIsAutoBinding = value; }
		}

		/// <summary>
		/// 下拉列表框所关联的节点数据，此属性为自定义可见，自定义必须实现表示节点相关性的功能
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<NodeDataItem> Items {
			get { return mItems; }
		}

		/// <summary>
		/// Nodes shallower than this depth cannot be committed, as checked in mOnSelected; root
		/// nodes are at depth 0.
		/// </summary>
		private int mMiniSelectedNodeLevel = -1;
		/// <summary>
		/// When true the text shows the full path, such as "A&gt;B"; when false it shows only "B".
		/// The tooltip shows the full path either way.
		/// </summary>
		private bool mIsShowTextFullPath = true;

		public bool IsShowTextFullPath {
			get { return mIsShowTextFullPath; }
			set { mIsShowTextFullPath = value; }
		}

		/// <summary>
		/// 当前选中的数据，在设置的时候如果数据在数据项中不存在，则当前没有选中任何项
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedData {
			get { return mSelectedItem; }
			// The value is stored even when no matching item exists; in that case only the text,
			// tooltip and tree selection are cleared. Any exception in the lookup or display is
			// swallowed, and whatever was set before it stays.
			set {
				try {
					mSelectedItem = value;
					if (value != null) {
						// Searches the item hierarchy rather than the tree, so the text can be set
						// before the first popup builds any nodes.
						NodeDataItem nodeDataItem = this.FindNodeDataItem(null, value);
						if (nodeDataItem == null) {
							this.Text = "";
							this.ToolTip = string.Empty;
							if (mTreeView != null) {
								mTreeView.SelectedNode = null;
							}
						}
						else {
							if (this.mIsShowTextFullPath) {
								this.Text = nodeDataItem.ToString();
								this.ToolTip = nodeDataItem.ToString();
							}
							else {
								if (nodeDataItem.DataItem != null) {
									this.Text = nodeDataItem.DataItem.ToString();
									this.ToolTip = nodeDataItem.ToString();
								}
								else {
									this.Text = nodeDataItem.ToString();
									this.ToolTip = nodeDataItem.ToString();
								}
							}

							if (mTreeView != null) {
								// The tree may not exist yet or may have been built from older
								// items; a null result just leaves no node selected.
								mTreeView.SelectedNode = this.FindNode(null, value);
								if (mTreeView.SelectedNode != null) {
									mTreeView.SelectedNode.EnsureVisible();
								}
							}
						}
					}
					else {
						this.Text = "";
						this.ToolTip = string.Empty;
						if (mTreeView != null) {
							mTreeView.SelectedNode = null;
						}
					}
				}
				catch (Exception) {
				}
			}
		}

		/// <summary>
		/// 最小的树节点选中深度(默认为-1,表示可选中任何节点)
		/// </summary>
		public int MiniSelectedNodeLevel {
			get { return mMiniSelectedNodeLevel; }
			set { mMiniSelectedNodeLevel = value; }
		}

		/// <summary>
		/// Clearing the nodes as well as the items makes the next popup rebuild the tree from
		/// whatever Items then holds.
		/// </summary>
		public void ClearAll() {
			if (mItems != null) {
				this.Items.Clear();
			}
			if (mTreeView != null) {
				mTreeView.Nodes.Clear();
			}
		}

		public void ExpandAll() {
			if (mTreeView != null && !mTreeView.IsDisposed) {
				mTreeView.ExpandAll();
				mTreeView.Refresh();
			}
		}

		public DXCmbTree() {
			this.InitializeComponent();

			if (DXUIStyle.DrarorelRunTime) {
				this.StyleController = DXHelper.DefaultStyleControler;

				this.Popup += new EventHandler(this.DXCmbTree_Popup);

				// The popup height is fixed at 160 pixels and its width follows the editor;
				// OnResize keeps the two in step.
				mContainerControl = new PopupContainerControl();
				mContainerControl.Width = this.Width;
				mContainerControl.Height = 160;
				mContainerControl.Width = this.Width;
				this.Properties.PopupControl = mContainerControl;
				this.PropertiesChanged += DXCmbTree_PropertiesChanged;
			}
		}

		/// <summary>
		/// Keeps a read-only editor out of the tab order, and puts it back when ReadOnly is
		/// cleared.
		/// </summary>
		void DXCmbTree_PropertiesChanged(object sender, EventArgs e) {
			this.TabStop = !this.Properties.ReadOnly;
		}

		private void DXCmbTree_Popup(object sender, EventArgs e) {
			if (mContainerControl == null) {
				return;
			}
			// The TreeView is created only on the first popup; later popups reuse it.
			if (mContainerControl.Controls.Count == 0) {
				try {
					this.SuspendLayout();
					mTreeView = new TreeView();
					mTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
					mTreeView.Location = new Point(0, 0);
					mTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
					mContainerControl.Controls.Add(mTreeView);

					this.mTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mTreeView_KeyDown);
					this.mTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mTreeView_MouseDoubleClick);
				}
				finally {
					this.ResumeLayout();
				}
			}
			// Nodes are built only when the tree is empty, so items added to Items after the first
			// popup do not appear until ClearAll empties the tree.
			if (mTreeView != null && mTreeView.Nodes.Count == 0) {
				foreach (NodeDataItem nodeDataItem in mItems) {
					this.AddNode(null, nodeDataItem);
				}
			}

			// Selects and expands the node for the current value on every popup, because the tree
			// may have been built after SelectedData was set.
			if (this.SelectedData != null) {
				TreeNode sNode = this.FindNode(null, this.SelectedData);
				if (sNode != null) {
					mTreeView.SelectedNode = sNode;
					mTreeView.SelectedNode.EnsureVisible();
					mTreeView.SelectedNode.Expand();
				}
			}
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			if (this.DesignMode == true) {
				return;
			}
			if (mContainerControl != null && !mContainerControl.IsDisposed) {
				mContainerControl.Width = this.Width;
			}
		}

		/// <summary>
		/// Depth-first, pre-order search of the tree for the first node whose tagged item's
		/// DataItem equals data; a null curNode starts at the roots. A node with no tag, which is
		/// one built for a null DataItem, ends the search in that branch without visiting its
		/// children.
		/// </summary>
		private TreeNode FindNode(TreeNode curNode, object data) {
			if (mTreeView == null) {
				return null;
			}

			TreeNodeCollection treeNodeCollection;
			if (curNode != null) {
				NodeDataItem nodeDataItem = curNode.Tag as NodeDataItem;
				if (nodeDataItem == null) {
					return null;
				}
				else {
					if (nodeDataItem.DataItem.Equals(data)) {
						return curNode;
					}
				}
			}

			if (curNode == null) {
				treeNodeCollection = mTreeView.Nodes;
			}
			else {
				treeNodeCollection = curNode.Nodes;
			}
			if (treeNodeCollection != null) {
				foreach (TreeNode item in treeNodeCollection) {
					TreeNode rtnTreeNode = this.FindNode(item, data);
					if (rtnTreeNode != null) {
						return rtnTreeNode;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The same pre-order search over the NodeDataItem hierarchy, starting at mItems. A null
		/// DataItem matches only a null data, compared by reference, so Equals is never called on
		/// null.
		/// </summary>
		private NodeDataItem FindNodeDataItem(NodeDataItem curNodeDataItem, object data) {
			if (curNodeDataItem != null) {
				if (curNodeDataItem.DataItem == null) {
					if (curNodeDataItem.DataItem == data) {
						return curNodeDataItem;
					}
				}
				else {
					if (curNodeDataItem.DataItem.Equals(data)) {
						return curNodeDataItem;
					}
				}
			}

			IList<NodeDataItem> collection;
			if (curNodeDataItem == null) {
				collection = mItems;
			}
			else {
				collection = curNodeDataItem.SubItems;
			}

			if (collection == null) {
				return null;
			}

			foreach (NodeDataItem item in collection) {
				NodeDataItem rtnNodeDataItem = this.FindNodeDataItem(item, data);
				if (rtnNodeDataItem != null) {
					return rtnNodeDataItem;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds one tree node and, recursively, all of its descendants before attaching it. A
		/// null DataItem gets the placeholder text and no Tag, which FindNode and mOnSelected treat
		/// as an empty selection.
		/// </summary>
		private void AddNode(TreeNode parentNode, NodeDataItem nodeDataItem) {
			TreeNode node = new TreeNode();
			if (nodeDataItem.DataItem == null) {
				node.Text = "[空]";
			}
			else {
				node.Text = nodeDataItem.DataItem.ToString();
				node.Tag = nodeDataItem;
			}

			if (nodeDataItem.SubItems.Count > 0) {
				foreach (NodeDataItem subNode in nodeDataItem.SubItems) {
					this.AddNode(node, subNode);
				}
			}

			if (parentNode == null) {
				mTreeView.Nodes.Add(node);
			}
			else {
				parentNode.Nodes.Add(node);
			}
		}


		private void mTreeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				this.mOnSelected();
			}
		}
		private void mTreeView_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			this.mOnSelected();
		}

		/// <summary>
		/// Commits the highlighted node: it closes the popup, updates the text and tooltip the same
		/// way as the SelectedData setter, and raises OnSelectedItemChanged. Nothing happens when
		/// no node is highlighted.
		/// </summary>
		private void mOnSelected() {
			if (mTreeView.SelectedNode == null) {
				return;
			}
			// Example: with MiniSelectedNodeLevel 1, a root at depth 0 is refused and the popup
			// stays open, while its child at depth 1 is accepted. Untagged nodes bypass this
			// check.
			if (mTreeView.SelectedNode.Tag != null && MiniSelectedNodeLevel > -1 && mTreeView.SelectedNode.Level < MiniSelectedNodeLevel) {
				return;
			}
			this.ClosePopup();

			// An untagged node, built from a null DataItem, clears the selection but still raises
			// the event.
			NodeDataItem nodeDataItem = mTreeView.SelectedNode.Tag as NodeDataItem;
			if (nodeDataItem == null) {
				this.mSelectedItem = null;
				this.Text = "";
				this.ToolTip = string.Empty;
			}
			else {
				this.mSelectedItem = nodeDataItem.DataItem;

				if (mIsShowTextFullPath) {
					this.Text = nodeDataItem.ToString();
					this.ToolTip = nodeDataItem.ToString();
				}
				else {
					if (nodeDataItem.DataItem != null) {
						this.Text = nodeDataItem.DataItem.ToString();
						this.ToolTip = nodeDataItem.ToString();
					}
					else {
						this.Text = nodeDataItem.ToString();
						this.ToolTip = nodeDataItem.ToString();
					}
				}
			}
			if (this.OnSelectedItemChanged != null) {
				this.OnSelectedItemChanged(this, EventArgs.Empty);
			}
		}


		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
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

	/// <summary>
	/// Wraps one value of the hierarchy together with its children and its parent link. Two
	/// wrappers are equal when their DataItem values are equal, and the hash code follows DataItem
	/// to match.
	/// </summary>
	public class NodeDataItem {
		private object mDataItem;

		public NodeDataItem(object dataItem) {
			this.DataItem = dataItem;
		}


		private IList<NodeDataItem> mSubItems = new List<NodeDataItem>();
		internal IList<NodeDataItem> SubItems {
			get { return mSubItems; }
		}

		public object DataItem {
			get { return mDataItem; }
			set { mDataItem = value; }
		}

		private NodeDataItem mParentNodeDataItem;
		public NodeDataItem ParentNodeDataItem {
			get { return mParentNodeDataItem; }
			set { mParentNodeDataItem = value; }
		}


		/// <summary>
		/// Sets the parent link that GetDescription follows; items placed straight into a list
		/// without AddSub have no parent and describe themselves as roots.
		/// </summary>
		public void AddSub(NodeDataItem nodeDataItem) {
			nodeDataItem.ParentNodeDataItem = this;
			mSubItems.Add(nodeDataItem);
		}

		public override string ToString() {
			return NodeDataItem.GetDescription(this);
		}

		public override bool Equals(object obj) {
			NodeDataItem nodeDataItem = obj as NodeDataItem;
			if (nodeDataItem == null) {
				return false;
			}
			return object.Equals(this.DataItem, nodeDataItem.DataItem);
		}

		public override int GetHashCode() {
			return this.DataItem == null ? 0 : this.DataItem.GetHashCode();
		}

		/// <summary>
		/// Walks the parent links up to the root and joins the values with "&gt;"; a grandchild C
		/// under B under root A gives "A&gt;B&gt;C".
		/// </summary>
		public static string GetDescription(NodeDataItem curNodeDataItem) {
			if (curNodeDataItem.ParentNodeDataItem == null) {
				return curNodeDataItem.DataItem.ToString();
			}
			return NodeDataItem.GetDescription(curNodeDataItem.ParentNodeDataItem) + ">" + curNodeDataItem.DataItem;
		}
	}
}
