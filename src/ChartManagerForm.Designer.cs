namespace ChartManager
{
    internal partial class ChartManagerForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartManagerForm));
            this.chartSplitContainer = new System.Windows.Forms.SplitContainer();
            this.selectionPanel = new System.Windows.Forms.Panel();
            this.itemViewToolStrip = new System.Windows.Forms.ToolStrip();
            this.viewToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.treeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.autoToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.chartControl = new ZedGraph.ZedGraphControl();
            this.chartToolStrip = new System.Windows.Forms.ToolStrip();
            this.workspaceToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportsToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.seperateToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.previousToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.nextToolStripSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.itemNameColumn = new System.Windows.Forms.ColumnHeader();
            this.chartSplitContainer.Panel1.SuspendLayout();
            this.chartSplitContainer.Panel2.SuspendLayout();
            this.chartSplitContainer.SuspendLayout();
            this.itemViewToolStrip.SuspendLayout();
            this.chartToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // chartSplitContainer
            // 
            this.chartSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.chartSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.chartSplitContainer.Name = "chartSplitContainer";
            this.chartSplitContainer.Panel1.Controls.Add(this.selectionPanel);
            this.chartSplitContainer.Panel1.Controls.Add(this.itemViewToolStrip);
            this.chartSplitContainer.Panel2.Controls.Add(this.chartControl);
            this.chartSplitContainer.Panel2.Controls.Add(this.chartToolStrip);
            this.chartSplitContainer.Size = new System.Drawing.Size(1016, 741);
            this.chartSplitContainer.SplitterDistance = 207;
            this.chartSplitContainer.TabIndex = 0;
            // 
            // selectionPanel
            // 
            this.selectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectionPanel.Location = new System.Drawing.Point(0, 25);
            this.selectionPanel.Name = "selectionPanel";
            this.selectionPanel.Size = new System.Drawing.Size(205, 714);
            this.selectionPanel.TabIndex = 6;
            // 
            // itemViewToolStrip
            // 
            this.itemViewToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.itemViewToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripDropDownButton,
            this.toolStripSeparator2,
            this.autoToolStripButton});
            this.itemViewToolStrip.Location = new System.Drawing.Point(0, 0);
            this.itemViewToolStrip.Name = "itemViewToolStrip";
            this.itemViewToolStrip.Size = new System.Drawing.Size(205, 25);
            this.itemViewToolStrip.TabIndex = 5;
            this.itemViewToolStrip.Text = "ViewItemToolStrip";
            // 
            // viewToolStripDropDownButton
            // 
            this.viewToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.treeToolStripMenuItem,
            this.listToolStripMenuItem});
            this.viewToolStripDropDownButton.Image = ChartManager.Properties.Resources.TableHS;
            this.viewToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.viewToolStripDropDownButton.Name = "viewToolStripDropDownButton";
            this.viewToolStripDropDownButton.Size = new System.Drawing.Size(63, 22);
            this.viewToolStripDropDownButton.Text = "Views";
            this.viewToolStripDropDownButton.ToolTipText = "Change the selection view";
            // 
            // treeToolStripMenuItem
            // 
            this.treeToolStripMenuItem.Name = "treeToolStripMenuItem";
            this.treeToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.treeToolStripMenuItem.Text = "Tree";
            this.treeToolStripMenuItem.ToolTipText = "Make the selection view a tree view";
            this.treeToolStripMenuItem.Click += new System.EventHandler(this.treeToolStripMenuItem_Click);
            // 
            // listToolStripMenuItem
            // 
            this.listToolStripMenuItem.Name = "listToolStripMenuItem";
            this.listToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.listToolStripMenuItem.Text = "List";
            this.listToolStripMenuItem.ToolTipText = "Make the selection view a list view";
            this.listToolStripMenuItem.Click += new System.EventHandler(this.listToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // autoToolStripButton
            // 
            this.autoToolStripButton.Checked = true;
            this.autoToolStripButton.CheckOnClick = true;
            this.autoToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.autoToolStripButton.Image = ChartManager.Properties.Resources.SychronizeListHS;
            this.autoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autoToolStripButton.Name = "autoToolStripButton";
            this.autoToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.autoToolStripButton.ToolTipText = "Automatically determine which items to select when importing";
            this.autoToolStripButton.CheckStateChanged += new System.EventHandler(this.autoToolStripButton_CheckStateChanged);
            // 
            // chartControl
            // 
            this.chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartControl.Location = new System.Drawing.Point(0, 25);
            this.chartControl.Name = "chartControl";
            this.chartControl.ScrollGrace = 0D;
            this.chartControl.ScrollMaxX = 0D;
            this.chartControl.ScrollMaxY = 0D;
            this.chartControl.ScrollMaxY2 = 0D;
            this.chartControl.ScrollMinX = 0D;
            this.chartControl.ScrollMinY = 0D;
            this.chartControl.ScrollMinY2 = 0D;
            this.chartControl.Size = new System.Drawing.Size(803, 714);
            this.chartControl.TabIndex = 1;
            // 
            // chartToolStrip
            // 
            this.chartToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.chartToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.workspaceToolStripDropDownButton,
            this.reportsToolStripDropDownButton,
            this.seperateToolStripSeparator,
            this.previousToolStripButton,
            this.nextToolStripSplitButton,
            this.helpToolStripButton});
            this.chartToolStrip.Location = new System.Drawing.Point(0, 0);
            this.chartToolStrip.Name = "chartToolStrip";
            this.chartToolStrip.Size = new System.Drawing.Size(803, 25);
            this.chartToolStrip.TabIndex = 0;
            this.chartToolStrip.Text = "chartToolStrip";
            // 
            // workspaceToolStripDropDownButton
            // 
            this.workspaceToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveAsToolStripMenuItem});
            this.workspaceToolStripDropDownButton.Image = ChartManager.Properties.Resources.ThumbnailView;
            this.workspaceToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.workspaceToolStripDropDownButton.Name = "workspaceToolStripDropDownButton";
            this.workspaceToolStripDropDownButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.workspaceToolStripDropDownButton.Size = new System.Drawing.Size(89, 22);
            this.workspaceToolStripDropDownButton.Text = "Workspace";
            this.workspaceToolStripDropDownButton.ToolTipText = "Manage the workspace";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Image = ChartManager.Properties.Resources.NewDocumentHS;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.ToolTipText = "Create a new workspace";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = ChartManager.Properties.Resources.openHS;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.ToolTipText = "Open an existing workspace";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Image = ChartManager.Properties.Resources.saveHS;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.saveAsToolStripMenuItem.Text = "Save As...";
            this.saveAsToolStripMenuItem.ToolTipText = "Save the workspace with a different filename";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // reportsToolStripDropDownButton
            // 
            this.reportsToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.toolStripSeparator1});
            this.reportsToolStripDropDownButton.Image = ChartManager.Properties.Resources.DocumentHS;
            this.reportsToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reportsToolStripDropDownButton.Name = "reportsToolStripDropDownButton";
            this.reportsToolStripDropDownButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.reportsToolStripDropDownButton.Size = new System.Drawing.Size(74, 22);
            this.reportsToolStripDropDownButton.Text = "Reports";
            this.reportsToolStripDropDownButton.ToolTipText = "Manage the reports";
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.AutoToolTip = true;
            this.editToolStripMenuItem.Image = ChartManager.Properties.Resources.PropertiesHS;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.editToolStripMenuItem.Text = "Edit...";
            this.editToolStripMenuItem.ToolTipText = "Open the report editor";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(112, 6);
            // 
            // seperateToolStripSeparator
            // 
            this.seperateToolStripSeparator.Name = "seperateToolStripSeparator";
            this.seperateToolStripSeparator.Size = new System.Drawing.Size(6, 25);
            this.seperateToolStripSeparator.Visible = false;
            // 
            // previousToolStripButton
            // 
            this.previousToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.previousToolStripButton.Image = ChartManager.Properties.Resources.DataContainer_MovePreviousHS;
            this.previousToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.previousToolStripButton.Name = "previousToolStripButton";
            this.previousToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.previousToolStripButton.Text = "Previous";
            this.previousToolStripButton.ToolTipText = "Switch to the previous chart";
            this.previousToolStripButton.Visible = false;
            this.previousToolStripButton.Click += new System.EventHandler(this.previousToolStripButton_Click);
            // 
            // nextToolStripSplitButton
            // 
            this.nextToolStripSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.nextToolStripSplitButton.Image = ChartManager.Properties.Resources.DataContainer_MoveNextHS;
            this.nextToolStripSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.nextToolStripSplitButton.Name = "nextToolStripSplitButton";
            this.nextToolStripSplitButton.Size = new System.Drawing.Size(32, 22);
            this.nextToolStripSplitButton.Text = "Next";
            this.nextToolStripSplitButton.ToolTipText = "Switch to the next chart";
            this.nextToolStripSplitButton.Visible = false;
            this.nextToolStripSplitButton.ButtonClick += new System.EventHandler(this.nextToolStripSplitButton_ButtonClick);
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpToolStripButton.Image = ChartManager.Properties.Resources.Help;
            this.helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.helpToolStripButton.Text = "Help";
            this.helpToolStripButton.ToolTipText = "Help";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // itemNameColumn
            // 
            this.itemNameColumn.Text = "Item Name";
            this.itemNameColumn.Width = 25;
            // 
            // ChartManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1016, 741);
            this.Controls.Add(this.chartSplitContainer);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChartManagerForm";
            this.Text = "TrendPlot";
            this.Load += new System.EventHandler(this.ChartManager_Load);
            this.chartSplitContainer.Panel1.ResumeLayout(false);
            this.chartSplitContainer.Panel1.PerformLayout();
            this.chartSplitContainer.Panel2.ResumeLayout(false);
            this.chartSplitContainer.Panel2.PerformLayout();
            this.chartSplitContainer.ResumeLayout(false);
            this.itemViewToolStrip.ResumeLayout(false);
            this.itemViewToolStrip.PerformLayout();
            this.chartToolStrip.ResumeLayout(false);
            this.chartToolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer chartSplitContainer;
        private System.Windows.Forms.ToolStrip chartToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton reportsToolStripDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private ZedGraph.ZedGraphControl chartControl;
        private System.Windows.Forms.ColumnHeader itemNameColumn;
        private System.Windows.Forms.ToolStripDropDownButton workspaceToolStripDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.Panel selectionPanel;
        private System.Windows.Forms.ToolStrip itemViewToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton viewToolStripDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem treeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton autoToolStripButton;
        private System.Windows.Forms.ToolStripSeparator seperateToolStripSeparator;
        private System.Windows.Forms.ToolStripButton previousToolStripButton;
        private System.Windows.Forms.ToolStripSplitButton nextToolStripSplitButton;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
    }
}
