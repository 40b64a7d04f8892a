using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ChartManager.Controls;
using Xunit;

namespace ChartManager.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheFormBuiltAsTheProgramBuildsItOpensAnEmptyWorkspace()
        {
            // The form is built directly, with no helper, as the program builds it.
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = new ChartManagerForm())
            {
                Assert.True(form.OK);
                // The checks come after Show and DoEvents, so the shown form's pending messages
                // have been handled.
                form.Show();
                Application.DoEvents();

                Assert.True(File.Exists(workspace.File("Workspace.db3")));
                Assert.StartsWith(workspace.File("Workspace.db3") + " - ", form.Text);
                Assert.Empty(Private.Get<SelectionControl>(form, "selectionContol").Items);
                Assert.Empty(Private.Get<ZedGraph.ZedGraphControl>(form, "chartControl").MasterPane.PaneList);
                Assert.Equal(new[] { "*Default Report" }, ReportTests.ReportsMenu(form));
            }
        }

        [Fact]
        public void HelpHandsTheHelpFileAndItsTopicToTheViewer()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                string viewer = workspace.File("viewer.sh");
                // The script writes its first argument to a temporary file and then renames it, so
                // the poll never reads a half-written result.
                File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.out\"\n");
                Process.Start("chmod", "+x " + viewer).WaitForExit();
                // The help click starts this script as the viewer.
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);

                Private.Click(form, "helpToolStripButton_Click");

                // The viewer runs as its own process, so the test waits up to 50 x 100 ms = 5 s.
                for (int wait = 0; wait < 50 && !File.Exists(viewer + ".out"); wait++)
                {
                    Thread.Sleep(100);
                }

                // The help file beside the program, then its topic
                string argument = File.ReadAllText(viewer + ".out").Trim();
                Assert.Matches("^" + Regex.Escape(Application.StartupPath) + "/[^/]+\\.chm::/[^/]+\\.htm$", argument);
            }
        }
    }
}
