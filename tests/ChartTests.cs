using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using ZedGraph;

namespace ChartManager.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// Starts with a file imported and all its items ticked, under a report set up by change.
        /// </summary>
        internal static ChartManagerForm Charted(TempWorkspace workspace, System.Action<Report> change, params string[] rows)
        {
            ChartManagerForm form = App.Start();
            change(App.Manager(form).Reports.GetSelected());
            App.Drop(form, workspace.Qld("A.qld", rows));
            Private.Click(App.Selection(form), "selectAllListToolStripMenuItem_Click");
            return form;
        }

        private static List<double> Ys(GraphPane pane, int curve)
        {
            List<double> ys = new List<double>();
            for (int i = 0; i < pane.CurveList[curve].Points.Count; i++)
            {
                ys.Add(pane.CurveList[curve].Points[i].Y);
            }

            return ys;
        }

        [Fact]
        public void TheChartShowsAPanePerSelectedCompoundWithTheValuesOfTheFile()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = Charted(workspace, delegate { }, "G1,S1,C1,1", "G1,S1,C2,4", "G1,S2,C1,2", "G1,S2,C2,5", "G2,S3,C1,3"))
            {
                MasterPane chart = App.Chart(form);
                Assert.Equal(2, chart.PaneList.Count);
                Assert.Equal(new[] { "S1", "S2", "S3" }, chart.PaneList[0].XAxis.Scale.TextLabels);
                Assert.Equal("C1", chart.PaneList[0].CurveList[0].Label.Text);
                Assert.Equal(new[] { 1.0, 2, 3 }, Ys(chart.PaneList[0], 0));
                Assert.Equal(3, chart.PaneList[0].CurveList[0].Points[2].X);
                Assert.Equal(new[] { 4.0, 5, PointPair.Missing }, Ys(chart.PaneList[1], 0));
            }
        }

        [Fact]
        public void CombinedPutsEveryCompoundAndItsStatisticsOnOnePane()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = Charted(workspace, delegate(Report report)
            {
                report.YAxisGrouping = Report.AxisGroupingTypes.Combined;
                report.StatisticsMaximum = true;
                report.StatisticsFormat = Report.NumberFormats.SignificantFigures;
                report.StatisticsPlaces = 2;
            }, "G1,S1,C1,1.234", "G1,S1,C2,4", "G1,S2,C1,2", "G1,S2,C2,5"))
            {
                MasterPane chart = App.Chart(form);
                Assert.Single(chart.PaneList);
                Assert.Equal(2, chart.PaneList[0].CurveList.Count);
                TextObj statistics = (TextObj)chart.PaneList[0].GraphObjList["Statistics"];
                Assert.Equal("Statistics for C1...\nMaximum: 2\nStatistics for C2...\nMaximum: 5", statistics.Text);
            }
        }

        [Fact]
        public void ChartPerPageShowsOneCompoundAtATimeAndSteps()
        {
            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = Charted(workspace, delegate(Report report) { report.ChartPerPage = true; },
                "G1,S1,C1,1", "G1,S1,C2,2", "G1,S1,C3,3"))
            {
                List<string> shown = new List<string>();
                shown.Add(App.Chart(form).PaneList[0].CurveList[0].Label.Text);
                foreach (string button in new[] { "nextToolStripSplitButton_ButtonClick", "nextToolStripSplitButton_ButtonClick",
                    "nextToolStripSplitButton_ButtonClick", "previousToolStripButton_Click" })
                {
                    Private.Click(form, button);
                    Assert.Single(App.Chart(form).PaneList);
                    shown.Add(App.Chart(form).PaneList[0].CurveList[0].Label.Text);
                }

                Assert.Equal(new[] { "C1", "C2", "C3", "C1", "C3" }, shown);
                ToolStripSplitButton next = Private.Get<ToolStripSplitButton>(form, "nextToolStripSplitButton");
                Private.Call(form, "nextToolStripSplitButton_Click", next.DropDownItems["C2"], System.EventArgs.Empty);
                Assert.Equal("C2", App.Chart(form).PaneList[0].CurveList[0].Label.Text);
            }
        }

        [Fact]
        public void PointsBeyondThreeDeviationsAreOutliersAndTheRelativeScaleStartsAtTheFirstValue()
        {
            string[] rows = new string[12];
            for (int i = 0; i < 12; i++)
            {
                rows[i] = "G1,S" + (i + 10) + ",C1," + (i == 11 ? "30" : (10 + i % 2).ToString());
            }

            using (TempWorkspace workspace = new TempWorkspace())
            using (ChartManagerForm form = Charted(workspace, delegate { }, rows))
            {
                IPointList points = App.Chart(form).PaneList[0].CurveList[0].Points;
                Assert.Equal(2, points[11].Z);
                Assert.Equal(0, points[10].Z);

                App.Manager(form).Reports.GetSelected().YAxisScale = Report.AxisScaleTypes.Relative;
                Private.Call(form, "SetupChart");
                Assert.Equal(new[] { 0.0, 1, 0 }, Ys(App.Chart(form).PaneList[0], 0).GetRange(0, 3));
                Assert.Equal(20, App.Chart(form).PaneList[0].CurveList[0].Points[11].Y);
            }
        }

        [Fact]
        public void StatisticsLeaveOutMissingValues()
        {
            Calculations calculations = new Calculations();
            PointPairList values = new PointPairList();
            values.Add(1, 2);
            values.Add(2, double.MaxValue);
            values.Add(3, 4);

            Assert.True(calculations.CalculateStatistics(values));
            Assert.Equal(3, calculations.Mean);
            Assert.Equal(4, calculations.Maximum);
            Assert.Equal(2, calculations.Minimum);
            Assert.Equal(2, calculations.StandardDeviation2, 10);
            Assert.Equal(3, calculations.StandardDeviation3, 10);
            Assert.Equal(1.0 / 3, calculations.CoefficientOfVariation, 10);
            Assert.Equal(100.0 / 3, calculations.RelativeStandardDeviation, 10);

            // Equal fractional readings: rounding must not make the deviation NaN
            PointPairList equal = new PointPairList();
            equal.Add(1, 0.1);
            equal.Add(2, 0.1);
            equal.Add(3, 0.1);
            Assert.True(calculations.CalculateStatistics(equal));
            Assert.Equal(0, calculations.StandardDeviation2, 6);

            PointPairList missing = new PointPairList();
            missing.Add(1, double.MaxValue);
            Assert.False(calculations.CalculateStatistics(missing));
        }
    }
}
