/*
 * Lets the user pick monitored items from a grid bound to the caller's DsItem "MONItems" table,
 * give each a line or bar type and a colour, and chart their history from the HistCSV table on a
 * GrpCtrl. The constructor re-points the binding source at the caller's data set and sorts it by
 * nsort. On Load, initDgv fills the unbound type and colour cells and greys out items whose
 * history has a non-numeric value. The create button calls setGraphParam, which builds one
 * GrpParam per checked row over a date-filtered DataView, then applies the scale options and calls
 * Draw. The two date check boxes enable their pickers, and the chart's context menu copies its
 * image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DKGraph;
using misaRo;

namespace DBMon {
    /// <summary>
    /// グラフ表示Form
    /// </summary>
    /// <remarks></remarks>
    public partial class frmGraph : Form {

        /// <summary>
        /// InitializeComponent first assigns a fresh DsItem here, and the constructor then replaces
        /// it with the caller's. Later code reads both MONItems and HistCSV through this field.
        /// </summary>
        private DsItem dsItem = null;

        #region リソース記述

        /// <summary>
        /// Owns the binding source and the context menu, so Dispose releases them through this
        /// container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        // メモ: 以下のプロシージャは Windows フォーム デザイナで必要です。
        // Windows フォーム デザイナを使って変更できます。  
        // コード エディタを使って変更しないでください。
        private System.Windows.Forms.SplitContainer splTD;
        private System.Windows.Forms.CheckBox ckEnd;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.CheckBox ckStart;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.DataGridView dgvItem;
        private System.Windows.Forms.Button btnDrow;
        private System.Windows.Forms.BindingSource mONItemsBindingSource;
        private DKGraph.GrpCtrl grpCtrl;
        private DataGridViewTextBoxColumn nsortDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn celCNAME;
        private DataGridViewTextBoxColumn nconnDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn csqlDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nspanDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn cvalidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn cresultDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn ctimeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn celNID;
        /// <summary>
        /// Unbound column that holds the per-row selection. initDgv casts its cells to
        /// DataGridViewCheckBoxCellEx, so the column must keep producing that cell type or the cast
        /// throws.
        /// </summary>
        private DataGridViewCheckBoxExColumn ckSelect;
        /// <summary>
        /// Unbound column whose cells get their starting value in initDgv, not from the data set.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxColumn cmbType;
        private System.Windows.Forms.DataGridViewComboBoxColumn cmbColor;
        private DataGridViewCheckBoxExColumn dataGridViewCheckBoxExColumn1;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.CheckBox ckZero;
        private System.Windows.Forms.CheckBox ckSync;
        private System.Windows.Forms.Button btnClose;
        private ContextMenuStrip cmsGrp;
        private ToolStripMenuItem mnuCopy;
        private HelpProvider hlpGrp;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            // The managed components are released only on an explicit Dispose. The null check
            // covers a form whose InitializeComponent never ran.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Makes the debugger step over the designer setup instead of into it.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splTD = new System.Windows.Forms.SplitContainer();
            this.btnClose = new System.Windows.Forms.Button();
            this.ckSync = new System.Windows.Forms.CheckBox();
            this.ckZero = new System.Windows.Forms.CheckBox();
            this.btnDrow = new System.Windows.Forms.Button();
            this.ckEnd = new System.Windows.Forms.CheckBox();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.ckStart = new System.Windows.Forms.CheckBox();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.dgvItem = new System.Windows.Forms.DataGridView();
            this.nsortDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.celCNAME = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nconnDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.csqlDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nspanDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cvalidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cresultDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ctimeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.celNID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ckSelect = new DBMon.DataGridViewCheckBoxExColumn();
            this.cmbType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.cmbColor = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.mONItemsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dsItem = new DBMon.DsItem();
            this.grpCtrl = new DKGraph.GrpCtrl();
            this.cmsGrp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewCheckBoxExColumn1 = new DBMon.DataGridViewCheckBoxExColumn();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.hlpGrp = new System.Windows.Forms.HelpProvider();
            this.splTD.Panel1.SuspendLayout();
            this.splTD.Panel2.SuspendLayout();
            this.splTD.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mONItemsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsItem)).BeginInit();
            this.cmsGrp.SuspendLayout();
            this.SuspendLayout();
            // 
            // splTD
            // 
            this.splTD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splTD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splTD.Location = new System.Drawing.Point(0, 0);
            this.splTD.Name = "splTD";
            this.splTD.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splTD.Panel1
            // 
            this.splTD.Panel1.Controls.Add(this.btnClose);
            this.splTD.Panel1.Controls.Add(this.ckSync);
            this.splTD.Panel1.Controls.Add(this.ckZero);
            this.splTD.Panel1.Controls.Add(this.btnDrow);
            this.splTD.Panel1.Controls.Add(this.ckEnd);
            this.splTD.Panel1.Controls.Add(this.dtpEnd);
            this.splTD.Panel1.Controls.Add(this.ckStart);
            this.splTD.Panel1.Controls.Add(this.dtpStart);
            this.splTD.Panel1.Controls.Add(this.dgvItem);
            this.splTD.Panel1MinSize = 100;
            // 
            // splTD.Panel2
            // 
            this.splTD.Panel2.Controls.Add(this.grpCtrl);
            this.splTD.Size = new System.Drawing.Size(519, 455);
            this.splTD.SplitterDistance = 126;
            this.splTD.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(440, 98);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // ckSync
            // 
            this.ckSync.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckSync.AutoSize = true;
            this.ckSync.Location = new System.Drawing.Point(344, 68);
            this.ckSync.Name = "ckSync";
            this.ckSync.Size = new System.Drawing.Size(80, 16);
            this.ckSync.TabIndex = 6;
            this.ckSync.Text = "目盛り共有";
            this.ckSync.UseVisualStyleBackColor = true;
            // 
            // ckZero
            // 
            this.ckZero.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckZero.AutoSize = true;
            this.ckZero.Location = new System.Drawing.Point(344, 48);
            this.ckZero.Name = "ckZero";
            this.ckZero.Size = new System.Drawing.Size(90, 16);
            this.ckZero.TabIndex = 5;
            this.ckZero.Text = "０基点で表示";
            this.ckZero.UseVisualStyleBackColor = true;
            // 
            // btnDrow
            // 
            this.btnDrow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDrow.Location = new System.Drawing.Point(362, 98);
            this.btnDrow.Name = "btnDrow";
            this.btnDrow.Size = new System.Drawing.Size(75, 23);
            this.btnDrow.TabIndex = 7;
            this.btnDrow.Text = "作成";
            this.btnDrow.UseVisualStyleBackColor = true;
            this.btnDrow.Click += new System.EventHandler(this.btnDrow_Click);
            // 
            // ckEnd
            // 
            this.ckEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckEnd.AutoSize = true;
            this.ckEnd.Location = new System.Drawing.Point(344, 26);
            this.ckEnd.Name = "ckEnd";
            this.ckEnd.Size = new System.Drawing.Size(60, 16);
            this.ckEnd.TabIndex = 3;
            this.ckEnd.Text = "終了日";
            this.ckEnd.UseVisualStyleBackColor = true;
            this.ckEnd.CheckedChanged += new System.EventHandler(this.ckEnd_CheckedChanged);
            // 
            // dtpEnd
            // 
            this.dtpEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpEnd.Enabled = false;
            this.dtpEnd.Location = new System.Drawing.Point(406, 24);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(108, 19);
            this.dtpEnd.TabIndex = 4;
            // 
            // ckStart
            // 
            this.ckStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckStart.AutoSize = true;
            this.ckStart.Location = new System.Drawing.Point(344, 6);
            this.ckStart.Name = "ckStart";
            this.ckStart.Size = new System.Drawing.Size(60, 16);
            this.ckStart.TabIndex = 1;
            this.ckStart.Text = "開始日";
            this.ckStart.UseVisualStyleBackColor = true;
            this.ckStart.CheckedChanged += new System.EventHandler(this.ckStart_CheckedChanged);
            // 
            // dtpStart
            // 
            this.dtpStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpStart.Enabled = false;
            this.dtpStart.Location = new System.Drawing.Point(406, 4);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(108, 19);
            this.dtpStart.TabIndex = 2;
            // 
            // dgvItem
            // 
            this.dgvItem.AllowUserToAddRows = false;
            this.dgvItem.AllowUserToDeleteRows = false;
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
            this.dgvItem.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvItem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nsortDataGridViewTextBoxColumn,
            this.celCNAME,
            this.nconnDataGridViewTextBoxColumn,
            this.csqlDataGridViewTextBoxColumn,
            this.nspanDataGridViewTextBoxColumn,
            this.cvalidDataGridViewTextBoxColumn,
            this.cresultDataGridViewTextBoxColumn,
            this.ctimeDataGridViewTextBoxColumn,
            this.celNID,
            this.ckSelect,
            this.cmbType,
            this.cmbColor});
            this.dgvItem.DataSource = this.mONItemsBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvItem.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvItem.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvItem.Location = new System.Drawing.Point(0, 0);
            this.dgvItem.Name = "dgvItem";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvItem.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvItem.RowTemplate.Height = 21;
            this.dgvItem.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvItem.Size = new System.Drawing.Size(338, 123);
            this.dgvItem.TabIndex = 0;
            // 
            // nsortDataGridViewTextBoxColumn
            // 
            this.nsortDataGridViewTextBoxColumn.DataPropertyName = "nsort";
            this.nsortDataGridViewTextBoxColumn.HeaderText = "nsort";
            this.nsortDataGridViewTextBoxColumn.Name = "nsortDataGridViewTextBoxColumn";
            this.nsortDataGridViewTextBoxColumn.ReadOnly = true;
            this.nsortDataGridViewTextBoxColumn.Visible = false;
            // 
            // celCNAME
            // 
            this.celCNAME.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.celCNAME.DataPropertyName = "cname";
            this.celCNAME.HeaderText = "名称";
            this.celCNAME.Name = "celCNAME";
            this.celCNAME.ReadOnly = true;
            // 
            // nconnDataGridViewTextBoxColumn
            // 
            this.nconnDataGridViewTextBoxColumn.DataPropertyName = "nconn";
            this.nconnDataGridViewTextBoxColumn.HeaderText = "nconn";
            this.nconnDataGridViewTextBoxColumn.Name = "nconnDataGridViewTextBoxColumn";
            this.nconnDataGridViewTextBoxColumn.ReadOnly = true;
            this.nconnDataGridViewTextBoxColumn.Visible = false;
            // 
            // csqlDataGridViewTextBoxColumn
            // 
            this.csqlDataGridViewTextBoxColumn.DataPropertyName = "csql";
            this.csqlDataGridViewTextBoxColumn.HeaderText = "csql";
            this.csqlDataGridViewTextBoxColumn.Name = "csqlDataGridViewTextBoxColumn";
            this.csqlDataGridViewTextBoxColumn.ReadOnly = true;
            this.csqlDataGridViewTextBoxColumn.Visible = false;
            // 
            // nspanDataGridViewTextBoxColumn
            // 
            this.nspanDataGridViewTextBoxColumn.DataPropertyName = "nspan";
            this.nspanDataGridViewTextBoxColumn.HeaderText = "nspan";
            this.nspanDataGridViewTextBoxColumn.Name = "nspanDataGridViewTextBoxColumn";
            this.nspanDataGridViewTextBoxColumn.ReadOnly = true;
            this.nspanDataGridViewTextBoxColumn.Visible = false;
            // 
            // cvalidDataGridViewTextBoxColumn
            // 
            this.cvalidDataGridViewTextBoxColumn.DataPropertyName = "cvalid";
            this.cvalidDataGridViewTextBoxColumn.HeaderText = "cvalid";
            this.cvalidDataGridViewTextBoxColumn.Name = "cvalidDataGridViewTextBoxColumn";
            this.cvalidDataGridViewTextBoxColumn.ReadOnly = true;
            this.cvalidDataGridViewTextBoxColumn.Visible = false;
            // 
            // cresultDataGridViewTextBoxColumn
            // 
            this.cresultDataGridViewTextBoxColumn.DataPropertyName = "cresult";
            this.cresultDataGridViewTextBoxColumn.HeaderText = "cresult";
            this.cresultDataGridViewTextBoxColumn.Name = "cresultDataGridViewTextBoxColumn";
            this.cresultDataGridViewTextBoxColumn.ReadOnly = true;
            this.cresultDataGridViewTextBoxColumn.Visible = false;
            // 
            // ctimeDataGridViewTextBoxColumn
            // 
            this.ctimeDataGridViewTextBoxColumn.DataPropertyName = "ctime";
            this.ctimeDataGridViewTextBoxColumn.HeaderText = "ctime";
            this.ctimeDataGridViewTextBoxColumn.Name = "ctimeDataGridViewTextBoxColumn";
            this.ctimeDataGridViewTextBoxColumn.ReadOnly = true;
            this.ctimeDataGridViewTextBoxColumn.Visible = false;
            // 
            // celNID
            // 
            this.celNID.DataPropertyName = "nid";
            this.celNID.HeaderText = "nid";
            this.celNID.Name = "celNID";
            this.celNID.ReadOnly = true;
            this.celNID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.celNID.Visible = false;
            // 
            // ckSelect
            // 
            this.ckSelect.HeaderText = "選";
            this.ckSelect.Name = "ckSelect";
            this.ckSelect.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ckSelect.Width = 24;
            // 
            // cmbType
            // 
            this.cmbType.HeaderText = "種別";
            this.cmbType.Items.AddRange(new object[] {
            "折れ線",
            "棒"});
            this.cmbType.Name = "cmbType";
            this.cmbType.ToolTipText = "グラフの種類を選択";
            this.cmbType.Width = 64;
            // 
            // cmbColor
            // 
            this.cmbColor.HeaderText = "色";
            this.cmbColor.Items.AddRange(new object[] {
            "黒",
            "青",
            "緑",
            "赤",
            "黄",
            "紫",
            "灰",
            "茶"});
            this.cmbColor.Name = "cmbColor";
            this.cmbColor.Width = 40;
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
            // grpCtrl
            // 
            this.grpCtrl.AutoSize = true;
            this.grpCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grpCtrl.ContextMenuStrip = this.cmsGrp;
            this.grpCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpCtrl.Graphs = null;
            this.grpCtrl.Location = new System.Drawing.Point(0, 0);
            this.grpCtrl.Name = "grpCtrl";
            this.grpCtrl.RangeZero = false;
            this.grpCtrl.ScaleSync = false;
            this.grpCtrl.Size = new System.Drawing.Size(517, 323);
            this.grpCtrl.TabIndex = 0;
            this.grpCtrl.TitleGraph = "";
            // 
            // cmsGrp
            // 
            this.cmsGrp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopy});
            this.cmsGrp.Name = "cmsGrp";
            this.cmsGrp.Size = new System.Drawing.Size(98, 26);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.Size = new System.Drawing.Size(97, 22);
            this.mnuCopy.Text = "コピー";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // dataGridViewCheckBoxExColumn1
            // 
            this.dataGridViewCheckBoxExColumn1.DataPropertyName = "nid";
            this.dataGridViewCheckBoxExColumn1.HeaderText = "nid";
            this.dataGridViewCheckBoxExColumn1.Name = "dataGridViewCheckBoxExColumn1";
            this.dataGridViewCheckBoxExColumn1.ReadOnly = true;
            this.dataGridViewCheckBoxExColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxExColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewCheckBoxExColumn1.Visible = false;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.HeaderText = "選";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.Width = 24;
            // 
            // hlpGrp
            // 
            this.hlpGrp.HelpNamespace = "DBMon.chm";
            // 
            // frmGraph
            // 
            this.AcceptButton = this.btnDrow;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(519, 455);
            this.Controls.Add(this.splTD);
            this.hlpGrp.SetHelpKeyword(this, "_RESOURCE/hlp_graph.htm");
            this.hlpGrp.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(420, 200);
            this.Name = "frmGraph";
            this.hlpGrp.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "グラフ表示";
            this.Load += new System.EventHandler(this.frmGraph_Load);
            this.splTD.Panel1.ResumeLayout(false);
            this.splTD.Panel1.PerformLayout();
            this.splTD.Panel2.ResumeLayout(false);
            this.splTD.Panel2.PerformLayout();
            this.splTD.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mONItemsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsItem)).EndInit();
            this.cmsGrp.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ds">対象データ系</param>
        /// <remarks></remarks>
        public frmGraph(DsItem ds) {
            // Must run first, because the lines below use mONItemsBindingSource, which it creates.
            InitializeComponent();

            // cCom is created after InitializeComponent, so designer code never uses it.
            cCom = new CommCls();

            // From here on, initDgv, chkHistData and setGraphParam all read the caller's data set
            // rather than the one the designer made.
            dsItem = ds;
            // The designer binds mONItemsBindingSource to its own empty DsItem. Re-pointing it
            // here makes the grid show the caller's data set, and the DataMember stays "MONItems".
            mONItemsBindingSource.DataSource = dsItem;
            // Mono の BindingSource は初期化中(BeginInit～EndInit)の Sort を受け付けないので、ここで設定する。
            mONItemsBindingSource.Sort = "nsort";
        }

        #region イベント定義

        /// <summary>
        /// Form Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void frmGraph_Load(object sender, System.EventArgs e) {

            // Load happens after the constructor's binding and sort, so the grid rows already
            // exist in nsort order.
            initDgv();
        }

        /// <summary>
        /// コントロールデータの初期設定
        /// </summary>
        /// <remarks></remarks>
        private void initDgv() {

            // This runs on Load rather than in the constructor because the grid rows are created
            // from the binding source, and the unbound type and colour cells need those rows
            // before they can take defaults.
            foreach (DataGridViewRow dw in dgvItem.Rows){
                // These strings must match the combo items exactly, because setGraphParam compares
                // against "棒" and value2Color matches on the colour names.
                dw.Cells["cmbType"].Value = "折れ線";
                dw.Cells["cmbColor"].Value = "黒";

                //値が数値化できないデータは参照不可能にする
                int wID = Convert.ToInt32(dw.Cells["celNID"].Value);
                // An item is disabled when any of its history values fails to convert to a number.
                // An item with no history rows passes the check and stays selectable.
                if (! chkHistData(wID))
                {
                    // Setting ReadOnly alone does not change how the row looks, so the check box
                    // is also disabled and the row is greyed out.
                    dw.ReadOnly = true;  //参照不可にしても見た目かわらないデバック不可
                    ((DataGridViewCheckBoxCellEx)dw.Cells["ckSelect"]).Enabled = false;
                    // A row-level style colours every cell of the row, including the disabled
                    // check box.
                    dw.DefaultCellStyle.BackColor = Color.LightGray;  //見た目で判断可能にした
                }
            }
        }

        /// <summary>
        /// グラフデータが取得できるかどうかをチェックする
        /// </summary>
        /// <param name="id">　定期取得データのＩＤ</param>
        /// <returns>　空白やデータ形式が数値直結しない場合、Falseを返す</returns>
        /// <remarks></remarks>
        private bool chkHistData(int id)
        {
            // The method stays true when the filter matches no rows, so an empty history counts as
            // numeric.
            bool bok = true;

            // A separate DataView filters without touching HistCSV's default view. The using block
            // disposes it after the check.
            using (DataView dv = new DataView(dsItem.HistCSV))
            {
                // The id came from Convert.ToInt32, so it goes into the filter as an unquoted
                // number.
                dv.RowFilter = "nid = " + id.ToString();
                try
                {
                    // The loop stops at the first failure. For values "12" then "abc", the second
                    // conversion throws and the check ends there.
                    foreach (System.Data.DataRowView dr in dv)
                    {
                        //とりあえず変換してみる
                        Convert.ToDouble(dr["cresult"]);
                    }
                }
                catch (Exception )
                {
                    bok = false;
                }

            }
            return bok;
        }


        /// <summary>
        /// 色テキストを色オブジェクトへ変換する
        /// </summary>
        /// <param name="oval">色テキスト</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private Color value2Color(object oval)
        {
            // Any text not in the list falls back to black, including a value the combo column
            // never offers.
            Color wcol = Color.Black;

            // If the cell value is null, ToString throws here.
            switch (oval.ToString())
            {
                // Each case matches one item of the cmbColor column. A colour added to that column
                // needs a case here, or it draws in black.
                case "黒": wcol = Color.Black; break;
                case "青": wcol = Color.Blue; break;
                case "緑": wcol = Color.Green; break;
                case "赤": wcol = Color.Red; break;
                case "黄": wcol = Color.Yellow; break;
                case "紫": wcol = Color.Violet; break;
                case "灰": wcol = Color.Gray; break;
                case "茶": wcol = Color.Brown; break;
                default: wcol = Color.Black; break;
            }

            return wcol;
        }


        /// <summary>
        /// コントロールに基づいてグラフパラメーターを記録
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool setGraphParam()
        {
            // Becomes true at the first selected row and is never reset, so it reports whether at
            // least one series was built.
            bool bret = false;


            List<GrpParam> prms = new List<GrpParam>();

            foreach (DataGridViewRow dw in dgvItem.Rows)
            {
                // Convert.ToBoolean returns false for a null value, so a check box the user never
                // touched counts as unselected.
                bool bSel = Convert.ToBoolean(dw.Cells["ckSelect"].Value);

                if (bSel){ 
                    GrpParam prm = new GrpParam();

                    // Each selected row gets its own view over HistCSV. The filter always starts
                    // with the item's nid, so one series never picks up another item's history.
                    DataView dv = new DataView(dsItem.HistCSV);
                    // celNID is hidden but bound to nid, which ties the grid row to its rows in
                    // HistCSV.
                    int id = Convert.ToInt32(dw.Cells["celNID"].Value);
                    string wfilter = "nid = " + id.ToString();
                    // The start bound is the picked day at midnight, so a row stamped anywhere on
                    // that day passes the >= test.
                    if (ckStart.Checked) { wfilter += " AND ctime >= '" + dtpStart.Value.Date.ToString() + "'"; }
                    // The end bound is added only when its check box is ticked. The picker's
                    // Enabled state plays no part here.
                    if (ckEnd.Checked) {
                        // The end bound becomes the last second of the picked day: for an end date
                        // of 3 May at 14:20, adding a day gives 4 May 14:20, taking the date gives
                        // 4 May 00:00, and subtracting one second gives 3 May 23:59:59. Rows with
                        // a fractional second after 23:59:59 fall outside the filter.
                        DateTime wtim = dtpEnd.Value;
                        wtim = wtim.AddDays(1);
                        wtim = wtim.Date.AddSeconds(-1);
                        // The date is written as a quoted string in the current culture's format,
                        // so the DataView filter parses it with that same format.
                        wfilter += " AND ctime <= '" + wtim.ToString() + "'";
                    }

                    // The full filter joins up to three conditions with AND. For nid 5 with both
                    // dates set, it has the nid test, a ctime >= test and a ctime <= test.
                    dv.RowFilter = wfilter;
                    // The filtered view becomes the series' data source, so the chart sees only
                    // that item's rows within the chosen dates.
                    prm.DataSource = dv;

                    // The colour comes from the combo cell's text through value2Color.
                    prm.ForeColor = value2Color(dw.Cells["cmbColor"].Value);
                    prm.NumName = dw.Cells["celCNAME"].Value.ToString();
                    
                    //タイプ設定
                    prm.Type = GrpParam.GrpTypes.LINE;
                    // Calling ToString on a null cell would throw here. The default "折れ線" that
                    // initDgv puts into each row keeps this cell from being null.
                    if (dw.Cells["cmbType"].Value.ToString() == "棒") { prm.Type = GrpParam.GrpTypes.BAR; }

                    //項目取得
                    prm.Member_X = "ctime";
                    // These names are the HistCSV columns also used in the filter: time on the X
                    // axis and the result, which chkHistData has checked as numeric, on Y.
                    prm.Member_Y = "cresult";
                    prm.Member_C = "";

                    // Series are added in grid order, which follows the nsort sort set in the
                    // constructor.
                    prms.Add(prm);

                    bret = true;
                }
            }

            // When nothing is selected the previous Graphs array is kept, so the chart already on
            // screen stays unchanged.
            if (prms.Count > 0) { grpCtrl.Graphs = prms.ToArray(); }

            return bret;
        }

        #endregion  // End of イベント定義


        #region ユーザーアクション


        /// <summary>
        /// Created in the constructor after InitializeComponent, and used only to show the message
        /// when nothing is selected.
        /// </summary>
        CommCls cCom;
        /// <summary>
        /// グラフ作成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void btnDrow_Click(object sender, System.EventArgs e)
        {
            // ScaleSync and RangeZero are read only when Draw runs, so changing those check boxes
            // has no effect until the chart is created again.
            if (setGraphParam())
            {
                // These options are copied to the chart only after setGraphParam has succeeded, so
                // a failed attempt leaves the chart's settings as they were.
                grpCtrl.ScaleSync = ckSync.Checked;
                grpCtrl.RangeZero = ckZero.Checked;
                grpCtrl.Draw();
            }
            else
            {
                // This message appears only when no row has ckSelect checked.
                cCom.MsgBoxPara("対象が選択されていません。");
            }

        }

        /// <summary>
        /// 開始日チェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void ckStart_CheckedChanged(object sender, System.EventArgs e)
        {
            // The picker is usable only while its check box is ticked. setGraphParam reads the
            // check box, not the picker's Enabled state.
            dtpStart.Enabled = ckStart.Checked;
        }

        /// <summary>
        /// 終了日チェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void ckEnd_CheckedChanged(object sender, System.EventArgs e)
        {
            // Same rule as the start date: ckEnd decides whether the end bound goes into the
            // filter.
            dtpEnd.Enabled = ckEnd.Checked;
        }


        /// <summary>
        /// イメージコピー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void mnuCopy_Click(object sender, EventArgs e)
        {
            // The copy is done entirely by the chart control. The form passes no options.
            this.grpCtrl.BmpCopy();
        }

        #endregion
    }
}
