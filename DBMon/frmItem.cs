/*
 * Edits the monitor items in the shared DsItem.MONItems table through a grid ordered by nsort and
 * a set of input fields. The constructor calls AcceptChanges to mark a snapshot. Add, update,
 * delete and the up/down buttons then change the table directly, and closing any way other than OK
 * rolls all of it back with RejectChanges in FormClosed. After each change, markRows highlights
 * rows whose nconn is not found in DBConnInfo. The SQL wizard lists the tables of the chosen
 * connection and fills txtSql with a count query.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace DBMon {
	/// <summary>
	/// モニター項目編集画面
	/// </summary>
	public class frmItem : System.Windows.Forms.Form {
		private System.Windows.Forms.DataGridView dgvItem;
		private System.Windows.Forms.DataGridViewTextBoxColumn nid;
		private System.Windows.Forms.DataGridViewTextBoxColumn cname;
		private System.Windows.Forms.DataGridViewTextBoxColumn nconn;
		private System.Windows.Forms.DataGridViewTextBoxColumn nspan;
		private DBMon.DataGridViewCheckBoxExColumn cvalid;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblConn;
		private System.Windows.Forms.ComboBox cmbConn;
		private System.Windows.Forms.Label lblSpan;
		private System.Windows.Forms.TextBox txtSpan;
		private System.Windows.Forms.CheckBox ckValid;
		private System.Windows.Forms.Label lblSql;
		private System.Windows.Forms.TextBox txtSql;
		private System.Windows.Forms.Label lblWizard;
		private System.Windows.Forms.ComboBox cmbTable;
		private System.Windows.Forms.Button btnWizard;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnUpd;
		private System.Windows.Forms.Button btnDel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		private DsItem dsItem;
		private DsConn dsConn;
		private DsEnv.dbmonEnvRow p_env;
		private DataView dvItem;
		private CommCls cCom;
		/// <summary>
		/// Set only by btnOK_Click just before Close; FormClosed reads it, and COMMIT exposes it.
		/// </summary>
		private bool p_commit;

		/// <summary>
		/// OKで確定した場合はTrue
		/// </summary>
		public bool COMMIT {
			get { return p_commit; }
		}

		private void InitializeComponent(){
			this.dgvItem = new System.Windows.Forms.DataGridView();
			this.nid = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cname = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.nconn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.nspan = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cvalid = new DBMon.DataGridViewCheckBoxExColumn();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblConn = new System.Windows.Forms.Label();
			this.cmbConn = new System.Windows.Forms.ComboBox();
			this.lblSpan = new System.Windows.Forms.Label();
			this.txtSpan = new System.Windows.Forms.TextBox();
			this.ckValid = new System.Windows.Forms.CheckBox();
			this.lblSql = new System.Windows.Forms.Label();
			this.txtSql = new System.Windows.Forms.TextBox();
			this.lblWizard = new System.Windows.Forms.Label();
			this.cmbTable = new System.Windows.Forms.ComboBox();
			this.btnWizard = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnUpd = new System.Windows.Forms.Button();
			this.btnDel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvItem)).BeginInit();
			this.SuspendLayout();
			// 
			// dgvItem
			// 
			this.dgvItem.AllowUserToAddRows = false;
			this.dgvItem.AllowUserToDeleteRows = false;
			this.dgvItem.AllowUserToResizeRows = false;
			this.dgvItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.dgvItem.AutoGenerateColumns = false;
			this.dgvItem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
														this.nid,
														this.cname,
														this.nconn,
														this.nspan,
														this.cvalid});
			this.dgvItem.Location = new System.Drawing.Point(3, 3);
			this.dgvItem.MultiSelect = false;
			this.dgvItem.Name = "dgvItem";
			this.dgvItem.ReadOnly = true;
			this.dgvItem.RowHeadersVisible = false;
			this.dgvItem.RowTemplate.Height = 21;
			this.dgvItem.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvItem.Size = new System.Drawing.Size(394, 170);
			this.dgvItem.TabIndex = 0;
			this.dgvItem.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvItem_CellFormatting);
			this.dgvItem.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvItem_DataBindingComplete);
			this.dgvItem.SelectionChanged += new System.EventHandler(this.dgvItem_SelectionChanged);
			// 
			// nid
			// 
			this.nid.DataPropertyName = "nid";
			this.nid.HeaderText = "nid";
			this.nid.Name = "nid";
			this.nid.Visible = false;
			// 
			// cname
			// 
			this.cname.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.cname.DataPropertyName = "cname";
			this.cname.HeaderText = "名称";
			this.cname.Name = "cname";
			// 
			// nconn
			// 
			this.nconn.DataPropertyName = "nconn";
			this.nconn.HeaderText = "接続先";
			this.nconn.Name = "nconn";
			// 
			// nspan
			// 
			this.nspan.DataPropertyName = "nspan";
			this.nspan.HeaderText = "確認間隔(秒)";
			this.nspan.Name = "nspan";
			this.nspan.Width = 80;
			// 
			// cvalid
			// 
			this.cvalid.DataPropertyName = "cvalid";
			this.cvalid.FalseValue = "OFF";
			this.cvalid.HeaderText = "監視";
			this.cvalid.Name = "cvalid";
			this.cvalid.TrueValue = "ON";
			this.cvalid.Width = 40;
			// 
			// btnUp
			// 
			this.btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUp.Location = new System.Drawing.Point(402, 3);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(75, 23);
			this.btnUp.TabIndex = 1;
			this.btnUp.Text = "↑";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDown.Location = new System.Drawing.Point(402, 32);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(75, 23);
			this.btnDown.TabIndex = 2;
			this.btnDown.Text = "↓";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblName.Location = new System.Drawing.Point(10, 185);
			this.lblName.Name = "lblName";
			this.lblName.TabIndex = 3;
			this.lblName.Text = "名称";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(90, 182);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(307, 19);
			this.txtName.TabIndex = 4;
			// 
			// lblConn
			// 
			this.lblConn.AutoSize = true;
			this.lblConn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblConn.Location = new System.Drawing.Point(10, 210);
			this.lblConn.Name = "lblConn";
			this.lblConn.TabIndex = 5;
			this.lblConn.Text = "接続先";
			// 
			// cmbConn
			// 
			this.cmbConn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmbConn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbConn.FormattingEnabled = true;
			this.cmbConn.Location = new System.Drawing.Point(90, 207);
			this.cmbConn.Name = "cmbConn";
			this.cmbConn.Size = new System.Drawing.Size(200, 20);
			this.cmbConn.TabIndex = 6;
			// 
			// lblSpan
			// 
			this.lblSpan.AutoSize = true;
			this.lblSpan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblSpan.Location = new System.Drawing.Point(10, 235);
			this.lblSpan.Name = "lblSpan";
			this.lblSpan.TabIndex = 7;
			this.lblSpan.Text = "確認間隔(秒)";
			// 
			// txtSpan
			// 
			this.txtSpan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtSpan.Location = new System.Drawing.Point(90, 232);
			this.txtSpan.Name = "txtSpan";
			this.txtSpan.Size = new System.Drawing.Size(60, 19);
			this.txtSpan.TabIndex = 8;
			// 
			// ckValid
			// 
			this.ckValid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ckValid.AutoSize = true;
			this.ckValid.Checked = true;
			this.ckValid.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckValid.Location = new System.Drawing.Point(165, 234);
			this.ckValid.Name = "ckValid";
			this.ckValid.TabIndex = 9;
			this.ckValid.Text = "監視する";
			this.ckValid.UseVisualStyleBackColor = true;
			// 
			// lblSql
			// 
			this.lblSql.AutoSize = true;
			this.lblSql.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblSql.Location = new System.Drawing.Point(10, 260);
			this.lblSql.Name = "lblSql";
			this.lblSql.TabIndex = 10;
			this.lblSql.Text = "SQL";
			// 
			// txtSql
			// 
			this.txtSql.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSql.Location = new System.Drawing.Point(90, 257);
			this.txtSql.Multiline = true;
			this.txtSql.Name = "txtSql";
			this.txtSql.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtSql.Size = new System.Drawing.Size(307, 80);
			this.txtSql.TabIndex = 11;
			// 
			// lblWizard
			// 
			this.lblWizard.AutoSize = true;
			this.lblWizard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblWizard.Location = new System.Drawing.Point(10, 348);
			this.lblWizard.Name = "lblWizard";
			this.lblWizard.TabIndex = 12;
			this.lblWizard.Text = "SQLウィザード";
			// 
			// cmbTable
			// 
			this.cmbTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmbTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTable.FormattingEnabled = true;
			this.cmbTable.Location = new System.Drawing.Point(90, 345);
			this.cmbTable.Name = "cmbTable";
			this.cmbTable.Size = new System.Drawing.Size(200, 20);
			this.cmbTable.TabIndex = 14;
			this.cmbTable.SelectedIndexChanged += new System.EventHandler(this.cmbTable_SelectedIndexChanged);
			// 
			// btnWizard
			// 
			this.btnWizard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnWizard.Location = new System.Drawing.Point(292, 344);
			this.btnWizard.Name = "btnWizard";
			this.btnWizard.Size = new System.Drawing.Size(85, 23);
			this.btnWizard.TabIndex = 13;
			this.btnWizard.Text = "テーブル一覧";
			this.btnWizard.UseVisualStyleBackColor = true;
			this.btnWizard.Click += new System.EventHandler(this.btnWizard_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Location = new System.Drawing.Point(402, 180);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 15;
			this.btnAdd.Text = "追加";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnUpd
			// 
			this.btnUpd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUpd.Location = new System.Drawing.Point(402, 209);
			this.btnUpd.Name = "btnUpd";
			this.btnUpd.Size = new System.Drawing.Size(75, 23);
			this.btnUpd.TabIndex = 16;
			this.btnUpd.Text = "更新";
			this.btnUpd.UseVisualStyleBackColor = true;
			this.btnUpd.Click += new System.EventHandler(this.btnUpd_Click);
			// 
			// btnDel
			// 
			this.btnDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDel.Location = new System.Drawing.Point(402, 238);
			this.btnDel.Name = "btnDel";
			this.btnDel.Size = new System.Drawing.Size(75, 23);
			this.btnDel.TabIndex = 17;
			this.btnDel.Text = "削除";
			this.btnDel.UseVisualStyleBackColor = true;
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(321, 378);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 18;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(402, 378);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 19;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// frmItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(480, 404);
			this.Controls.Add(this.dgvItem);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblConn);
			this.Controls.Add(this.cmbConn);
			this.Controls.Add(this.lblSpan);
			this.Controls.Add(this.txtSpan);
			this.Controls.Add(this.ckValid);
			this.Controls.Add(this.lblSql);
			this.Controls.Add(this.txtSql);
			this.Controls.Add(this.lblWizard);
			this.Controls.Add(this.cmbTable);
			this.Controls.Add(this.btnWizard);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnUpd);
			this.Controls.Add(this.btnDel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(496, 442);
			this.Name = "frmItem";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "モニター項目編集";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmItem_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.dgvItem)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="dsi">モニター項目データセット</param>
		/// <param name="dsc">DB接続情報データセット</param>
		/// <param name="env">環境情報（SQLウィザードの表示条件）</param>
		public frmItem( DsItem dsi, DsConn dsc, DsEnv.dbmonEnvRow env ){
			InitializeComponent();
			cCom = new CommCls();
			dsItem = dsi;
			dsConn = dsc;
			p_env = env;
			p_commit = false;
			// キャンセル時に開いた時点へ戻せるようにする
			dsItem.MONItems.AcceptChanges();
			//
			cmbConn.DisplayMember = "ctitle";
			cmbConn.ValueMember = "nconn";
			cmbConn.DataSource = new DataView(dsConn.DBConnInfo, "", "ctitle", DataViewRowState.CurrentRows);
			dvItem = new DataView(dsItem.MONItems);
			// Sorting by nsort is also what lets btnAdd_Click call dvItem.Find with an nsort
			// value.
			dvItem.Sort = "nsort";
			dgvItem.DataSource = dvItem;
		}

		/// <summary>
		/// 接続情報が無い行に印を付ける
		/// </summary>
		private void dgvItem_DataBindingComplete( object sender, DataGridViewBindingCompleteEventArgs e ){
			markRows();
		}

		/// <summary>
		/// 接続情報が無い行に印を付け、直った行は戻す（Mono は行の追加・移動では DataBindingComplete を出さないので編集後にも呼ぶ）
		/// </summary>
		private void markRows(){
			foreach( DataGridViewRow row in dgvItem.Rows ){
				// Rows.Find searches DBConnInfo by its primary key, so an nconn with no matching
				// connection returns null and the row gets the data-error color.
				if( dsConn.DBConnInfo.Rows.Find(row.Cells["nconn"].Value) == null ){
					cCom.setDataErrRowColor(dgvItem, row.Index);
				}else{
					cCom.unsetRowColor(dgvItem, row.Index);
				}
			}
		}

		/// <summary>
		/// 接続先列は nconn から接続情報のタイトルを引いて表示する
		/// </summary>
		private void dgvItem_CellFormatting( object sender, DataGridViewCellFormattingEventArgs e ){
			cCom.fmtLookup(dgvItem, e, "nconn", dsConn.DBConnInfo, "ctitle");
		}

		/// <summary>
		/// 選択行を入力欄に表示する
		/// </summary>
		private void dgvItem_SelectionChanged( object sender, System.EventArgs e ){
			DataRowView drv = cCom.curRowView(dgvItem);
			if( drv == null ){
				return;
			}
			txtName.Text = drv["cname"].ToString();
			cmbConn.SelectedValue = drv["nconn"];
			txtSpan.Text = drv["nspan"].ToString();
			ckValid.Checked = cCom.S2B(drv["cvalid"].ToString());
			txtSql.Text = drv["csql"].ToString();
		}

		/// <summary>
		/// Checks the fields in screen order and reports only the first failure. A span of 0 is
		/// accepted; negative or non-numeric spans are not.
		/// </summary>
		private bool chkParam(){
			bool sts = false;
			int span;
			if( txtName.Text.Trim().Length == 0 ){
				cCom.MsgBoxPara("名称を入力してください。");
			}else if( cmbConn.SelectedValue == null ){
				cCom.MsgBoxPara("接続先を選択してください。");
			}else if( txtSql.Text.Trim().Length == 0 ){
				cCom.MsgBoxPara("SQLを入力してください。");
			}else if( !int.TryParse(txtSpan.Text, out span) || span < 0 ){
				cCom.MsgBoxPara("確認間隔は0以上の整数（秒）で入力してください。");
			}else{
				sts = true;
			}
			return sts;
		}

		/// <summary>
		/// 入力欄の内容を行に設定する
		/// </summary>
		private void rowSet( DataRow row ){
			row["cname"] = txtName.Text.Trim();
			row["nconn"] = cmbConn.SelectedValue;
			row["csql"] = txtSql.Text;
			// Relies on chkParam having accepted txtSpan; otherwise int.Parse throws.
			row["nspan"] = int.Parse(txtSpan.Text);
			// Uses the same ON/OFF strings that the cvalid grid column maps to its check state.
			row["cvalid"] = ckValid.Checked ? "ON" : "OFF";
		}

		private void btnAdd_Click( object sender, System.EventArgs e ){
			if( !chkParam() ){
				return;
			}
			DataRow row = dsItem.MONItems.NewRow();
			// 表示順は最後
			int nsort = 0;
			// Takes the largest nsort in the view plus one, so existing values 1, 2 and 5 give 6,
			// and an empty list gives 1.
			foreach( DataRowView drv in dvItem ){
				nsort = Math.Max(nsort, Convert.ToInt32(drv["nsort"]));
			}
			row["nsort"] = nsort + 1;
			rowSet(row);
			try{
				// A ConstraintException here leaves the row out of the table and only shows a
				// message.
				dsItem.MONItems.Rows.Add(row);
				markRows();
				// 追加した項目を選択する
				this.BindingContext[dvItem].Position = dvItem.Find(row["nsort"]);
			}catch( ConstraintException ex ){
				cCom.MsgBoxCon(ex);
			}
		}

		private void btnUpd_Click( object sender, System.EventArgs e ){
			DataRowView drv = cCom.curRowView(dgvItem);
			if( drv == null || !chkParam() ){
				return;
			}
			try{
				// EndEdit runs the constraint checks. If they fail, CancelEdit restores the values
				// the row had before rowSet.
				drv.Row.BeginEdit();
				rowSet(drv.Row);
				drv.Row.EndEdit();
				markRows();
			}catch( ConstraintException ex ){
				drv.Row.CancelEdit();
				cCom.MsgBoxCon(ex);
			}
		}

		private void btnDel_Click( object sender, System.EventArgs e ){
			DataRowView drv = cCom.curRowView(dgvItem);
			if( drv != null ){
				drv.Row.Delete();
				markRows();
			}
		}

		/// <summary>
		/// 選択行を表示順で dir 分移動する（選択は移動した項目に付いていく）
		/// </summary>
		private void moveRow( int dir ){
			if( dgvItem.CurrentRow == null ){
				return;
			}
			int index = dgvItem.CurrentRow.Index;
			// When swapRow returns false nothing moved, for example when the top row is moved up,
			// and the selection stays put. Otherwise the selection follows the item to index +
			// dir.
			if( cCom.swapRow(dvItem, index, dir) ){
				markRows();
				dgvItem.CurrentCell = dgvItem.Rows[index + dir].Cells["cname"];
			}
		}

		private void btnUp_Click( object sender, System.EventArgs e ){
			moveRow(-1);
		}

		private void btnDown_Click( object sender, System.EventArgs e ){
			moveRow(1);
		}

		/// <summary>
		/// SQLウィザード：接続先のテーブル一覧を表示条件（ビュー・システムテーブル）で絞って出す
		/// </summary>
		private void btnWizard_Click( object sender, System.EventArgs e ){
			if( cmbConn.SelectedValue == null ){
				cCom.MsgBoxPara("接続先を選択してください。");
				return;
			}
			DataTable tbl;
			try{
				tbl = new clsConnMgr(dsConn).getTables(Convert.ToInt32(cmbConn.SelectedValue));
			}catch( NotSupportedException ex ){
				cCom.MsgBoxPara(ex.Message);
				return;
			}catch( Exception ex ){
				cCom.MsgBoxErr("テーブル一覧の取得に失敗しました。", ex);
				return;
			}
			cmbTable.Items.Clear();
			foreach( DataRow row in tbl.Rows ){
				string typ = row["ctype"].ToString();
				// Views are dropped unless NView is set, and system tables are dropped when
				// NSysTable is set; every other type always passes.
				if( (typ == "VIEW" && !cCom.I2B(p_env.NView)) || (typ == "SYSTEM TABLE" && cCom.I2B(p_env.NSysTable)) ){
					continue;
				}
				string name = row["ctable"].ToString();
				// A non-empty schema is prefixed, so schema dbo with table T gives dbo.T, which is
				// the text the count query uses.
				if( row["cschema"].ToString().Length > 0 ){
					name = row["cschema"].ToString() + "." + name;
				}
				cmbTable.Items.Add(name);
			}
		}

		private void cmbTable_SelectedIndexChanged( object sender, System.EventArgs e ){
			if( cmbTable.SelectedIndex >= 0 ){
				// Overwrites any SQL already typed.
				txtSql.Text = "SELECT COUNT(*) FROM " + cmbTable.Text;
			}
		}

		private void btnOK_Click( object sender, System.EventArgs e ){
			// Commits any pending grid edit first. p_commit must be true before Close, so
			// FormClosed keeps the changes.
			dgvItem.EndEdit();
			this.BindingContext[dvItem].EndCurrentEdit();
			p_commit = true;
			Close();
		}

		/// <summary>
		/// OK以外で閉じた場合は、開いてからの変更をすべて取り消す
		/// </summary>
		private void frmItem_FormClosed( object sender, FormClosedEventArgs e ){
			if( !p_commit ){
				// Reverts adds, edits, deletes and reorders back to the AcceptChanges point set in
				// the constructor.
				dsItem.MONItems.RejectChanges();
			}
		}
	}
}
