using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
namespace DBMon {
    partial class frmMain {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuMinimum = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuConn = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuOpt = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSBar = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHist = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSchema = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCkAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRowClr = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIndex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuVer = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvItem = new System.Windows.Forms.DataGridView();
            this.timMain = new System.Windows.Forms.Timer(this.components);
            this.nfiTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmsTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.hlpMain = new System.Windows.Forms.HelpProvider();
            this.tsMenu = new System.Windows.Forms.ToolStrip();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbConn = new System.Windows.Forms.ToolStripButton();
            this.tsbItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbOpt = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHist = new System.Windows.Forms.ToolStripButton();
            this.tsbCkAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHelp = new System.Windows.Forms.ToolStripButton();
            this.ssMain = new System.Windows.Forms.StatusStrip();
            this.tsslMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.dBConnBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dsConn = new DBMon.DsConn();
            this.mONItemsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dsItem = new DBMon.DsItem();
            this.dsEnv = new DBMon.DsEnv();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dgvValid = new DBMon.DataGridViewCheckBoxExColumn();
            this.dgvID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvBtnName = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dgvTxtResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvTxtTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvCmbConn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvTxtSpan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mnuMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItem)).BeginInit();
            this.cmsTray.SuspendLayout();
            this.tsMenu.SuspendLayout();
            this.ssMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dBConnBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsConn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mONItemsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsEnv)).BeginInit();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuSetup,
            this.mnuTools,
            this.mnuRowClr,
            this.mnuHelp});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Size = new System.Drawing.Size(413, 24);
            this.mnuMain.TabIndex = 0;
            this.mnuMain.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSave,
            this.mnuLoad,
            this.toolStripMenuItem5,
            this.mnuMinimum,
            this.mnuEnd});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(66, 20);
            this.mnuFile.Text = "ファイル(&F)";
            // 
            // mnuSave
            // 
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Size = new System.Drawing.Size(123, 22);
            this.mnuSave.Text = "保存(&S)";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // mnuLoad
            // 
            this.mnuLoad.Name = "mnuLoad";
            this.mnuLoad.Size = new System.Drawing.Size(123, 22);
            this.mnuLoad.Text = "再読込(&R)";
            this.mnuLoad.Click += new System.EventHandler(this.mnuLoad_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(120, 6);
            // 
            // mnuMinimum
            // 
            this.mnuMinimum.Name = "mnuMinimum";
            this.mnuMinimum.Size = new System.Drawing.Size(123, 22);
            this.mnuMinimum.Text = "最小化(&M)";
            this.mnuMinimum.Click += new System.EventHandler(this.mnuMinimum_Click);
            // 
            // mnuEnd
            // 
            this.mnuEnd.Name = "mnuEnd";
            this.mnuEnd.Size = new System.Drawing.Size(123, 22);
            this.mnuEnd.Text = "終了(&E)";
            this.mnuEnd.Click += new System.EventHandler(this.mnuEnd_Click);
            // 
            // mnuSetup
            // 
            this.mnuSetup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuConn,
            this.mnuItem,
            this.toolStripMenuItem1,
            this.mnuOpt,
            this.toolStripMenuItem6,
            this.mnuSBar});
            this.mnuSetup.Name = "mnuSetup";
            this.mnuSetup.Size = new System.Drawing.Size(56, 20);
            this.mnuSetup.Text = "設定(&S)";
            // 
            // mnuConn
            // 
            this.mnuConn.Name = "mnuConn";
            this.mnuConn.Size = new System.Drawing.Size(177, 22);
            this.mnuConn.Text = "接続情報編集(&C)...";
            this.mnuConn.Click += new System.EventHandler(this.mnuConn_Click);
            // 
            // mnuItem
            // 
            this.mnuItem.Name = "mnuItem";
            this.mnuItem.Size = new System.Drawing.Size(177, 22);
            this.mnuItem.Text = "モニター項目編集(&M)...";
            this.mnuItem.Click += new System.EventHandler(this.mnuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(174, 6);
            // 
            // mnuOpt
            // 
            this.mnuOpt.Name = "mnuOpt";
            this.mnuOpt.Size = new System.Drawing.Size(177, 22);
            this.mnuOpt.Text = "オプション設定(&O)...";
            this.mnuOpt.Click += new System.EventHandler(this.mnuOpt_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(174, 6);
            // 
            // mnuSBar
            // 
            this.mnuSBar.Checked = true;
            this.mnuSBar.CheckOnClick = true;
            this.mnuSBar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuSBar.Name = "mnuSBar";
            this.mnuSBar.Size = new System.Drawing.Size(177, 22);
            this.mnuSBar.Text = "ステータスバー(&B)";
            this.mnuSBar.CheckedChanged += new System.EventHandler(this.mnuSBar_CheckedChanged);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHist,
            this.mnuSchema,
            this.toolStripMenuItem4,
            this.mnuCkAll,
            this.mnuFolder});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Size = new System.Drawing.Size(61, 20);
            this.mnuTools.Text = "ツール(&T)";
            // 
            // mnuHist
            // 
            this.mnuHist.Name = "mnuHist";
            this.mnuHist.Size = new System.Drawing.Size(181, 22);
            this.mnuHist.Text = "履歴表示(&H)...";
            this.mnuHist.Click += new System.EventHandler(this.mnuHist_Click);
            // 
            // mnuSchema
            // 
            this.mnuSchema.Name = "mnuSchema";
            this.mnuSchema.Size = new System.Drawing.Size(181, 22);
            this.mnuSchema.Text = "スキーマ情報表示(&S)...";
            this.mnuSchema.Click += new System.EventHandler(this.mnuSchema_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(178, 6);
            // 
            // mnuCkAll
            // 
            this.mnuCkAll.Name = "mnuCkAll";
            this.mnuCkAll.Size = new System.Drawing.Size(181, 22);
            this.mnuCkAll.Text = "一括確認(&A)";
            this.mnuCkAll.Click += new System.EventHandler(this.mnuCkAll_Click);
            // 
            // mnuFolder
            // 
            this.mnuFolder.Name = "mnuFolder";
            this.mnuFolder.Size = new System.Drawing.Size(181, 22);
            this.mnuFolder.Text = "データフォルダを開く(&F)...";
            this.mnuFolder.Click += new System.EventHandler(this.mnuFolder_Click);
            // 
            // mnuRowClr
            // 
            this.mnuRowClr.Enabled = false;
            this.mnuRowClr.Name = "mnuRowClr";
            this.mnuRowClr.Size = new System.Drawing.Size(81, 20);
            this.mnuRowClr.Text = "行色クリア(&C)";
            this.mnuRowClr.ToolTipText = "変化があった行の背景色をクリアします。エラー行はそのままです。";
            this.mnuRowClr.Click += new System.EventHandler(this.mnuRowClr_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuIndex,
            this.toolStripMenuItem2,
            this.mnuUpdate,
            this.toolStripMenuItem3,
            this.mnuVer});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(62, 20);
            this.mnuHelp.Text = "ヘルプ(&H)";
            // 
            // mnuIndex
            // 
            this.mnuIndex.Name = "mnuIndex";
            this.mnuIndex.Size = new System.Drawing.Size(189, 22);
            this.mnuIndex.Text = "目次(&C)";
            this.mnuIndex.Click += new System.EventHandler(this.mnuIndex_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(186, 6);
            // 
            // mnuUpdate
            // 
            this.mnuUpdate.Name = "mnuUpdate";
            this.mnuUpdate.Size = new System.Drawing.Size(189, 22);
            this.mnuUpdate.Text = "更新バージョンの確認(&U)";
            this.mnuUpdate.Click += new System.EventHandler(this.mnuUpdate_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(186, 6);
            // 
            // mnuVer
            // 
            this.mnuVer.Name = "mnuVer";
            this.mnuVer.Size = new System.Drawing.Size(189, 22);
            this.mnuVer.Text = "バージョン(&V)...";
            this.mnuVer.Click += new System.EventHandler(this.mnuVer_Click);
            // 
            // dgvItem
            // 
            this.dgvItem.AllowUserToAddRows = false;
            this.dgvItem.AllowUserToDeleteRows = false;
            this.dgvItem.AllowUserToOrderColumns = true;
            this.dgvItem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvItem.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvItem.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvItem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvValid,
            this.dgvID,
            this.dgvBtnName,
            this.dgvTxtResult,
            this.dgvTxtTime,
            this.dgvCmbConn,
            this.dataGridViewTextBoxColumn4,
            this.dgvTxtSpan});
            this.dgvItem.DataSource = this.mONItemsBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvItem.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvItem.Location = new System.Drawing.Point(0, 24);
            this.dgvItem.MultiSelect = false;
            this.dgvItem.Name = "dgvItem";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvItem.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvItem.RowHeadersVisible = false;
            this.dgvItem.RowHeadersWidth = 20;
            this.dgvItem.RowTemplate.Height = 21;
            this.dgvItem.ShowEditingIcon = false;
            this.dgvItem.Size = new System.Drawing.Size(412, 128);
            this.dgvItem.TabIndex = 2;
            this.dgvItem.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvItem_CellContentClick);
            this.dgvItem.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvItem_CellFormatting);
            // 
            // timMain
            // 
            this.timMain.Interval = 1000;
            this.timMain.Tick += new System.EventHandler(this.timMain_Tick);
            // 
            // nfiTray
            // 
            this.nfiTray.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.nfiTray.BalloonTipTitle = "ＤＢ変動モニター";
            this.nfiTray.ContextMenuStrip = this.cmsTray;
            this.nfiTray.Icon = ((System.Drawing.Icon)(resources.GetObject("nfiTray.Icon")));
            this.nfiTray.Text = "DB変動モニター";
            this.nfiTray.Visible = true;
            this.nfiTray.DoubleClick += new System.EventHandler(this.nfiTray_DoubleClick);
            // 
            // cmsTray
            // 
            this.cmsTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpen,
            this.mnuClose});
            this.cmsTray.Name = "cmsTray";
            this.cmsTray.Size = new System.Drawing.Size(110, 48);
            // 
            // mnuOpen
            // 
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Size = new System.Drawing.Size(109, 22);
            this.mnuOpen.Text = "開く(&O)";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // mnuClose
            // 
            this.mnuClose.Name = "mnuClose";
            this.mnuClose.Size = new System.Drawing.Size(109, 22);
            this.mnuClose.Text = "終了(&E)";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // hlpMain
            // 
            this.hlpMain.HelpNamespace = "DBMon.chm";
            // 
            // tsMenu
            // 
            this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSave,
            this.toolStripSeparator1,
            this.tsbConn,
            this.tsbItem,
            this.toolStripSeparator2,
            this.tsbOpt,
            this.toolStripSeparator3,
            this.tsbHist,
            this.tsbCkAll,
            this.toolStripSeparator4,
            this.tsbHelp});
            this.tsMenu.Location = new System.Drawing.Point(0, 24);
            this.tsMenu.Name = "tsMenu";
            this.tsMenu.Size = new System.Drawing.Size(426, 25);
            this.tsMenu.TabIndex = 3;
            this.tsMenu.Text = "toolStrip1";
            this.tsMenu.Visible = false;
            // 
            // tsbSave
            // 
            this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbSave.Image")));
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(23, 22);
            this.tsbSave.Text = "保存";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbConn
            // 
            this.tsbConn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbConn.Image = ((System.Drawing.Image)(resources.GetObject("tsbConn.Image")));
            this.tsbConn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbConn.Name = "tsbConn";
            this.tsbConn.Size = new System.Drawing.Size(23, 22);
            this.tsbConn.Text = "接続情報編集";
            // 
            // tsbItem
            // 
            this.tsbItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbItem.Image = ((System.Drawing.Image)(resources.GetObject("tsbItem.Image")));
            this.tsbItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbItem.Name = "tsbItem";
            this.tsbItem.Size = new System.Drawing.Size(23, 22);
            this.tsbItem.Text = "モニター項目編集";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbOpt
            // 
            this.tsbOpt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbOpt.Image = ((System.Drawing.Image)(resources.GetObject("tsbOpt.Image")));
            this.tsbOpt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOpt.Name = "tsbOpt";
            this.tsbOpt.Size = new System.Drawing.Size(23, 22);
            this.tsbOpt.Text = "toolStripButton1";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbHist
            // 
            this.tsbHist.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbHist.Image = ((System.Drawing.Image)(resources.GetObject("tsbHist.Image")));
            this.tsbHist.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHist.Name = "tsbHist";
            this.tsbHist.Size = new System.Drawing.Size(23, 22);
            this.tsbHist.Text = "toolStripButton1";
            // 
            // tsbCkAll
            // 
            this.tsbCkAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCkAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbCkAll.Image")));
            this.tsbCkAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCkAll.Name = "tsbCkAll";
            this.tsbCkAll.Size = new System.Drawing.Size(23, 22);
            this.tsbCkAll.Text = "一括確認";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbHelp
            // 
            this.tsbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsbHelp.Image")));
            this.tsbHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Size = new System.Drawing.Size(23, 22);
            this.tsbHelp.Text = "toolStripButton1";
            // 
            // ssMain
            // 
            this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslMsg});
            this.ssMain.Location = new System.Drawing.Point(0, 153);
            this.ssMain.Name = "ssMain";
            this.ssMain.Size = new System.Drawing.Size(413, 22);
            this.ssMain.TabIndex = 4;
            this.ssMain.Text = "statusStrip1";
            // 
            // tsslMsg
            // 
            this.tsslMsg.Name = "tsslMsg";
            this.tsslMsg.Size = new System.Drawing.Size(398, 17);
            this.tsslMsg.Spring = true;
            this.tsslMsg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dBConnBindingSource
            // 
            this.dBConnBindingSource.DataMember = "DBConnInfo";
            this.dBConnBindingSource.DataSource = this.dsConn;
            // 
            // dsConn
            // 
            this.dsConn.DataSetName = "DsConn";
            this.dsConn.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // mONItemsBindingSource
            // 
            this.mONItemsBindingSource.DataMember = "MONItems";
            this.mONItemsBindingSource.DataSource = this.dsItem;
            // 
            // dsItem
            // 
            this.dsItem.DataSetName = "DsItem";
            this.dsItem.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // dsEnv
            // 
            this.dsEnv.DataSetName = "DsEnv";
            this.dsEnv.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.DataPropertyName = "cvalid";
            this.dataGridViewCheckBoxColumn1.FalseValue = "OFF";
            this.dataGridViewCheckBoxColumn1.HeaderText = "";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewCheckBoxColumn1.ToolTipText = "監視不要ならチェックを外してください。";
            this.dataGridViewCheckBoxColumn1.TrueValue = "ON";
            this.dataGridViewCheckBoxColumn1.Width = 20;
            // 
            // dgvValid
            // 
            this.dgvValid.DataPropertyName = "cvalid";
            this.dgvValid.FalseValue = "OFF";
            this.dgvValid.HeaderText = "";
            this.dgvValid.Name = "dgvValid";
            this.dgvValid.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvValid.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dgvValid.ToolTipText = "監視不要ならチェックを外してください。";
            this.dgvValid.TrueValue = "ON";
            this.dgvValid.Width = 20;
            // 
            // dgvID
            // 
            this.dgvID.DataPropertyName = "nid";
            this.dgvID.HeaderText = "nid";
            this.dgvID.Name = "dgvID";
            this.dgvID.ReadOnly = true;
            this.dgvID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvID.ToolTipText = "押せば確認間隔に関係なく即時にチェックします。";
            this.dgvID.Visible = false;
            // 
            // dgvBtnName
            // 
            this.dgvBtnName.DataPropertyName = "cname";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dgvBtnName.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgvBtnName.HeaderText = "名称";
            this.dgvBtnName.Name = "dgvBtnName";
            this.dgvBtnName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvBtnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dgvBtnName.ToolTipText = "押すと即時にＳＱＬを実行して確認します。";
            this.dgvBtnName.Width = 180;
            // 
            // dgvTxtResult
            // 
            this.dgvTxtResult.DataPropertyName = "cresult";
            this.dgvTxtResult.HeaderText = "前回実行結果";
            this.dgvTxtResult.Name = "dgvTxtResult";
            this.dgvTxtResult.ReadOnly = true;
            this.dgvTxtResult.Width = 110;
            // 
            // dgvTxtTime
            // 
            this.dgvTxtTime.DataPropertyName = "ctime";
            this.dgvTxtTime.HeaderText = "前回変動日時";
            this.dgvTxtTime.Name = "dgvTxtTime";
            this.dgvTxtTime.ReadOnly = true;
            this.dgvTxtTime.Width = 110;
            // 
            // dgvCmbConn
            // 
            this.dgvCmbConn.DataPropertyName = "nconn";
            this.dgvCmbConn.DataSource = this.dBConnBindingSource;
            this.dgvCmbConn.DisplayMember = "ctitle";
            this.dgvCmbConn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.dgvCmbConn.HeaderText = "接続先";
            this.dgvCmbConn.Name = "dgvCmbConn";
            this.dgvCmbConn.ReadOnly = true;
            this.dgvCmbConn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCmbConn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dgvCmbConn.ValueMember = "nconn";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "csql";
            this.dataGridViewTextBoxColumn4.HeaderText = "csql";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Visible = false;
            // 
            // dgvTxtSpan
            // 
            this.dgvTxtSpan.DataPropertyName = "nspan";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "N0";
            dataGridViewCellStyle5.NullValue = null;
            this.dgvTxtSpan.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgvTxtSpan.HeaderText = "確認間隔(秒)";
            this.dgvTxtSpan.Name = "dgvTxtSpan";
            this.dgvTxtSpan.ReadOnly = true;
            this.dgvTxtSpan.Width = 80;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 175);
            this.Controls.Add(this.ssMain);
            this.Controls.Add(this.tsMenu);
            this.Controls.Add(this.dgvItem);
            this.Controls.Add(this.mnuMain);
            this.hlpMain.SetHelpKeyword(this, "_RESOURCE/hlp_main.htm");
            this.hlpMain.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnuMain;
            this.Name = "frmMain";
            this.hlpMain.SetShowHelp(this, true);
            this.Text = "ＤＢ変動モニター";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.SizeChanged += new System.EventHandler(this.frmMain_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.frmMain_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItem)).EndInit();
            this.cmsTray.ResumeLayout(false);
            this.tsMenu.ResumeLayout(false);
            this.tsMenu.PerformLayout();
            this.ssMain.ResumeLayout(false);
            this.ssMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dBConnBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsConn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mONItemsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsEnv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private MenuStrip mnuMain;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuEnd;
        private ToolStripMenuItem mnuSetup;
        private ToolStripMenuItem mnuConn;
        private ToolStripMenuItem mnuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mnuOpt;
        private DsConn dsConn;
        private DsItem dsItem;
        private BindingSource mONItemsBindingSource;
        private DataGridView dgvItem;
        private BindingSource dBConnBindingSource;
        private Timer timMain;
        private DsEnv dsEnv;
        private ToolStripMenuItem mnuRowClr;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuHist;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuIndex;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem mnuVer;
        private NotifyIcon nfiTray;
        private ContextMenuStrip cmsTray;
        private ToolStripMenuItem mnuOpen;
        private ToolStripMenuItem mnuClose;
        private HelpProvider hlpMain;
        private ToolStripMenuItem mnuMinimum;
        private ToolStripMenuItem mnuUpdate;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem mnuFolder;
        private ToolStripMenuItem mnuSchema;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem mnuSave;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem mnuLoad;
        private ToolStripMenuItem mnuCkAll;
        private ToolStrip tsMenu;
        private ToolStripButton tsbSave;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbConn;
        private ToolStripButton tsbItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsbOpt;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton tsbHist;
        private ToolStripButton tsbCkAll;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton tsbHelp;
        private StatusStrip ssMain;
        public ToolStripStatusLabel tsslMsg;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem mnuSBar;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewCheckBoxColumn dgvValid;
        private DataGridViewTextBoxColumn dgvID;
        private DataGridViewButtonColumn dgvBtnName;
        private DataGridViewTextBoxColumn dgvTxtResult;
        private DataGridViewTextBoxColumn dgvTxtTime;
        private DataGridViewComboBoxColumn dgvCmbConn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dgvTxtSpan;
    }
}
