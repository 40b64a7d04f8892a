using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ChartManager.Controls
{
    internal class SelectionControl : UserControl
    {
        private const SelectionControl.ViewType defaultView = SelectionControl.ViewType.List;

        private System.ComponentModel.IContainer components;
        private ToolStrip searchToolStrip;
        private ToolStripSpringComboBox searchToolStripComboBox;
        private ToolStripButton searchGoToolStripButton;
        private ToolStripButton searchClearToolStripButton;
        private System.Windows.Forms.Panel searchDataPanel;
        private QLDTreeView itemTreeView;
        private ContextMenuStrip itemTreeContextMenuStrip;
        private ToolStripMenuItem addFileTreeToolStripMenuItem;
        private ToolStripMenuItem removeFileTreeToolStripMenuItem;
        private ToolStripMenuItem selectHighlightedTreeToolStripMenuItem;
        private ToolStripMenuItem clearHighlightedTreeToolStripMenuItem;
        private ToolStripMenuItem selectAllTreeToolStripMenuItem;
        private ToolStripMenuItem clearAllTreeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem expandAllTreeToolStripMenuItem;
        private ToolStripMenuItem collapseAllTreeToolStripMenuItem;
        private QLDListView itemListView;
        private ColumnHeader itemNameColumn;
        private ContextMenuStrip itemListContextMenuStrip;
        private ToolStripMenuItem addFileListToolStripMenuItem;
        private ToolStripMenuItem removeFileListToolStripMenuItem;
        private ToolStripMenuItem selectHighlightedListToolStripMenuItem;
        private ToolStripMenuItem clearHighlightedListToolStripMenuItem;
        private ToolStripMenuItem selectAllListToolStripMenuItem;
        private ToolStripMenuItem clearAllListToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private WorkspaceManager manager;
        private UpdateChartEventHandler updateChartDelegate;
        #region Embedded types

        internal enum ViewType
        {
            Tree = 0,
            List = 1
        }
        #endregion Embedded types

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Datasets", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Groups", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("Samples (Type, ID)", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup4 = new System.Windows.Forms.ListViewGroup("Compounds", System.Windows.Forms.HorizontalAlignment.Left);
            this.searchToolStrip = new System.Windows.Forms.ToolStrip();
            this.searchToolStripComboBox = new ChartManager.Controls.ToolStripSpringComboBox();
            this.searchGoToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.searchClearToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.searchDataPanel = new System.Windows.Forms.Panel();
            this.itemTreeView = new ChartManager.Controls.QLDTreeView();
            this.itemTreeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addFileTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFileTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectHighlightedTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearHighlightedTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.expandAllTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemListView = new ChartManager.Controls.QLDListView();
            this.itemNameColumn = new System.Windows.Forms.ColumnHeader();
            this.itemListContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addFileListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFileListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.selectHighlightedListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearHighlightedListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStrip.SuspendLayout();
            this.searchDataPanel.SuspendLayout();
            this.itemTreeContextMenuStrip.SuspendLayout();
            this.itemListContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // searchToolStrip
            // 
            this.searchToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.searchToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchToolStripComboBox,
            this.searchGoToolStripButton,
            this.searchClearToolStripButton});
            this.searchToolStrip.Location = new System.Drawing.Point(0, 0);
            this.searchToolStrip.Name = "searchToolStrip";
            this.searchToolStrip.Size = new System.Drawing.Size(276, 25);
            this.searchToolStrip.TabIndex = 8;
            this.searchToolStrip.Text = "searchToolStrip";
            // 
            // searchToolStripComboBox
            // 
            this.searchToolStripComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.searchToolStripComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.searchToolStripComboBox.DropDownWidth = 100;
            this.searchToolStripComboBox.Margin = new System.Windows.Forms.Padding(5, 0, 1, 1);
            this.searchToolStripComboBox.MaxDropDownItems = 10;
            this.searchToolStripComboBox.Name = "searchToolStripComboBox";
            this.searchToolStripComboBox.Size = new System.Drawing.Size(192, 24);
            this.searchToolStripComboBox.Text = "<Search>";
            this.searchToolStripComboBox.ToolTipText = "Item Search";
            this.searchToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.searchToolStripComboBox_SelectedIndexChanged);
            // 
            // searchGoToolStripButton
            // 
            this.searchGoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchGoToolStripButton.Image = global::ChartManager.Properties.Resources.GoLtrHS;
            this.searchGoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.searchGoToolStripButton.Name = "searchGoToolStripButton";
            this.searchGoToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.searchGoToolStripButton.Text = "Go";
            this.searchGoToolStripButton.ToolTipText = "Search";
            this.searchGoToolStripButton.Click += new System.EventHandler(this.searchGoToolStripButton_Click);
            // 
            // searchClearToolStripButton
            // 
            this.searchClearToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchClearToolStripButton.Enabled = false;
            this.searchClearToolStripButton.Image = global::ChartManager.Properties.Resources.Clear;
            this.searchClearToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.searchClearToolStripButton.Name = "searchClearToolStripButton";
            this.searchClearToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.searchClearToolStripButton.Text = "Clear";
            this.searchClearToolStripButton.ToolTipText = "Clear Search";
            this.searchClearToolStripButton.Click += new System.EventHandler(this.searchClearToolStripButton_Click);
            // 
            // searchDataPanel
            // 
            this.searchDataPanel.Controls.Add(this.itemTreeView);
            this.searchDataPanel.Controls.Add(this.itemListView);
            this.searchDataPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchDataPanel.Location = new System.Drawing.Point(0, 25);
            this.searchDataPanel.Name = "searchDataPanel";
            this.searchDataPanel.Size = new System.Drawing.Size(276, 479);
            this.searchDataPanel.TabIndex = 9;
            // 
            // itemTreeView
            // 
            this.itemTreeView.AllowDrop = true;
            this.itemTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.itemTreeView.CheckBoxes = true;
            this.itemTreeView.ContextMenuStrip = this.itemTreeContextMenuStrip;
            this.itemTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemTreeView.Location = new System.Drawing.Point(0, 0);
            this.itemTreeView.Name = "itemTreeView";
            this.itemTreeView.PathSeparator = "\\n";
            this.itemTreeView.Size = new System.Drawing.Size(276, 479);
            this.itemTreeView.TabIndex = 11;
            this.itemTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.itemTreeView_AfterCheck);
            this.itemTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.itemTreeView_MouseClick);
            this.itemTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.selectionView_DragDrop);
            this.itemTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.selectionView_DragEnter);
            // 
            // itemTreeContextMenuStrip
            // 
            this.itemTreeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFileTreeToolStripMenuItem,
            this.removeFileTreeToolStripMenuItem,
            this.toolStripSeparator2,
            this.selectHighlightedTreeToolStripMenuItem,
            this.clearHighlightedTreeToolStripMenuItem,
            this.selectAllTreeToolStripMenuItem,
            this.clearAllTreeToolStripMenuItem,
            this.toolStripSeparator1,
            this.expandAllTreeToolStripMenuItem,
            this.collapseAllTreeToolStripMenuItem});
            this.itemTreeContextMenuStrip.Name = "contextMenuStrip1";
            this.itemTreeContextMenuStrip.Size = new System.Drawing.Size(179, 192);
            // 
            // addFileTreeToolStripMenuItem
            // 
            this.addFileTreeToolStripMenuItem.Name = "addFileTreeToolStripMenuItem";
            this.addFileTreeToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.addFileTreeToolStripMenuItem.Text = "Add Dataset(s)...";
            this.addFileTreeToolStripMenuItem.Click += new System.EventHandler(this.addFileToolStripMenuItem_Click);
            // 
            // removeFileTreeToolStripMenuItem
            // 
            this.removeFileTreeToolStripMenuItem.Enabled = false;
            this.removeFileTreeToolStripMenuItem.Name = "removeFileTreeToolStripMenuItem";
            this.removeFileTreeToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.removeFileTreeToolStripMenuItem.Text = "Remove Dataset(s)";
            this.removeFileTreeToolStripMenuItem.Click += new System.EventHandler(this.removeFileToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(175, 6);
            // 
            // selectHighlightedTreeToolStripMenuItem
            // 
            this.selectHighlightedTreeToolStripMenuItem.Enabled = false;
            this.selectHighlightedTreeToolStripMenuItem.Name = "selectHighlightedTreeToolStripMenuItem";
            this.selectHighlightedTreeToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.selectHighlightedTreeToolStripMenuItem.Text = "Select Highlighted";
            this.selectHighlightedTreeToolStripMenuItem.Click += new System.EventHandler(this.selectHighlightedTreeToolStripMenuItem_Click);
            // 
            // clearHighlightedTreeToolStripMenuItem
            // 
            this.clearHighlightedTreeToolStripMenuItem.Enabled = false;
            this.clearHighlightedTreeToolStripMenuItem.Name = "clearHighlightedTreeToolStripMenuItem";
            this.clearHighlightedTreeToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.clearHighlightedTreeToolStripMenuItem.Text = "Clear Highlighted";
            this.clearHighlightedTreeToolStripMenuItem.Click += new System.EventHandler(this.clearHighlightedTreeToolStripMenuItem_Click);
            // 
            // selectAllTreeToolStripMenuItem
            // 
            this.selectAllTreeToolStripMenuItem.Enabled = false;
            this.selectAllTreeToolStripMenuItem.Name = "selectAllTreeToolStripMenuItem";
            this.selectAllTreeToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.selectAllTreeToolStripMenuItem.Text = "Select All";
            this.selectAllTreeToolStripMenuItem.Click += new System.EventHandler(this.selectAllTreeToolStripMenuItem_Click);
            // 
            // clearAllTreeToolStripMenuItem
            // 
            this.clearAllTreeToolStripMenuItem.Enabled = false;
            this.clearAllTreeToolStripMenuItem.Name = "clearAllTreeToolStripMenuItem";
            this.clearAllTreeToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.clearAllTreeToolStripMenuItem.Text = "Clear All";
            this.clearAllTreeToolStripMenuItem.Click += new System.EventHandler(this.clearAllTreeToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(175, 6);
            // 
            // expandAllTreeToolStripMenuItem
            // 
            this.expandAllTreeToolStripMenuItem.Enabled = false;
            this.expandAllTreeToolStripMenuItem.Name = "expandAllTreeToolStripMenuItem";
            this.expandAllTreeToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.expandAllTreeToolStripMenuItem.Text = "Expand All";
            this.expandAllTreeToolStripMenuItem.Click += new System.EventHandler(this.expandAllTreeToolStripMenuItem_Click);
            // 
            // collapseAllTreeToolStripMenuItem
            // 
            this.collapseAllTreeToolStripMenuItem.Enabled = false;
            this.collapseAllTreeToolStripMenuItem.Name = "collapseAllTreeToolStripMenuItem";
            this.collapseAllTreeToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.collapseAllTreeToolStripMenuItem.Text = "Collapse All";
            this.collapseAllTreeToolStripMenuItem.Click += new System.EventHandler(this.collapseAllTreeToolStripMenuItem_Click);
            // 
            // itemListView
            // 
            this.itemListView.AllowDrop = true;
            this.itemListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.itemListView.CheckBoxes = true;
            this.itemListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.itemNameColumn});
            this.itemListView.ContextMenuStrip = this.itemListContextMenuStrip;
            this.itemListView.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewGroup1.Header = "Datasets";
            listViewGroup1.Name = "datasetsListViewGroup";
            listViewGroup2.Header = "Groups";
            listViewGroup2.Name = "groupsListViewGroup";
            listViewGroup3.Header = "Samples (Type, ID)";
            listViewGroup3.Name = "samplesListViewGroup";
            listViewGroup4.Header = "Compounds";
            listViewGroup4.Name = "compoundsListViewGroup";
            this.itemListView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2,
            listViewGroup3,
            listViewGroup4});
            this.itemListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.itemListView.LabelWrap = false;
            this.itemListView.Location = new System.Drawing.Point(0, 0);
            this.itemListView.Name = "itemListView";
            this.itemListView.ShowItemToolTips = true;
            this.itemListView.Size = new System.Drawing.Size(276, 479);
            this.itemListView.TabIndex = 10;
            this.itemListView.UseCompatibleStateImageBehavior = false;
            this.itemListView.View = System.Windows.Forms.View.Details;
            this.itemListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.itemListView_MouseClick);
            this.itemListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.itemListView_ItemCheck);
            this.itemListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.selectionView_DragDrop);
            this.itemListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.selectionView_DragEnter);
            // 
            // itemNameColumn
            // 
            this.itemNameColumn.Text = "Item Name";
            this.itemNameColumn.Width = 25;
            // 
            // itemListContextMenuStrip
            // 
            this.itemListContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFileListToolStripMenuItem,
            this.removeFileListToolStripMenuItem,
            this.toolStripSeparator3,
            this.selectHighlightedListToolStripMenuItem,
            this.clearHighlightedListToolStripMenuItem,
            this.selectAllListToolStripMenuItem,
            this.clearAllListToolStripMenuItem});
            this.itemListContextMenuStrip.Name = "itemListContextMenuStrip";
            this.itemListContextMenuStrip.Size = new System.Drawing.Size(179, 164);
            // 
            // addFileListToolStripMenuItem
            // 
            this.addFileListToolStripMenuItem.Name = "addFileListToolStripMenuItem";
            this.addFileListToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.addFileListToolStripMenuItem.Text = "Add Dataset(s)...";
            this.addFileListToolStripMenuItem.Click += new System.EventHandler(this.addFileToolStripMenuItem_Click);
            // 
            // removeFileListToolStripMenuItem
            // 
            this.removeFileListToolStripMenuItem.Enabled = false;
            this.removeFileListToolStripMenuItem.Name = "removeFileListToolStripMenuItem";
            this.removeFileListToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.removeFileListToolStripMenuItem.Text = "Remove Dataset(s)";
            this.removeFileListToolStripMenuItem.Click += new System.EventHandler(this.removeFileToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(175, 6);
            // 
            // selectHighlightedListToolStripMenuItem
            // 
            this.selectHighlightedListToolStripMenuItem.Enabled = false;
            this.selectHighlightedListToolStripMenuItem.Name = "selectHighlightedListToolStripMenuItem";
            this.selectHighlightedListToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.selectHighlightedListToolStripMenuItem.Text = "Select Highlighted";
            this.selectHighlightedListToolStripMenuItem.Click += new System.EventHandler(this.selectHighlightedListToolStripMenuItem_Click);
            // 
            // clearHighlightedListToolStripMenuItem
            // 
            this.clearHighlightedListToolStripMenuItem.Enabled = false;
            this.clearHighlightedListToolStripMenuItem.Name = "clearHighlightedListToolStripMenuItem";
            this.clearHighlightedListToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.clearHighlightedListToolStripMenuItem.Text = "Clear Highlighted";
            this.clearHighlightedListToolStripMenuItem.Click += new System.EventHandler(this.clearHighlightedListToolStripMenuItem_Click);
            // 
            // selectAllListToolStripMenuItem
            // 
            this.selectAllListToolStripMenuItem.Enabled = false;
            this.selectAllListToolStripMenuItem.Name = "selectAllListToolStripMenuItem";
            this.selectAllListToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.selectAllListToolStripMenuItem.Text = "Select All";
            this.selectAllListToolStripMenuItem.Click += new System.EventHandler(this.selectAllListToolStripMenuItem_Click);
            // 
            // clearAllListToolStripMenuItem
            // 
            this.clearAllListToolStripMenuItem.Enabled = false;
            this.clearAllListToolStripMenuItem.Name = "clearAllListToolStripMenuItem";
            this.clearAllListToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.clearAllListToolStripMenuItem.Text = "Clear All";
            this.clearAllListToolStripMenuItem.Click += new System.EventHandler(this.clearAllListToolStripMenuItem_Click);
            // 
            // SelectionControl
            // 
            this.Controls.Add(this.searchDataPanel);
            this.Controls.Add(this.searchToolStrip);
            this.DoubleBuffered = true;
            this.Name = "SelectionControl";
            this.Size = new System.Drawing.Size(276, 504);
            this.Load += new System.EventHandler(this.SelectionControl_Load);
            this.searchToolStrip.ResumeLayout(false);
            this.searchToolStrip.PerformLayout();
            this.searchDataPanel.ResumeLayout(false);
            this.itemTreeContextMenuStrip.ResumeLayout(false);
            this.itemListContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code

        #region Properties

        /// <summary>
        /// Set-only. It must be set before Load or Reset for any items to be loaded.
        /// </summary>
        internal WorkspaceManager Manager { set { manager = value; } }

        /// <summary>
        /// When true, an import keeps the items already selected and also selects the imported
        /// files.
        /// </summary>
        internal bool AutoSelect { get { return autoSelect; } set { autoSelect = value; } }

        internal QLDItems Items { get { return items; } }

        #endregion Properties

        #region Delegates

        /// <summary>
        /// Raised after selections or files change and have been saved.
        /// </summary>
        internal event UpdateChartEventHandler UpdateChart
        {
            add { updateChartDelegate += value; }
            remove { updateChartDelegate -= value; }
        }

        #endregion Delegates

        #region Members

        /// <summary>
        /// Starts as List. SetView skips an unchanged view unless forced.
        /// </summary>
        private ViewType currentView = ViewType.List;
        private bool autoSelect = true;
        private QLDItems items = new QLDItems();

        #endregion Members

        #region Constructors

        internal SelectionControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // prevents flickering
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.Dock = DockStyle.Fill;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Called when the SelectionView loads
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectionControl_Load(object sender, EventArgs e)
        {
            // Items are loaded only if Manager was set before the control loads.
            Reset();
        }

        internal void SetView(ViewType view)
        {
            SetView(view, false);
        }

        /// <summary>
        /// force lets Reset refill the view that is already shown after the items are reloaded.
        /// </summary>
        private void SetView(ViewType view, bool force)
        {
            if(force || currentView != view)
            {
                switch(view)
                {
                    case ViewType.Tree:

                        itemTreeView.Show();
                        itemListView.Hide();
                        break;

                    case ViewType.List:

                        itemTreeView.Hide();
                        itemListView.Show();
                        break;
                }
                currentView = view;
                // AddItems fills only the current view, so the newly shown one is refilled with
                // the current search text.
                FilterNodesByText(searchToolStripComboBox.Text);
            }
        }

        internal void Reset()
        {
            if(manager != null)
            {
                // The collection is passed by ref, so the manager may replace it. Selections are
                // then loaded onto whatever it leaves in items.
                manager.LoadItems(ref items);
                manager.LoadItemSelections(items);
                SetView(currentView, true);
            }

            // The entries start disabled. A right click enables them according to what is under
            // the pointer.
            removeFileTreeToolStripMenuItem.Enabled = false;
            selectHighlightedTreeToolStripMenuItem.Enabled = false;
            clearHighlightedTreeToolStripMenuItem.Enabled = false;
            selectAllTreeToolStripMenuItem.Enabled = false;
            clearAllTreeToolStripMenuItem.Enabled = false;
            expandAllTreeToolStripMenuItem.Enabled = false;
            collapseAllTreeToolStripMenuItem.Enabled = false;

            removeFileListToolStripMenuItem.Enabled = false;
            selectHighlightedListToolStripMenuItem.Enabled = false;
            clearHighlightedListToolStripMenuItem.Enabled = false;
            selectAllListToolStripMenuItem.Enabled = false;
            clearAllListToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Only the visible view is filled. The hidden one keeps its old contents until SetView
        /// shows it.
        /// </summary>
        private void AddItems(string searchText)
        {
            if(currentView == ViewType.Tree)
            {
                // Populate Treeview
                itemTreeView.AddNodes(items, searchText);
                itemTreeView.Refresh();
            }

            if(currentView == ViewType.List)
            {
                // Populate ListView
                itemListView.ItemCheck -= new ItemCheckEventHandler(this.itemListView_ItemCheck);
                // The handler is off while filling, so check states set here are not saved back as
                // the user's changes.
                itemListView.AddItems(items, searchText);
                itemListView.ItemCheck += new ItemCheckEventHandler(this.itemListView_ItemCheck);
                itemListView.Refresh();
            }

            // Clear is offered only while a filter is applied.
            if(searchText.Length == 0)
            {
                searchClearToolStripButton.Enabled = false;
            }
            else
            {
                searchClearToolStripButton.Enabled = true;
            }
        }

        private void searchToolStripComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            FilterNodesByText(searchToolStripComboBox.Text);
        }

        private void searchGoToolStripButton_Click(object sender, System.EventArgs e)
        {
            FilterNodesByText(searchToolStripComboBox.Text);
        }

        private void searchClearToolStripButton_Click(object sender, System.EventArgs e)
        {
            AddItems("");
            // The default text is shown after the unfiltered refill, and FilterNodesByText reads
            // it as no filter.
            searchToolStripComboBox.Text = Properties.Resources.DefaultSearchText;
        }

        /// <summary>
        /// Return refilters from anywhere in the control, and the key still goes on to the base
        /// handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if(keyData == Keys.Return)
            {
                FilterNodesByText(searchToolStripComboBox.Text);
            }
            return base.ProcessDialogKey(keyData);
        }

        private void FilterNodesByText(string searchText)
        {
            // The default text means no filter and is never added to the search history. The box's
            // own text is tested rather than the argument, and every caller passes that text.
            if(searchToolStripComboBox.Text.Equals(Properties.Resources.DefaultSearchText))
            {
                AddItems("");
                return;
            }

            // Each distinct search text is added to the drop-down history only once.
            if(!searchToolStripComboBox.Items.Contains(searchText))
            {
                searchToolStripComboBox.Items.Add(searchText);
            }

            AddItems(searchText);
        }

        /// <summary>
        /// Enables dragging files onto the tree and list views
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectionView_DragEnter(object sender, DragEventArgs e)
        {
            // Anything other than a file drop is refused.
            e.Effect = DragDropEffects.None;

            if(e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] data = e.Data.GetData(DataFormats.FileDrop) as string[];
                // Only the first file's name decides whether the drop is accepted. ImportFiles
                // checks each file again.
                if(data[0].EndsWith(Properties.Resources.ImportFileExtension))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        /// Imports files dropped onto the tree and list views
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectionView_DragDrop(object sender, DragEventArgs e)
        {
            string[] fileNames = e.Data.GetData(DataFormats.FileDrop) as string[];
            if(fileNames.Length > 0)
            {
                List<string> filenames = new List<string>(fileNames);
                ImportFiles(filenames);
            }
        }

        private void addFileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = Properties.Resources.ImportFileFilter;
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                if(dlg.FileNames.Length > 0)
                {
                    List<string> filenames = new List<string>(dlg.FileNames);
                    ImportFiles(filenames);
                }
            }
        }

        /// <summary>
        /// Imports files and adds their items to the views
        /// </summary>
        /// <param name="filenames"></param>
        private void ImportFiles(List<string> filenames)
        {
            if(manager != null)
            {
                ProgressForm progressDialog = new ProgressForm();
                progressDialog.ResetProgress();
                progressDialog.SetMaximumValue(filenames.Count);

                foreach(string filename in filenames)
                {
                    // Only files with the import extension that the manager accepts are queued.
                    if(filename.EndsWith(Properties.Resources.ImportFileExtension) && manager.CheckForImport(filename))
                    {
                        progressDialog.Items.Add(filename);
                    }
                }

                if(progressDialog.Items.Count > 0)
                {
                    // Only import if there are valid files to import. If autoselect is enabled, remember the
                    // currently selected items so that they are selected again after the import.
                    List<string> selectedFilenames = new List<string>(filenames);

                    // The imported files are already in the list. With autoSelect, the names
                    // already selected are added as well, each once.
                    if(autoSelect)
                    {
                        foreach(QLDItem item in items.Values)
                        {
                            if(item.Selected && !selectedFilenames.Contains(item.Name))
                            {
                                selectedFilenames.Add(item.Name);
                            }
                        }
                    }

                    // The import runs on a pool thread while ShowDialog blocks here in its modal
                    // loop. DoImport hides the dialog when it ends, which lets ShowDialog return
                    // so the reload below sees the imported files.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(DoImport), progressDialog);

                    // show dialog box on current thread
                    progressDialog.ShowDialog();

                    // reload Items to detect any new ones
                    manager.LoadItems(ref items);
                    manager.LoadItemSelections(items);

                    if(autoSelect)
                    {
                        foreach(string filename in selectedFilenames)
                        {
                            // One name can match several items, and all of them are selected.
                            Predicate<QLDItem> matcher = QLDItems.MatchesName(filename);
                            List<QLDItem> found = new List<QLDItem>(items.Values).FindAll(matcher);
                            foreach(QLDItem item in found)
                            {
                                item.Selected = true;
                            }
                        }
                        // Saved once, after every selection is set.
                        manager.SaveItemSelections(items);
                    }

                    FilterNodesByText(searchToolStripComboBox.Text);

                    if(updateChartDelegate != null) { updateChartDelegate.Invoke(); }
                }
                // The dialog is disposed whether or not anything was queued.
                progressDialog.Dispose();
            }
        }

        /// <summary>
        /// Runs on a pool thread. A file already present is removed first, so the import replaces
        /// it.
        /// </summary>
        private void DoImport(Object sender)
        {
            bool result = false;

            ProgressForm progressDialog = sender as ProgressForm;

            foreach(string item in progressDialog.Items)
            {
                if(manager != null)
                {
                    if(manager.CheckForFile(item))
                    {
                        progressDialog.SetMessage("Removing " + item + ", please wait...");
                        manager.RemoveFile(item);
                    }

                    progressDialog.SetMessage("Importing " + item + ", please wait...");
                    result = manager.ImportFile(item);
                }
                // Stops at the first failed import or on cancel, and the progress steps only after
                // a success. With no manager, result stays false and the loop stops after the
                // first file.
                if(progressDialog.Cancelled || !result)
                {
                    break;
                }
                progressDialog.StepValue();
            }

            // Hide must run on the thread that owns the dialog.
            if(progressDialog.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { progressDialog.Hide(); }));
                this.Invoke(new MethodInvoker(delegate { progressDialog = null; }));
            }
            else
            {
                progressDialog.Hide();
                progressDialog = null;
            }
        }

        /// <summary>
        /// Removes the highlighted files
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void removeFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Count selected items
            int itemCount = (currentView == ViewType.Tree) ? itemTreeView.SelectedNodes.Count : itemListView.SelectedItems.Count;
            // The count picks singular or plural wording.
            if(System.Windows.Forms.MessageBox.Show("Are you sure you want to permanently remove " + ((itemCount > 1) ? "these files?" : "this file?"),
                   "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                ProgressForm progressDialog = new ProgressForm();
                progressDialog.ResetProgress();
                progressDialog.SetMaximumValue(itemCount);

                // Put selected items into the progress dialog
                if(currentView == ViewType.Tree)
                {
                    // Each node's text is passed on as the name of the file to remove.
                    foreach(TreeNode node in itemTreeView.SelectedNodes)
                    {
                        progressDialog.Items.Add(node.Text);
                    }
                }
                else
                {
                    foreach(ListViewItem item in itemListView.SelectedItems)
                    {
                        progressDialog.Items.Add(item.Text);
                    }
                }

                if(progressDialog.Items.Count > 0)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(DoRemove), progressDialog);

                    // show dialog box on current thread
                    progressDialog.ShowDialog();

                    // refresh Items
                    if(manager != null)
                    {
                        manager.LoadItems(ref items);
                        manager.LoadItemSelections(items);
                        FilterNodesByText(searchToolStripComboBox.Text);
                        if(updateChartDelegate != null) { updateChartDelegate.Invoke(); }
                    }
                }
                progressDialog.Dispose();
            }
        }

        /// <summary>
        /// Runs on a pool thread and stops at the first failed removal or on cancel.
        /// </summary>
        private void DoRemove(Object sender)
        {
            ProgressForm progressDialog = sender as ProgressForm;
            bool result = false;

            foreach(string item in progressDialog.Items)
            {
                progressDialog.SetMessage("Removing " + item + ", please wait...");
                if(manager != null)
                {
                    result = manager.RemoveFile(item);
                }
                if(progressDialog.Cancelled || !result)
                {
                    break;
                }
                progressDialog.StepValue();
            }

            if(progressDialog.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { progressDialog.Hide(); }));
                this.Invoke(new MethodInvoker(delegate { progressDialog = null; }));
            }
            else
            {
                progressDialog.Hide();
                progressDialog = null;
            }
        }

        /// <summary>
        /// Selects or deselects items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Action is Unknown when code set the check, as in SelectTreeViewNodes, so only a
            // user's check is saved here. Nodes without a Name are not items.
            if(e.Action != TreeViewAction.Unknown && e.Node.Name.Length > 0)
            {
                QLDItem item = items[e.Node.Name];
                if(item != null)
                {
                    item.Selected = e.Node.Checked;
                }

                if(manager != null)
                {
                    manager.SaveItemSelection(item);
                    if(updateChartDelegate != null) { updateChartDelegate.Invoke(); }
                }
            }
        }

        private void selectHighlightedTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectTreeViewNodes(true, true);
        }

        private void clearHighlightedTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectTreeViewNodes(false, true);
        }

        private void selectAllTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectTreeViewNodes(true, false);
        }

        private void clearAllTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectTreeViewNodes(false, false);
        }

        private void expandAllTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // BeginUpdate holds redrawing until every node has changed.
            itemTreeView.BeginUpdate();
            itemTreeView.ExpandAll();
            itemTreeView.EndUpdate();
            // After expanding or collapsing, scroll back to the first root node.
            if(itemTreeView.Nodes.Count > 0) { itemTreeView.TopNode = itemTreeView.Nodes[0]; }
        }

        private void collapseAllTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            itemTreeView.BeginUpdate();
            itemTreeView.CollapseAll();
            itemTreeView.EndUpdate();
            if(itemTreeView.Nodes.Count > 0) { itemTreeView.TopNode = itemTreeView.Nodes[0]; }
        }

        /// <summary>
        /// With highlightedOnly, only the highlighted nodes change, not their children. Otherwise
        /// every root node changes along with all its descendants.
        /// </summary>
        private void SelectTreeViewNodes(bool selected, bool highlightedOnly)
        {
            // Create an array of selected or all nodes
            int arrayLength = 0;
            if(highlightedOnly)
                arrayLength = itemTreeView.SelectedNodes.Count;
            else
                arrayLength = itemTreeView.Nodes.Count;

            TreeNode[] selectedNodes = new TreeNode[arrayLength];
            if(highlightedOnly)
                itemTreeView.SelectedNodes.CopyTo(selectedNodes);
            else
                itemTreeView.Nodes.CopyTo(selectedNodes, 0);

            // Setting Checked from code raises AfterCheck with TreeViewAction.Unknown, which
            // itemTreeView_AfterCheck ignores. The selections are therefore saved once below
            // rather than once per node.
            foreach(TreeNode node in selectedNodes)
            {
                QLDItem item = items[node.Name];
                if(item != null)
                {
                    item.Selected = selected;
                }

                // set node check status and all child nodes
                node.Checked = selected;
                if(!highlightedOnly)
                    CheckChildNodes(node, node.Checked);
            }

            if(manager != null)
            {
                // One save and one chart update for the whole batch.
                manager.SaveItemSelections(items);
                if(updateChartDelegate != null) { updateChartDelegate.Invoke(); }
            }
        }

        /// <summary>
        /// Recursively checks all child nodes. In same cases need to check all child nodes
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="nodeChecked"></param>
        private void CheckChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            // Recurses once per level of the tree.
            foreach(TreeNode node in treeNode.Nodes)
            {
                QLDItem item = items[node.Name];
                if(item != null)
                {
                    item.Selected = nodeChecked;
                }

                // set node check status
                node.Checked = nodeChecked;
                if(node.Nodes.Count > 0)
                {
                    // If the current node has child nodes, call the CheckChildNodes method recursively
                    CheckChildNodes(node, nodeChecked);
                }
            }
        }

        private void selectHighlightedListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectListViewItems(true, true);
        }

        private void clearHighlightedListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectListViewItems(false, true);
        }

        private void selectAllListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectListViewItems(true, false);
        }

        private void clearAllListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectListViewItems(false, false);
        }

        private void SelectListViewItems(bool selected, bool highlightedOnly)
        {
            // Setting Checked in the loop raises ItemCheck. With the handler detached, the
            // selections are saved once below instead of once per item, and the handler is
            // attached again at the end.
            itemListView.ItemCheck -= new ItemCheckEventHandler(this.itemListView_ItemCheck);

            // Create an array of selected or all nodes
            int arrayLength = 0;
            if(highlightedOnly)
                arrayLength = itemListView.SelectedItems.Count;
            else
                arrayLength = itemListView.Items.Count;

            ListViewItem[] selectedItems = new ListViewItem[arrayLength];
            if(highlightedOnly)
                itemListView.SelectedItems.CopyTo(selectedItems, 0);
            else
                itemListView.Items.CopyTo(selectedItems, 0);

            foreach(ListViewItem listItem in selectedItems)
            {
                listItem.Checked = selected;

                // There may be multiple items with the same basename, but different run types
                Predicate<QLDItem> matcher = QLDItems.MatchesName(listItem.Name);
                List<QLDItem> found = new List<QLDItem>(items.Values).FindAll(matcher);
                foreach(QLDItem item in found)
                {
                    item.Selected = selected;
                }
            }

            if(manager != null)
            {
                manager.SaveItemSelections(items);
                if(updateChartDelegate != null) { updateChartDelegate.Invoke(); }
            }

            itemListView.ItemCheck += new ItemCheckEventHandler(this.itemListView_ItemCheck);
        }

        private void itemListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Acts only on a real change, and only once items are loaded.
            if(e.CurrentValue != e.NewValue && items.Count > 0)
            {
                itemListView.ItemCheck -= new ItemCheckEventHandler(this.itemListView_ItemCheck);

                // There may be multiple items with the same basename, but different run types
                Predicate<QLDItem> matcher = QLDItems.MatchesName(itemListView.Items[e.Index].Name);
                List<QLDItem> found = new List<QLDItem>(items.Values).FindAll(matcher);
                foreach(QLDItem item in found)
                {
                    item.Selected = (e.NewValue == CheckState.Checked);
                }

                if(manager != null)
                {
                    // Several matches are saved together, and a single match is saved alone.
                    if(found.Count > 1)
                    {
                        manager.SaveItemSelections(items);
                    }
                    else
                    {
                        manager.SaveItemSelection(found[0]);
                    }
                    if(updateChartDelegate != null) { updateChartDelegate.Invoke(); }
                }

                itemListView.ItemCheck += new ItemCheckEventHandler(this.itemListView_ItemCheck);
            }
        }

        private void itemTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Right)
            {
                TreeNode node = itemTreeView.GetNodeAt(e.Location);

                // Remove is offered only over a root node, whose text is taken as the file name.
                removeFileTreeToolStripMenuItem.Enabled = (node != null && node.Parent == null);
                // The other entries only need some items to be loaded.
                selectHighlightedTreeToolStripMenuItem.Enabled = items.Count > 0;
                clearHighlightedTreeToolStripMenuItem.Enabled = items.Count > 0;
                selectAllTreeToolStripMenuItem.Enabled = items.Count > 0;
                clearAllTreeToolStripMenuItem.Enabled = items.Count > 0;
                expandAllTreeToolStripMenuItem.Enabled = items.Count > 0;
                collapseAllTreeToolStripMenuItem.Enabled = items.Count > 0;
            }
        }

        private void itemListView_MouseClick(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Right)
            {
                ListViewItem item = itemListView.GetItemAt(e.X, e.Y);
                if(item == null)
                {
                    removeFileListToolStripMenuItem.Enabled = false;
                }
                else if(item.Group == itemListView.Groups[0])
                {
                    // Groups[0] is the Datasets group, the first added in InitializeComponent, so
                    // removal is offered only for dataset items.
                    removeFileListToolStripMenuItem.Enabled = true;
                }
                else
                {
                    removeFileListToolStripMenuItem.Enabled = false;
                }
                selectHighlightedListToolStripMenuItem.Enabled = items.Count > 0;
                clearHighlightedListToolStripMenuItem.Enabled = items.Count > 0;
                selectAllListToolStripMenuItem.Enabled = items.Count > 0;
                clearAllListToolStripMenuItem.Enabled = items.Count > 0;
            }
        }
        #endregion Methods
    }
}
