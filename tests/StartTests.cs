using System.IO;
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
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = new ChartManagerForm())
            {
                Assert.True(form.OK);
                form.Show();
                Application.DoEvents();

                Assert.True(File.Exists(workspace.File("Workspace.db3")));
                Assert.StartsWith(workspace.File("Workspace.db3") + " - ", form.Text);
                Assert.Empty(Private.Get<SelectionControl>(form, "selectionContol").Items);
                Assert.Empty(Private.Get<ZedGraph.ZedGraphControl>(form, "chartControl").MasterPane.PaneList);
            }
        }
    }
}
