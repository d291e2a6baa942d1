/*
 * Runs a database change monitor. At startup it reads three XML-backed datasets from the data
 * folder: environment settings, connection info and monitor items. From these it builds one
 * DbConnection per connection row (p_conns) and one countdown entry per monitor item (p_items). A
 * one-second timer then lowers each enabled item's counter, and when a counter drops below zero
 * Run executes that item's SQL through Execute and clsConnMgr. Run compares the result text with
 * the previous result; on a change it updates the row, colours it, notifies the user and writes
 * history. The two arrays must be rebuilt by MkConnObjs and InitItems whenever the datasets
 * change, and on close svXML writes items and environment back unless a load failed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Deployment.Application;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace DBMon {
	/// <summary>
	/// メインフォームクラス
	/// </summary>
	public partial class frmMain : Form {
		#region 構造体クラス
		/// <summary>
		/// Highlight categories passed to setAlartRow; NON keeps an existing change colour but
		/// returns any other colour, such as an error colour, to the grid default.
		/// </summary>
		private enum AlartTyp {
			NON,
			CHANGE,
			CONNERR,
			RUNERR,
		}
		/// <summary>
		/// One entry per DBConnInfo row in dvConn order; conn is null and typ is ERR when creating
		/// the connection object failed, and Execute then marks items using it as connection
		/// errors.
		/// </summary>
		private struct CONNINF {
			public int nconn;
			public DbConnection conn;
			public clsConnMgr.DB_TYPE typ;
		}
		/// <summary>
		/// Runtime state of one monitor item: count is the seconds left before the next run, span
		/// comes from nspan, and result holds the last result text that the next query result is
		/// compared with.
		/// </summary>
		private struct ITEMINF {
			public int id;
			public int count;
			public int span;
			public bool valid;
			public string result;
		}
		#endregion

		#region 定数定義
		/// <summary>
		/// Smallest width and height in pixels, and the margin kept on screen when restoring the
		/// last position.
		/// </summary>
		private const int MIN_SIZE = 20;
		private Color CHANGEColor = Color.LightCyan;	// 値が変わった行の背景色
		/// <summary>
		/// A row already showing either change colour turns this colour on a further change, so the
		/// first change shows LightCyan and later ones SkyBlue.
		/// </summary>
		private Color CHANGEColor2 = Color.SkyBlue;		// 同上々
		private Color RUNERRColor = Color.DarkOrange;	// 実行エラー行の背景色
		private Color CONNERRColor = Color.DarkGray;	// 接続エラー行の背景色
		#endregion

		#region メンバー変数
		private CommCls cCom;
		private clsConnMgr cConn;
		private clsHist cHist;
		private DataView dvConn;
		private DataView dvDbms;
		private DataView dvItem;
		private CONNINF[] p_conns;
		private ITEMINF[] p_items;
		private DsEnv.dbmonEnvRow p_env;
		/// <summary>
		/// Counts timer ticks that arrived while CountDownRun was busy, so the next pass subtracts
		/// those missed seconds as well.
		/// </summary>
		private int p_skipTick;
		/// <summary>
		/// Re-entry guard for CountDownRun, needed because DoEvents and message boxes inside Run
		/// let further ticks be handled mid-pass.
		/// </summary>
		private bool p_running;
		/// <summary>
		/// True once the stored form size has been applied; SBarVisibleChange does nothing until
		/// then, and VisibleChanged applies the size on first show.
		/// </summary>
		private bool p_size_seted;
		/// <summary>
		/// False when a file failed to load; closing then skips the automatic save, and a
		/// successful svXML sets it back to true.
		/// </summary>
		private bool p_ldSuccess;
		/// <summary>
		/// Set on the first Load so that a repeated Load call returns at once.
		/// </summary>
		private bool p_loaded;
		#endregion

		/// <summary>
		/// コンストラクタです
		/// </summary>
		public frmMain() {
			InitializeComponent();
			// Mono の BindingSource は初期化中(BeginInit～EndInit)の Sort を受け付けないので、ここで設定する。
			this.mONItemsBindingSource.Sort = "nsort";
			//
			mnuUpdate.Enabled = ApplicationDeployment.IsNetworkDeployed;	// クリック動作にネットワークデプロイメントが必要
			//
			p_size_seted = false;
			p_skipTick = 0;
			p_running = false;
			p_ldSuccess = false;
			//
			cCom = new CommCls();
			cCom.getAssInfo();
			this.Text = cCom.PrgName;
			//
			cHist = new clsHist();
			// The connection manager is given the form's own dsConn instance, the same one the
			// connection editor receives.
			cConn = new clsConnMgr(this.dsConn);
			//
			this.nfiTray.BalloonTipTitle = this.nfiTray.Text = cCom.PrgName;
			//
			p_ldSuccess = ldEnv();				// 環境依存データ
		}
		
		/// <summary>
		/// フォームロード
		/// </summary>
		private void frmMain_Load(object sender, EventArgs e) {
			// Mono は Load の中で Visible を変えると Load をもう一度呼ぶので、2回目は何もしない。
			if (p_loaded) { return; }
			// Set before Visible is changed below, so a re-entered Load sees it already true.
			p_loaded = true;
			// The form stays hidden until ResizeByEnv shows it; a minimized start leaves it
			// hidden.
			this.Visible = false;
			//
			ResizeByEnv(true);
			// On a minimized start p_size_seted is still false, so this call is ignored and
			// frmMain_VisibleChanged repeats it on first show.
			SBarVisibleChange(cCom.I2B(p_env.NSBar));
			//
			setOpacity();		// 透明度設定
			//
			if (p_ldSuccess = ldConn()) {		// DB接続情報
				// The assignment's result is the condition, so item data is read only when
				// connection info loaded, and p_ldSuccess ends false if either load fails.
				p_ldSuccess = ldItem();			// モニター項目情報・エラーになったらモニター関連読まない
			}
			//
			this.dvDbms = new System.Data.DataView(this.dsConn.DBMSInfo);
			this.dvDbms.Sort = this.dsConn.DBMSInfo.ndbmsColumn.ColumnName;
			//
			this.dvConn = new System.Data.DataView(this.dsConn.DBConnInfo);
			// MkConnObjs enumerates this view, so p_conns follows title order; the menus check its
			// Count before opening editors.
			this.dvConn.Sort = this.dsConn.DBConnInfo.ctitleColumn.ColumnName;
			//
			this.dvItem = new System.Data.DataView(this.dsItem.MONItems);
			// Sorting by nid lets FindRows(id) in Execute, Run and CountDownRun look rows up by
			// item id.
			this.dvItem.Sort = this.dsItem.MONItems.nidColumn.ColumnName;
			//
			// 初回だけ接続オブジェクト作る
			MkConnObjs();
			//
			// 監視実行管理配列に項目を作る
			InitItems();
			//
			this.timMain.Start();
		}

		/// <summary>
		/// 画面を指定位置に移動する
		/// </summary>
		/// <param name="ptype">指定位置</param>
		private void MoveForm(Form frm, CommCls.PointType ptype, int x_, int y_, int w_, int h_) {
			// WIN leaves placement to the system, so nothing is moved.
			if (ptype == CommCls.PointType.WIN) { return; }
			//
			int x = 0, y = 0;
			int w = w_, h = h_;
			// The working area excludes the taskbar, so corner placements keep the form clear of
			// it.
			Rectangle r = SystemInformation.WorkingArea;
			switch (ptype) {
			// The saved point is clamped so at least MIN_SIZE pixels stay inside; with a
			// 1920-pixel-wide area a saved x of 1950 becomes 1900.
			case CommCls.PointType.LAST:
				x = x_;
				y = y_;
				//
				if (x > (r.Width - MIN_SIZE)) { x = (r.Width - MIN_SIZE); }
				if (y > (r.Height - MIN_SIZE)) { y = (r.Height - MIN_SIZE); }
				break;
			// Right-bottom subtracts the form size, so a 413-pixel-wide form in a 1920-pixel-wide
			// area gets x = 1507.
			case CommCls.PointType.RB:
				x = (r.Width - w);
				y = (r.Height - h);
				break;
			case CommCls.PointType.RT:
				x = (r.Width - w);
				y = 0;
				break;
			case CommCls.PointType.LB:
				x = 0;
				y = (r.Height - h);
				break;
			case CommCls.PointType.LT:
				x = 0;
				y = 0;
				break;
			}
			Point p = new Point(x, y);
			frm.DesktopLocation = p;
		}
		
		/// <summary>
		/// 透明度を設定する
		/// </summary>
		private void setOpacity() {
			// NOpacity is stored as a percentage, so 80 becomes 0.8.
			this.Opacity = System.Convert.ToDouble(this.p_env.NOpacity) / 100;
		}
		
		/// <summary>
		/// タスクトレイモードを設定する
		/// </summary>
		/// <param name="btray">常時表示する＝False</param>
		private void setTray(Boolean btray) {
			// The tray icon and the taskbar button are toggled oppositely, so the form is
			// reachable from exactly one of them.
			nfiTray.Visible = btray;
			this.ShowInTaskbar = !btray;
		}

		/// <summary>
		/// 環境情報に基づいて画面サイズを調整する
		/// </summary>
		/// <param name="binit">初期処理時はTrue</param>
		private void ResizeByEnv(Boolean binit) {
			try {
				// ldEnv always leaves at least one row, so this guard normally passes.
				if (this.dsEnv.dbmonEnv.Rows.Count <= 0) return;
				//
				this.p_env = (DsEnv.dbmonEnvRow)this.dsEnv.dbmonEnv.Rows[0];
				//
				this.FormBorderStyle = this.p_env.NFormType == 1 ? FormBorderStyle.SizableToolWindow : (this.p_env.NFormType == 2 ? FormBorderStyle.None : FormBorderStyle.Sizable);
				// Tray mode is always switched on here, whatever the settings hold.
				this.setTray(true);
				//
				CommCls.PointType ptype = (CommCls.PointType)this.p_env.NIniPointType;
				Boolean bPointset = true;
				// Stored sizes below MIN_SIZE are raised to it, so a stored width of 5 becomes 20.
				int w = this.p_env.NWidth < MIN_SIZE ? MIN_SIZE : this.p_env.NWidth;
				int h = this.p_env.NHeight < MIN_SIZE ? MIN_SIZE : this.p_env.NHeight;
				// フォーム位置
				switch (ptype) {
				case CommCls.PointType.WIN:	// 指定しない
					bPointset = false;
					break;
				case CommCls.PointType.LAST:
					// LAST is only restored at startup; later option changes leave the form where
					// it is.
					if (!binit) { bPointset = false; }	// 初回以外は指定しない
					break;
				}
				// フォーム位置
				if (bPointset) {
					if (!binit) {
						// After startup the corner placements use the current size, so the form
						// snaps to the chosen corner without resizing.
						w = this.Width;
						h = this.Height;
					}
					MoveForm(this, ptype, this.p_env.NXPoint, this.p_env.NYPoint, w, h);
				}
				// グリッド列幅
				if (binit) {
					// Column widths are applied only at startup; svXML copies the current widths
					// back into p_env.
					this.dgvItem.Columns["dgvBtnName"].Width = this.p_env.NClmNameW;
					this.dgvItem.Columns["dgvTxtResult"].Width = this.p_env.NClmResultW;
					this.dgvItem.Columns["dgvTxtTime"].Width = this.p_env.NClmResTimeW;
					this.dgvItem.Columns["dgvCmbConn"].Width = this.p_env.NClmConnW;
					this.dgvItem.Columns["dgvTxtSpan"].Width = this.p_env.NClmTimingW;
					//
					// フォームサイズ
					if (cCom.I2B(this.p_env.NMinimum)) {	// 最小化起動
						// The form stays hidden here, and frmMain_VisibleChanged applies NWidth
						// and NHeight on first show, so the clamped values are written back below.
						this.WindowState = FormWindowState.Minimized;
						// フォームサイズは後段で有効化する。
						this.p_env.NWidth = w;	// Min動作を記録するために再設定しておく。
						this.p_env.NHeight = h;
					} else {
						this.Width = w;
						this.Height = h;
						// Marks the size as applied so frmMain_VisibleChanged does not apply it
						// again.
						this.p_size_seted = true;
						this.Visible = true;
					}
				}
			} catch (Exception ex) {
				cCom.MsgBoxErr("環境ファイル処理中に例外が発生しました。一度終了して再度起動してみてください。", ex);
			}
		}
		
		/// <summary>
		/// 環境依存のデータセットをロードする
		/// </summary>
		private Boolean ldEnv() {
			Boolean bRes = true;
			try {
				this.dsEnv.Clear();
				//
				string stgFolder = cCom.getDataPath();				// データ置場
				// XmlReadMode.Auto lets the file's own schema or the dataset's typed schema drive
				// the read.
				this.dsEnv.ReadXml(stgFolder + "\\dbmonEnv.xml", XmlReadMode.Auto);	// 環境情報
			} catch (Exception ex) {
				bRes = false;
				// ファイルが無いことを想定したメッセージにする。
				cCom.MsgBoxErr("環境ファイル読込に失敗しました。デフォルト値が使用されます。", ex);
			} finally {
				// Runs even when reading failed, so Rows[0] always exists for p_env; AcceptChanges
				// keeps that added row from staying in the Added state.
				if (this.dsEnv.dbmonEnv.Rows.Count == 0) {
					this.dsEnv.dbmonEnv.Rows.Add(this.dsEnv.dbmonEnv.NewRow());
				}
				this.dsEnv.AcceptChanges();
			}
			return (bRes);
		}
		
		/// <summary>
		/// DB接続情報データセットをロードする
		/// </summary>
		private Boolean ldConn() {
			Boolean bRes = true;
			try {
				this.dsConn.Clear();
				//
				string stgFolder = cCom.getDataPath();										// データ置場
				// All three files merge into one dataset after Clear. A failure on dbmsInfo.xml
				// skips the remaining reads, an error on dbmsInfo2.xml is ignored, and a failure
				// on dbConnect.xml returns false.
				this.dsConn.ReadXml(stgFolder + "\\dbmsInfo.xml", XmlReadMode.Auto);		// DBMS情報。内部作成したものを想定
				try {
					this.dsConn.ReadXml(stgFolder + "\\dbmsInfo2.xml", XmlReadMode.Auto);	// DBMS情報拡張。メンテ可能にするため
				} catch {
				}
				this.dsConn.ReadXml(stgFolder + "\\dbConnect.xml", XmlReadMode.Auto);	// DB接続情報
			} catch (Exception ex) {
				bRes = false;
				cCom.MsgBoxErr("接続情報のXMLファイル読込に失敗しました。", ex);
			} finally {
				this.dsConn.AcceptChanges();
			}
			return (bRes);
		}

		/// <summary>
		/// 監視項目情報データセットをロードする
		/// </summary>
		private Boolean ldItem() {
			Boolean bRes = true;
			try {
				this.dsItem.Clear();
				//
				string stgFolder = cCom.getDataPath();						// データ置場
				// Clear runs first so a reload replaces the items instead of merging with the old
				// rows.
				this.dsItem.ReadXml(stgFolder + "\\MONItems.xml", XmlReadMode.Auto);		// モニター項目情報
			} catch (Exception ex) {
				bRes = false;
				cCom.MsgBoxErr("モニター項目情報のXMLファイル読込に失敗しました。", ex);
			} finally {
				this.dsItem.AcceptChanges();
			}
			return (bRes);
		}

		/// <summary>
		/// 接続情報編集メニュークリック
		/// </summary>
		private void mnuConn_Click(object sender, EventArgs e) {
			// The timer is stopped because ticks still fire while a modal dialog runs; on commit
			// the connection objects are rebuilt before polling resumes.
			using (frmConn f = new frmConn(this.dsConn, this.dsItem)) {
				this.timMain.Stop();
				f.ShowDialog();
				if (f.COMMIT) {
					// 接続情報が変更されている場合は接続オブジェクトを再作成する。
					MkConnObjs();
				}
				this.timMain.Start();
			}
		}

		/// <summary>
		/// モニター項目編集メニュークリック
		/// </summary>
		private void mnuItem_Click(object sender, EventArgs e) {
			// 接続情報が有るか確認。なくても動くけどモニター項目追加時に紐付けるものがない。
			if (this.dvConn.Count <= 0) {
				// Without connections a new item would have no connection to link to.
				cCom.MsgBoxPara("接続情報が一つも登録されていません。先に「接続情報編集」で登録してください。");
				return;
			}
			//
			using (frmItem f = new frmItem(this.dsItem, this.dsConn, this.p_env)) {
				this.timMain.Stop();
				f.ShowDialog();
				if (f.COMMIT) {
					// After item edits InitItems resets every counter to zero, so each enabled
					// item runs on the next tick; the row-clear menu is disabled again.
					mnuRowClr.Enabled = false;
					// 監視項目情報が変更されている場合は監視実行管理配列を再作成する。
					InitItems();
				}
				this.timMain.Start();
			}
		}

		/// <summary>
		/// 終了メニュークリック
		/// </summary>
		private void mnuEnd_Click(object sender, EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// カラムが押下された場合の処理
		/// </summary>
		private void dgvItem_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			// チェックボックス以外も含むので、カラム名で判定しておく。
			string sCol = this.dgvItem.Columns[e.ColumnIndex].Name;
			//
			if (sCol != "dgvValid" && sCol != "dgvBtnName") { return; }
			//
			DataGridViewRow row = this.dgvItem.Rows[e.RowIndex];
			// The hidden dgvID column carries the item id, which is mapped to the p_items index.
			int nID = Convert.ToInt32(row.Cells["dgvID"].Value);
			int Indx = getItemIndx(nID);
			//
			if ("dgvValid" == sCol) {	// 監視有チェックボックス
				DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)row.Cells["dgvValid"];
				// EditedFormattedValue gives the checkbox state before it is committed;
				// EndCurrentEdit then pushes ON or OFF into the bound cvalid field so it is saved.
				this.p_items[Indx].valid = Convert.ToBoolean(cell.EditedFormattedValue);
				this.mONItemsBindingSource.CurrencyManager.EndCurrentEdit();
			} else {	// 項目名ボタン
				// A name-button click passes bforce true, so the query runs even for an item whose
				// check is off, and the new result lands in p_items.
				if (Run(nID, true, ref this.p_items[Indx].result)) {

				}
			}
		}
		
		/// <summary>
		/// 接続先列は接続情報のタイトルで表示する（Mono の DataGridViewComboBoxCell は DisplayMember で表示しないため）
		/// </summary>
		private void dgvItem_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
			cCom.fmtLookup(this.dgvItem, e, "dgvCmbConn", this.dsConn.DBConnInfo, "ctitle");
		}

		/// <summary>
		/// 接続オブジェクトを作る
		/// </summary>
		private void MkConnObjs() {
			// 開いてる接続を閉じる
			if (this.p_conns != null) {
				// Open connections are closed and disposed before the array is rebuilt, so reloads
				// and edits do not leave old connections open.
				foreach (CONNINF ci in this.p_conns) {
					if (ci.conn != null) {
						// State is a flags value, so the Open bit is tested with a mask.
						if ((ci.conn.State & ConnectionState.Open) == ConnectionState.Open) {
							ci.conn.Close();
						}
						ci.conn.Dispose();
					}
				}
			}
			// 初期化する
			this.p_conns = new CONNINF[dvConn.Count];
			//
			int nConnId;
			// p_conns is sized from dvConn.Count and filled in view order, so index and view
			// position match.
			clsConnMgr.DB_TYPE typ;
			string msg;
			// 
			int idx = 0;
			foreach (DataRowView drv in this.dvConn) {
				//
				nConnId = Convert.ToInt32(drv["nconn"]);
				DbConnection dbc;
				//
				try {
					// A failure affects only this connection: the error is shown and a null entry
					// with typ ERR is stored so the loop continues.
					dbc = this.cConn.getConnObj(nConnId, out typ);
				} catch (Exception ex) {
					msg = drv["ctitle"].ToString() + "の接続オブジェクト作成に失敗しました。";
					cCom.MsgBoxErr(msg, ex);
					dbc = null;
					typ = clsConnMgr.DB_TYPE.ERR;
				}
				this.p_conns[idx].nconn = nConnId;
				this.p_conns[idx].typ = typ;
				this.p_conns[idx].conn = dbc;
				//
				idx++;
			}
		}

		/// <summary>
		/// 監視項目情報配列を作る
		/// </summary>
		private void InitItems() {
			// 初期化する
			int rowInx = 0;
			// Counters start at 0, so the first tick gives 0 - 1 = -1 and every enabled item runs
			// at once.
			this.p_items = new ITEMINF[dvItem.Count];
			//
			foreach (DataRowView drv in this.dvItem) {
				this.p_items[rowInx].id = Convert.ToInt32(drv["nid"]);
				this.p_items[rowInx].count = 0;
				this.p_items[rowInx].span = Convert.ToInt32(drv["nspan"]);
				this.p_items[rowInx].valid = false;
				// cvalid is stored as text (ON or OFF) and converted by S2B.
				this.p_items[rowInx].valid = cCom.S2B(drv["cvalid"].ToString());
				// DBNull.ToString yields an empty string, so a stored null result compares equal
				// to an empty new result in Run.
				this.p_items[rowInx].result = drv["cresult"].ToString();
				//
				rowInx++;
			}
		}

		/// <summary>
		/// 監視実行管理配列のインデックスを返す
		/// </summary>
		private int getItemIndx(int id) {
			int fId = -1;
			// 検索
			for(int i = 0; i < this.p_items.Length; i++) {
				if (this.p_items[i].id == id) {
					fId = i;
					break;
				}
			}
			return(fId);
		}
		/// <summary>
		/// 接続オブジェクト配列のインデックスを返す
		/// </summary>
		private int getConnIndx(int nconn) {
			int fId = -1;
			// 検索
			for(int i = 0; i < this.p_conns.Length; i++) {
				if (this.p_conns[i].nconn == nconn) {
					fId = i;
					break;
				}
			}
			return(fId);
		}
		
		/// <summary>
		/// 指定監視項目のSQLを実行する
		/// </summary>
		/// <param name="id">監視項目ID</param>
		/// <param name="bforce">強制実行するならTrue</param>
		/// <param name="oresult">SQLの結果値</param>
		/// <returns>正常ならTrue</returns>
		private Boolean Execute(Int32 id, Boolean bforce, ref object oresult) {
			Boolean bres = false;
			Int32 nconn;
			string ID_NAME = "";
			// 1行取り出し
			DataView dv = this.dvItem;
			// Works because dvItem is sorted by nid.
			DataRowView[] drvs = dv.FindRows(id);
			if (drvs.Length > 0) {
				// bforce skips the enabled check, which lets the name button run a switched-off
				// item.
				if (bforce || this.p_items[this.getItemIndx(id)].valid) {	// メインで有効かチェック済みだが、テスト機能用にチェックする。
					ID_NAME = drvs[0]["cname"].ToString();
					wrMsg(ID_NAME, true, true);
					Int32 nConnId = Convert.ToInt32(drvs[0]["nconn"]);
					string sSql = drvs[0]["csql"].ToString();
					// nconn is the position in p_conns, not the connection id.
					nconn = getConnIndx(nConnId);
					if (nconn >= 0) {
						//
						CONNINF conf = this.p_conns[nconn];
						if (conf.conn != null) {
							// ＳＱＬ実行
							Cursor curSv = this.Cursor;
							// The previous cursor is restored right after the call.
							this.Cursor = Cursors.WaitCursor;
							bres = cConn.SQLExecut(conf.conn, conf.typ, sSql, ref oresult);
							this.Cursor = curSv;
							if (!bres) {
								// The message is shown only when NErrMsg converts to false; the
								// row colour is set either way.
								setAlartRow(id, AlartTyp.RUNERR);
								if (!cCom.I2B(p_env.NErrMsg)) {
									string msg = "SQL実行でエラーになりました。\r\n" + cConn.ErrStr;
									cCom.MsgBox(msg, "実行エラー");
								}
							}
						} else {
							// 接続エラー
							setAlartRow(id, AlartTyp.CONNERR);
						}
					} else {
						// 対応する接続情報が見つからない場合
						setAlartRow(id, AlartTyp.CONNERR);
						// Same NErrMsg rule as for SQL errors.
						if (!cCom.I2B(p_env.NErrMsg)) {
							cCom.MsgBox("対応する接続情報がありません。", "データ不整合");
						}
					}
					//
					wrMsg(ID_NAME, false, bres);
				}
			}
			// False is also returned when the item row is missing, the item is off and not forced,
			// or no usable connection exists, so CountDownRun switches such items off.
			return(bres);
		}

		/// <summary>
		/// 指定監視項目行の背景色をエラー・変化の指定色にする
		/// </summary>
		private void setAlartRow(int id, AlartTyp at) {
			Color color;
			//
			foreach (DataGridViewRow row in this.dgvItem.Rows) {
				// Rows are matched by the hidden id column; only the first match is coloured.
				if (Convert.ToInt32(row.Cells["dgvID"].Value) == id) {
					switch (at) {
					case AlartTyp.CHANGE:
						color = this.CHANGEColor;
						// A row already showing either change colour escalates to the second
						// colour.
						if ((row.DefaultCellStyle.BackColor == this.CHANGEColor) || (row.DefaultCellStyle.BackColor == this.CHANGEColor2)) {
							color = this.CHANGEColor2;
						}
						// Enables the clear menu only once a change colour exists.
						mnuRowClr.Enabled = true;
						break;
					case AlartTyp.RUNERR:
						color = this.RUNERRColor;
						break;
					case AlartTyp.CONNERR:
						color = this.CONNERRColor;
						break;
					// NON keeps change highlights but clears error colours, so a recovered item
					// loses its error colour and keeps its change mark.
					default:
						color = row.DefaultCellStyle.BackColor;
						if (color != this.CHANGEColor && color != this.CHANGEColor2) {
							color = this.dgvItem.DefaultCellStyle.BackColor;
						}
						break;
					}
					row.DefaultCellStyle.BackColor = color;
					// Selection colours follow the row colours, because the grid's default
					// selection colour is white and would otherwise hide the highlight on the
					// selected row.
					row.DefaultCellStyle.SelectionBackColor = (row.DefaultCellStyle.BackColor);
					row.DefaultCellStyle.SelectionForeColor = (row.DefaultCellStyle.ForeColor);
					break;
				}
			}
		}
		
		/// <summary>
		/// 背景色が指定色の行を元に戻す
		/// </summary>
		private void resetAlertRow() {
			mnuRowClr.Enabled = false;
			//
			foreach (DataGridViewRow row in this.dgvItem.Rows) {
				// Only change colours are reset; error-coloured rows are left as they are.
				if (row.DefaultCellStyle.BackColor == this.CHANGEColor || row.DefaultCellStyle.BackColor == this.CHANGEColor2) {
					row.DefaultCellStyle.BackColor = this.dgvItem.DefaultCellStyle.BackColor;
					row.DefaultCellStyle.SelectionBackColor = (this.dgvItem.DefaultCellStyle.SelectionBackColor);
					row.DefaultCellStyle.SelectionForeColor = (this.dgvItem.DefaultCellStyle.SelectionForeColor);
				}
			}
			this.dgvItem.Invalidate();
		}

		/// <summary>
		/// 指定監視項目のＳＱＬを実行し結果判定を行う
		/// 判定では、変更があったらメッセージ・対象行の背景色変更・履歴情報ファイルへの出力を行う。
		/// </summary>
		/// <param name="id">監視項目ID</param>
		/// <param name="bforce">強制起動の場合は、False ⇒ True</param>
		/// <param name="sresult">直近のMONITEMS.cresult</param>
		/// <returns>正常ならTrue</returns>
		private Boolean Run(Int32 id, Boolean bforce, ref string sresult) {
			Boolean bres;
			string sNewRes;
			//
			object oNewRes = sresult;
			bres = Execute(id, bforce, ref oNewRes);
			if (bres) {
				// A null result is treated as empty text for the comparison, so null and "" count
				// as no change.
				if (oNewRes == null) {
					sNewRes = "";
				} else {
					sNewRes = oNewRes.ToString();
				}
				// 前回値と変化のあるときと無いときで処理が違う。
				if (sresult != sNewRes) {
					DataRowView[] drvs = this.dvItem.FindRows(id);
					if (drvs.Length > 0) {
						//
						string sDateTime;
						string msg;
						string ttlMsg;
						DateTime dt = System.DateTime.Now;
						//
						sDateTime = dt.ToString();
						//
						drvs[0].BeginEdit();
						// A null result is stored as DBNull, and AcceptChanges below leaves the
						// row unchanged-state after the edit.
						drvs[0]["cresult"] = oNewRes == null ? System.DBNull.Value : oNewRes;
						drvs[0]["ctime"] = sDateTime;
						drvs[0].EndEdit();
						drvs[0].Row.AcceptChanges();
						//
						if (cCom.I2B(p_env.NSound)) {
							cCom.playSnd(p_env.SSoundFile);
						}
						//
						// 行の背景色変更
						setAlartRow(id, AlartTyp.CHANGE);
						//
						// 表示メッセージ
						msg = "「" + drvs[0]["cname"].ToString() + "」が『" + sresult + "』から『" + sNewRes + "』に変わりました。";
						ttlMsg = drvs[0]["cname"].ToString() + "：" + sresult + " ⇒ " + sNewRes;
						// NotifyIcon.Text rejects text of 64 characters or more, so longer
						// summaries are replaced.
						if (ttlMsg.Length >= 64) {
							// Balloonのシステムの制限
							ttlMsg = "データ長が長すぎて表示できません。";
						}
						// 
						this.nfiTray.Text = ttlMsg;
						//
						if (cCom.I2B(p_env.NDialog)) {
							// NDialog chooses a message box; otherwise a 15-second balloon is
							// shown only while the tray icon is visible.
							cCom.MsgBoxInf(msg, "変化あり！"); 
						} else {
							// 表示しっぱなしを15秒にしている。
							if (this.nfiTray.Visible) {
								this.nfiTray.BalloonTipText = msg;
								this.nfiTray.ShowBalloonTip(15000);
							}
						}
						//
						this.cHist.putOne(id, sDateTime, sNewRes);
						// 前回値退避
						sresult = sNewRes;
					}
				} else {
					// 値に変化がない
					setAlartRow(id, AlartTyp.NON);
				}
			}
			return (bres);
		}
		
		/// <summary>
		/// 監視実行管理カウントダウンタイマー処理
		/// </summary>
		/// <param name="sec">秒数</param>
		private void CountDownRun(int sec) {
			if (p_running) {	// 実行中ガード
				p_skipTick++;
				return;
			}
			// Each enabled item with a positive span loses sec × (skipped + 1); e.g. count 5 with
			// two skipped ticks loses 3 and becomes 2.
			p_running = true;
			//
			Boolean bres;
			// 監視項目分ループ。
			for (int i = 0; i < this.p_items.Length; i++) {
				// チェック済み・監視間隔値が必須項目・間隔０秒・以下は除外
				if (this.p_items[i].valid && this.p_items[i].span > 0) {
					// 各項目の監視実行管理カウントダウンの時間や実行の有無を判定する。
					this.p_items[i].count -= (sec * (p_skipTick + 1));
					//
					if (this.p_items[i].count < 0) {
						// SQL処理
						bres = Run(p_items[i].id, false, ref this.p_items[i].result);
						// On success the counter restarts at span, so with span 60 the next run
						// comes on the 61st tick, when the count first drops below zero.
						if (bres) {
							// 監視実行管理カウンターの更新
							p_items[i].count = p_items[i].span;
						} else {
							// On failure the item is switched off both in p_items and in the bound
							// row's cvalid, so the grid checkbox clears too.
							this.p_items[i].valid = false;
							DataRowView[] drvs = dvItem.FindRows(p_items[i].id);
							if (drvs.Length > 0) {
								drvs[0]["cvalid"] = "OFF";
							}
							if (!cCom.I2B(p_env.NErrMsg)) {
								cCom.MsgBoxInf("エラーになった項目の自動確認をOFFにしました。", "お知らせ");
							}
						}
					}
				}
			}
			//
			p_skipTick = 0;
			// Cleared only after the whole pass, so skipped ticks are charged once.
			p_running = false;
		}

		/// <summary>
		/// タイマー処理
		/// </summary>
		private void timMain_Tick(object sender, EventArgs e) {
			// Integer division: an interval of 1000 ms gives 1 second.
			int sec = timMain.Interval / 1000;
			CountDownRun(sec);
		}

		/// <summary>
		/// オプションメニューを実行する
		/// </summary>
		private void mnuOpt_Click(object sender, EventArgs e) {
			using (frmSetup f = new frmSetup(this.dsEnv)) {
				if (DialogResult.OK == f.ShowDialog()) {
					// 環境情報が変更されている場合はその情報に依存する画面再設定を行う。
					ResizeByEnv(false);
					setOpacity();
				}
			}
		}

		/// <summary>
		/// 行色クリアメニューが押下された場合の処理
		/// </summary>
		private void mnuRowClr_Click(object sender, EventArgs e) {
			resetAlertRow();
		}

		/// <summary>
		/// 履歴表示メニューが押下された場合の処理
		/// </summary>
		private void mnuHist_Click(object sender, EventArgs e) {
			using (frmHist f = new frmHist(this.dsItem)) {
				f.ShowDialog();
			}
		}

		/// <summary>
		/// フォームを閉じる時の処理
		/// </summary>
		private void frmMain_FormClosing(object sender, FormClosingEventArgs e) {
			// 右上のXで閉じた場合は、最小化へ
			if (e.CloseReason == CloseReason.UserClosing && this.WindowState != FormWindowState.Minimized) {
				// 終了確認
				DialogResult res = cCom.MsgBoxYNC("完全に終了しますか？\r\n「いいえ」を選択すると最小化して常駐を継続します。");
				// Only user closing while not minimized asks: Yes exits, No cancels and minimizes,
				// Cancel just cancels.
				switch (res) {
				case DialogResult.Yes:
					break;
				case DialogResult.No:
					e.Cancel = true;
					this.WindowState = FormWindowState.Minimized;
					break;
				case DialogResult.Cancel:
					e.Cancel = true;
					break;
				default:
					break;
				}
			}
			// 終了の場合。
			if (!e.Cancel) {
				// confrimSave only asks after a failed load, and the automatic save below is
				// skipped in that state.
				e.Cancel = !confrimSave();	// 未保存時の警告
				//
				if (!e.Cancel && this.p_ldSuccess) {	// 読込に失敗した状態では保存しない
					// XML情報の保存
					string msg = "";
					string syserr = "";
					// On a save failure the user decides; answering No keeps the application
					// running.
					if (!svXML(ref msg, ref syserr)) {
						// 保存に失敗した場合は続行する。
						e.Cancel = !cCom.MsgBoxYN(msg + "\r\n強制終了しますか？\r\n" + syserr);
					}
				}
			}
		}

		/// <summary>
		/// ファイル読込に失敗した状態を閉じる時の処理
		/// </summary>
		private Boolean confrimSave() {
			// Returns true when all loads succeeded; otherwise returns the user's Yes or No.
			Boolean bres = true;
			// 起動成功した状態で破棄する場合は初期化状態になるので。
			if (!this.p_ldSuccess) {
				string msg = "ファイルの読込に失敗しています。";
				msg += "ファイルを初期化してしまう危険性がありますので終了処理では保存しません。";
				msg += "\r\n保存したい場合は、[キャンセル]を選択して、ファイル - 保存 を実行してください。";
				bres = cCom.MsgBoxYN(msg);
			}
			return(bres);
		}
		
		/// <summary>
		/// 設定ファイルの保存
		/// </summary>
		private Boolean svXML(ref string errstr, ref string syserrstr) {
			Boolean bRes = true;
			errstr = "";
			// ＸＭＬ書込
			try {
				// Items and environment are saved in separate try blocks; errstr accumulates both
				// messages while syserrstr keeps only the last exception text.
				this.dsItem.AcceptChanges();
				this.dsItem.MONItems.WriteXml(cCom.getDataPath() + "\\MONItems.xml");
			} catch (Exception ex) {
				errstr = "データの保存に失敗しました。\r\n";
				syserrstr = ex.Message;
				bRes = false;
			}
			try {
				// グリッド列幅退避
				this.p_env.BeginEdit();
				// Negative coordinates are stored as 0, so x = -1280 is saved as 0.
				this.p_env.NXPoint = this.DesktopLocation.X > 0 ? this.DesktopLocation.X : 0;
				this.p_env.NYPoint = this.DesktopLocation.Y > 0 ? this.DesktopLocation.Y : 0;
				this.p_env.NClmNameW = this.dgvItem.Columns["dgvBtnName"].Width;
				this.p_env.NClmResultW = this.dgvItem.Columns["dgvTxtResult"].Width;
				this.p_env.NClmResTimeW = this.dgvItem.Columns["dgvTxtTime"].Width;
				this.p_env.NClmConnW = this.dgvItem.Columns["dgvCmbConn"].Width;
				this.p_env.NClmTimingW = this.dgvItem.Columns["dgvTxtSpan"].Width;
				this.p_env.NSBar = cCom.B2I(this.ssMain.Visible);
				this.p_env.EndEdit();
				this.dsEnv.AcceptChanges();
				this.dsEnv.dbmonEnv.WriteXml(cCom.getDataPath() + "\\dbmonEnv.xml");
			} catch (Exception ex) {
				errstr += "環境ファイルの保存に失敗しました。\r\n";
				syserrstr = ex.Message;
				bRes = false;
			}
			//
			if (bRes) { this.p_ldSuccess = true; }
			// A successful save sets p_ldSuccess true, so a later close saves automatically again.
			return (bRes);
		}

		/// <summary>
		/// バージョンメニューのクリック
		/// </summary>
		private void mnuVer_Click(object sender, EventArgs e) {
			using (frmAbout f = new frmAbout()) {
				f.ShowDialog();
			}
		}

		/// <summary>
		/// ヘルプ目次のクリック
		/// </summary>
		private void mnuIndex_Click(object sender, EventArgs e) {
			Help.ShowHelp(this, "DBMON.CHM");
		}

		/// <summary>
		/// タスクトレイメニュー「開く」が押下された場合の処理
		/// </summary>
		private void mnuOpen_Click(object sender, EventArgs e) {
			// Visible is set first because minimizing in tray mode hides the form.
			this.Visible = true;
			if (this.WindowState == FormWindowState.Minimized) {
				this.WindowState = FormWindowState.Normal;
			}
			this.Activate();
		}

		/// <summary>
		/// タスクトレイメニュー「終了」が押下された場合の処理
		/// </summary>
		private void mnuClose_Click(object sender, EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// タスクトレイのアイコンがダブルクリックされた場合の処理
		/// </summary>
		private void nfiTray_DoubleClick(object sender, EventArgs e) {
			this.mnuOpen_Click(sender, e);
		}

		/// <summary>
		/// 表示状態が変化した場合の処理
		/// 初回表示時にフォームサイズを設定する。
		/// </summary>
		private void frmMain_VisibleChanged(object sender, EventArgs e) {
			// After a minimized start the stored size is applied only when the form is first
			// shown, and the status bar is then synced.
			if (this.Visible && !p_size_seted) {
				this.Width = this.p_env.NWidth;
				this.Height = this.p_env.NHeight;
				this.p_size_seted = true;
				SBarVisibleChange(cCom.I2B(this.p_env.NSBar));
			}
		}

		/// <summary>
		/// フォームのサイズ変更が起きた場合の処理
		/// </summary>
		private void frmMain_SizeChanged(object sender, EventArgs e) {
			// InitializeComponent の自動スケーリング(DPI・フォント差)でも呼ばれるが、環境情報はまだ無い。
			if (this.p_env == null) { return; }
			Boolean bVisible = true;
			// In tray mode minimizing hides the form so only the tray icon remains; otherwise the
			// size is recorded in p_env for saving.
			if (this.WindowState == FormWindowState.Minimized) {
				if (this.nfiTray.Visible) {
					bVisible = false;
				}
			} else {
				this.p_env.BeginEdit();
				// Sizes are kept at MIN_SIZE or above when stored.
				this.p_env.NWidth = this.Width > MIN_SIZE ? this.Width : MIN_SIZE;
				this.p_env.NHeight = this.Height > MIN_SIZE ? this.Height : MIN_SIZE;
				this.p_env.EndEdit();
			}
			// Any non-minimized state shows the form, as does minimizing while the tray icon is
			// hidden.
			this.Visible = bVisible;
		}
		
		/// <summary>
		/// 最小化メニューのクリック
		/// </summary>
		private void mnuMinimum_Click(object sender, EventArgs e) {
			// The SizeChanged handler then hides the form when the tray icon is shown.
			this.WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// 更新バージョンの確認のクリック
		/// </summary>
		private void mnuUpdate_Click(object sender, EventArgs e) {
			// Only network-deployed installations can check; a successful Update takes effect at
			// the next start.
			if (ApplicationDeployment.IsNetworkDeployed) {
				ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;
				try {
					if (ad.CheckForUpdate()) {
						if (cCom.MsgBoxYN("更新バージョンがあるようです。今すぐアップデートしますか？")) {
							try {
								if (ad.Update()) {
									cCom.MsgBoxInf("アップデートしました。次回起動時から新しいバージョンになります。", "更新成功");
								} else {
									cCom.MsgBoxInf("アップデートしませんでした。", "更新無効");
								}
							} catch (Exception ex) {
								cCom.MsgBoxErr("アップデートに失敗しました。", ex);
							}
						}
					} else {
						cCom.MsgBoxInf("更新バージョンはありません。", "更新不要");
					}
				} catch (Exception ex) {
					cCom.MsgBoxErr("更新バージョンの確認に失敗しました。", ex);
				}
			}
		}

		/// <summary>
		/// データフォルダを開く　メニューのクリック
		/// </summary>
		private void mnuFolder_Click(object sender, EventArgs e) {
			ProcessStartInfo pi = new System.Diagnostics.ProcessStartInfo();
			pi.FileName = "explorer";
			pi.Arguments = cCom.getDataPath();
			// Explorer is started with the data folder as its argument.
			System.Diagnostics.Process.Start(pi);
		}

		/// <summary>
		/// スキーマ情報のクリック
		/// </summary>
		private void mnuSchema_Click(object sender, EventArgs e) {
			// 接続情報が有るか確認。
			if (this.dvConn.Count <= 0) {
				cCom.MsgBoxPara("接続情報が一つも登録されていません。先に「接続情報編集」で登録してください。");
				return;
			}
			//
			using (frmSchema f = new frmSchema(this.dsConn)) {
				f.ShowDialog();
			}
		}
		
		/// <summary>
		/// 保存メニュークリック
		/// </summary>
		private void mnuSave_Click(object sender, EventArgs e) {
			string msg = "";
			string syserr = "";
			// Cleared first so a failed save does not leave an old success message.
			tsslMsg.Text = "";
			if (!svXML(ref msg, ref syserr)) {
				cCom.MsgBox(msg + syserr, "保存失敗");
			} else {
				tsslMsg.Text = "保存しました。";
			}
		}
		
		/// <summary>
		/// 再読込メニュークリック
		/// </summary>
		private void mnuLoad_Click(object sender, EventArgs e) {
			// This reloads the datasets, then takes p_env from the reloaded table and rebuilds the
			// connection objects and p_items. p_ldSuccess reflects the first file that fails to load.
			if (cCom.MsgBoxYN("編集内容を破棄して保存情報をロードしなおします。\r\nよろしいですか？")) {
				if (this.p_ldSuccess = ldEnv()) {					// 環境依存データ
					if (this.p_ldSuccess = ldConn()) {				// DB接続情報
						this.p_ldSuccess = ldItem();				// モニター項目情報
					}
				}
				// Rows[0] exists even after a failed ldEnv, because ldEnv's finally block adds a
				// row.
				this.p_env = (DsEnv.dbmonEnvRow)this.dsEnv.dbmonEnv.Rows[0];
				MkConnObjs();
				InitItems();
			}
		}
		
		/// <summary>
		/// 一括確認メニュークリック
		/// </summary>
		private void mnuCkAll_Click(object sender, EventArgs e) {
			// Counts only items whose Run returned true; switched-off items return false because
			// bforce is false.
			int icnt = 0;
			// 進捗表示の DoEvents でタイマー処理が割り込まないように、一括確認中はタイマーを止める。
			this.timMain.Stop();
			// 監視項目分ループ
			for (int i = 0; i < this.p_items.Length; i++) {
				// Progress is 1-based; failures here neither switch items off nor reset counters,
				// unlike CountDownRun.
				wrCount(i+1, this.p_items.Length);
				//
				if (Run(p_items[i].id, false, ref this.p_items[i].result)) { icnt++; }
			}
			this.timMain.Start();
			string msg = "一括確認(" + icnt.ToString() +"件)";
			wrMsg(msg, false, true);
		}

		/// <summary>
		/// ステータスバー行に文字列を出力する
		/// </summary>
		private void wrMsg(string sName, Boolean bStart, Boolean result) {
			string msg = "『" + sName + "』";
			if (bStart) {
				msg += "を実行します。";
			} else {
				if (result) {
					msg += "を実行しました。";
				} else {
					msg += "の実行に失敗しました。";
				}
				msg += "[" + System.DateTime.Now.ToShortTimeString() + "]";
			}
			tsslMsg.Text = msg;
			// DoEvents repaints the status text during long queries but also handles other
			// messages such as timer ticks, which is why the re-entry guard and timer stops exist.
			Application.DoEvents();
		}

		/// <summary>
		/// ステータスバー行に進捗を出力する
		/// </summary>
		private void wrCount(int now, int all) { 
			tsslMsg.Text = "一括確認中(" + now.ToString() + "/" + all.ToString() + ")";
			Application.DoEvents();
		}

		/// <summary>
		/// ステータスバー表示メニューのチェック変化イベント処理
		/// </summary>
		private void mnuSBar_CheckedChanged(object sender, EventArgs e) {
			SBarVisibleChange(this.mnuSBar.Checked);
		}

		/// <summary>
		/// ステータスバーの可視変更
		/// </summary>
		private void SBarVisibleChange(Boolean bVisible) {
			// 無いと最大化でエラーになる事があった。
			if (this.p_size_seted) {
				// Hiding the bar grows the grid by the bar's height and showing it shrinks the
				// grid, e.g. ±22 pixels.
				if (this.ssMain.Visible != bVisible) {
					ssMain.Visible = bVisible;
					int step = this.ssMain.Height;
					if (bVisible) { step = step * -1; }
					this.dgvItem.Height += step;
				}
				// Setting Checked can raise CheckedChanged and call back here; the Visible check
				// above makes that call do nothing.
				this.mnuSBar.Checked = bVisible;
			}
		}
	}
}
