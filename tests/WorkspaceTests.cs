using System.IO;
using System.Windows.Forms;
using ChartManager.Properties;
using Xunit;

namespace ChartManager.Tests
{
    public class WorkspaceTests
    {
        /// <summary>
        /// One group with two samples gives 6 items: file, G1, S1, S2 and a C1 under each sample.
        /// </summary>
        private static readonly string[] Rows = { "G1,S1,C1,1.5", "G1,S2,C1,2.5" };

        [Fact]
        public void NewAsksBeforeOverwritingAndStartsAnEmptyWorkspace()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                App.Drop(form, workspace.Qld("A.qld", Rows));
                int count = App.Selection(form).Items.Count;

                // No keeps the workspace; Yes empties it.
                Dialogs.Answer(DialogResult.No, null, delegate { Private.Click(form, "newToolStripMenuItem_Click"); });
                Assert.Equal(count, App.Selection(form).Items.Count);

                Dialogs.Answer(DialogResult.Yes, null, delegate { Private.Click(form, "newToolStripMenuItem_Click"); });
                Assert.Empty(App.Selection(form).Items);
                Assert.Empty(App.StoredItems(App.Manager(form)));
                // The new workspace goes back to the default connection.
                Assert.Equal(Settings.Default.ConnectionString, Settings.Default.CurrentConnectionString);
            }
        }

        [Fact]
        public void SaveAsCopiesTheWorkspaceAndSwitchesToIt()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                App.Drop(form, workspace.Qld("A.qld", Rows));
                string copy = workspace.File("Copy.db3");

                Dialogs.Answer(DialogResult.OK, copy, delegate { Private.Click(form, "saveAsToolStripMenuItem_Click"); });

                Assert.True(File.Exists(copy));
                Assert.StartsWith(copy + " - ", form.Text);
                // The copy holds the imported items, so the switch did not start empty.
                Assert.Equal(6, App.StoredItems(App.Manager(form)).Count);

                // A copy that fails leaves the open workspace as it is
                Dialogs.Answer(DialogResult.OK, workspace.File("Missing/Copy.db3"), delegate { Private.Click(form, "saveAsToolStripMenuItem_Click"); });
                Assert.StartsWith(copy + " - ", form.Text);
                Assert.Equal(6, App.Selection(form).Items.Count);
            }
        }

        [Fact]
        public void OpenShowsTheChosenWorkspaceWithItsItemsSelectionsAndReports()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            {
                string other = workspace.File("Other.db3");
                // Other.db3 is filled first, in a form of its own.
                TempWorkspace.Use(other);
                using (ChartManagerForm form = App.Start())
                {
                    App.Drop(form, workspace.Qld("A.qld", Rows));
                    App.Manager(form).Reports[0].Name = "Kept";
                    // The renamed report is saved, so the later open has to read it from
                    // Other.db3.
                    App.Manager(form).SaveReports();
                }

                // The second start uses the original workspace, which has no items.
                TempWorkspace.Use(workspace.File("Workspace.db3"));
                using (ChartManagerForm form = App.Start())
                {
                    Assert.Empty(App.Selection(form).Items);

                    Dialogs.Answer(DialogResult.OK, other, delegate { Private.Click(form, "openToolStripMenuItem_Click"); });

                    Assert.StartsWith(other + " - ", form.Text);
                    Assert.Equal(6, App.Selection(form).Items.Count);
                    // Selections saved with Other.db3 come back with it.
                    Assert.True(App.Selection(form).Items["0"].Selected);
                    Assert.Equal("Kept", App.Manager(form).Reports.GetSelected().Name);
                }
            }
        }

        [Fact]
        public void TheNextStartOpensTheLastChosenWorkspace()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            {
                string copy = workspace.File("Copy.db3");
                using (ChartManagerForm form = App.Start())
                {
                    Dialogs.Answer(DialogResult.OK, copy, delegate { Private.Click(form, "saveAsToolStripMenuItem_Click"); });
                }

                // A new start begins from the default settings
                Settings.Default.CurrentConnectionString = Settings.Default.ConnectionString;
                // CurrentConnectionString was reset, so this start finds the copy by some means
                // other than that setting.
                using (ChartManagerForm form = App.Start())
                {
                    Assert.StartsWith(copy + " - ", form.Text);
                }
            }
        }

        [Fact]
        public void SaveAsOntoTheOpenWorkspaceKeepsItWhole()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                App.Drop(form, workspace.Qld("A.qld", Rows));
                string title = form.Text;

                // Saving onto the open file must not lose its items: the title and all 6 items
                // remain.
                Dialogs.Answer(DialogResult.OK, workspace.File("Workspace.db3"), delegate { Private.Click(form, "saveAsToolStripMenuItem_Click"); });

                Assert.Equal(title, form.Text);
                Assert.Equal(6, App.StoredItems(App.Manager(form)).Count);
            }
        }
    }
}
