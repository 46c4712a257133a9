namespace FlightDataLogger
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportAsCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSerialNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editCOMPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.testChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testCOMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testRTSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeSerialNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readSerialNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testDumpEEPROMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openEEPROMDumpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.signalNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.editNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chartControl1 = new FlightDataLogger.ChartControl();
            this.snapshotDumpButton = new System.Windows.Forms.Button();
            this.fullViewButton = new System.Windows.Forms.Button();
            this.realTimeButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.dumpButton = new System.Windows.Forms.Button();
            this.aboutButton = new System.Windows.Forms.Button();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.closeTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editTabNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.matchZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.testToolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(754, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openLogToolStripMenuItem,
            this.openConfigurationToolStripMenuItem,
            this.toolStripMenuItem2,
            this.saveLogToolStripMenuItem,
            this.saveConfigurationToolStripMenuItem,
            this.exportAsCSVToolStripMenuItem,
            this.toolStripMenuItem3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openLogToolStripMenuItem
            // 
            this.openLogToolStripMenuItem.Name = "openLogToolStripMenuItem";
            this.openLogToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openLogToolStripMenuItem.Text = "Open Log";
            this.openLogToolStripMenuItem.Click += new System.EventHandler(this.openLogToolStripMenuItem_Click);
            // 
            // openConfigurationToolStripMenuItem
            // 
            this.openConfigurationToolStripMenuItem.Name = "openConfigurationToolStripMenuItem";
            this.openConfigurationToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openConfigurationToolStripMenuItem.Text = "Open Configuration";
            this.openConfigurationToolStripMenuItem.Click += new System.EventHandler(this.openConfigurationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(177, 6);
            // 
            // saveLogToolStripMenuItem
            // 
            this.saveLogToolStripMenuItem.Name = "saveLogToolStripMenuItem";
            this.saveLogToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.saveLogToolStripMenuItem.Text = "Save Log";
            this.saveLogToolStripMenuItem.Click += new System.EventHandler(this.saveLogToolStripMenuItem_Click);
            // 
            // saveConfigurationToolStripMenuItem
            // 
            this.saveConfigurationToolStripMenuItem.Name = "saveConfigurationToolStripMenuItem";
            this.saveConfigurationToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.saveConfigurationToolStripMenuItem.Text = "Save Configuration";
            this.saveConfigurationToolStripMenuItem.Click += new System.EventHandler(this.saveConfigurationToolStripMenuItem_Click);
            // 
            // exportAsCSVToolStripMenuItem
            // 
            this.exportAsCSVToolStripMenuItem.Name = "exportAsCSVToolStripMenuItem";
            this.exportAsCSVToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exportAsCSVToolStripMenuItem.Text = "Export Data as CSV";
            this.exportAsCSVToolStripMenuItem.Click += new System.EventHandler(this.exportAsCSVToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(177, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editSerialNumberToolStripMenuItem,
            this.editCOMPortToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // editSerialNumberToolStripMenuItem
            // 
            this.editSerialNumberToolStripMenuItem.Name = "editSerialNumberToolStripMenuItem";
            this.editSerialNumberToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.editSerialNumberToolStripMenuItem.Text = "Edit Serial Number";
            this.editSerialNumberToolStripMenuItem.Click += new System.EventHandler(this.editSerialNumberToolStripMenuItem_Click);
            // 
            // editCOMPortToolStripMenuItem
            // 
            this.editCOMPortToolStripMenuItem.Name = "editCOMPortToolStripMenuItem";
            this.editCOMPortToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.editCOMPortToolStripMenuItem.Text = "Edit COM Port";
            this.editCOMPortToolStripMenuItem.Visible = false;
            this.editCOMPortToolStripMenuItem.Click += new System.EventHandler(this.editCOMPortToolStripMenuItem_Click);
            // 
            // testToolStripMenuItem1
            // 
            this.testToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testChartToolStripMenuItem,
            this.testCOMToolStripMenuItem,
            this.testRTSToolStripMenuItem,
            this.writeSerialNumberToolStripMenuItem,
            this.readSerialNumberToolStripMenuItem,
            this.testDumpEEPROMToolStripMenuItem,
            this.resetDataToolStripMenuItem,
            this.openEEPROMDumpToolStripMenuItem});
            this.testToolStripMenuItem1.Name = "testToolStripMenuItem1";
            this.testToolStripMenuItem1.Size = new System.Drawing.Size(40, 20);
            this.testToolStripMenuItem1.Text = "Test";
            this.testToolStripMenuItem1.Visible = false;
            // 
            // testChartToolStripMenuItem
            // 
            this.testChartToolStripMenuItem.Name = "testChartToolStripMenuItem";
            this.testChartToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.testChartToolStripMenuItem.Text = "Test Chart";
            this.testChartToolStripMenuItem.Click += new System.EventHandler(this.testChartToolStripMenuItem_Click);
            // 
            // testCOMToolStripMenuItem
            // 
            this.testCOMToolStripMenuItem.Name = "testCOMToolStripMenuItem";
            this.testCOMToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.testCOMToolStripMenuItem.Text = "Test COM";
            this.testCOMToolStripMenuItem.Click += new System.EventHandler(this.testCOMToolStripMenuItem_Click);
            // 
            // testRTSToolStripMenuItem
            // 
            this.testRTSToolStripMenuItem.Name = "testRTSToolStripMenuItem";
            this.testRTSToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.testRTSToolStripMenuItem.Text = "Test RTS";
            this.testRTSToolStripMenuItem.Click += new System.EventHandler(this.testRTSToolStripMenuItem_Click);
            // 
            // writeSerialNumberToolStripMenuItem
            // 
            this.writeSerialNumberToolStripMenuItem.Name = "writeSerialNumberToolStripMenuItem";
            this.writeSerialNumberToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.writeSerialNumberToolStripMenuItem.Text = "Write Serial Number";
            this.writeSerialNumberToolStripMenuItem.Click += new System.EventHandler(this.writeSerialNumberToolStripMenuItem_Click);
            // 
            // readSerialNumberToolStripMenuItem
            // 
            this.readSerialNumberToolStripMenuItem.Name = "readSerialNumberToolStripMenuItem";
            this.readSerialNumberToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.readSerialNumberToolStripMenuItem.Text = "Read Serial Number";
            this.readSerialNumberToolStripMenuItem.Click += new System.EventHandler(this.readSerialNumberToolStripMenuItem_Click);
            // 
            // testDumpEEPROMToolStripMenuItem
            // 
            this.testDumpEEPROMToolStripMenuItem.Name = "testDumpEEPROMToolStripMenuItem";
            this.testDumpEEPROMToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.testDumpEEPROMToolStripMenuItem.Text = "Test Dump EEPROM";
            this.testDumpEEPROMToolStripMenuItem.Click += new System.EventHandler(this.testDumpEEPROMToolStripMenuItem_Click);
            // 
            // resetDataToolStripMenuItem
            // 
            this.resetDataToolStripMenuItem.Name = "resetDataToolStripMenuItem";
            this.resetDataToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.resetDataToolStripMenuItem.Text = "Reset Data";
            // 
            // openEEPROMDumpToolStripMenuItem
            // 
            this.openEEPROMDumpToolStripMenuItem.Name = "openEEPROMDumpToolStripMenuItem";
            this.openEEPROMDumpToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.openEEPROMDumpToolStripMenuItem.Text = "Open EEPROM Dump";
            this.openEEPROMDumpToolStripMenuItem.Click += new System.EventHandler(this.openEEPROMDumpToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.signalNameToolStripMenuItem,
            this.toolStripMenuItem1,
            this.editNameToolStripMenuItem,
            this.editColorToolStripMenuItem,
            this.exportDataToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(173, 98);
            // 
            // signalNameToolStripMenuItem
            // 
            this.signalNameToolStripMenuItem.Enabled = false;
            this.signalNameToolStripMenuItem.Name = "signalNameToolStripMenuItem";
            this.signalNameToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.signalNameToolStripMenuItem.Text = "Signal Name";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(169, 6);
            // 
            // editNameToolStripMenuItem
            // 
            this.editNameToolStripMenuItem.Name = "editNameToolStripMenuItem";
            this.editNameToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.editNameToolStripMenuItem.Text = "Edit Name";
            this.editNameToolStripMenuItem.Click += new System.EventHandler(this.editNameToolStripMenuItem_Click);
            // 
            // editColorToolStripMenuItem
            // 
            this.editColorToolStripMenuItem.Name = "editColorToolStripMenuItem";
            this.editColorToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.editColorToolStripMenuItem.Text = "Edit Color";
            this.editColorToolStripMenuItem.Click += new System.EventHandler(this.editColorToolStripMenuItem_Click);
            // 
            // exportDataToolStripMenuItem
            // 
            this.exportDataToolStripMenuItem.Name = "exportDataToolStripMenuItem";
            this.exportDataToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.exportDataToolStripMenuItem.Text = "Export Data as CSV";
            this.exportDataToolStripMenuItem.Click += new System.EventHandler(this.exportDataToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 290);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(754, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(88, 17);
            this.toolStripStatusLabel1.Text = "Not Connected";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 24);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.snapshotDumpButton);
            this.splitContainer2.Panel2.Controls.Add(this.fullViewButton);
            this.splitContainer2.Panel2.Controls.Add(this.realTimeButton);
            this.splitContainer2.Panel2.Controls.Add(this.label1);
            this.splitContainer2.Panel2.Controls.Add(this.dumpButton);
            this.splitContainer2.Panel2.Controls.Add(this.aboutButton);
            this.splitContainer2.Size = new System.Drawing.Size(754, 266);
            this.splitContainer2.SplitterDistance = 538;
            this.splitContainer2.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(538, 266);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseUp);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chartControl1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(530, 240);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Real-Time Data";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // chartControl1
            // 
            this.chartControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartControl1.Location = new System.Drawing.Point(3, 3);
            this.chartControl1.MenuStrip = null;
            this.chartControl1.Name = "chartControl1";
            this.chartControl1.Size = new System.Drawing.Size(524, 234);
            this.chartControl1.TabIndex = 0;
            this.chartControl1.TabStop = false;
            this.chartControl1.Time = null;
            // 
            // snapshotDumpButton
            // 
            this.snapshotDumpButton.Location = new System.Drawing.Point(12, 235);
            this.snapshotDumpButton.Name = "snapshotDumpButton";
            this.snapshotDumpButton.Size = new System.Drawing.Size(188, 23);
            this.snapshotDumpButton.TabIndex = 6;
            this.snapshotDumpButton.Text = "Snapshot + Dump MCP EEPROM";
            this.snapshotDumpButton.UseVisualStyleBackColor = true;
            this.snapshotDumpButton.Click += new System.EventHandler(this.snapshotDumpButton_Click);
            // 
            // fullViewButton
            // 
            this.fullViewButton.Location = new System.Drawing.Point(12, 206);
            this.fullViewButton.Name = "fullViewButton";
            this.fullViewButton.Size = new System.Drawing.Size(188, 23);
            this.fullViewButton.TabIndex = 5;
            this.fullViewButton.Text = "Full View";
            this.fullViewButton.UseVisualStyleBackColor = true;
            this.fullViewButton.Click += new System.EventHandler(this.fullViewButton_Click);
            // 
            // realTimeButton
            // 
            this.realTimeButton.Location = new System.Drawing.Point(12, 177);
            this.realTimeButton.Name = "realTimeButton";
            this.realTimeButton.Size = new System.Drawing.Size(188, 23);
            this.realTimeButton.TabIndex = 4;
            this.realTimeButton.Text = "Real-Time Track";
            this.realTimeButton.UseVisualStyleBackColor = true;
            this.realTimeButton.Click += new System.EventHandler(this.realTimeButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(33, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(146, 20);
            this.label1.TabIndex = 3;
            this.label1.Text = "MCP-DAS Ver 1.10";
            // 
            // dumpButton
            // 
            this.dumpButton.Location = new System.Drawing.Point(12, 148);
            this.dumpButton.Name = "dumpButton";
            this.dumpButton.Size = new System.Drawing.Size(188, 23);
            this.dumpButton.TabIndex = 2;
            this.dumpButton.Text = "Dump MCP EEPROM";
            this.dumpButton.UseVisualStyleBackColor = true;
            this.dumpButton.Click += new System.EventHandler(this.dumpButton_Click);
            // 
            // aboutButton
            // 
            this.aboutButton.Location = new System.Drawing.Point(12, 52);
            this.aboutButton.Name = "aboutButton";
            this.aboutButton.Size = new System.Drawing.Size(188, 23);
            this.aboutButton.TabIndex = 0;
            this.aboutButton.Text = "About MCP";
            this.aboutButton.UseVisualStyleBackColor = true;
            this.aboutButton.Click += new System.EventHandler(this.aboutButton_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeTabToolStripMenuItem,
            this.editTabNameToolStripMenuItem,
            this.toolStripMenuItem4,
            this.matchZoomToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(152, 76);
            // 
            // closeTabToolStripMenuItem
            // 
            this.closeTabToolStripMenuItem.Name = "closeTabToolStripMenuItem";
            this.closeTabToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.closeTabToolStripMenuItem.Text = "Close Tab";
            this.closeTabToolStripMenuItem.Click += new System.EventHandler(this.closeTabToolStripMenuItem_Click);
            // 
            // editTabNameToolStripMenuItem
            // 
            this.editTabNameToolStripMenuItem.Name = "editTabNameToolStripMenuItem";
            this.editTabNameToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.editTabNameToolStripMenuItem.Text = "Edit Tab Name";
            this.editTabNameToolStripMenuItem.Click += new System.EventHandler(this.editTabNameToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(148, 6);
            // 
            // matchZoomToolStripMenuItem
            // 
            this.matchZoomToolStripMenuItem.Name = "matchZoomToolStripMenuItem";
            this.matchZoomToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.matchZoomToolStripMenuItem.Text = "Match Zoom";
            this.matchZoomToolStripMenuItem.Click += new System.EventHandler(this.matchZoomToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(754, 312);
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(16, 350);
            this.Name = "MainForm";
            this.Text = "MCP-DAS";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem signalNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem editNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editColorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem saveLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem testChartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testCOMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testRTSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem writeSerialNumberToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem readSerialNumberToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testDumpEEPROMToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button dumpButton;
        private System.Windows.Forms.Button aboutButton;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripMenuItem resetDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openEEPROMDumpToolStripMenuItem;
        private System.Windows.Forms.Button realTimeButton;
        private System.Windows.Forms.Button fullViewButton;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private ChartControl chartControl1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem closeTabToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem matchZoomToolStripMenuItem;
        private System.Windows.Forms.Button snapshotDumpButton;
        private System.Windows.Forms.ToolStripMenuItem editSerialNumberToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editTabNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editCOMPortToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportAsCSVToolStripMenuItem;
    }
}
