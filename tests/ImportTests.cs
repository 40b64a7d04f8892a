using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ChartManager.Controls;
using Xunit;

namespace ChartManager.Tests
{
    /// <summary>
    /// Each test works in a fresh TempWorkspace and form. Item IDs are indexes joined by "\n":
    /// file, then group, sample and compound. So "0\n1\n0\n0" is the first compound of the first
    /// sample of the second group of the first file.
    /// </summary>
    public class ImportTests
    {
        [Fact]
        public void DroppedFilesAreImportedWithTheirItemsAndDatasetsSelected()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                // A gives 1 file, 2 groups, 2 samples and 3 compounds, 8 items. B gives 4, so
                // there are 12 in all.
                string a = workspace.Qld("A.qld", "G1,S1,C1,1", "G1,S1,C2,2", "G2,S2,C1,3");
                string b = workspace.Qld("B.qld", "G1,S1,C1,4");

                App.Drop(form, a, b);

                QLDItems items = App.Selection(form).Items;
                Assert.Equal(12, items.Count);
                Assert.Equal(a, items["0"].Name);
                Assert.Equal(b, items["1"].Name);
                Assert.True(items["0"].Selected && items["1"].Selected);
                // After the import only the two file items are selected.
                Assert.Equal(new[] { "0", "1" }, SelectedIDs(App.StoredItems(App.Manager(form))));

                ListView list = Private.Get<ListView>(App.Selection(form), "itemListView");
                // The list holds one entry per distinct name, so each group has two: A and B, G1
                // and G2, S1 and S2, C1 and C2.
                Assert.Equal(new[] { 2, 2, 2, 2 }, new[] {
                    list.Groups[0].Items.Count, list.Groups[1].Items.Count, list.Groups[2].Items.Count, list.Groups[3].Items.Count });
            }
        }

        [Fact]
        public void AutoSelectSelectsAgainTheNamesSelectedBeforeTheImport()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                App.Drop(form, workspace.Qld("A.qld", "G1,S1,C1,1", "G1,S1,C2,2"));
                QLDItems items = App.Selection(form).Items;
                items["0\n0\n0\n0"].Selected = true;
                App.Manager(form).SaveItemSelections(items);

                // B's C1 has the name ticked before, so "1\n0\n0\n0" is selected again. A's C2
                // stays unticked.
                App.Drop(form, workspace.Qld("B.qld", "G1,S1,C1,1", "G1,S1,C2,2"));

                Assert.Equal(new[] { "0", "1", "0\n0\n0\n0", "1\n0\n0\n0" }, SelectedIDs(App.StoredItems(App.Manager(form))));
            }
        }

        [Fact]
        public void AFileWithoutTheImportExtensionIsSkipped()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                // The content stays a valid import file; only the extension changes.
                string text = Path.ChangeExtension(workspace.Qld("A.qld", "G1,S1,C1,1"), ".txt");
                File.Move(workspace.File("A.qld"), text);

                App.Drop(form, text);

                Assert.Empty(App.Selection(form).Items);
            }
        }

        [Fact]
        public void AFileThatCantBeReadLeavesTheProgramRunningAndTheNextFileIsImported()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                // XML with a document type declaration, which the program's XML readers refuse
                string declared = workspace.File("D.qld");
                // X.qld only supplies the content and is never dropped.
                File.WriteAllText(declared, "<!DOCTYPE QUANTIFY>" + File.ReadAllText(workspace.Qld("X.qld", "G1,S1,C1,1")));

                App.Drop(form, declared, workspace.Qld("A.qld", "G1,S1,C1,2"));

                // A is numbered 1, after the refused file's place, which shows the loop went on
                // past the failure.
                QLDItems items = App.StoredItems(App.Manager(form));
                Assert.Equal(new[] { "1", "1\n0", "1\n0\n0", "1\n0\n0\n0" }, new List<string>(items.Keys));
                Assert.Equal("2", items["1\n0\n0\n0"].DataValue);
            }
        }

        [Fact]
        public void AFileImportedAgainReplacesTheOldOneOnlyWhenTheUserAgrees()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                string a = workspace.Qld("A.qld", "G1,S1,C1,1");
                App.Drop(form, a, workspace.Qld("B.qld", "G1,S1,C1,1"));

                App.Drop(form, DialogResult.No, a);
                Assert.Equal(a, App.Selection(form).Items["0"].Name);

                // The replacement takes the next free index, 2, and index 0 is not reused. B's 4
                // items plus A's 4 make 8.
                App.Drop(form, DialogResult.Yes, a);
                QLDItems items = App.Selection(form).Items;
                Assert.Equal(8, items.Count);
                Assert.False(items.ContainsKey("0"));
                Assert.Equal(a, items["2"].Name);
            }
        }

        [Fact]
        public void RemoveTakesTheHighlightedFileAndAllItsItems()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                string a = workspace.Qld("A.qld", "G1,S1,C1,1");
                string b = workspace.Qld("B.qld", "G1,S1,C1,1");
                App.Drop(form, a, b);
                SelectionControl selection = App.Selection(form);

                // A file's list entry is keyed by its path.
                Private.Get<ListView>(selection, "itemListView").Items[a].Selected = true;
                Dialogs.Answer(DialogResult.Yes, null, delegate { Private.Click(selection, "removeFileToolStripMenuItem_Click"); });
                Assert.Equal(new[] { "1", "1\n0", "1\n0\n0", "1\n0\n0\n0" }, new List<string>(selection.Items.Keys));

                selection.SetView(SelectionControl.ViewType.Tree);
                QLDTreeView tree = Private.Get<QLDTreeView>(selection, "itemTreeView");
                // After the first removal Nodes[0] is B, the only file left.
                tree.SelectedNodes.Add(tree.Nodes[0]);
                Dialogs.Answer(DialogResult.Yes, null, delegate { Private.Click(selection, "removeFileToolStripMenuItem_Click"); });
                Assert.Empty(selection.Items);
                Assert.Empty(App.StoredItems(App.Manager(form)));
            }
        }

        [Fact]
        public void AHighlightedNameThatIsNoFileRemovesNothingAndTheNextFileGoes()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                App.Drop(form, workspace.Qld("A.qld", "G1,S1,C1,1"), workspace.Qld("B.qld", "G1,S9,C1,2"));
                SelectionControl selection = App.Selection(form);
                selection.SetView(SelectionControl.ViewType.Tree);
                QLDTreeView tree = Private.Get<QLDTreeView>(selection, "itemTreeView");
                // B's sample is highlighted before B itself, so the removal meets the non-file
                // first.
                tree.SelectedNodes.Add(tree.Nodes[1].Nodes[0].Nodes[0]);
                tree.SelectedNodes.Add(tree.Nodes[1]);

                Dialogs.Answer(DialogResult.Yes, null, delegate { Private.Click(selection, "removeFileToolStripMenuItem_Click"); });

                QLDItems items = App.StoredItems(App.Manager(form));
                // Only A's items remain, and A is still selected.
                Assert.Equal(new[] { "0", "0\n0", "0\n0\n0", "0\n0\n0\n0" }, new List<string>(items.Keys));
                Assert.Equal("1", items["0\n0\n0\n0"].DataValue);
                Assert.True(items["0"].Selected);
            }
        }

        [Fact]
        public void AnImportWithoutAutoSelectKeepsTheEarlierTicks()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = ChartTests.Charted(workspace, delegate { }, "G1,S1,C1,1"))
            {
                // Charted left every item of the first file ticked, and auto-select is off for the
                // next drop.
                Private.Get<ToolStripButton>(form, "autoToolStripButton").Checked = false;

                App.Drop(form, workspace.Qld("B.qld", "G1,S1,C1,2"));

                Assert.Equal(new[] { "0", "0\n0", "0\n0\n0", "0\n0\n0\n0" }, SelectedIDs(App.Selection(form).Items));
                // The chart still plots the first file's value 1, not B's 2.
                Assert.Equal(1, App.Chart(form).PaneList[0].CurveList[0].Points[0].Y);
            }
        }

        [Fact]
        public void ACompoundWithoutTheValueLeavesTheRestOfTheFileRead()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                // The first row has no value.
                App.Drop(form, workspace.Qld("A.qld", "G1,S1,C1,", "G1,S1,C2,2", "G1,S2,C1,3", "G2,S3,C1,4"));
                QLDItems items = App.StoredItems(App.Manager(form));

                // The valueless C1 still holds compound index 0, so C2 is at index 1. The rows
                // after it are read.
                Assert.Equal(new[] { "2", "3", "4" }, new[] { items["0\n0\n0\n1"].DataValue, items["0\n0\n1\n0"].DataValue, items["0\n1\n0\n0"].DataValue });
            }
        }

        [Fact]
        public void EachItemTypeIsStoredWithItsValueAndItsValueNames()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                App.Drop(form, workspace.Qld("A.qld", "G1,S1,C1,1.5"));
                QLDItems items = App.StoredItems(App.Manager(form));

                Assert.Equal(QLDItem.Types.Group, items["0\n0"].Type);
                Assert.Equal("G1", items["0\n0"].Name);
                Assert.Equal("Analyte, s1", items["0\n0\n0"].AdditionalInformation);
                Assert.Equal("name", items["0\n0\n0"].ValueType);
                Assert.Equal("S1", items["0\n0\n0"].DataValue);
                Assert.Equal("analconc", items["0\n0\n0\n0"].ValueType);
                Assert.Equal("1.5", items["0\n0\n0\n0"].DataValue);

                WorkspaceManager manager = App.Manager(form);
                // Sorted because the test does not rely on the order GetValuesOfType returns.
                Assert.Equal(new[] { "name" }, manager.GetValuesOfType(QLDItem.Types.Dataset));
                Assert.Equal(new[] { "name", "sampleid", "type" }, Sorted(manager.GetValuesOfType(QLDItem.Types.Sample)));
                Assert.Equal(new[] { "analconc", "name", "rt" }, Sorted(manager.GetValuesOfType(QLDItem.Types.Compound)));
            }
        }

        /// <summary>
        /// Sorts in place and returns the same array.
        /// </summary>
        private static string[] Sorted(string[] values)
        {
            System.Array.Sort(values);
            return values;
        }

        /// <summary>
        /// Keeps the collection's order, so the expected lists in the tests fix that order too.
        /// </summary>
        internal static List<string> SelectedIDs(QLDItems items)
        {
            List<string> ids = new List<string>();
            foreach (QLDItem item in items.Values)
            {
                if (item.Selected)
                {
                    ids.Add(item.ID);
                }
            }

            return ids;
        }
    }
}
