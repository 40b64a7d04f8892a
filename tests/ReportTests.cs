using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ChartManager.Controls;
using Xunit;

namespace ChartManager.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Opens the editor as Reports > Edit... does, edits in it and closes it with OK or Cancel.
        /// </summary>
        private static void Edit(ChartManagerForm form, System.Action<ReportEditorForm> edit, string button)
        {
            // The handler answers only the report editor. Its result tells Dialogs whether the
            // dialog was taken.
            Dialogs.Answer(delegate(Form dialog)
            {
                ReportEditorForm editor = dialog as ReportEditorForm;
                if (editor != null)
                {
                    edit(editor);
                    Private.Get<Button>(editor, button).PerformClick();
                }

                return editor != null;
            }, delegate { Private.Click(form, "editToolStripMenuItem_Click"); });
        }

        private static Report Edited(ReportEditorForm editor)
        {
            // The grid edits this report object itself, so changes made through it are what OK
            // keeps or Cancel drops.
            return (Report)Private.Get<PropertyGrid>(editor, "reportPropertyGrid").SelectedObject;
        }

        /// <summary>
        /// Reports are the entries that check on click. The checked one, the selected report, is
        /// marked with "*".
        /// </summary>
        internal static List<string> ReportsMenu(ChartManagerForm form)
        {
            List<string> entries = new List<string>();
            foreach (ToolStripItem item in Private.Get<ToolStripDropDownButton>(form, "reportsToolStripDropDownButton").DropDownItems)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null && menuItem.CheckOnClick)
                {
                    entries.Add((menuItem.Checked ? "*" : "") + menuItem.Text);
                }
            }

            return entries;
        }

        [Fact]
        public void OkKeepsTheReportsEditedInTheEditorAndCancelDropsThem()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                // Cancel runs first, so the OK pass starts from the single default report.
                foreach (string button in new[] { "cancelButton", "okButton" })
                {
                    Edit(form, delegate(ReportEditorForm editor)
                    {
                        Private.Click(editor, "newButton_Click");
                        Edited(editor).Name = "Second";
                        Edited(editor).StatisticsMean = true;
                    }, button);
                    Assert.Equal(button == "okButton" ? new[] { "Default Report", "*Second" } : new[] { "*Default Report" }, ReportsMenu(form));
                }

                // A fresh manager reads the workspace again, which shows that OK saved the reports
                // and not just the menu.
                WorkspaceManager stored = new WorkspaceManager();
                stored.Reset();
                Assert.Equal(2, stored.Reports.Count);
                Assert.True(stored.Reports.GetSelected().StatisticsMean);
            }
        }

        [Fact]
        public void TheEditorKeepsOneReportAndSelectsTheNextAfterADelete()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                Edit(form, delegate(ReportEditorForm editor)
                {
                    Button delete = Private.Get<Button>(editor, "deleteButton");
                    // With one report Delete is disabled, so the last report can't be removed.
                    Assert.False(delete.Enabled);
                    Private.Click(editor, "newButton_Click");
                    Edited(editor).Name = "Second";
                    Private.Click(editor, "newButton_Click");
                    Edited(editor).Name = "Third";
                    // Index 1 is "Second", between the default report and "Third".
                    Private.Get<ListBox>(editor, "reportListBox").SelectedIndex = 1;

                    Private.Click(editor, "deleteButton_Click");
                    // After a delete the selection moves to the next report, and the grid shows
                    // the editor's selected report.
                    Assert.Equal("Third", Edited(editor).Name);
                    Assert.Same(Edited(editor), editor.Reports.GetSelected());
                    Private.Click(editor, "deleteButton_Click");
                    Assert.False(delete.Enabled);
                }, "okButton");

                Assert.Equal(new[] { "*Default Report" }, ReportsMenu(form));
            }
        }

        [Fact]
        public void ClickingAReportInTheMenuSelectsItAndRedrawsTheChart()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = ChartTests.Charted(workspace, delegate { }, "G1,S1,C1,1", "G1,S1,C2,2"))
            {
                Edit(form, delegate(ReportEditorForm editor)
                {
                    Private.Click(editor, "newButton_Click");
                    Edited(editor).Name = "Combined";
                    Edited(editor).YAxisGrouping = Report.AxisGroupingTypes.Combined;
                }, "okButton");
                // Combined puts both compounds into one pane; the default report draws them in
                // two.
                Assert.Single(App.Chart(form).PaneList);

                ToolStripDropDownButton menu = Private.Get<ToolStripDropDownButton>(form, "reportsToolStripDropDownButton");
                // Report entries begin at index 2 of the drop-down: [2] is the default report, [3]
                // the one made here.
                Private.Call(form, "reportToolStripMenuItem_Click", menu.DropDownItems[2], System.EventArgs.Empty);

                Assert.Equal(new[] { "*Default Report", "Combined" }, ReportsMenu(form));
                Assert.Equal(2, App.Chart(form).PaneList.Count);
                WorkspaceManager stored = new WorkspaceManager();
                stored.Reset();
                // The menu click is saved to the workspace as well.
                Assert.Equal("Default Report", stored.Reports.GetSelected().Name);
            }
        }

        [Fact]
        public void AChangedSourceExtractsTheValuesAgain()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = ChartTests.Charted(workspace, delegate { }, "G1,S1,C1,1"))
            {
                Assert.Equal(1, App.Chart(form).PaneList[0].CurveList[0].Points[0].Y);

                Edit(form, delegate(ReportEditorForm editor) { Edited(editor).YAxisValue = "rt"; }, "okButton");
                // Under "rt" the row valued 1 reads 1.5, and the stored value is replaced.
                Assert.Equal("1.5", App.StoredItems(App.Manager(form))["0\n0\n0\n0"].DataValue);
                Assert.Equal(1.5, App.Chart(form).PaneList[0].CurveList[0].Points[0].Y);

                Edit(form, delegate(ReportEditorForm editor)
                {
                    Edited(editor).YAxisValue = "analconc";
                    Edited(editor).DataCompoundPeakType = Report.DataCompoundPeakTypes.ConfirmationIonPeak1;
                }, "okButton");
                // Under the first confirmation ion peak the same compound reads 101.
                Assert.Equal(101, App.Chart(form).PaneList[0].CurveList[0].Points[0].Y);
            }
        }

        [Fact]
        public void EveryCompoundIsReadAgainUnderAnotherPeakType()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = ChartTests.Charted(workspace, delegate { }, "G1,S1,C1,1", "G1,S1,C2,2", "G1,S2,C1,3", "G1,S2,C2,4", "G2,S3,C1,5"))
            {
                Edit(form, delegate(ReportEditorForm editor) { Edited(editor).DataCompoundPeakType = Report.DataCompoundPeakTypes.ConfirmationIonPeak1; }, "okButton");

                QLDItems items = App.StoredItems(App.Manager(form));
                // Rows 1 to 5 read 101 to 105, so no compound in any sample or group keeps its old
                // value.
                Assert.Equal(new[] { "101", "102", "103", "104", "105" }, new[] { items["0\n0\n0\n0"].DataValue,
                    items["0\n0\n0\n1"].DataValue, items["0\n0\n1\n0"].DataValue, items["0\n0\n1\n1"].DataValue, items["0\n1\n0\n0"].DataValue });
            }
        }

        [Fact]
        public void AReportMadeWithNewCanBeChosenFromTheMenu()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                Edit(form, delegate(ReportEditorForm editor) { Private.Click(editor, "newButton_Click"); }, "okButton");
                ToolStripDropDownButton menu = Private.Get<ToolStripDropDownButton>(form, "reportsToolStripDropDownButton");

                Private.Call(form, "reportToolStripMenuItem_Click", menu.DropDownItems[2], System.EventArgs.Empty);
                Private.Call(form, "reportToolStripMenuItem_Click", menu.DropDownItems[3], System.EventArgs.Empty);

                // New names the report "Default Report 2", and its entry at index 3 selects it.
                Assert.Equal(new[] { "Default Report", "*Default Report 2" }, ReportsMenu(form));
            }
        }

        [Fact]
        public void TheValueDropDownListsTheImportedValueNames()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = App.Start())
            {
                App.Drop(form, workspace.Qld("A.qld", "G1,S1,C1,1"));
                List<object> values = new List<object>();

                Edit(form, delegate(ReportEditorForm editor)
                {
                    GridItem item = Private.Get<PropertyGrid>(editor, "reportPropertyGrid").SelectedGridItem;
                    // The "Y Axis" category sits at the root of the grid items, above the selected
                    // item.
                    while (item.Parent != null)
                    {
                        item = item.Parent;
                    }

                    // The values the grid's drop-down lists, asked as the grid asks them
                    GridItem yValue = item.GridItems["Y Axis"].GridItems["Value"];
                    foreach (object value in yValue.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)yValue))
                    {
                        values.Add(value);
                    }
                }, "cancelButton");

                // The names come from the imported file, so the list is checked after a drop.
                Assert.Contains("analconc", values);
                Assert.Contains("rt", values);
            }
        }
    }
}
