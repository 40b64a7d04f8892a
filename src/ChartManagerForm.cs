/*
 * Drives a trend-charting window: after a security check it wires a selection control and a
 * ZedGraph chart to a WorkspaceManager, then redraws the chart whenever the selection, the chosen
 * report, the workspace file or the per-page chart changes. SetupChart does the drawing: it reads
 * the selected Report, gathers the group names that have selected items of the report's Y type,
 * asks the manager for X labels and Y points, marks points outside the StandardDeviation3 band,
 * and builds one pane per group, one shared pane, or only the current group's pane. The two
 * helpers in the Statistics region draw the bands, lines and text label. The workspace handlers
 * switch the connection string, store it in the user registry, reset both the manager and the
 * selection control, then rebuild the reports menu and, in most cases, the chart.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace ChartManager
{
	internal partial class ChartManagerForm : Form
	{ 
        /// <summary>
        /// Has the same parameter list as MyContextMenuBuilder, but the constructor subscribes that
        /// method through ZedGraph's own delegate type, not this one.
        /// </summary>
        public delegate void ContextMenuBuilderEventHandler(ZedGraph.ZedGraphControl control, ContextMenuStrip menuStrip, Point mousePt, ZedGraph.ZedGraphControl.ContextMenuObjectState objState);

        /// <summary>
        /// The one workspace instance for the form: the constructor resets it and hands it to the
        /// selection control, so both read and save through the same object.
        /// </summary>
        private WorkspaceManager manager = new WorkspaceManager();
        /// <summary>
        /// Added to selectionPanel only when the constructor gets past the security checks. Its
        /// Items collection, indexed by ID, is what SetupChart reads for selections and what the
        /// save and update calls receive.
        /// </summary>
        private ChartManager.Controls.SelectionControl selectionContol = new ChartManager.Controls.SelectionControl();
        /// <summary>
        /// Name of the group drawn when the selected report shows one chart per page.
        /// UpdateNavigationButtons replaces an empty value, or a name that is no longer among the
        /// groups, with the first group.
        /// </summary>
        private string currentChart = "";

        private MassLynxSecurity.SecureApp secureApp;
        /// <summary>
        /// Set only on the constructor's last line, so it stays false when logon or the security
        /// enquiry fails and the early return skips all wiring.
        /// </summary>
        private bool ok;

        /// <summary>
        /// Lets the code that creates the form check whether construction finished; when false, the
        /// selection control was never added and no chart handlers are attached.
        /// </summary>
        public bool OK
        {
            get
            {
                return this.ok;
            }
        }

        internal ChartManagerForm() 
		{
			// Has to run first: it creates the controls used below and the form whose Handle goes
			// to the security enquiry.
			InitializeComponent();

            // security
            this.secureApp = new MassLynxSecurity.SecureApp("CompoundMethodDatabase");
            // A failed logon returns before any wiring, so ok stays false and the form has no
            // selection control.
            if (!this.secureApp.LoggedOn())
            {
                return;
            }
            this.secureApp.AddWindowToMassLynxLockList();
            // Reading this.Handle creates the window handle if it does not exist yet. The numeric
            // argument is passed unchanged, and only a zero return stops the setup.
            int returnVal = MassLynxSecurity.SecureApp.SecurityEnquire(this.Handle, 3222, IntPtr.Zero);
            if (returnVal == 0) // error code
            {
                return;
            }

            if (this.manager != null && this.selectionContol != null)
            {
                // Reset runs before the selection control is given the manager.
                this.manager.Reset();

                // The form starts in list view. The tree and list handlers keep exactly one of
                // these two items checked.
                this.treeToolStripMenuItem.Checked = false;
                this.listToolStripMenuItem.Checked = true;

                this.selectionContol.Manager = this.manager;
                this.selectionPanel.Controls.Add(this.selectionContol);
                // Every UpdateChart event raised by the selection control redraws the chart
                // through SetupChart.
                this.selectionContol.UpdateChart += new ChartManager.Controls.UpdateChartEventHandler(SetupChart);

                // Hovering over a point shows its value as a tooltip.
                chartControl.IsShowPointValues = true;
                // ZedGraph calls this builder each time it prepares the right-click menu, so the
                // removal below applies to every opening.
                chartControl.ContextMenuBuilder += new ZedGraph.ZedGraphControl.ContextMenuBuilderEventHandler(MyContextMenuBuilder);
            }

            this.ok = true;
        }

        // Build a customized Context menu
        private void MyContextMenuBuilder(ZedGraph.ZedGraphControl control, 
                                          ContextMenuStrip menuStrip, 
                                          Point mousePt, 
                                          ZedGraph.ZedGraphControl.ContextMenuObjectState objState)
        {
            // hide items
            menuStrip.Items.RemoveByKey("show_val");
            // RemoveByKey raises no exception when no item has the key, so a menu without these
            // entries passes through unchanged.
            menuStrip.Items.RemoveByKey("set_default");
        }

        /// <summary>
        /// Runs once when the form loads: it sets the title, then fills the reports menu and draws
        /// the first chart.
        /// </summary>
        private void ChartManager_Load(object sender, EventArgs e)
        {
            // update main form title
            this.Text = ChartManager.Properties.Settings.Default.CurrentConnectionString.Substring("Data Source=".Length) + " - " + Application.ProductName;

            // update the reports menu
            UpdateReportsMenu();
            // setup chart
            SetupChart();
        }

        /// <summary>
        /// Brings the report entries in line with manager.Reports while keeping the first two
        /// designer items, the Edit... entry and its separator.
        /// </summary>
        private void UpdateReportsMenu()
        {
            // need to sync the # of menu items with the number of reports - start with removing existing items (not the 1st 2)
            if (this.reportsToolStripDropDownButton.DropDownItems.Count > 2)
            {
                // Walks backward so each RemoveAt leaves the lower indices in place: with 5 items
                // it removes index 4, then 3, then 2.
                for (int i = this.reportsToolStripDropDownButton.DropDownItems.Count - 1; i >= 2; i--)
                {
                    this.reportsToolStripDropDownButton.DropDownItems.RemoveAt(i);
                }
            }

            // add them in again
            foreach (Report item in this.manager.Reports)
            {
                // One entry per report, labelled with the report's Name.
                // reportToolStripMenuItem_Click passes this text to SetSelected to choose the
                // report.
                ToolStripMenuItem reportItem = this.reportsToolStripDropDownButton.DropDownItems.Add(item.Name) as ToolStripMenuItem;
                reportItem.CheckOnClick = true;
                // The check mirrors Report.Selected. The whole menu is rebuilt after each report
                // click, so the check marks always follow the manager rather than CheckOnClick's
                // toggle.
                reportItem.Checked = item.Selected;
                reportItem.ToolTipText = Properties.Resources.ReportItemToolTipText;
                reportItem.Click += new EventHandler(reportToolStripMenuItem_Click);
            }
        }

        /// <summary>
        /// The navigation buttons are visible only for a chart-per-page report. For such a report
        /// the next button's drop-down is refilled with one entry per group.
        /// </summary>
        private void UpdateNavigationButtons(List<string> groups)
        {
            if (this.manager != null)
            {
                // Reads ChartPerPage from the report that SetupChart is drawing, so the buttons
                // match the layout.
                Report report = this.manager.Reports.GetSelected();

                // update visibility of nav controls
                this.seperateToolStripSeparator.Visible = report.ChartPerPage;
                this.previousToolStripButton.Visible = report.ChartPerPage;
                this.nextToolStripSplitButton.Visible = report.ChartPerPage;
                
                // update drop down items of next control
                this.nextToolStripSplitButton.DropDownItems.Clear();
                if (report.ChartPerPage)
                {
                    foreach (string group in groups)
                    {
                        // Makes the first group current when no valid chart is set. With groups
                        // [A, B] and currentChart "", A is assigned; A is then in groups, so B
                        // leaves it unchanged.
                        if (this.currentChart.Length == 0 || !groups.Contains(this.currentChart))
                        {
                            this.currentChart = group;
                        }

                        ToolStripMenuItem groupItem = this.nextToolStripSplitButton.DropDownItems.Add(group) as ToolStripMenuItem;
                        // The Name matters: the next and previous handlers find the current entry
                        // with IndexOfKey, which matches on Name.
                        groupItem.Name = group;
                        groupItem.CheckOnClick = true;
                        // Only the current group's entry is checked.
                        groupItem.Checked = group.Equals(this.currentChart);
                        groupItem.ToolTipText = Properties.Resources.ChartItemToolTipText;
                        // Choosing an entry from the drop-down jumps straight to that group.
                        groupItem.Click += new EventHandler(nextToolStripSplitButton_Click);
                    }
                }
            }
        }

        private void nextToolStripSplitButton_Click(object sender, EventArgs e)
        {
            // The entry's Text holds the group name that was set when the entry was created.
            ToolStripItem item = sender as ToolStripItem;
            this.currentChart = item.Text;
            SetupChart();
        }

        private void nextToolStripSplitButton_ButtonClick(object sender, EventArgs e)
        {
            // Moves forward with wraparound. With entries [A, B, C], C is at index 2 = Count - 1,
            // so A comes next; from A, B comes next. If currentChart is not a key, IndexOfKey
            // returns -1 and index + 1 picks the first entry.
            int index = this.nextToolStripSplitButton.DropDownItems.IndexOfKey(this.currentChart);
            if (index == this.nextToolStripSplitButton.DropDownItems.Count - 1)
            {
                this.currentChart = this.nextToolStripSplitButton.DropDownItems[0].Text;
            }
            else
            {
                this.currentChart = this.nextToolStripSplitButton.DropDownItems[index + 1].Text;
            }
            SetupChart();
        }

        private void previousToolStripButton_Click(object sender, EventArgs e)
        {
            // Moves backward with wraparound: from A (index 0) it goes to the last entry, C; from
            // C it goes to B.
            int index = this.nextToolStripSplitButton.DropDownItems.IndexOfKey(this.currentChart);
            if (index == 0)
            {
                this.currentChart = this.nextToolStripSplitButton.DropDownItems[this.nextToolStripSplitButton.DropDownItems.Count - 1].Text;
            }
            else
            {
                this.currentChart = this.nextToolStripSplitButton.DropDownItems[index - 1].Text;
            }
            SetupChart();
        }

        /// <summary>
        /// Rebuilds the chart from the selected report and the current selections. With no report
        /// selected, the existing panes are only rescaled and repainted.
        /// </summary>
        private void SetupChart()
        {
            Report selectedReport = this.manager.Reports.GetSelected();
            if (selectedReport != null)
            {
                // setup the chart
                ZedGraph.MasterPane pane = this.chartControl.MasterPane;
                // Every rebuild starts from an empty pane list; the branches below add new panes
                // or reuse pane 0.
                pane.PaneList.Clear();
                pane.InnerPaneGap = 3;

                // apply chart title
                if (selectedReport.YAxisGrouping == Report.AxisGroupingTypes.Separate)
                {
                    // Separate grouping shows the report title on the master pane. Combined
                    // grouping puts it on the single graph pane further down.
                    pane.Title.Text = selectedReport.ChartTitle;
                    pane.Title.IsVisible = true;
                }
                else
                {
                    pane.Title.IsVisible = false;
                }

                pane.Fill = new ZedGraph.Fill(Color.White, Color.SteelBlue, 45.0f);
                
                if (selectedReport.YAxisGrouping == Report.AxisGroupingTypes.Combined)
                {
                    // A combined chart has a single graph pane, so the master pane gets no margin
                    // around it.
                    pane.Margin.All = 0;
                }
                else
                {
                    pane.Margin.All = 3;
                }

                // update x axis values
                List<string> xValueDisplays = new List<string>();
                List<string> xValues = new List<string>();
                // Fills both lists. xValues become the axis text labels, and xValueDisplays is
                // passed back to GetYValues for each group.
                manager.GetXValues(ref xValueDisplays, ref xValues);
                if (xValues.Count > 0)
                {
                    // TextLabels takes a string array, so the list is copied element by element.
                    string[] xData = new string[xValues.Count];
                    // add labels to graph
                    for (int i = 0; i < xValues.Count; i++)
                    {
                        xData[i] = xValues[i];
                    }

                    // only bother doing graph setup once for each Y type
                    List<string> doneTypes = new List<string>();
                    // Collects distinct group names from items that are selected, match the
                    // report's Y type, and whose parent (the item indexed by the first
                    // delimiter-separated part of the ID) is also selected.
                    foreach (QLDItem item in this.selectionContol.Items.Values)
                    {
                        // need to check that item is actually valid...
                        if (!doneTypes.Contains(item.Name) && item.Selected && item.Type == selectedReport.YAxisType)
                        {
                            string[] compoundIdentifiers = item.ID.Split(QLDItems.delimiter);
                            QLDItem compoundItem = this.selectionContol.Items[compoundIdentifiers[0]];

                            if (compoundItem != null && compoundItem.Selected)
                            {
                                // The Contains check above keeps each name once, even when several
                                // items share it.
                                doneTypes.Add(item.Name);
                            }
                        }
                    }

                    // figure out a chart layout
                    if (doneTypes.Count > 0)
                    {
                        // update the navigation buttons
                        UpdateNavigationButtons(doneTypes);

                        // colour/symbol getter
                        ZedGraph.ColorSymbolRotator rotator = new ZedGraph.ColorSymbolRotator();

                        // The first curve starts with the rotator's first symbol and colour. When
                        // auto styling is off, both are replaced by the report's fixed values and
                        // stay the same for every curve.
                        ZedGraph.SymbolType symbolType = rotator.NextSymbol;
                        Color colour = rotator.NextColor;

                        if (!selectedReport.ChartAutoSymbolColour)
                        {
                            symbolType = selectedReport.ChartLineSymbol;
                            colour = selectedReport.ChartLineColour;
                        }

                        // Shared across groups by reference, so a combined chart can gather text
                        // for all of its groups into one label.
                        string statistics = "";

                        foreach (string group in doneTypes)
                        {
                            // In per-page mode only the current group is drawn; otherwise every
                            // group is drawn.
                            if (!selectedReport.ChartPerPage || group.Equals(this.currentChart))
                            {
                                ZedGraph.GraphPane graphPane = null;
                                // have a single graph, graphs need to be combined - reuse this pane
                                if (selectedReport.YAxisGrouping == Report.AxisGroupingTypes.Combined && pane.PaneList.Count > 0)
                                {
                                    // Combined grouping: after the first group has created pane 0,
                                    // each later group adds its curve to that same pane.
                                    graphPane = pane.PaneList[0];
                                }
                                else if (selectedReport.ChartPerPage)
                                {
                                    // singular graphPane
                                    graphPane = new ZedGraph.GraphPane();
                                    if (pane.PaneList.Count == 0)
                                    {
                                        // Per-page mode draws a single pane, which is either added
                                        // or replaces pane 0.
                                        pane.Add(graphPane);
                                    }
                                    else
                                    {
                                        pane[0] = graphPane;
                                    }
                                }
                                else
                                {
                                    // need a separate graph
                                    graphPane = new ZedGraph.GraphPane();
                                    // Separate grouping without per-page mode: each group gets its
                                    // own pane, and SetLayout stacks them below.
                                    pane.Add(graphPane);
                                }

                                // apply x axis labels
                                graphPane.XAxis.Scale.TextLabels = xData;

                                // add in data to plot
                                ZedGraph.PointPairList values = new ZedGraph.PointPairList();
                                // GetYValues fills this group's points for the same X display
                                // values used for the labels.
                                manager.GetYValues(group, xValueDisplays, ref values);

                                if (values.Count > 0)
                                {

                                    // sort out the statisitics - mark outliers as 3SD exceeding
                                    Calculations calculations = new Calculations();
                                    // Outlier marking, statistic bands and the text label all
                                    // depend on this result; the curve is drawn either way.
                                    bool statisticsOk = calculations.CalculateStatistics(values);
                                    if (statisticsOk)
                                    {
                                        foreach (ZedGraph.PointPair value in values)
                                        {
                                            // A point outside Mean ± StandardDeviation3 gets Z =
                                            // 2, which the GradientByZ fill below maps to the
                                            // outlier colour. With Mean 10 and StandardDeviation3
                                            // 3, Y values 6.5 and 13.5 get Z = 2 and 12 is left
                                            // alone.
                                            if (value.Y < calculations.Mean - calculations.StandardDeviation3)
                                            {
                                                value.Z = 2.0;
                                            }
                                            else if (value.Y > calculations.Mean + calculations.StandardDeviation3)
                                            {
                                                value.Z = 2.0;
                                            }
                                        }
                                    }

                                    // add chart constants? add these first as want lines behind curve drawn
                                    if (statisticsOk)
                                    {
                                        DrawChartStatistics(selectedReport, graphPane, values, calculations);
                                    }

                                    // the curve
                                    ZedGraph.LineItem curve = graphPane.AddCurve(group, values, colour, symbolType);
                                    curve.Line.Width = 1.5F;

                                    curve.Symbol.Fill = new ZedGraph.Fill(Color.White);
                                    // The gradient runs from the curve colour at Z = 1 to
                                    // ChartOutlierColour at Z = 2. RangeDefault gives points with
                                    // no usable Z the curve colour.
                                    ZedGraph.Fill outlierColour = new ZedGraph.Fill(colour, selectedReport.ChartOutlierColour);
                                    outlierColour.RangeDefault = 1;     // normal
                                    outlierColour.RangeMin = 1;         // normal->1SD
                                    outlierColour.RangeMax = 2;         // 2SD->??
                                    outlierColour.Type = ZedGraph.FillType.GradientByZ;

                                    // Only the symbol border gets the gradient; the inside stays
                                    // white, so outliers show as coloured rings.
                                    curve.Symbol.Border.GradientFill = outlierColour;
                                    curve.Symbol.Size = 5;

                                    if (statisticsOk)
                                    {
                                        // handle and update statistics text objects
                                        DrawTextStatistics(selectedReport, ref statistics, group, graphPane, calculations);
                                    }

                                    // apply other styles concerning axis setup
                                    graphPane.XAxis.Title.Text = selectedReport.XAxisName;
                                    // Text axis type draws the TextLabels set above. Labels are
                                    // turned 90 degrees at size 6 so long runs of labels fit.
                                    graphPane.XAxis.Type = ZedGraph.AxisType.Text;
                                    graphPane.XAxis.Scale.FontSpec.Angle = 90;
                                    graphPane.XAxis.Scale.FontSpec.Size = 6;

                                    graphPane.YAxis.Title.Text = selectedReport.YAxisName;

                                    graphPane.YAxis.MajorGrid.IsVisible = true;
                                    // The decimal-places setting becomes a numeric format: YAxisDP
                                    // 2 gives "f2", so 3.14159 is shown as 3.14.
                                    graphPane.YAxis.Scale.Format = "f" + selectedReport.YAxisDP;
                                    graphPane.YAxis.MinSpace = 80;

                                    switch (selectedReport.YAxisScale)
                                    {
                                        // Absolute and Relative both give a linear axis here; only
                                        // Logarithmic changes the axis type.
                                        case Report.AxisScaleTypes.Absolute:
                                        case Report.AxisScaleTypes.Relative:
                                            {
                                                graphPane.YAxis.Type = ZedGraph.AxisType.Linear;
                                                break;
                                            }

                                        case Report.AxisScaleTypes.Logarithmic:
                                            {
                                                graphPane.YAxis.Type = ZedGraph.AxisType.Log;
                                                break;
                                            }
                                    }

                                    // A limit of exactly 0.0 counts as unset, so ZedGraph picks
                                    // that end of the scale itself.
                                    if (selectedReport.YAxisUpperLimit != 0.0)
                                    {
                                        graphPane.YAxis.Scale.Max = selectedReport.YAxisUpperLimit;
                                    }

                                    if (selectedReport.YAxisLowerLimit != 0.0)
                                    {
                                        graphPane.YAxis.Scale.Min = selectedReport.YAxisLowerLimit;
                                    }

                                    if (selectedReport.YAxisGrouping == Report.AxisGroupingTypes.Combined)
                                    {
                                        // In combined mode the shared pane shows the report title,
                                        // replacing the master title hidden earlier.
                                        graphPane.Title.Text = selectedReport.ChartTitle;
                                        graphPane.Title.IsVisible = true;
                                    }
                                    else
                                    {
                                        graphPane.Title.IsVisible = false;
                                    }

                                    graphPane.Chart.Fill = new ZedGraph.Fill(Color.White, Color.LightGray, 45.0f);

                                    // get next symbol setup
                                    if (selectedReport.ChartAutoSymbolColour)
                                    {
                                        // The symbol changes for each curve, and the colour
                                        // changes only when the symbol sequence returns to its
                                        // first entry. So the first curves share one colour with
                                        // different symbols until the symbols wrap.
                                        symbolType = rotator.NextSymbol;
                                        if (symbolType == ZedGraph.ColorSymbolRotator.SYMBOLS[0])
                                        {
                                            colour = rotator.NextColor;
                                        }
                                    } // auto symbol colours

                                }   // data in values?

                            }   // selected reports visible group

                        } // for each visible group

                    }   // chart list non-zero

                }   // x values count non-zero

                // update layouts
                using (Graphics graphics = this.CreateGraphics())
                {
                    // SingleColumn stacks the panes one per row. A Graphics object is needed to
                    // measure the layout, and the using block disposes it.
                    pane.SetLayout(graphics, ZedGraph.PaneLayout.SingleColumn);
                }

            }   // selected report

            // update chart
            this.chartControl.AxisChange();
            // AxisChange recomputes the scale ranges from the curves just added, and Invalidate
            // queues a repaint.
            this.chartControl.Invalidate();
        }

        #region Statistics

        /// <summary>
        /// The statistics string is overwritten or appended to. On a combined chart the text built
        /// for one group is carried to the next call, so the one label holds every group's values.
        /// </summary>
        private void DrawTextStatistics(Report selectedReport, ref string statistics, string group, ZedGraph.GraphPane graphPane, Calculations calcs)
        {
            // need to add labels to title rather than 1 per axis group
            if (selectedReport.YAxisGrouping == Report.AxisGroupingTypes.Combined && !selectedReport.ChartPerPage)
            {
                // The "Statistics for ..." header is added only when at least one of the four text
                // statistics is switched on; otherwise the text is cleared.
                if (selectedReport.StatisticsMaximum || selectedReport.StatisticsMinimum
                    || selectedReport.StatisticsCV || selectedReport.StatisticsRSD)
                {
                    // Starts the next group's header on a new line, so the label reads as one
                    // block per group.
                    if (statistics.Length > 0)
                    {
                        statistics += "\n";
                    }

                    statistics += "Statistics for " + group + "...";
                }
                else
                {
                    statistics = "";
                }
            }
            else
            {
                // Separate panes and per-page charts start fresh each time, so each label holds
                // only its own group's values.
                statistics = "";
            }

            string format = "";
            // StatisticsPlaces 3 gives "F3", showing 2.34567 as 2.346, or "G3", showing 2.35. Any
            // other format leaves an empty format string, which gives default number formatting.
            if (selectedReport.StatisticsFormat == Report.NumberFormats.DecimalPlaces)
            {
                format = "F" + selectedReport.StatisticsPlaces;
            }
            else if (selectedReport.StatisticsFormat == Report.NumberFormats.SignificantFigures)
            {
                format = "G" + selectedReport.StatisticsPlaces;
            }

            if (selectedReport.StatisticsMaximum)
            {
                // Each line after the first is preceded by a newline, so the lines stack without a
                // trailing break.
                if (statistics.Length > 0)
                {
                    statistics += "\n";
                }
                statistics += "Maximum: " + calcs.Maximum.ToString(format);
            }

            if (selectedReport.StatisticsMinimum)
            {
                if (statistics.Length > 0)
                {
                    statistics += "\n";
                }
                statistics += "Minimum: " + calcs.Minimum.ToString(format);
            }

            if (selectedReport.StatisticsCV)
            {
                if (statistics.Length > 0)
                {
                    statistics += "\n";
                }
                statistics += "CV: " + calcs.CoefficientOfVariation.ToString(format);
            }

            if (selectedReport.StatisticsRSD)
            {
                if (statistics.Length > 0)
                {
                    statistics += "\n";
                }
                statistics += "RSD: " + calcs.RelativeStandardDeviation.ToString(format);
            }

            // do we have statistical info?
            if (statistics.Length > 0)
            {
                // maintain one stat label
                ZedGraph.TextObj statsText = null;

                // add in statistics text object
                if (selectedReport.YAxisGrouping == Report.AxisGroupingTypes.Combined)
                {
                    // GraphObjList's string indexer finds the object whose Tag is "Statistics".
                    // When one exists on the shared pane, its text becomes the accumulated string,
                    // so one label covers all groups.
                    statsText = graphPane.GraphObjList["Statistics"] as ZedGraph.TextObj;
                    if (statsText != null)
                    {
                        statsText.Text = statistics;
                    }
                }

                // Created at 0,0 as a placeholder; the position switch below replaces the
                // location.
                if (statsText == null)
                {
                    // add in blank object and style it
                    statsText = new ZedGraph.TextObj(statistics, 0, 0);
                    // The tag is what lets the next group's call on a combined chart find this
                    // label again.
                    statsText.Tag = "Statistics";
                    graphPane.GraphObjList.Add(statsText);
                }

                if (statsText != null)
                {
                    statsText.FontSpec.StringAlignment = StringAlignment.Near;
                    statsText.FontSpec.Fill = new ZedGraph.Fill(Color.White, Color.LightGoldenrodYellow, 45.0F);

                    // determine bounding box so we can shift coordinates around margin
                    using (Graphics g = this.CreateGraphics())
                    {
                        // Measures the label at scale factor 1 to size the margin, which keeps the
                        // plot area clear of the text.
                        SizeF size = statsText.FontSpec.BoundingBox(g, statistics, 1.0F);

                        switch (selectedReport.StatisticsPosition)
                        {
                            case Report.Positions.TopLeft:
                                {
                                    // PaneFraction 0.01 places the label 1% inside the pane's
                                    // corner. The top margin becomes the label height plus 10, so
                                    // a 40-high label gives a margin of 50.
                                    statsText.Location = new ZedGraph.Location(0.01, 0.01, ZedGraph.CoordType.PaneFraction, 
                                                                               ZedGraph.AlignH.Left, ZedGraph.AlignV.Top);
                                    graphPane.Margin.Top = size.Height + 10;
                                    break;
                                }
                            case Report.Positions.TopMiddle:
                                {
                                    statsText.Location = new ZedGraph.Location(0.5, 0.01, ZedGraph.CoordType.PaneFraction,
                                                                                ZedGraph.AlignH.Center, ZedGraph.AlignV.Top);
                                    graphPane.Margin.Top = size.Height + 10;
                                    break;
                                }
                            case Report.Positions.TopRight:
                                {
                                    statsText.Location = new ZedGraph.Location(0.99, 0.01, ZedGraph.CoordType.PaneFraction,
                                                                                ZedGraph.AlignH.Right, ZedGraph.AlignV.Top);
                                    graphPane.Margin.Top = size.Height + 10;
                                    break;
                                }
                            case Report.Positions.MiddleLeft:
                                {
                                    statsText.Location = new ZedGraph.Location(0.01, 0.50, ZedGraph.CoordType.PaneFraction,
                                                                                ZedGraph.AlignH.Left, ZedGraph.AlignV.Center);
                                    // Side positions widen the left or right margin by the label
                                    // width plus 20 instead of changing the top or bottom margin.
                                    graphPane.Margin.Left = size.Width + 20;
                                    break;
                                }
                            case Report.Positions.MiddleRight:
                                {
                                    statsText.Location = new ZedGraph.Location(0.99, 0.50, ZedGraph.CoordType.PaneFraction,
                                                                               ZedGraph.AlignH.Right, ZedGraph.AlignV.Center);
                                    graphPane.Margin.Right = size.Width + 20;
                                    break;
                                }          
                            case Report.Positions.BottomLeft:
                                {
                                    statsText.Location = new ZedGraph.Location(0.01, 0.99, ZedGraph.CoordType.PaneFraction,
                                                                                ZedGraph.AlignH.Left, ZedGraph.AlignV.Bottom);
                                    // Bottom positions reserve the label height plus 10 under the
                                    // plot area.
                                    graphPane.Margin.Bottom = size.Height + 10;
                                    break;
                                }
                            case Report.Positions.BottomMiddle:
                                {
                                    statsText.Location = new ZedGraph.Location(0.5, 0.99, ZedGraph.CoordType.PaneFraction,
                                                                                ZedGraph.AlignH.Center, ZedGraph.AlignV.Bottom);
                                    graphPane.Margin.Bottom = size.Height + 10;
                                    break;
                                }
                            case Report.Positions.BottomRight:
                                {
                                    statsText.Location = new ZedGraph.Location(0.99, 0.99, ZedGraph.CoordType.PaneFraction,
                                                                                ZedGraph.AlignH.Right, ZedGraph.AlignV.Bottom);
                                    graphPane.Margin.Bottom = size.Height + 10;
                                    break;
                                }
                        }   // switch
                    }   // Graphics
                }   // stats text object
            }   // have items in statistics
        }

        /// <summary>
        /// Adds statistic bands and lines in data coordinates across the data's X span, padded by 1
        /// on each side. The caller calls it only with points present and statistics computed.
        /// </summary>
        private static void DrawChartStatistics(Report selectedReport, ZedGraph.GraphPane graphPane, ZedGraph.PointPairList values, Calculations calcs)
        {
            if (selectedReport.Statistics2SD)
            {
                // The span comes from the first and last points, so it covers the data when the
                // list is in ascending X. With X from 1 to 10, the box starts at 0 and is 11 wide,
                // reaching 11.
                double width = values[values.Count - 1].X - values[0].X + 2;
                // Works out to twice StandardDeviation2. With Mean 10 and StandardDeviation2 4,
                // the box top is 14 and its height 8, covering 6 to 14.
                double height = calcs.Mean + calcs.StandardDeviation2 - (calcs.Mean - calcs.StandardDeviation2);

                ZedGraph.BoxObj box = new ZedGraph.BoxObj(values[0].X - 1, calcs.Mean + calcs.StandardDeviation2,
                                                          width, height, Color.Empty, selectedReport.Statistics2SDColour);

                // enable clipping of boxes
                box.ZOrder = ZedGraph.ZOrder.E_BehindCurves;
                box.IsClippedToChartRect = true;
                // AxisXYScale reads the box position and size in axis data units, so the band
                // follows the scale when it is zoomed.
                box.Location.CoordinateFrame = ZedGraph.CoordType.AxisXYScale;


                graphPane.GraphObjList.Add(box);
            }

            // Added after the StandardDeviation2 box; both are behind the curves, and this wider
            // band shares their draw layer.
            if (selectedReport.Statistics3SD)
            {
                double width = values[values.Count - 1].X - values[0].X + 2;
                double height = calcs.Mean + calcs.StandardDeviation3 - (calcs.Mean - calcs.StandardDeviation3);

                ZedGraph.BoxObj box = new ZedGraph.BoxObj(values[0].X - 1, calcs.Mean + calcs.StandardDeviation3,
                                                          width, height, Color.Empty, selectedReport.Statistics3SDColour);

                // enable clipping of boxes
                box.ZOrder = ZedGraph.ZOrder.E_BehindCurves;
                box.IsClippedToChartRect = true;
                box.Location.CoordinateFrame = ZedGraph.CoordType.AxisXYScale;

                graphPane.GraphObjList.Add(box);
            }

            if (selectedReport.StatisticsMean)
            {
                // The mean line is always red and covers the same padded X range as the bands.
                ZedGraph.LineObj line = new ZedGraph.LineObj(Color.Red,
                    values[0].X - 1, calcs.Mean,
                    values[values.Count - 1].X + 1, calcs.Mean);
                line.IsClippedToChartRect = true;
                line.Location.CoordinateFrame = ZedGraph.CoordType.AxisXYScale;

                graphPane.GraphObjList.Add(line);
            }

            // a constant line
            {
                // Drawn whenever statistics succeed, with no report flag checked, at the report's
                // ConstantValue.
                ZedGraph.LineObj line = new ZedGraph.LineObj(selectedReport.ConstantLineColour,
                    values[0].X - 1, selectedReport.ConstantValue,
                    values[values.Count - 1].X + 1, selectedReport.ConstantValue);
                line.IsClippedToChartRect = true;
                line.Location.CoordinateFrame = ZedGraph.CoordType.AxisXYScale;

                graphPane.GraphObjList.Add(line);
            }

            // a constant box
            {
                double width = values[values.Count - 1].X - values[0].X + 2;
                // Also drawn with no flag check. With ConstantUpperValue 12 and ConstantLowerValue
                // 8, the box top is 12 and its height 4.
                double height = selectedReport.ConstantUpperValue - selectedReport.ConstantLowerValue;

                ZedGraph.BoxObj box = new ZedGraph.BoxObj(values[0].X - 1, selectedReport.ConstantUpperValue,
                    width, height, Color.Empty, selectedReport.ConstantRangeColour);

                // enable clipping of boxes
                box.ZOrder = ZedGraph.ZOrder.E_BehindCurves;
                box.IsClippedToChartRect = true;
                box.Location.CoordinateFrame = ZedGraph.CoordType.AxisXYScale;

                graphPane.GraphObjList.Add(box);
            }
        }

        #endregion

        #region Actions

        private void treeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switches the control first, then moves the check mark so exactly one view item is
            // checked.
            this.selectionContol.SetView(ChartManager.Controls.SelectionControl.ViewType.Tree);
            this.treeToolStripMenuItem.Checked = true;
            this.listToolStripMenuItem.Checked = false;
        }

        private void listToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.selectionContol.SetView(ChartManager.Controls.SelectionControl.ViewType.List);
            this.treeToolStripMenuItem.Checked = false;
            this.listToolStripMenuItem.Checked = true;
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog edits a copy of the reports, so cancelling leaves the manager's reports
            // untouched.
            ReportEditorForm reportDialog = new ReportEditorForm();
            reportDialog.Reports.Copy(this.manager.Reports);
            if (reportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // save reports->db save item selections->db
                if (this.manager != null && this.selectionContol != null)
                {
                    // Must be computed before the Copy below, which overwrites the manager's
                    // reports; after that, both sides would hold the same selected report.
                    bool itemsUpdated = this.manager.Reports.GetSelected().HasSourceChanged(reportDialog.Reports.GetSelected());

                    // save
                    this.manager.Reports.Copy(reportDialog.Reports);
                    this.manager.SaveReports();
                    // Item selections are saved on every OK, whether or not the report source
                    // changed.
                    this.manager.SaveItemSelections(this.selectionContol.Items);

                    if (itemsUpdated)
                    {
                        // Items are refreshed only when the selected report's source changed
                        // between the old and the edited set.
                        this.manager.UpdateItems(this.selectionContol.Items);
                    }

                }
                // update UI
                UpdateReportsMenu();
                SetupChart();
            }
            // A form shown with ShowDialog is hidden, not disposed, when it closes, so it is
            // disposed here.
            reportDialog.Dispose();
        }

        private void reportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Its Text is a report name, since UpdateReportsMenu created the entry from
            // Report.Name.
            ToolStripItem item = sender as ToolStripItem;

            if (this.manager != null && this.selectionContol != null)
            {
                // Captured before SetSelected, so the check below compares the old report with the
                // newly selected one.
                Report currentReport = this.manager.Reports.GetSelected();

                this.manager.Reports.SetSelected(item.Text);
                this.manager.SaveReports();
                this.manager.SaveItemSelections(this.selectionContol.Items);

                if (currentReport.HasSourceChanged(this.manager.Reports.GetSelected()))
                {
                    this.manager.UpdateItems(this.selectionContol.Items);
                }
            }

            // Rebuilding the menu resets the check marks to the manager's selection, replacing
            // CheckOnClick's toggle of the clicked entry.
            UpdateReportsMenu();
            SetupChart();
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // reset current?
            bool result = false;

            // The default workspace file is the ConnectionString setting minus its 12-character
            // prefix: "Data Source=work.db" gives "work.db".
            string filename = Properties.Settings.Default.ConnectionString.Substring("Data Source=".Length);
            if (File.Exists(filename))
            {
                // Asks for confirmation only when the file exists; a missing file counts as
                // consent.
                if (MessageBox.Show("This action will overwrite your current workspace.\nDo you wish to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }

            if (result)
            {
                // delete existing
                try
                {
                    // A failed delete is only logged, and the open workspace then stays.
                    File.Delete(filename);
                }
                catch (IOException ex)
                {
                    Console.WriteLine(ex.Message);
                    return;
                }

                // set new and update
                Properties.Settings.Default.CurrentConnectionString = Properties.Settings.Default.ConnectionString;
                // Saves the switch under the "ConnectionString" value of the user's application
                // registry key.
                Application.UserAppDataRegistry.SetValue("ConnectionString", Properties.Settings.Default.CurrentConnectionString);

                if (this.manager != null && this.selectionContol != null)
                {
                    // update main form title
                    this.Text = ChartManager.Properties.Settings.Default.CurrentConnectionString.Substring("Data Source=".Length) + " - " + Application.ProductName;

                    // Reset runs only after the connection string has been switched to the default
                    // workspace.
                    this.manager.Reset();
                    this.selectionContol.Reset();
                }
                UpdateReportsMenu();
                SetupChart();
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            // The filter string comes from the resources, so the shown file types are set there.
            openDialog.Filter = Properties.Resources.WorkspaceFileFilter;

            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Only the default workspace file is deleted, and only when it is the open
                    // one; a workspace opened from elsewhere stays on disk.
                    if (Properties.Settings.Default.CurrentConnectionString.Equals(Properties.Settings.Default.ConnectionString))
                    {
                        File.Delete(Properties.Settings.Default.ConnectionString.Substring("Data Source=".Length));
                    }
                }
                catch (IOException ex)
                {
                    // An IOException is only written out; the finally block still switches to the
                    // chosen file.
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    // The lower-case "data source=" prefix has the same 12 characters as "Data
                    // Source=", so the Substring calls elsewhere strip it correctly: "data
                    // source=" + "a.db" gives the title "a.db - " followed by the product name.
                    Properties.Settings.Default.CurrentConnectionString = "data source=" + openDialog.FileName;
                    Application.UserAppDataRegistry.SetValue("ConnectionString", Properties.Settings.Default.CurrentConnectionString);

                    if (this.manager != null && this.selectionContol != null)
                    {
                        // update main form title
                        this.Text = ChartManager.Properties.Settings.Default.CurrentConnectionString.Substring("Data Source=".Length) + " - " + Application.ProductName;

                        this.manager.Reset();
                        this.selectionContol.Reset();
                    }
                    UpdateReportsMenu();
                    SetupChart();
                }
            }
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = Properties.Resources.WorkspaceFileFilter;

            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // database is open from our application - do not allow overwriting of the open database with itself
                if (!Path.GetFullPath(saveDialog.FileName).Equals(Path.GetFullPath(Properties.Settings.Default.CurrentConnectionString.Substring("Data Source=".Length)), StringComparison.OrdinalIgnoreCase) && this.manager != null)
                {
                    // Set only once File.Copy returns, so the finally block can tell a finished
                    // copy from a failed one.
                    bool copied = false;
                    try
                    {
                        // The true argument lets the copy overwrite an existing target file. The
                        // source is the open workspace's path, taken from the connection string.
                        File.Copy(Properties.Settings.Default.CurrentConnectionString.Substring("data source=".Length), saveDialog.FileName, true);
                        copied = true;
                        // When the default workspace was the open one, its file is deleted once
                        // its contents are in the new file.
                        if (Properties.Settings.Default.CurrentConnectionString.Equals(Properties.Settings.Default.ConnectionString))
                        {
                            File.Delete(Properties.Settings.Default.ConnectionString.Substring("Data Source=".Length));
                        }
                    }
                    catch (IOException ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        // Only a copied workspace is switched to; after a failed copy the open one
                        // stays. A failed delete of the default one still switches.
                        if (copied)
                        {
                            Properties.Settings.Default.CurrentConnectionString = "data source=" + saveDialog.FileName;
                            Application.UserAppDataRegistry.SetValue("ConnectionString", Properties.Settings.Default.CurrentConnectionString);

                            if (this.manager != null && this.selectionContol != null)
                            {
                                // update main form title
                                this.Text = ChartManager.Properties.Settings.Default.CurrentConnectionString.Substring("Data Source=".Length) + " - " + Application.ProductName;

                                this.manager.Reset();
                                this.selectionContol.Reset();
                            }

                            // The reports menu is rebuilt from the reset manager, which now reads
                            // the new file.
                            UpdateReportsMenu();
                        }
                    }
                }
            }
        }

        private void autoToolStripButton_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.selectionContol != null)
            {
                // The button starts checked, and CheckOnClick toggles it; each change is copied to
                // the control's AutoSelect.
                this.selectionContol.AutoSelect = this.autoToolStripButton.Checked;
            }
        }

        /// <summary>
        /// Opens the compiled help file in the application's startup folder at the named topic
        /// page.
        /// </summary>
        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            // launch TargetLynx help file at the relevent topic
            Help.ShowHelp(
                this,
                Application.StartupPath + @"\TargetLynx.chm",
                "Getting_started_with_TrendPlot.htm");
        }

        #endregion
    }
}
