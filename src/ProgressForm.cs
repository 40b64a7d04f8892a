using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ChartManager
{
    // <summary>
    // This dialog shows the progress of a worker that goes through a list of files. The worker
    // calls SetMessage and StepValue from its own thread, reads Cancelled, and ends by hiding the
    // dialog, which closes it.
    // </summary>
    internal class ProgressForm : Form
    {
        private Label messageLabel;
        private ProgressBar progressBar;
        private Button cancelButton;

        private List<string> items = new List<string>();
        private volatile bool cancelled;

        internal ProgressForm()
        {
            InitializeComponent();

            // The handle is made on the creating thread, so the worker can marshal onto it even
            // before the dialog shows.
            CreateHandle();
        }

        private void InitializeComponent()
        {
            this.messageLabel = new Label();
            this.progressBar = new ProgressBar();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.AutoEllipsis = true;
            this.messageLabel.Location = new Point(12, 12);
            this.messageLabel.Size = new Size(360, 20);
            this.messageLabel.Text = "Please wait...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(12, 38);
            this.progressBar.Size = new Size(360, 20);
            this.progressBar.Step = 1;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new Point(297, 68);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // ProgressForm
            // 
            this.ClientSize = new Size(384, 103);
            this.ControlBox = false;
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Progress";
            this.ResumeLayout(false);
        }

        internal List<string> Items
        {
            get { return items; }
        }

        internal bool Cancelled
        {
            get { return cancelled; }
        }

        internal void ResetProgress()
        {
            progressBar.Value = 0;
        }

        internal void SetMaximumValue(int maximum)
        {
            progressBar.Maximum = maximum;
        }

        internal void StepValue()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(StepValue));
                return;
            }

            progressBar.PerformStep();
        }

        internal void SetMessage(string message)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate { SetMessage(message); }));
                return;
            }

            messageLabel.Text = message;
        }

        // <summary>
        // Ends the dialog. The worker's Invoke runs inside the modal loop, when the dialog shows;
        // a hidden modal dialog would leave its owner disabled under Mono, a closed one does not.
        // </summary>
        internal new void Hide()
        {
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The worker stops after the file in hand and then closes the dialog
            cancelled = true;
            cancelButton.Enabled = false;
            messageLabel.Text = "Cancelling...";
        }
    }
}
