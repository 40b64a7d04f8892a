using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ChartManager.Controls
{
    // <summary>
    // A tree view in which several nodes can be highlighted: a click highlights one node,
    // Ctrl+click adds or removes one, and Shift+click highlights the run of visible nodes from
    // the last clicked node, the anchor, while it is visible; otherwise it acts as a click. The
    // highlighted nodes are in SelectedNodes.
    // </summary>
    internal class MultiSelectTreeview : TreeView
    {
        private List<TreeNode> selectedNodes = new List<TreeNode>();

        // The node clicked last, where a Shift+click run starts
        private TreeNode lastNode;

        internal List<TreeNode> SelectedNodes
        {
            get { return selectedNodes; }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            // The highlighted nodes replace the tree's own single selection
            base.OnBeforeSelect(e);
            e.Cancel = true;
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);

            // A right click keeps the highlighted nodes it is made on, for the context menu
            if (e.Button == MouseButtons.Right && selectedNodes.Contains(e.Node))
            {
                return;
            }

            if ((ModifierKeys & Keys.Shift) != 0 && lastNode != null && lastNode.TreeView == this && IsShown(lastNode))
            {
                ClearHighlights();

                // Walk the visible nodes from the top, highlighting from one end of the run to
                // the other
                bool inRun = false;
                for (TreeNode node = Nodes.Count > 0 ? Nodes[0] : null; node != null; node = node.NextVisibleNode)
                {
                    bool end = node == lastNode || node == e.Node;
                    if (inRun || end)
                    {
                        Highlight(node);
                    }

                    if (end && (inRun || lastNode == e.Node))
                    {
                        break;
                    }

                    inRun |= end;
                }
            }
            else if ((ModifierKeys & Keys.Control) != 0)
            {
                if (selectedNodes.Contains(e.Node))
                {
                    Unhighlight(e.Node);
                }
                else
                {
                    Highlight(e.Node);
                }

                lastNode = e.Node;
            }
            else
            {
                ClearHighlights();
                Highlight(e.Node);
                lastNode = e.Node;
            }
        }

        // Whether every parent of the node is expanded, so that the walk over the visible nodes
        // meets it
        private static bool IsShown(TreeNode node)
        {
            while (node.Parent != null && node.Parent.IsExpanded)
            {
                node = node.Parent;
            }

            return node.Parent == null;
        }

        private void ClearHighlights()
        {
            foreach (TreeNode node in selectedNodes.ToArray())
            {
                Unhighlight(node);
            }
        }

        private void Highlight(TreeNode node)
        {
            selectedNodes.Add(node);
            node.BackColor = SystemColors.Highlight;
            node.ForeColor = SystemColors.HighlightText;
        }

        private void Unhighlight(TreeNode node)
        {
            selectedNodes.Remove(node);
            node.BackColor = Color.Empty;
            node.ForeColor = Color.Empty;
        }
    }
}
