/*
 * A combo box whose drop-down shows a category tree instead of a list, built from idcode, parent
 * and name rows. Clicking a node selects it, copies its text into the box and closes the popup.
 */
using System.Data;
using System.Windows.Forms;

namespace CommonControl.ComboBoxs
{
    /// <summary>类别树的节点</summary>
    public class ComboBoxTreeNode : TreeNode
    {
        public string Idcode { get; set; }
    }

    /// <summary>下拉为类别树的组合框；选中的节点即 TreeView.SelectedNode</summary>
    public class ComboBoxTreeView : ComboBox
    {
        public TreeView TreeView { get; } = new TreeView { Height = 200, BorderStyle = BorderStyle.None, HideSelection = false };
        ToolStripDropDown drop = new ToolStripDropDown();

        public ComboBoxTreeView()
        {
            // A one-pixel native list keeps the built-in drop-down out of the way of the hosted
            // tree.
            DropDownHeight = 1;
            drop.Items.Add(new ToolStripControlHost(TreeView) { AutoSize = false, Size = TreeView.Size });
            TreeView.NodeMouseClick += delegate(object s, TreeNodeMouseClickEventArgs e)
            {
                TreeView.SelectedNode = e.Node;
                Text = e.Node.Text;
                drop.Close();
            };
        }

        protected override void OnDropDown(System.EventArgs e)
        {
            base.OnDropDown(e);
            // The tree and its host item take the combo's current width before the popup opens
            // just below the box.
            drop.Items[0].Width = TreeView.Width = Width;
            drop.Show(this, 0, Height);
        }

        /// <summary>表的列：idcode, parent（空为根）, name</summary>
        public void AddTree(DataTable table)
        {
            TreeView.Nodes.Clear();
            // The empty string marks roots. Rows with a null parent also count, since DBNull
            // joined with "" gives "".
            Add(TreeView.Nodes, table, "");
            TreeView.ExpandAll();
        }

        void Add(TreeNodeCollection nodes, DataTable table, string parent)
        {
            // Each level rescans the whole table, finding children whose parent column equals the
            // current idcode.
            foreach (DataRow r in table.Rows)
                if ((r[1] + "") == parent)
                {
                    ComboBoxTreeNode n = new ComboBoxTreeNode { Idcode = r[0].ToString(), Text = r[2].ToString() };
                    nodes.Add(n);
                    Add(n.Nodes, table, n.Idcode);
                }
        }
    }
}
