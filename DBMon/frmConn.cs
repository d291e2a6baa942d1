/*
 * A dialog that edits DsConn.DBConnInfo in place. The grid lists connections through a DataView
 * sorted by nconn, and selecting a row copies its fields into the text boxes. Add, Update and
 * Delete write the text boxes straight back to the caller's table. OK writes the table to its XML
 * file and accepts the changes; any other close rejects them. The DBMS combo enables only the text
 * boxes its flags allow, and deletion is refused while a monitor item in DsItem still uses the
 * connection.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace DBMon {
	/// <summary>
	/// 接続情報編集画面
	/// </summary>
	public class frmConn : System.Windows.Forms.Form {
		private System.Windows.Forms.DataGridView dgvConn;
		private System.Windows.Forms.DataGridViewTextBoxColumn nconn;
		private System.Windows.Forms.DataGridViewTextBoxColumn ctitle;
		private System.Windows.Forms.DataGridViewTextBoxColumn ndbms;
		private System.Windows.Forms.ComboBox cmbDbms;
		private System.Windows.Forms.Label lblDbms;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtOdbc;
		private System.Windows.Forms.Label lblOdbc;
		private System.Windows.Forms.TextBox txtServer;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.TextBox txtDb;
		private System.Windows.Forms.Label lblDb;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.TextBox txtUid;
		private System.Windows.Forms.Label lblUid;
		private System.Windows.Forms.TextBox txtPasswd;
		private System.Windows.Forms.Label lblPasswd;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnUpd;
		private System.Windows.Forms.Button btnDel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		private DsConn dsConn;
		private DsItem dsItem;
		private DataView dvConn;
		private CommCls cCom;
		/// <summary>
		/// Set only by a successful OK. FormClosed reads it to decide whether to keep the edits.
		/// </summary>
		private bool p_commit;

		/// <summary>
		/// OKで確定した場合はTrue
		/// </summary>
		public bool COMMIT {
			get { return p_commit; }
		}

		private void InitializeComponent(){
			this.dgvConn = new System.Windows.Forms.DataGridView();
			this.nconn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ctitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ndbms = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cmbDbms = new System.Windows.Forms.ComboBox();
			this.lblDbms = new System.Windows.Forms.Label();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.txtOdbc = new System.Windows.Forms.TextBox();
			this.lblOdbc = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.lblServer = new System.Windows.Forms.Label();
			this.txtDb = new System.Windows.Forms.TextBox();
			this.lblDb = new System.Windows.Forms.Label();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.lblPath = new System.Windows.Forms.Label();
			this.txtUid = new System.Windows.Forms.TextBox();
			this.lblUid = new System.Windows.Forms.Label();
			this.txtPasswd = new System.Windows.Forms.TextBox();
			this.lblPasswd = new System.Windows.Forms.Label();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnUpd = new System.Windows.Forms.Button();
			this.btnDel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvConn)).BeginInit();
			this.SuspendLayout();
			// 
			// dgvConn
			// 
			this.dgvConn.AllowUserToAddRows = false;
			this.dgvConn.AllowUserToDeleteRows = false;
			this.dgvConn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvConn.AutoGenerateColumns = false;
			this.dgvConn.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
														this.nconn,
														this.ctitle,
														this.ndbms});
			this.dgvConn.Location = new System.Drawing.Point(3, 3);
			this.dgvConn.MultiSelect = false;
			this.dgvConn.Name = "dgvConn";
			this.dgvConn.ReadOnly = true;
			this.dgvConn.RowHeadersVisible = false;
			this.dgvConn.RowTemplate.Height = 21;
			this.dgvConn.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvConn.Size = new System.Drawing.Size(434, 150);
			this.dgvConn.TabIndex = 0;
			this.dgvConn.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvConn_CellFormatting);
			this.dgvConn.SelectionChanged += new System.EventHandler(this.dgvConn_SelectionChanged);
			// 
			// nconn
			// 
			this.nconn.DataPropertyName = "nconn";
			this.nconn.HeaderText = "nconn";
			this.nconn.Name = "nconn";
			this.nconn.Visible = false;
			// 
			// ctitle
			// 
			this.ctitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ctitle.DataPropertyName = "ctitle";
			this.ctitle.HeaderText = "タイトル";
			this.ctitle.Name = "ctitle";
			// 
			// ndbms
			// 
			this.ndbms.DataPropertyName = "ndbms";
			this.ndbms.HeaderText = "DBMS";
			this.ndbms.Name = "ndbms";
			this.ndbms.Width = 130;
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblTitle.Location = new System.Drawing.Point(10, 165);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "タイトル";
			// 
			// txtTitle
			// 
			this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtTitle.Location = new System.Drawing.Point(90, 162);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(250, 19);
			this.txtTitle.TabIndex = 2;
			// 
			// lblDbms
			// 
			this.lblDbms.AutoSize = true;
			this.lblDbms.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblDbms.Location = new System.Drawing.Point(10, 190);
			this.lblDbms.Name = "lblDbms";
			this.lblDbms.TabIndex = 3;
			this.lblDbms.Text = "DBMS";
			// 
			// cmbDbms
			// 
			this.cmbDbms.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmbDbms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDbms.FormattingEnabled = true;
			this.cmbDbms.Location = new System.Drawing.Point(90, 187);
			this.cmbDbms.Name = "cmbDbms";
			this.cmbDbms.Size = new System.Drawing.Size(250, 20);
			this.cmbDbms.TabIndex = 4;
			this.cmbDbms.SelectedIndexChanged += new System.EventHandler(this.cmbDbms_SelectedIndexChanged);
			// 
			// lblOdbc
			// 
			this.lblOdbc.AutoSize = true;
			this.lblOdbc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblOdbc.Location = new System.Drawing.Point(10, 215);
			this.lblOdbc.Name = "lblOdbc";
			this.lblOdbc.TabIndex = 5;
			this.lblOdbc.Text = "ODBC(DSN)";
			// 
			// txtOdbc
			// 
			this.txtOdbc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtOdbc.Location = new System.Drawing.Point(90, 212);
			this.txtOdbc.Name = "txtOdbc";
			this.txtOdbc.Size = new System.Drawing.Size(250, 19);
			this.txtOdbc.TabIndex = 6;
			// 
			// lblServer
			// 
			this.lblServer.AutoSize = true;
			this.lblServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblServer.Location = new System.Drawing.Point(10, 240);
			this.lblServer.Name = "lblServer";
			this.lblServer.TabIndex = 7;
			this.lblServer.Text = "サーバー";
			// 
			// txtServer
			// 
			this.txtServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtServer.Location = new System.Drawing.Point(90, 237);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size(250, 19);
			this.txtServer.TabIndex = 8;
			// 
			// lblDb
			// 
			this.lblDb.AutoSize = true;
			this.lblDb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblDb.Location = new System.Drawing.Point(10, 265);
			this.lblDb.Name = "lblDb";
			this.lblDb.TabIndex = 9;
			this.lblDb.Text = "データベース";
			// 
			// txtDb
			// 
			this.txtDb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtDb.Location = new System.Drawing.Point(90, 262);
			this.txtDb.Name = "txtDb";
			this.txtDb.Size = new System.Drawing.Size(250, 19);
			this.txtDb.TabIndex = 10;
			// 
			// lblPath
			// 
			this.lblPath.AutoSize = true;
			this.lblPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblPath.Location = new System.Drawing.Point(10, 290);
			this.lblPath.Name = "lblPath";
			this.lblPath.TabIndex = 11;
			this.lblPath.Text = "ファイル";
			// 
			// txtPath
			// 
			this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtPath.Location = new System.Drawing.Point(90, 287);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(250, 19);
			this.txtPath.TabIndex = 12;
			// 
			// lblUid
			// 
			this.lblUid.AutoSize = true;
			this.lblUid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblUid.Location = new System.Drawing.Point(10, 315);
			this.lblUid.Name = "lblUid";
			this.lblUid.TabIndex = 13;
			this.lblUid.Text = "ユーザー";
			// 
			// txtUid
			// 
			this.txtUid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtUid.Location = new System.Drawing.Point(90, 312);
			this.txtUid.Name = "txtUid";
			this.txtUid.Size = new System.Drawing.Size(250, 19);
			this.txtUid.TabIndex = 14;
			// 
			// lblPasswd
			// 
			this.lblPasswd.AutoSize = true;
			this.lblPasswd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblPasswd.Location = new System.Drawing.Point(10, 340);
			this.lblPasswd.Name = "lblPasswd";
			this.lblPasswd.TabIndex = 15;
			this.lblPasswd.Text = "パスワード";
			// 
			// txtPasswd
			// 
			this.txtPasswd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtPasswd.Location = new System.Drawing.Point(90, 337);
			this.txtPasswd.Name = "txtPasswd";
			this.txtPasswd.Size = new System.Drawing.Size(250, 19);
			this.txtPasswd.TabIndex = 16;
			this.txtPasswd.PasswordChar = '*';
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Location = new System.Drawing.Point(362, 160);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 17;
			this.btnAdd.Text = "追加";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnUpd
			// 
			this.btnUpd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUpd.Location = new System.Drawing.Point(362, 189);
			this.btnUpd.Name = "btnUpd";
			this.btnUpd.Size = new System.Drawing.Size(75, 23);
			this.btnUpd.TabIndex = 18;
			this.btnUpd.Text = "更新";
			this.btnUpd.UseVisualStyleBackColor = true;
			this.btnUpd.Click += new System.EventHandler(this.btnUpd_Click);
			// 
			// btnDel
			// 
			this.btnDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDel.Location = new System.Drawing.Point(362, 218);
			this.btnDel.Name = "btnDel";
			this.btnDel.Size = new System.Drawing.Size(75, 23);
			this.btnDel.TabIndex = 19;
			this.btnDel.Text = "削除";
			this.btnDel.UseVisualStyleBackColor = true;
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(281, 370);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 20;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(362, 370);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// frmConn
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(440, 396);
			this.Controls.Add(this.dgvConn);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.txtTitle);
			this.Controls.Add(this.lblDbms);
			this.Controls.Add(this.cmbDbms);
			this.Controls.Add(this.lblOdbc);
			this.Controls.Add(this.txtOdbc);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.txtServer);
			this.Controls.Add(this.lblDb);
			this.Controls.Add(this.txtDb);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.lblUid);
			this.Controls.Add(this.txtUid);
			this.Controls.Add(this.lblPasswd);
			this.Controls.Add(this.txtPasswd);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnUpd);
			this.Controls.Add(this.btnDel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(456, 434);
			this.Name = "frmConn";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "接続情報編集";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmConn_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.dgvConn)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="dsc">DB接続情報データセット</param>
		/// <param name="dsi">モニター項目データセット（削除時の使用中チェック用）</param>
		public frmConn( DsConn dsc, DsItem dsi ){
			InitializeComponent();
			cCom = new CommCls();
			dsConn = dsc;
			dsItem = dsi;
			p_commit = false;
			//
			cmbDbms.DisplayMember = "cname";
			cmbDbms.ValueMember = "ndbms";
			// The combo's source is a view of DBMSInfo sorted by ndbms. SelectedItem is therefore
			// a DataRowView, and SelectedValue is an ndbms.
			cmbDbms.DataSource = new DataView(dsConn.DBMSInfo, "", "ndbms", DataViewRowState.CurrentRows);
			dvConn = new DataView(dsConn.DBConnInfo);
			dvConn.Sort = "nconn";
			dgvConn.DataSource = dvConn;
		}

		/// <summary>
		/// DBMS列は ndbms からDBMS情報の名前を引いて表示する
		/// </summary>
		private void dgvConn_CellFormatting( object sender, DataGridViewCellFormattingEventArgs e ){
			cCom.fmtLookup(dgvConn, e, "ndbms", dsConn.DBMSInfo, "cname");
		}

		/// <summary>
		/// 選択行を入力欄に表示する
		/// </summary>
		private void dgvConn_SelectionChanged( object sender, System.EventArgs e ){
			DataRowView drv = cCom.curRowView(dgvConn);
			if( drv == null ){
				return;
			}
			txtTitle.Text = drv["ctitle"].ToString();
			// The combo must be set before the text boxes. Its change handler clears disabled
			// boxes, and setting it later would wipe the values just loaded.
			cmbDbms.SelectedValue = drv["ndbms"];
			txtOdbc.Text = drv["codbc"].ToString();
			txtServer.Text = drv["cserver"].ToString();
			txtDb.Text = drv["cdb"].ToString();
			txtPath.Text = drv["cpath"].ToString();
			txtUid.Text = drv["cuid"].ToString();
			txtPasswd.Text = new clsCrypt(CommCls.CRYPT_KEY).DesDecodeStr(drv["cpasswd"].ToString());
		}

		/// <summary>
		/// DBMSが使う欄だけ入力可能にする（使わない欄は空にする）
		/// </summary>
		private void cmbDbms_SelectedIndexChanged( object sender, System.EventArgs e ){
			// With no DBMS selected, nflag stays 0, which disables and clears every box.
			int nflag = 0;
			DataRowView drv = cmbDbms.SelectedItem as DataRowView;
			if( drv != null ){
				nflag = Convert.ToInt32(drv["nflag"]);
			}
			setEnable(txtOdbc, nflag, CommCls.DISENA_FLAG.DE_ODBC);
			setEnable(txtServer, nflag, CommCls.DISENA_FLAG.DE_SERVER);
			setEnable(txtDb, nflag, CommCls.DISENA_FLAG.DE_DB);
			setEnable(txtPath, nflag, CommCls.DISENA_FLAG.DE_PATH);
			setEnable(txtUid, nflag, CommCls.DISENA_FLAG.DE_UID);
			setEnable(txtPasswd, nflag, CommCls.DISENA_FLAG.DE_PASSWD);
		}

		private void setEnable( TextBox tbox, int nflag, CommCls.DISENA_FLAG flg ){
			// A box is enabled when its DISENA_FLAG bit is set in nflag. Example: if only the ODBC
			// and UID bits are set, only txtOdbc and txtUid stay enabled, and the rest are
			// emptied.
			tbox.Enabled = ((nflag & (int)flg) != 0);
			if( !tbox.Enabled ){
				tbox.Text = "";
			}
		}

		private bool chkParam(){
			bool sts = true;
			// Checks stop at the first failure, so only one message is shown.
			if( txtTitle.Text.Trim().Length == 0 ){
				sts = false;
				cCom.MsgBoxPara("タイトルを入力してください。");
			}else if( cmbDbms.SelectedValue == null ){
				sts = false;
				cCom.MsgBoxPara("DBMSを選択してください。");
			}
			return sts;
		}

		/// <summary>
		/// 入力欄の内容を行に設定する（パスワードは暗号化する）
		/// </summary>
		private void rowSet( DataRow row ){
			row["ctitle"] = txtTitle.Text.Trim();
			row["ndbms"] = cmbDbms.SelectedValue;
			row["codbc"] = txtOdbc.Text;
			row["cserver"] = txtServer.Text;
			row["cdb"] = txtDb.Text;
			row["cpath"] = txtPath.Text;
			row["cuid"] = txtUid.Text;
			// The typed password is encrypted before it is stored. dgvConn_SelectionChanged
			// decrypts it again for display.
			row["cpasswd"] = new clsCrypt(CommCls.CRYPT_KEY).DesEncodeStr(txtPasswd.Text);
		}

		private void btnAdd_Click( object sender, System.EventArgs e ){
			if( !chkParam() ){
				return;
			}
			DataRow row = dsConn.DBConnInfo.NewRow();
			rowSet(row);
			try{
				// Rows.Add assigns nconn and checks the unique title. A duplicate throws
				// ConstraintException before the grid selection moves.
				dsConn.DBConnInfo.Rows.Add(row);
				// 追加した行を選択する
				dgvConn.CurrentCell = dgvConn.Rows[cCom.findPosition(dgvConn, "nconn", row["nconn"])].Cells["ctitle"];
			}catch( ConstraintException ex ){
				cCom.MsgBoxCon(ex);
			}
		}

		private void btnUpd_Click( object sender, System.EventArgs e ){
			DataRowView drv = cCom.curRowView(dgvConn);
			if( drv == null || !chkParam() ){
				return;
			}
			try{
				// BeginEdit defers constraint checks until EndEdit. CancelEdit restores the old
				// values if EndEdit throws on a duplicate title.
				drv.Row.BeginEdit();
				rowSet(drv.Row);
				drv.Row.EndEdit();
			}catch( ConstraintException ex ){
				drv.Row.CancelEdit();
				cCom.MsgBoxCon(ex);
			}
		}

		private void btnDel_Click( object sender, System.EventArgs e ){
			DataRowView drv = cCom.curRowView(dgvConn);
			if( drv == null ){
				return;
			}
			// モニター項目で使っている接続は削除しない
			foreach( DataRow row in dsItem.MONItems.Rows ){
				// Deleted rows are skipped because reading their fields would throw. Both nconn
				// values are boxed ints, so Equals compares them by value.
				if( row.RowState != DataRowState.Deleted && row["nconn"].Equals(drv["nconn"]) ){
					cCom.MsgBoxPara("「" + drv["ctitle"].ToString() + "」はモニター項目「" + row["cname"].ToString() + "」で使用中のため削除できません。");
					return;
				}
			}
			// Delete marks an existing row as deleted; a row added in this session is removed
			// outright. Either change is undone by RejectChanges until OK accepts it.
			drv.Row.Delete();
		}

		private void btnOK_Click( object sender, System.EventArgs e ){
			try{
				// Only DBConnInfo is written. AcceptChanges runs after the write, so a failed
				// write leaves the changes pending and the dialog open.
				dsConn.DBConnInfo.WriteXml(cCom.getDataPath() + "\\" + CommCls.FN_CONN_XML);
				dsConn.DBConnInfo.AcceptChanges();
				p_commit = true;
				Close();
			}catch( System.Exception ex ){
				cCom.MsgBoxErr("保存に失敗しました。",ex);
			}
		}

		/// <summary>
		/// OK以外で閉じた場合は、開いてからの変更をすべて取り消す
		/// </summary>
		private void frmConn_FormClosed( object sender, FormClosedEventArgs e ){
			if( !p_commit ){
				// This undoes every add, edit and delete made since the table's last
				// AcceptChanges.
				dsConn.DBConnInfo.RejectChanges();
			}
		}
	}
}
