namespace ChartManager.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A list view that displays checkboxes for a list of <see cref="QLDItem"/>s.
    /// </summary>
    internal class QLDListView : ListView
    {
        /// <summary>
        /// Chooses which message an empty list shows: not-found after a non-empty search, otherwise
        /// the empty message.
        /// </summary>
        private bool searched;

        /// <summary>
        /// Initializes a new instance of the <see cref="QLDListView"/> class.
        /// </summary>
        internal QLDListView()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void WndProc(ref Message message)
        {
            // An empty list paints its own message instead of letting the native control draw a
            // blank client area.
            if (message.Msg == NativeMethods.WM_PAINT && this.Items.Count == 0)
            {
                // BeginPaint and EndPaint must be paired so the update region is validated;
                // without EndPaint the window keeps receiving paint messages.
                NativeMethods.PAINTSTRUCT ps = default(NativeMethods.PAINTSTRUCT);
                IntPtr hdc = NativeMethods.BeginPaint(message.HWnd, ref ps);
                using (Graphics graphics = Graphics.FromHdc(hdc))
                {
                    graphics.FillRectangle(SystemBrushes.Window, this.ClientRectangle);
                    graphics.DrawString(
                        this.searched ? ChartManager.Properties.Resources.NotFoundMessage :
                        ChartManager.Properties.Resources.EmptyMessage,
                        this.Font, SystemBrushes.ControlText, this.ClientRectangle);
                }

                NativeMethods.EndPaint(message.HWnd, ref ps);
                this.DefWndProc(ref message);
                // Returning skips base.WndProc, so the native control never paints over the
                // message.
                return;
            }

            base.WndProc(ref message);
        }

        /// <summary>
        /// Adds a collection of items to the list view.
        /// </summary>
        /// <param name="items">The items to add.</param>
        /// <param name="searchText">The text to search.</param>
        internal void AddItems(QLDItems items, string searchText)
        {
            this.BeginUpdate();

            // remove current items
            this.Items.Clear();
            this.SelectedItems.Clear();

            // setup search flag
            if (searchText.Length > 0)
            {
                this.searched = true;
            }
            else
            {
                this.searched = false;
            }

            // add items
            string key;
            ListViewItem existing;
            ListViewItem item;
            foreach (QLDItem qldItem in items.Values)
            {
                key = qldItem.Name;
                existing = null;
                // Linear scan per item, so adding n items costs O(n²) name comparisons; CompareTo
                // is culture-sensitive.
                foreach (ListViewItem i in this.Items)
                {
                    if (i.Name.CompareTo(key) == 0)
                    {
                        existing = i;
                    }
                }

                if (existing == null)
                {
                    item = new ListViewItem();
                    item.Checked = qldItem.Selected;
                    item.Name = key;
                    item.Text = key;
                    item.Tag = qldItem.ID;
                    if (qldItem.AdditionalInformation.Length > 0)
                    {
                        item.Text += " (" + qldItem.AdditionalInformation + ")";
                    }

                    // Case-insensitive match on either name or extra details; an empty search
                    // keeps every item.
                    if (searchText.Length == 0 || key.ToUpper().Contains(
                        searchText.ToUpper()) || qldItem.AdditionalInformation.ToUpper().Contains(
                        searchText.ToUpper()))
                    {
                        // Type is used as an index into Groups, so every Type value must have a group
                        // added in enum order beforehand. Only an item that is added joins its group.
                        item.Group = this.Groups[(int)qldItem.Type];
                        this.Items.Add(item);
                    }
                }
                else
                {
                    // A duplicate name merges into the first visible row: it stays checked if any
                    // duplicate is selected.
                    existing.Checked |= qldItem.Selected;
                }
            }

            // Sizing runs after all rows are added so column widths fit the final content, before
            // EndUpdate repaints.
            this.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            this.EndUpdate();
        }
    }
}
