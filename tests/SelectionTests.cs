using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ChartManager.Controls;
using Xunit;

namespace ChartManager.Tests
{
    public class SelectionTests
    {
        /// <summary>
        /// A's rows give 8 items, one of them a compound named Q2. B gives 4, so there are 12 in
        /// all.
        /// </summary>
        private static ChartManagerForm StartWithTwoFiles(TempWorkspace workspace)
        {
            ChartManagerForm form = App.Start();
            App.Drop(form, workspace.Qld("A.qld", "G1,S1,C1,1", "G1,S1,Q2,2", "G2,S2,C1,3"), workspace.Qld("B.qld", "G1,S1,C1,4"));
            return form;
        }

        private static QLDTreeView Tree(ChartManagerForm form)
        {
            return Private.Get<QLDTreeView>(App.Selection(form), "itemTreeView");
        }

        private static QLDListView List(ChartManagerForm form)
        {
            return Private.Get<QLDListView>(App.Selection(form), "itemListView");
        }

        /// <summary>
        /// Depth first, each node before its children, the order the expected ID lists follow.
        /// </summary>
        private static List<string> Names(TreeNodeCollection nodes)
        {
            List<string> names = new List<string>();
            foreach (TreeNode node in nodes)
            {
                names.Add(node.Name);
                names.AddRange(Names(node.Nodes));
            }

            return names;
        }

        [Fact]
        public void TheTreeShowsEachFileAsATopLevelNodeAboveItsItems()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = StartWithTwoFiles(workspace))
            {
                Private.Click(form, "treeToolStripMenuItem_Click");

                QLDTreeView tree = Tree(form);
                Assert.True(tree.Visible);
                Assert.Equal(new[] { workspace.File("A.qld"), workspace.File("B.qld") }, new[] { tree.Nodes[0].Text, tree.Nodes[1].Text });
                // This is A's second group's sample, shown as its name with the additional
                // information in brackets.
                Assert.Equal("S2 (Analyte, s2)", tree.Nodes[0].Nodes[1].Nodes[0].Text);
                Assert.Equal(new[] { "0", "0\n0", "0\n0\n0", "0\n0\n0\n0", "0\n0\n0\n1", "0\n1", "0\n1\n0", "0\n1\n0\n0",
                    "1", "1\n0", "1\n0\n0", "1\n0\n0\n0" }, Names(tree.Nodes));

                Private.Click(form, "listToolStripMenuItem_Click");
                Assert.False(tree.Visible);
                Assert.True(List(form).Visible);
            }
        }

        [Fact]
        public void TickingANodeInTheTreeSelectsAndStoresItsItem()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = StartWithTwoFiles(workspace))
            {
                App.Selection(form).SetView(SelectionControl.ViewType.Tree);
                // B's C1, ID "1\n0\n0\n0".
                TreeNode compound = Tree(form).Nodes[1].Nodes[0].Nodes[0].Nodes[0];

                compound.Checked = true;
                // Setting Checked from code raises AfterCheck with TreeViewAction.Unknown; here it
                // is raised again as a mouse tick.
                Private.Call(App.Selection(form), "itemTreeView_AfterCheck", null, new TreeViewEventArgs(compound, TreeViewAction.ByMouse));

                // A tree tick selects only that item, not A's items of the same name. "0" and "1"
                // come from the import.
                Assert.Equal(new[] { "0", "1", "1\n0\n0\n0" }, ImportTests.SelectedIDs(App.StoredItems(App.Manager(form))));
            }
        }

        [Fact]
        public void TickingANameInTheListSelectsEveryItemOfThatName()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = StartWithTwoFiles(workspace))
            {
                // A list tick reaches all three C1 items, across files and groups.
                List(form).Items["C1"].Checked = true;

                Assert.Equal(new[] { "0", "1", "0\n0\n0\n0", "0\n1\n0\n0", "1\n0\n0\n0" },
                    ImportTests.SelectedIDs(App.StoredItems(App.Manager(form))));
            }
        }

        [Fact]
        public void TheContextMenusSelectAndClearAllOrTheHighlightedItems()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = StartWithTwoFiles(workspace))
            {
                SelectionControl selection = App.Selection(form);
                // This also clears the file ticks left by the import.
                Private.Click(selection, "clearAllListToolStripMenuItem_Click");
                Assert.Empty(ImportTests.SelectedIDs(App.StoredItems(App.Manager(form))));

                List(form).Items["Q2"].Selected = true;
                Private.Click(selection, "selectHighlightedListToolStripMenuItem_Click");
                Assert.Equal(new[] { "0\n0\n0\n1" }, ImportTests.SelectedIDs(App.StoredItems(App.Manager(form))));

                selection.SetView(SelectionControl.ViewType.Tree);
                Private.Click(selection, "selectAllTreeToolStripMenuItem_Click");
                // Select all reaches all 12 items, files included.
                Assert.Equal(12, ImportTests.SelectedIDs(App.StoredItems(App.Manager(form))).Count);

                // A click highlights the node, as in the tree
                TreeNode sample = Tree(form).Nodes[0].Nodes[0].Nodes[0];
                Private.Call(Tree(form), "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(sample, MouseButtons.Left, 1, 0, 0));
                Assert.Equal(new[] { sample }, Tree(form).SelectedNodes);
                // Only the clicked sample is cleared and its compounds stay selected, so 12 - 1 =
                // 11.
                Private.Click(selection, "clearHighlightedTreeToolStripMenuItem_Click");
                Assert.Equal(11, ImportTests.SelectedIDs(App.StoredItems(App.Manager(form))).Count);
                Assert.False(App.Selection(form).Items["0\n0\n0"].Selected);

                Private.Click(selection, "expandAllTreeToolStripMenuItem_Click");
                // Expand all reaches down to the samples; collapse all collapses the top nodes.
                Assert.True(sample.IsExpanded);
                Private.Click(selection, "collapseAllTreeToolStripMenuItem_Click");
                Assert.False(Tree(form).Nodes[0].IsExpanded);
            }
        }

        [Fact]
        public void ASearchShowsOnlyTheMatchesWithTheirParentsUntilItIsCleared()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = StartWithTwoFiles(workspace))
            {
                SelectionControl selection = App.Selection(form);
                ToolStripComboBox search = Private.Get<ToolStripComboBox>(selection, "searchToolStripComboBox");

                // Lower-case "q2" finds "Q2".
                search.Text = "q2";
                Private.Click(selection, "searchGoToolStripButton_Click");
                Assert.Equal("Q2", List(form).Items[0].Name);
                Assert.Single(List(form).Items);

                selection.SetView(SelectionControl.ViewType.Tree);
                // The match is shown under its file, group and sample, and nothing else.
                Assert.Equal(new[] { "0", "0\n0", "0\n0\n0", "0\n0\n0\n1" }, Names(Tree(form).Nodes));

                search.Text = "nothing like it";
                Private.Click(selection, "searchGoToolStripButton_Click");
                Assert.Empty(Tree(form).Nodes);
                // The flag tells an empty search result apart from a tree without items.
                Assert.True(Private.Get<bool>(Tree(form), "searched"));

                Private.Click(selection, "searchClearToolStripButton_Click");
                Assert.Equal(12, Names(Tree(form).Nodes).Count);
                // Clearing restores all 12 nodes and the placeholder text.
                Assert.Equal("<Search>", search.Text);
            }
        }

        [Fact]
        public void ExpandAndCollapseAllLeaveATreeWithoutNodesAsItIs()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                SelectionControl selection = App.Selection(form);
                selection.SetView(SelectionControl.ViewType.Tree);

                Private.Click(selection, "expandAllTreeToolStripMenuItem_Click");
                Private.Click(selection, "collapseAllTreeToolStripMenuItem_Click");

                // Expand and collapse on an empty tree must not throw.
                Assert.Empty(Tree(form).Nodes);
            }
        }

        [Fact]
        public void OnlyTheListedItemsOfASearchJoinTheGroups()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = StartWithTwoFiles(workspace))
            {
                SelectionControl selection = App.Selection(form);
                Private.Get<ToolStripComboBox>(selection, "searchToolStripComboBox").Text = "q2";
                Private.Click(selection, "searchGoToolStripButton_Click");
                // Search and clear rebuild the list, and every item has to be back in a group.
                Private.Click(selection, "searchClearToolStripButton_Click");

                int grouped = 0;
                foreach (ListViewGroup group in List(form).Groups)
                {
                    grouped += group.Items.Count;
                }

                Assert.Equal(List(form).Items.Count, grouped);
            }
        }

        [Fact]
        public void AShiftClickFromAHiddenNodeHighlightsOnlyTheClickedNode()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = StartWithTwoFiles(workspace))
            {
                App.Selection(form).SetView(SelectionControl.ViewType.Tree);
                Private.Click(App.Selection(form), "expandAllTreeToolStripMenuItem_Click");
                TreeNode sample = Tree(form).Nodes[0].Nodes[0].Nodes[0];
                Private.Call(Tree(form), "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(sample, MouseButtons.Left, 1, 0, 0));
                // Collapsing the file hides the highlighted sample, the anchor of a shift-click.
                Tree(form).Nodes[0].Collapse();

                // Shift held down in Mono's keyboard state, which Control.ModifierKeys reads
                object keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField(
                    "Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Private.Get<byte[]>(keyboard, "key_state_table")[(int)Keys.ShiftKey] = 0x80;
                try
                {
                    Private.Call(Tree(form), "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(Tree(form).Nodes[1], MouseButtons.Left, 1, 0, 0));
                }
                finally
                {
                    // The key table is static, so Shift is released even if the click throws;
                    // otherwise later tests would run with it held.
                    Private.Get<byte[]>(keyboard, "key_state_table")[(int)Keys.ShiftKey] = 0;
                }

                // With its anchor hidden, the shift-click does not span a range.
                Assert.Equal(new[] { Tree(form).Nodes[1] }, Tree(form).SelectedNodes);
            }
        }
    }
}
