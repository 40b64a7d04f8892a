using System;
using System.Drawing;
using System.Windows.Forms;
using ChartManager.Controls;

namespace ChartManager
{
    // <summary>
    // This dialog edits a copy of the workspace's reports: a list of the reports and a property
    // grid for the highlighted one, which is also the selected report. The list always keeps one
    // report. The caller fills Reports before ShowDialog and reads it back after OK.
    // </summary>
    internal class ReportEditorForm : Form
    {
        private ToolTipListBox reportListBox;
        private ProfessionalPropertyGrid reportPropertyGrid;
        private Button newButton;
        private Button deleteButton;
        private Button okButton;
        private Button cancelButton;

        private Reports reports = new Reports();

        internal ReportEditorForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.reportListBox = new ToolTipListBox();
            this.reportPropertyGrid = new ProfessionalPropertyGrid();
            this.newButton = new Button();
            this.deleteButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // reportListBox
            // 
            this.reportListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.reportListBox.DisplayMember = "Name";
            this.reportListBox.IntegralHeight = false;
            this.reportListBox.Location = new Point(12, 12);
            this.reportListBox.Size = new Size(160, 450);
            this.reportListBox.SelectedIndexChanged += new EventHandler(this.reportListBox_SelectedIndexChanged);
            // 
            // reportPropertyGrid
            // 
            this.reportPropertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.reportPropertyGrid.Location = new Point(184, 12);
            this.reportPropertyGrid.PropertySort = PropertySort.Categorized;
            this.reportPropertyGrid.Size = new Size(388, 450);
            this.reportPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.reportPropertyGrid_PropertyValueChanged);
            // 
            // newButton
            // 
            this.newButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.newButton.Location = new Point(12, 474);
            this.newButton.Size = new Size(75, 23);
            this.newButton.Text = "New";
            this.newButton.Click += new EventHandler(this.newButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.deleteButton.Location = new Point(97, 474);
            this.deleteButton.Size = new Size(75, 23);
            this.deleteButton.Text = "Delete";
            this.deleteButton.Click += new EventHandler(this.deleteButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(416, 474);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(497, 474);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            // 
            // ReportEditorForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(584, 509);
            this.Controls.Add(this.reportListBox);
            this.Controls.Add(this.reportPropertyGrid);
            this.Controls.Add(this.newButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 300);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Reports";
            this.Load += new EventHandler(this.ReportEditorForm_Load);
            this.ResumeLayout(false);
        }

        internal Reports Reports
        {
            get { return reports; }
        }

        private void ReportEditorForm_Load(object sender, EventArgs e)
        {
            foreach (Report report in reports)
            {
                reportListBox.Items.Add(report);
            }

            Report selected = reports.GetSelected();
            // Reports must hold at least one report, since reports[0] fails on an empty list.
            // Setting SelectedItem raises SelectedIndexChanged, which marks the report selected
            // and fills the grid.
            reportListBox.SelectedItem = (selected != null) ? selected : reports[0];
        }

        private void reportListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Report report = reportListBox.SelectedItem as Report;
            if (report != null)
            {
                reports.SetSelected(report);
            }

            // A null item clears the grid.
            reportPropertyGrid.SelectedObject = report;
            // Delete is disabled while one report is left, so the list never empties.
            deleteButton.Enabled = reports.Count > 1;
        }

        private void reportPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            string property = e.ChangedItem.PropertyDescriptor.Name;
            int index = reportListBox.SelectedIndex;

            // Setting the item again makes the list show an edited name
            if (property == "Name" && index >= 0)
            {
                reportListBox.Items[index] = reportListBox.Items[index];
            }

            // Line Colour and Line Symbol follow Automatic Symbol and Colour
            if (property == "ChartAutoSymbolColour")
            {
                // The grid reads the dependent properties again.
                reportPropertyGrid.Refresh();
            }
        }

        private void newButton_Click(object sender, EventArgs e)
        {
            // The Reports menu chooses a report by its name, so a new one gets a name of its own
            Report report = new Report();
            string name = report.Name;
            // For a default name "Report" already in use, this tries "Report 2", then "Report 3",
            // and so on, each time from the original name.
            for (int number = 2; reports.Exists(Reports.MatchesName(report.Name)); number++)
            {
                report.Name = name + " " + number;
            }

            reports.Add(report);
            reportListBox.Items.Add(report);
            reportListBox.SelectedItem = report;
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            int index = reportListBox.SelectedIndex;
            if (index >= 0)
            {
                // The report leaves Reports first, so SelectedIndexChanged raised by the list sees
                // the new count.
                reports.Remove((Report)reportListBox.Items[index]);
                reportListBox.Items.RemoveAt(index);
                // After deleting the last of three (index 2), index 1 is selected. At least one
                // item remains because Delete needs two.
                reportListBox.SelectedIndex = Math.Min(index, reportListBox.Items.Count - 1);
            }
        }
    }
}
