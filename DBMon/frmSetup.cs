/*
 * Edits one row of program settings from the dbmonEnv table of a DsEnv data set and saves the
 * whole data set as XML. The constructor picks the row, Load copies its values into the controls
 * through dispSet, and OK runs chkParam, copies the controls back with rowSet, adds a new row to
 * the table if needed, then writes the file and closes. Flag columns are stored as integers and go
 * through CommCls I2B and B2I in both directions. Cancel closes without touching the row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DBMon {
	public class frmSetup : System.Windows.Forms.Form	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grpView;
		private System.Windows.Forms.ComboBox cmbPoint;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox ckErrMsg;
		private System.Windows.Forms.CheckBox ckMinimum;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox grpAlert;
		private System.Windows.Forms.CheckBox ckDialog;
		private System.Windows.Forms.Button btnSound;
		private System.Windows.Forms.TextBox txtSound;
		private System.Windows.Forms.CheckBox ckSound;
		private System.Windows.Forms.Button btnSoundTest;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox ckSysTbl;
		private System.Windows.Forms.CheckBox ckView;
		private System.Windows.Forms.CheckBox ckTray;
		private System.Windows.Forms.HelpProvider hlpSetup;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numOpacity;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolTip ttSetup;

		/// <summary>
		/// Data set supplied by the caller; OK writes all of it to disk, not only the settings
		/// table.
		/// </summary>
		private DsEnv dsEnv;
		/// <summary>
		/// Row shown and edited by the dialog; it stays detached from the table until OK adds it.
		/// </summary>
		private DsEnv.dbmonEnvRow env;
		private CommCls cCom;

		protected override void Dispose( bool disposing ){
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			this.grpView = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.numOpacity = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.ckTray = new System.Windows.Forms.CheckBox();
			this.ckErrMsg = new System.Windows.Forms.CheckBox();
			this.ckMinimum = new System.Windows.Forms.CheckBox();
			this.cmbPoint = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpAlert = new System.Windows.Forms.GroupBox();
			this.btnSoundTest = new System.Windows.Forms.Button();
			this.btnSound = new System.Windows.Forms.Button();
			this.txtSound = new System.Windows.Forms.TextBox();
			this.ckSound = new System.Windows.Forms.CheckBox();
			this.ckDialog = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ckView = new System.Windows.Forms.CheckBox();
			this.ckSysTbl = new System.Windows.Forms.CheckBox();
			this.hlpSetup = new System.Windows.Forms.HelpProvider();
			this.ttSetup = new System.Windows.Forms.ToolTip(this.components);
			this.grpView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numOpacity)).BeginInit();
			this.grpAlert.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpView
			// 
			this.grpView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpView.Controls.Add(this.label3);
			this.grpView.Controls.Add(this.numOpacity);
			this.grpView.Controls.Add(this.label2);
			this.grpView.Controls.Add(this.ckTray);
			this.grpView.Controls.Add(this.ckErrMsg);
			this.grpView.Controls.Add(this.ckMinimum);
			this.grpView.Controls.Add(this.cmbPoint);
			this.grpView.Controls.Add(this.label1);
			this.grpView.Location = new System.Drawing.Point(3, 2);
			this.grpView.Name = "grpView";
			this.grpView.Size = new System.Drawing.Size(307, 84);
			this.grpView.TabIndex = 0;
			this.grpView.TabStop = false;
			this.grpView.Text = "表示";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(291, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(11, 12);
			this.label3.TabIndex = 6;
			this.label3.Text = "%";
			// 
			// numOpacity
			// 
			this.numOpacity.Location = new System.Drawing.Point(246, 17);
			this.numOpacity.Minimum = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			this.numOpacity.Name = "numOpacity";
			this.numOpacity.Size = new System.Drawing.Size(44, 19);
			this.numOpacity.TabIndex = 1;
			this.ttSetup.SetToolTip(this.numOpacity, "メイン画面の不透明度。小さくすると透けます。");
			this.numOpacity.Value = new System.Decimal(new int[] {
																	 100,
																	 0,
																	 0,
																	 0});
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(192, 21);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(53, 12);
			this.label2.TabIndex = 4;
			this.label2.Text = "不透明度";
			// 
			// ckTray
			// 
			this.ckTray.AutoSize = true;
			this.ckTray.Checked = true;
			this.ckTray.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckTray.Location = new System.Drawing.Point(164, 60);
			this.ckTray.Name = "ckTray";
			this.ckTray.Size = new System.Drawing.Size(116, 16);
			this.ckTray.TabIndex = 2;
			this.ckTray.Text = "タスクトレイに入れる";
			this.ttSetup.SetToolTip(this.ckTray, "タスクトレイにアイコン表示する。");
			this.ckTray.UseVisualStyleBackColor = true;
			this.ckTray.Visible = false;
			// 
			// ckErrMsg
			// 
			this.ckErrMsg.AutoSize = true;
			this.ckErrMsg.Location = new System.Drawing.Point(10, 61);
			this.ckErrMsg.Name = "ckErrMsg";
			this.ckErrMsg.Size = new System.Drawing.Size(132, 16);
			this.ckErrMsg.TabIndex = 4;
			this.ckErrMsg.Text = "エラーメッセージ非表示";
			this.ttSetup.SetToolTip(this.ckErrMsg, "問合せ実行でエラーになってもメッセージボックスを表示しない。");
			this.ckErrMsg.UseVisualStyleBackColor = true;
			// 
			// ckMinimum
			// 
			this.ckMinimum.AutoSize = true;
			this.ckMinimum.Location = new System.Drawing.Point(10, 40);
			this.ckMinimum.Name = "ckMinimum";
			this.ckMinimum.Size = new System.Drawing.Size(84, 16);
			this.ckMinimum.TabIndex = 3;
			this.ckMinimum.Text = "最小化状態";
			this.ttSetup.SetToolTip(this.ckMinimum, "最小化状態で起動します。");
			this.ckMinimum.UseVisualStyleBackColor = true;
			// 
			// cmbPoint
			// 
			this.cmbPoint.FormattingEnabled = true;
			this.cmbPoint.Items.AddRange(new object[] {
														  "Windows標準",
														  "前回終了時座標",
														  "右下",
														  "右上",
														  "左下",
														  "左上"});
			this.cmbPoint.Location = new System.Drawing.Point(65, 17);
			this.cmbPoint.Name = "cmbPoint";
			this.cmbPoint.Size = new System.Drawing.Size(121, 20);
			this.cmbPoint.TabIndex = 0;
			this.ttSetup.SetToolTip(this.cmbPoint, "起動直後のメイン画面表示位置");
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "初期位置";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(237, 253);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(156, 253);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// grpAlert
			// 
			this.grpAlert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpAlert.Controls.Add(this.btnSoundTest);
			this.grpAlert.Controls.Add(this.btnSound);
			this.grpAlert.Controls.Add(this.txtSound);
			this.grpAlert.Controls.Add(this.ckSound);
			this.grpAlert.Controls.Add(this.ckDialog);
			this.grpAlert.Location = new System.Drawing.Point(2, 91);
			this.grpAlert.Name = "grpAlert";
			this.grpAlert.Size = new System.Drawing.Size(307, 89);
			this.grpAlert.TabIndex = 1;
			this.grpAlert.TabStop = false;
			this.grpAlert.Text = "変化通知";
			// 
			// btnSoundTest
			// 
			this.btnSoundTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSoundTest.Enabled = false;
			this.btnSoundTest.Location = new System.Drawing.Point(259, 61);
			this.btnSoundTest.Name = "btnSoundTest";
			this.btnSoundTest.Size = new System.Drawing.Size(42, 23);
			this.btnSoundTest.TabIndex = 4;
			this.btnSoundTest.Text = "試聴";
			this.btnSoundTest.UseVisualStyleBackColor = true;
			this.btnSoundTest.Click += new System.EventHandler(this.btnSoundTest_Click);
			// 
			// btnSound
			// 
			this.btnSound.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSound.Enabled = false;
			this.btnSound.Location = new System.Drawing.Point(208, 61);
			this.btnSound.Name = "btnSound";
			this.btnSound.Size = new System.Drawing.Size(49, 23);
			this.btnSound.TabIndex = 3;
			this.btnSound.Text = "参照...";
			this.btnSound.UseVisualStyleBackColor = true;
			this.btnSound.Click += new System.EventHandler(this.btnSound_Click);
			// 
			// txtSound
			// 
			this.txtSound.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtSound.Enabled = false;
			this.txtSound.Location = new System.Drawing.Point(10, 63);
			this.txtSound.Name = "txtSound";
			this.txtSound.Size = new System.Drawing.Size(196, 19);
			this.txtSound.TabIndex = 2;
			this.ttSetup.SetToolTip(this.txtSound, "通知に使用するWAVファイルへのフルパス。");
			// 
			// ckSound
			// 
			this.ckSound.AutoSize = true;
			this.ckSound.Location = new System.Drawing.Point(10, 41);
			this.ckSound.Name = "ckSound";
			this.ckSound.Size = new System.Drawing.Size(60, 16);
			this.ckSound.TabIndex = 1;
			this.ckSound.Text = "通知音";
			this.ttSetup.SetToolTip(this.ckSound, "指定のWAVファイルで通知する。");
			this.ckSound.UseVisualStyleBackColor = true;
			this.ckSound.CheckedChanged += new System.EventHandler(this.ckSound_CheckedChanged);
			// 
			// ckDialog
			// 
			this.ckDialog.AutoSize = true;
			this.ckDialog.Location = new System.Drawing.Point(10, 19);
			this.ckDialog.Name = "ckDialog";
			this.ckDialog.Size = new System.Drawing.Size(103, 16);
			this.ckDialog.TabIndex = 0;
			this.ckDialog.Text = "メッセージボックス";
			this.ttSetup.SetToolTip(this.ckDialog, "メッセージボックスで通知する。OFFならバルーンで通知する。");
			this.ckDialog.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.ckView);
			this.groupBox1.Controls.Add(this.ckSysTbl);
			this.groupBox1.Location = new System.Drawing.Point(2, 186);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(307, 63);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "SQLウィザード";
			// 
			// ckView
			// 
			this.ckView.AutoSize = true;
			this.ckView.Location = new System.Drawing.Point(10, 19);
			this.ckView.Name = "ckView";
			this.ckView.Size = new System.Drawing.Size(102, 16);
			this.ckView.TabIndex = 0;
			this.ckView.Text = "ビューも表示する";
			this.ttSetup.SetToolTip(this.ckView, "VIEW表も一覧対象にする。");
			this.ckView.UseVisualStyleBackColor = true;
			// 
			// ckSysTbl
			// 
			this.ckSysTbl.AutoSize = true;
			this.ckSysTbl.Location = new System.Drawing.Point(10, 41);
			this.ckSysTbl.Name = "ckSysTbl";
			this.ckSysTbl.Size = new System.Drawing.Size(163, 16);
			this.ckSysTbl.TabIndex = 1;
			this.ckSysTbl.Text = "システムテーブルは表示しない";
			this.ttSetup.SetToolTip(this.ckSysTbl, "システムテーブルを一覧からはずす。");
			this.ckSysTbl.UseVisualStyleBackColor = true;
			// 
			// hlpSetup
			// 
			this.hlpSetup.HelpNamespace = "DBMon.chm";
			// 
			// frmSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(314, 279);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.grpAlert);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.hlpSetup.SetHelpKeyword(this, "_RESOURCE/hlp_opt.htm");
			this.hlpSetup.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSetup";
			this.hlpSetup.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "オプション設定";
			this.Load += new System.EventHandler(this.frmSetup_Load);
			this.grpView.ResumeLayout(false);
			this.grpView.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numOpacity)).EndInit();
			this.grpAlert.ResumeLayout(false);
			this.grpAlert.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Only the first row of dbmonEnv is ever edited, so any further rows are left as they are.
		/// </summary>
		public frmSetup( DsEnv ds ){
			InitializeComponent();
			cCom = new CommCls();
			dsEnv = ds;
			if( ds.dbmonEnv.Rows.Count > 0 ){
				env = (DsEnv.dbmonEnvRow)(dsEnv.dbmonEnv.Rows[ 0 ]);
			}else{
				// With no saved settings, a new row from NewRow supplies the column defaults for
				// the dialog.
				env = (DsEnv.dbmonEnvRow)(dsEnv.dbmonEnv.NewRow());
			}
		}

		private void frmSetup_Load( object sender, System.EventArgs e ){
			dispSet();
		}

		private void dispSet (){
			// SelectedIndex must be between 0 and 5 to match the six start positions in cmbPoint,
			// and a stored value outside that range throws here.
			cmbPoint.SelectedIndex = env.NIniPointType;
			// Each check box reads its flag column through I2B, and rowSet writes it back through
			// B2I, so the two methods must stay paired column by column.
			ckMinimum.Checked = cCom.I2B(env.NMinimum);
			ckTray.Checked = cCom.I2B(env.NTray);
			ckErrMsg.Checked = cCom.I2B(env.NErrMsg);
			ckDialog.Checked = cCom.I2B(env.NDialog);
			ckSound.Checked = cCom.I2B(env.NSound);
			txtSound.Text = env.SSoundFile;
			ckView.Checked = cCom.I2B(env.NView);
			ckSysTbl.Checked = cCom.I2B(env.NSysTable);
			// numOpacity accepts 1 to 100, the Minimum set above and the default Maximum. A stored
			// opacity of 0 or above 100 throws when assigned.
			numOpacity.Value = System.Convert.ToDecimal(env.NOpacity);
		}

		private void rowSet (){
			// BeginEdit and EndEdit group the field writes into one edit on the row.
			env.BeginEdit();
			// The index is stored as is, so the order of the six items in cmbPoint fixes what each
			// stored number means.
			env.NIniPointType = cmbPoint.SelectedIndex;
			env.NMinimum = cCom.B2I(ckMinimum.Checked);
			env.NTray = cCom.B2I(ckTray.Checked);
			env.NErrMsg = cCom.B2I(ckErrMsg.Checked);
			env.NDialog = cCom.B2I(ckDialog.Checked);
			env.NSound = cCom.B2I(ckSound.Checked);
			env.SSoundFile = txtSound.Text;
			env.NView = cCom.B2I(ckView.Checked);
			env.NSysTable  = cCom.B2I(ckSysTbl.Checked);
			// numOpacity keeps no decimal places, so a value such as 80 converts to the integer
			// 80.
			env.NOpacity = System.Convert.ToInt32(numOpacity.Value);
			env.EndEdit();
		}

		/// <summary>
		/// The path box, browse button and test button follow the sound check box together.
		/// </summary>
		private void ckSound_CheckedChanged( object sender, System.EventArgs e ){
			txtSound.Enabled = 
			btnSound.Enabled = 
			btnSoundTest.Enabled = ckSound.Checked;
		}

		/// <summary>
		/// The box changes only when the user confirms with OK, so cancelling keeps the earlier
		/// path.
		/// </summary>
		private void showSndFileDlg( TextBox tbox ){
			using( OpenFileDialog dialog = new OpenFileDialog() ){
				dialog.DefaultExt = "wav";
				// With both checks on, the dialog refuses a typed name whose file or folder does
				// not exist.
				dialog.CheckFileExists = dialog.CheckPathExists = true;
				dialog.Filter = "WAVファイル(*.wav)|*.wav|すべてのファイル|*.*";
				DialogResult result = dialog.ShowDialog();
				if( result == DialogResult.OK ){
					tbox.Text = dialog.FileName;
				}
			}
		}
		private void btnSound_Click( object sender, System.EventArgs e ){
			showSndFileDlg(txtSound);
		}

		/// <summary>
		/// A playback failure is shown to the user and does not leave this handler.
		/// </summary>
		private void btnSoundTest_Click( object sender, System.EventArgs e ){
			try{
				cCom.playSnd(txtSound.Text);
			}catch( System.Exception ex ){
				cCom.MsgBoxErr("再生できませんでした。",ex);
			}
		}

		private bool chkParam(){
			bool sts = true;
			// Five characters is the length of the shortest name with a ".wav" extension, such as
			// "a.wav". An empty path with sound on is rejected.
			if( ckSound.Checked && txtSound.Text.Length < 5 ){
				sts = false;
				cCom.MsgBoxPara("音通知に使用するWAVファイルを指定してください。");
			}

			return sts;
		}

		private void btnOK_Click( object sender, System.EventArgs e ){
			if( chkParam() ){
				try{
					rowSet();
					// 設定行が無かった場合は、作った行を表に加える
					if( env.RowState == System.Data.DataRowState.Detached ){
						dsEnv.dbmonEnv.Rows.Add( env );
					}
					// AcceptChanges marks the edited row as unchanged before it is written, so the
					// data set shows no pending edits after saving.
					dsEnv.AcceptChanges();
					// The settings are saved as dbmonEnv.xml inside the folder returned by
					// getDataPath.
					dsEnv.WriteXml( cCom.getDataPath() + "\\dbmonEnv.xml" );
					Close();
				}catch( System.Exception ex ){
					// A failure here is only reported; if WriteXml threw, the row already holds
					// the new values and they are already accepted in memory, yet the file is
					// unchanged.
					cCom.MsgBoxErr("保存に失敗しました。",ex);
				}
			}
		}

		private void btnCancel_Click( object sender, System.EventArgs e ){
			Close();
		}
	}
}
