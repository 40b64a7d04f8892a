using System;
using System.Drawing;
using System.Windows.Forms;
using ChartManager.Properties;

namespace ChartManager.Controls
{
    // <summary>
    // This class displays a tree view that describes the hierarchy of .QLD
    // files. It's a MultiSelectTreeview descendant, but instead of overriding
    // OnPaint I'm overriding WndProc as it seems to be cleaner.
    //
    // Inspired by
    // http://social.msdn.microsoft.com/Forums/hu-HU/winformsdesigner/thread/e1ef4c14-b746-466c-9c9d-83da76b8b8b6.
    // </summary>

    internal class QLDTreeView : MultiSelectTreeview
    {
        // Has a search been performed?
        private bool searched = false;

        // <summary>
        // Constructor.
        // </summary>

        internal QLDTreeView()
        {
            // Double buffering cuts flicker while nodes are repainted.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Needed so OnPaint is called (handling WM_PAINT with Nodes.Add
            // does result in the control being repainted but displayed text is
            // clipped)

            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        // <summary>
        // This method is called every time windows sends a message to the
        // control. As we're interested in WM_PAINT messages, we have to call
        // the base class's method as we always want to process standard window
        // messages. It's a bit messy when using managed and unmanged code in
        // the same method and should probably be factored out if
        // possible. Nodes.Count will only ever be equal to zero (i.e. if we're
        // in this WM_PAINT method) when we specifically empty the control
        // before adding new nodes, or if a file just hasn't yet been
        // opened. Given that we always empty the control before adding
        // anything, we know that if we're here there is nothing in Nodes. It
        // could probably be said that this is a bad testing method and we
        // should have the control explicitly set an empty flag, but this
        // doesn't seem like a major problem right now.
        // </summary>
        // <param name="message">
        // A message received from Windows.
        // </param>

        protected override void WndProc(ref Message message)
        {
            // Only an empty tree is painted here, with a text message instead of the blank
            // control. BeginPaint and EndPaint validate the update region. Without them Windows
            // would keep resending WM_PAINT, because the base WndProc is skipped.
            if (message.Msg == NativeMethods.WM_PAINT && Nodes.Count == 0)
            {
                // Unmanaged code, I've left all this code in the method
                // deliberately so it's immediately clear what's going on.

                NativeMethods.PAINTSTRUCT paintStruct;
                IntPtr hdc;

                paintStruct = new NativeMethods.PAINTSTRUCT();

                // Get handle to the device context for the treeview, we only
                // need a hdc for the BeginPaint function
                hdc = NativeMethods.BeginPaint(message.HWnd, ref paintStruct);

                // Get a managed graphics object from the unmanaged hdc and
                // draw our friendly message on
                using (Graphics graphics = Graphics.FromHdc(hdc))
                {
                    // searched is set in AddNodes. A non-empty search with no results shows
                    // NotFoundMessage, otherwise EmptyMessage. The text wraps inside the client
                    // rectangle.
                    graphics.DrawString((searched) ?
                        Properties.Resources.NotFoundMessage :
                        Properties.Resources.EmptyMessage,
                        Font, SystemBrushes.ControlText, this.ClientRectangle);
                }

                // Release the graphics object
                NativeMethods.EndPaint(message.HWnd, ref paintStruct);
                DefWndProc(ref message);

                // Note that we don't want to call the base class WndProc here
                return;
            }

            // Always call the standard treeview WndProc (this is the key point,
            // and the thing that removes flicker)
            base.WndProc(ref message);
        }

        // <summary>
        // This method takes a collection of QLD Items and adds them into the
        // treeview. Note that the usual Windows dotted focus rectangle around
        // the entire treeview's extents is not the fault of the treeview but is
        // actually the listbox dropdown control's border. You can verify this
        // by putting a treeview directly on the form with no other controls.
        // It's not desirable, but I've explained this to the client and they
        // are happy.
        // </summary>
        // <param name="items">
        // A QLDItems object that holds all the items in the file.
        // </param>
        // <param name="searchText">
        // Parent item names to show based on this characters specified.
        // </param>

        internal void AddNodes(QLDItems items, String searchText)
        {
            // Clear the treeview
            BeginUpdate();

            // Clearing first both prevents duplicates and makes the Nodes.Count == 0 test in
            // WndProc mean "nothing to show".
            Nodes.Clear();
            SelectedNodes.Clear();

            // Must be set before EndUpdate triggers a repaint, so the right empty message is
            // chosen.
            if (searchText.Length > 0)
            {
                searched = true;
            }
            else
            {
                searched = false;
            }

            // Iterate the Dictionary (not in any particular order at the
            // moment)

            foreach (QLDItem item in items.Values)
            {
                // Without a search, items are added in key order. Since shorter IDs sort first,
                // parents already exist when FindNodeCollection looks them up. With a search, Name
                // or AdditionalInformation is matched case-insensitively by upper-casing both
                // sides. A match also pulls in its ancestors so it has somewhere to attach.
                if (searchText.Length == 0)
                {
                    AddNode(item);
                }
                else
                {
                    // User has entered text into the search box, so only add
                    // items that match the text they've entered and their
                    // parent nodes
                     if (item.Name.ToUpper().Contains(searchText.ToUpper()) ||
                        (item.AdditionalInformation.ToUpper().Contains(searchText.ToUpper())))
                     {
                         // Add this node and any of it's ancestors
                        AddWithParentNodes(ref items, item);
                     }
                }
            }

            EndUpdate();
        }

        // <summary>
        // This method will recursively add child nodes to the correct position
        // in the tree.
        // </summary>
        // <param name="items">
        // A QLDItems object that holds all the items in the file.
        // </param>
        // <param name="item">
        // The item to display with it's parents.
        // </param>

        private void AddWithParentNodes(ref QLDItems items, QLDItem item)
        {
            // Get the parent ID from the specified item
            String parentID = item.ParentID;

            // Add this item's parent (and it's parent and it's parent's parent
            // etc) to the treeview
            if (parentID.Length > 0)
            {
                // The indexer throws KeyNotFoundException for an absent ID, so every ancestor ID
                // must be present in items. Ancestors are added top-down before this item, so each
                // parent node exists when it is looked up.
                QLDItem parentItem = items[parentID];

                if (parentItem != null)
                {
                    // Parent is valid, add it and it's ancestors
                    AddWithParentNodes(ref items, parentItem);
                }
            }

            // Add the parent node to the tree
            AddNode(item);
        }

        // <summary>
        // This method takes a specified QLD Item and adds it into the
        // treeview.
        // </summary>
        // <param name="item">
        // A QLDItem object that holds details of a dataset group, sample or
        // compound.
        // </param>

        private void AddNode(QLDItem item)
        {
            // Create a new node and populate it with this item's details
            TreeNode node = new TreeNode();

            // Following not ideal - Update a single property that controls the
            // checkbox state

            node.Checked = item.Selected;

            // The node Name holds the ID. FindNodeCollection indexes by it and AddNode's duplicate
            // check finds by it.
            node.Name = item.ID;
            node.Text = item.Name;

            if (item.AdditionalInformation.Length > 0)
            {
                // Example: the name "A" with information "x" shows as "A (x)".
                node.Text += " (" + item.AdditionalInformation + ")";
            }

            // Get the appropriate node Collection to add the node into

            TreeNodeCollection nodeCollection =
                FindNodeCollection(item);

            // The duplicate check matters when searching, because each matched child re-adds the
            // same ancestors.
            if (nodeCollection != null)
            {
                // Ensure this node doesn't already exist
                if (nodeCollection.Find(item.ID, false).Length == 0)
                {
                    // Add the node to its parent
                    nodeCollection.Add(node);
                }
            }
        }

        private TreeNodeCollection FindNodeCollection(QLDItem item)
        {
            TreeNodeCollection nodeCollection = null;

            switch (item.Type)
            {
                    // Datasets are the top-level nodes
                case QLDItem.Types.Dataset:
                    nodeCollection = Nodes;
                    break;

                    // I'm assuming here that the parent nodes will always exist
                case QLDItem.Types.Group:
                    // Nodes[key] returns null for a missing name, which throws here. The parent
                    // node must already be in the tree.
                    nodeCollection = Nodes[item.ParentID].Nodes;
                    break;

                    // I'm assuming here that the parent nodes will always exist
                case QLDItem.Types.Sample:
                    // Splitting into at most two parts isolates the top-level field. For a parent
                    // "a\nb", the path is Nodes["a"].Nodes["a\nb"].
                    String[] split = item.ParentID.Split(QLDItems.delimiter, 2);

                    nodeCollection = Nodes[split[0]].Nodes[item.ParentID].Nodes;
                    break;

                    // I'm assuming here that the parent nodes will always exist
                case QLDItem.Types.Compound:
                    // For a parent "a\nb\nc", ySplit is a, b, c and searchString is "a\nb". The
                    // path is Nodes["a"].Nodes["a\nb"].Nodes["a\nb\nc"].
                    String[] ySplit = item.ParentID.Split(QLDItems.delimiter, 3);

                    String searchString = ySplit[0] + new String(QLDItems.delimiter) + ySplit[1];

                    nodeCollection = Nodes[ySplit[0]].Nodes[searchString].Nodes[item.ParentID].Nodes;
                    break;

                    // Top-level node, always add (can't have duplicate)
                default:
                    nodeCollection = Nodes;
                    break;
            }

            return (nodeCollection);
        }
    }
}
