/*
 * Browses a connection's tables and columns without changing any data. Load binds the connection
 * combo, and its selection change lists that connection's tables through clsConnMgr.getTables.
 * Selecting a table opens a separate connection to read that table's column names and type names.
 * Each step clears the grids that depend on it before loading, and errors go to CommCls.MsgBoxErr
 * instead of propagating.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

namespace DBMon {
	/// <summary>
	/// スキーマ情報表示画面
	/// </summary>
	public class frmSchema : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblConn;
		private System.Windows.Forms.ComboBox cmbConn;
		private System.Windows.Forms.DataGridView dgvTable;
		private System.Windows.Forms.DataGridViewTextBoxColumn ctable;
		private System.Windows.Forms.DataGridViewTextBoxColumn ctype;
		private System.Windows.Forms.DataGridViewTextBoxColumn cschema;
		private System.Windows.Forms.DataGridView dgvColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn ccolumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn ccoltype;
		private System.Windows.Forms.Button btnClose;
		private void InitializeComponent(){
			this.lblConn = new System.Windows.Forms.Label();
			this.cmbConn = new System.Windows.Forms.ComboBox();
			this.dgvTable = new System.Windows.Forms.DataGridView();
			this.ctable = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ctype = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cschema = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn = new System.Windows.Forms.DataGridView();
			this.ccolumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ccoltype = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnClose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvColumn)).BeginInit();
			this.SuspendLayout();
			// 
			// lblConn
			// 
			this.lblConn.AutoSize = true;
			this.lblConn.Location = new System.Drawing.Point(10, 9);
			this.lblConn.Name = "lblConn";
			this.lblConn.TabIndex = 0;
			this.lblConn.Text = "接続先";
			// 
			// cmbConn
			// 
			this.cmbConn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbConn.FormattingEnabled = true;
			this.cmbConn.Location = new System.Drawing.Point(60, 6);
			this.cmbConn.Name = "cmbConn";
			this.cmbConn.Size = new System.Drawing.Size(200, 20);
			this.cmbConn.TabIndex = 1;
			this.cmbConn.SelectedIndexChanged += new System.EventHandler(this.cmbConn_SelectedIndexChanged);
			// 
			// dgvTable
			// 
			this.dgvTable.AllowUserToAddRows = false;
			this.dgvTable.AllowUserToDeleteRows = false;
			this.dgvTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.dgvTable.AutoGenerateColumns = false;
			this.dgvTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
														this.ctable,
														this.ctype,
														this.cschema});
			this.dgvTable.Location = new System.Drawing.Point(3, 32);
			this.dgvTable.MultiSelect = false;
			this.dgvTable.Name = "dgvTable";
			this.dgvTable.ReadOnly = true;
			this.dgvTable.RowHeadersVisible = false;
			this.dgvTable.RowTemplate.Height = 21;
			this.dgvTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvTable.Size = new System.Drawing.Size(260, 290);
			this.dgvTable.TabIndex = 2;
			this.dgvTable.SelectionChanged += new System.EventHandler(this.dgvTable_SelectionChanged);
			// 
			// ctable
			// 
			this.ctable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ctable.DataPropertyName = "ctable";
			this.ctable.HeaderText = "テーブル";
			this.ctable.Name = "ctable";
			// 
			// ctype
			// 
			this.ctype.DataPropertyName = "ctype";
			this.ctype.HeaderText = "種類";
			this.ctype.Name = "ctype";
			this.ctype.Width = 90;
			// 
			// cschema
			// 
			this.cschema.DataPropertyName = "cschema";
			this.cschema.HeaderText = "スキーマ";
			this.cschema.Name = "cschema";
			this.cschema.Width = 60;
			// 
			// dgvColumn
			// 
			this.dgvColumn.AllowUserToAddRows = false;
			this.dgvColumn.AllowUserToDeleteRows = false;
			this.dgvColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.dgvColumn.AutoGenerateColumns = false;
			this.dgvColumn.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
														this.ccolumn,
														this.ccoltype});
			this.dgvColumn.Location = new System.Drawing.Point(267, 32);
			this.dgvColumn.MultiSelect = false;
			this.dgvColumn.Name = "dgvColumn";
			this.dgvColumn.ReadOnly = true;
			this.dgvColumn.RowHeadersVisible = false;
			this.dgvColumn.RowTemplate.Height = 21;
			this.dgvColumn.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvColumn.Size = new System.Drawing.Size(210, 290);
			this.dgvColumn.TabIndex = 3;
			// 
			// ccolumn
			// 
			this.ccolumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ccolumn.DataPropertyName = "ccolumn";
			this.ccolumn.HeaderText = "列名";
			this.ccolumn.Name = "ccolumn";
			// 
			// ccoltype
			// 
			this.ccoltype.DataPropertyName = "ccoltype";
			this.ccoltype.HeaderText = "型";
			this.ccoltype.Name = "ccoltype";
			this.ccoltype.Width = 80;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(402, 329);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "閉じる";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// frmSchema
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(480, 355);
			this.Controls.Add(this.lblConn);
			this.Controls.Add(this.cmbConn);
			this.Controls.Add(this.dgvTable);
			this.Controls.Add(this.dgvColumn);
			this.Controls.Add(this.btnClose);
			this.CancelButton = this.btnClose;
			this.MinimizeBox = false;
			this.Name = "frmSchema";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "スキーマ情報";
			this.Load += new System.EventHandler(this.frmSchema_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgvTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvColumn)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DsConn dsConn;
		private clsConnMgr cConn;
		private CommCls cCom;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ds">DB接続情報データセット</param>
		public frmSchema( DsConn ds ){
			InitializeComponent();
			cCom = new CommCls();
			dsConn = ds;
			cConn = new clsConnMgr(dsConn);
		}

		/// <summary>
		/// 表示してから接続先を選ぶ（接続エラーのメッセージが画面の上に出るように）
		/// </summary>
		private void frmSchema_Load( object sender, System.EventArgs e ){
			cmbConn.DisplayMember = "ctitle";
			cmbConn.ValueMember = "nconn";
			// DataSource is assigned last, after DisplayMember and ValueMember. When the view has
			// rows, binding selects the first one and raises SelectedIndexChanged, so the first
			// title's tables load here.
			cmbConn.DataSource = new DataView(dsConn.DBConnInfo, "", "ctitle", DataViewRowState.CurrentRows);
		}

		/// <summary>
		/// 接続先のテーブル一覧を表示する
		/// </summary>
		private void cmbConn_SelectedIndexChanged( object sender, System.EventArgs e ){
			// The grids are cleared before anything else, so an empty combo or a failed lookup
			// never leaves the previous connection's rows on screen.
			dgvTable.DataSource = null;
			dgvColumn.DataSource = null;
			if( cmbConn.SelectedValue == null ){
				return;
			}
			try{
				dgvTable.DataSource = cConn.getTables(Convert.ToInt32(cmbConn.SelectedValue));
			}catch( Exception ex ){
				cCom.MsgBoxErr("テーブル一覧の取得に失敗しました。", ex);
			}
		}

		/// <summary>
		/// 選択したテーブルの列（名前と型）を、行を返さない問合せで調べて表示する
		/// </summary>
		private void dgvTable_SelectionChanged( object sender, System.EventArgs e ){
			dgvColumn.DataSource = null;
			DataRowView drv = cCom.curRowView(dgvTable);
			if( drv == null ){
				return;
			}
			// A non-empty schema becomes a prefix: schema public and table mon_t give
			// public.mon_t. An empty schema leaves the bare name.
			string name = drv["ctable"].ToString();
			if( drv["cschema"].ToString().Length > 0 ){
				name = drv["cschema"].ToString() + "." + name;
			}
			DataTable cols = new DataTable("Columns");
			cols.Columns.Add("ccolumn", typeof(string));
			cols.Columns.Add("ccoltype", typeof(string));
			clsConnMgr.DB_TYPE typ;
			try{
				using( DbConnection conn = cConn.getConnObj(Convert.ToInt32(cmbConn.SelectedValue), out typ) ){
					conn.Open();
					using( DbCommand cmd = conn.CreateCommand() ){
						// The condition is never true, so no rows come back. Only the reader's
						// field metadata is used, one grid row per column.
						cmd.CommandText = "SELECT * FROM " + name + " WHERE 1 = 0";
						using( DbDataReader rd = cmd.ExecuteReader() ){
							for( int i = 0; i < rd.FieldCount; i++ ){
								cols.Rows.Add(rd.GetName(i), rd.GetDataTypeName(i));
							}
						}
					}
				}
				// Binding happens after every column is read, so an exception part-way leaves the
				// column grid empty.
				dgvColumn.DataSource = cols;
			}catch( Exception ex ){
				cCom.MsgBoxErr("列情報の取得に失敗しました。", ex);
			}
		}
	}
}
