using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChartManager.Controls
{
    // <summary>
    // This class displays a toolTip on a listbox if necessary
    // </summary>

    internal class ToolTipListBox : ListBox
    {
        // <summary>
        // Toolip to use for truncated names
        // </summary>

        private ToolTip toolTip = new ToolTip();

        // <summary>
        // Constructor.
        // </summary>

        internal ToolTipListBox()
        {
            // Set property settings for toolTip
            toolTip.InitialDelay = 10;
            toolTip.ReshowDelay  = 10;
            toolTip.AutoPopDelay = 100;
            toolTip.Active       = true;
        }

        // <summary>
        // This method handles the mouse moving over the listbox and displays
        // a toolTip only when a name is truncated.
        // </summary>
        // <param name="e">
        // MouseEventArgs
        // </param>

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Get the index of the item that the mouse is over
            int index = IndexFromPoint(e.X, e.Y);

            // IndexFromPoint returns -1 below the last item. Every item must be a Report, or the
            // "as" cast yields null and reading Name throws.
            if (index != -1)
            {
                // Mouse is over a valid item

                String itemName = (Items[index] as Report).Name;
                Size stringSize = TextRenderer.MeasureText(itemName, this.Font);
                Rectangle itemBounds = GetItemRectangle(index);

                // The tip appears only when the measured text is wider than the item rectangle. It
                // is placed one pixel above the item so it covers the clipped text.
                if (itemBounds.Width < stringSize.Width)
                {
                    // Item name is truncated, so display its fully
                    // expanded value in a toolTip

                    toolTip.Show(itemName, this,
                        itemBounds.X, itemBounds.Y - 1);
                }
                else
                {
                    // Hiding here stops a tip from a previous long item lingering over one that
                    // fits.
                    toolTip.Hide(this);
                }
            }
            else
            {
                toolTip.Hide(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
