/*
 * Shows the monitoring history in a read-only grid. The constructor clears the shared
 * DsItem.HistCSV table and refills it from the history CSV file, one line at a time through
 * parseLine, then binds a view sorted by time. The name column is filled when cells are painted,
 * by looking the nid up in MONItems. The graph button opens frmGraph on the same DsItem.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DBMon {
	/// <summary>
	/// 履歴表示画面
	/// </summary>
	public class frmHist : System.Windows.Forms.Form {
		private System.Windows.Forms.DataGridView dgvHist;
		private System.Windows.Forms.DataGridViewTextBoxColumn nid;
		private System.Windows.Forms.DataGridViewTextBoxColumn ctime;
		private System.Windows.Forms.DataGridViewTextBoxColumn cresult;
		private System.Windows.Forms.Button btnGraph;
		private System.Windows.Forms.Button btnClose;
		private void InitializeComponent(){
			this.dgvHist = new System.Windows.Forms.DataGridView();
			this.nid = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ctime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cresult = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnGraph = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvHist)).BeginInit();
			this.SuspendLayout();
			// 
			// dgvHist
			// 
			this.dgvHist.AllowUserToAddRows = false;
			this.dgvHist.AllowUserToDeleteRows = false;
			this.dgvHist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.dgvHist.AutoGenerateColumns = false;
			this.dgvHist.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
														this.nid,
														this.ctime,
														this.cresult});
			this.dgvHist.Location = new System.Drawing.Point(3, 3);
			this.dgvHist.MultiSelect = false;
			this.dgvHist.Name = "dgvHist";
			this.dgvHist.ReadOnly = true;
			this.dgvHist.RowHeadersVisible = false;
			this.dgvHist.RowTemplate.Height = 21;
			this.dgvHist.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvHist.Size = new System.Drawing.Size(474, 320);
			this.dgvHist.TabIndex = 0;
			this.dgvHist.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvHist_CellFormatting);
			// 
			// nid
			// 
			this.nid.DataPropertyName = "nid";
			this.nid.HeaderText = "名称";
			this.nid.Name = "nid";
			this.nid.Width = 160;
			// 
			// ctime
			// 
			this.ctime.DataPropertyName = "ctime";
			this.ctime.HeaderText = "日時";
			this.ctime.Name = "ctime";
			this.ctime.Width = 130;
			// 
			// cresult
			// 
			this.cresult.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.cresult.DataPropertyName = "cresult";
			this.cresult.HeaderText = "結果";
			this.cresult.Name = "cresult";
			// 
			// btnGraph
			// 
			this.btnGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGraph.Location = new System.Drawing.Point(321, 329);
			this.btnGraph.Name = "btnGraph";
			this.btnGraph.Size = new System.Drawing.Size(75, 23);
			this.btnGraph.TabIndex = 1;
			this.btnGraph.Text = "グラフ";
			this.btnGraph.UseVisualStyleBackColor = true;
			this.btnGraph.Click += new System.EventHandler(this.btnGraph_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(402, 329);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "閉じる";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// frmHist
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(480, 355);
			this.Controls.Add(this.dgvHist);
			this.Controls.Add(this.btnGraph);
			this.Controls.Add(this.btnClose);
			this.CancelButton = this.btnClose;
			this.MinimizeBox = false;
			this.Name = "frmHist";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "履歴表示";
			((System.ComponentModel.ISupportInitialize)(this.dgvHist)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DsItem dsItem;
		private CommCls cCom;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ds">モニター項目データセット（HistCSVに履歴を読み込む）</param>
		public frmHist( DsItem ds ){
			InitializeComponent();
			cCom = new CommCls();
			dsItem = ds;
			//
			ldHist();
			// Bound only after ldHist, so the grid sees the loaded rows; the view orders them by
			// ctime whatever their order in the file.
			dgvHist.DataSource = new DataView(dsItem.HistCSV, "", "ctime", DataViewRowState.CurrentRows);
		}

		/// <summary>
		/// 履歴ファイルを読み込む（clsHistが追記中でも読めるように共有で開く）
		/// </summary>
		private void ldHist(){
			dsItem.HistCSV.Clear();
			string path = cCom.getDataPath() + "\\" + CommCls.FN_HIST_CSV;
			try{
				// FileShare.ReadWrite lets the open succeed while another handle is writing to the
				// file. A missing or unreadable file lands in the outer catch and leaves the table
				// empty.
				using( FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) )
				using( StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("Shift-JIS")) ){
					string line;
					int lineNo = 0;
					while( (line = sr.ReadLine()) != null ){
						lineNo++;
						try{
							// A bad line is reported with its 1-based number and skipped, so the
							// remaining lines still load.
							dsItem.HistCSV.Rows.Add(parseLine(line));
						}catch( Exception ex ){
							cCom.MsgBoxErr("履歴ファイルの" + lineNo.ToString() + "行目が読めません。", ex);
						}
					}
				}
			}catch( Exception ex ){
				cCom.MsgBoxErr("履歴ファイルの読込に失敗しました。", ex);
			}
			dsItem.HistCSV.AcceptChanges();
		}

		/// <summary>
		/// clsHistの形式（id, date, "result"）の1行を項目に分ける
		/// </summary>
		private object[] parseLine( string line ){
			int p1 = line.IndexOf(", ");
			int p2 = line.IndexOf(", ", p1 + 2);
			string result = line.Substring(p2 + 2);
			if( p1 < 0 || p2 < 0 || result.Length < 2 || !result.StartsWith("\"") || !result.EndsWith("\"") ){
				throw new FormatException(line);
			}
			// Strips the outer quotes and turns doubled quotes back into single ones, so "a""b"
			// becomes a"b. Commas inside the result survive because only the first two ", "
			// separators split the line.
			result = result.Substring(1, result.Length - 2).Replace("\"\"", "\"");
			return new object[] { int.Parse(line.Substring(0, p1)), DateTime.Parse(line.Substring(p1 + 2, p2 - p1 - 2)), result };
		}

		/// <summary>
		/// 名称列は nid からモニター項目の名称を引いて表示する
		/// </summary>
		private void dgvHist_CellFormatting( object sender, DataGridViewCellFormattingEventArgs e ){
			cCom.fmtLookup(dgvHist, e, "nid", dsItem.MONItems, "cname");
		}

		private void btnGraph_Click( object sender, System.EventArgs e ){
			using( frmGraph f = new frmGraph(dsItem) ){
				f.ShowDialog();
			}
		}
	}
}
