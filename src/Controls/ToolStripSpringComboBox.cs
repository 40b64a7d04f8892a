using System.Drawing;
using System.Windows.Forms;

namespace ChartManager.Controls
{
    /// <summary>
    /// A combo box that stretches to fill whatever width its horizontal ToolStrip has left.
    /// </summary>
    internal class ToolStripSpringComboBox : ToolStripComboBox
    {
        public override Size GetPreferredSize(Size constrainingSize)
        {
            // Use default size if control is on the overflow menu or
            // if the host is vertical
            if (IsOnOverflow || Owner.Orientation == Orientation.Vertical)
            {
                return DefaultSize;
            }

            // Declare a variable to store the total available width as
            // it is calculated, starting with the display width of the
            // owner minus the overflow button
            int width = Owner.DisplayRectangle.Width;
            if (Owner.OverflowButton.Visible)
            {
                width = width - Owner.OverflowButton.Width -
                    Owner.OverflowButton.Margin.Horizontal;
            }

            // Subtract the width of the other items
            int springBoxCount = 0;
            foreach (ToolStripItem item in Owner.Items)
            {
                if (item.IsOnOverflow == false)
                {
                    if (item is ToolStripSpringComboBox)
                    {
                        springBoxCount++;
                        // Other spring boxes count only their margins, because their own width is
                        // what is being computed. This box is in Owner.Items too, so its margin is
                        // subtracted here as well.
                        width -= item.Margin.Horizontal;
                    }
                    else
                    {
                        width = width - item.Width - item.Margin.Horizontal;
                    }
                }
            }

            // If there are multiple spring text boxes left,
            // divide the remaining width among them
            if (springBoxCount > 1)
            {
                // Example: 300 pixels left and two spring boxes gives 150 each.
                width /= springBoxCount;
            }

            // If the remaining width is less than the default width, use
            // the default width
            if (width < DefaultSize.Width)
            {
                // The default width is a floor, even if the strip then has to overflow.
                width = DefaultSize.Width;
            }

            // Retrieve the preferred size from the base class, but change
            // the width to the calculated width
            Size size = base.GetPreferredSize(constrainingSize);
            size.Width = width;

            return (size);
        }
    }
}
