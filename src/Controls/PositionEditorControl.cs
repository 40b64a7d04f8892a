using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChartManager.Controls
{
    /// <summary>
    /// Raised when a position button is clicked.
    /// </summary>
    internal delegate void ButtonEventHandler();

    /// <summary>
    /// The drop-down of Report.PositionEditor: one button for each of the eight statistics
    /// positions, laid out around an empty centre. The chosen position's button is shown pressed.
    /// </summary>
    internal class PositionEditorControl : UserControl
    {
        private const int buttonSize = 24;

        private Report.Positions position;

        internal event ButtonEventHandler OnPositionClick;

        internal PositionEditorControl()
        {
            // Grid cells of the positions, in the order of Report.Positions
            Point[] cells = new Point[] {
                new Point(0, 0), new Point(1, 0), new Point(2, 0),
                new Point(0, 1), new Point(2, 1),
                new Point(0, 2), new Point(1, 2), new Point(2, 2) };
            ToolTip toolTip = new ToolTip();

            foreach (Report.Positions value in Enum.GetValues(typeof(Report.Positions)))
            {
                CheckBox button = new CheckBox();
                button.Appearance = Appearance.Button;
                button.AutoCheck = false;
                button.Tag = value;
                button.Bounds = new Rectangle(cells[(int)value].X * buttonSize, cells[(int)value].Y * buttonSize, buttonSize, buttonSize);
                toolTip.SetToolTip(button, value.ToString());
                button.Click += new EventHandler(button_Click);
                Controls.Add(button);
            }

            Size = new Size(3 * buttonSize, 3 * buttonSize);
        }

        internal Report.Positions Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                foreach (CheckBox button in Controls)
                {
                    button.Checked = position.Equals(button.Tag);
                }
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            Position = (Report.Positions)((Control)sender).Tag;

            if (OnPositionClick != null)
            {
                OnPositionClick();
            }
        }
    }
}
