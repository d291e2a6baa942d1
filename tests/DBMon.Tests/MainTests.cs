/*
 * Runs the main window against a data folder prepared on disk. MkData writes a SQLite database,
 * the connection file and two items, one valid and one with broken SQL, and frmMain reads them at
 * start-up. Tests wait with TestUtil.Pump for the timed checks, then read row colours, cell values
 * and history lines. They cover the monitoring cycle, switching items in the grid, save and
 * reload, a first start without an env file, and closing after a failed load.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DBMon.Tests {
	/// <summary>
	/// メイン画面：監視、初回起動、終了時の保存
	/// </summary>
	public class MainTests {
		/// <summary>
		/// SQLite の監視項目2件（正常・SQL誤り）を置いたデータフォルダ
		/// </summary>
		private static string MkData(out int idOk, out int idErr) {
			string dir = TestUtil.NewDataDir();
			string db = Path.Combine(dir, "mon.db");
			// The table's single value 2 is what the valid item must show and write to history.
			TestUtil.Sqlite(db, "CREATE TABLE t (v INTEGER)", "INSERT INTO t VALUES (2)");
			DsConn dsc = new DsConn();
			int nconn = TestUtil.AddConn(dsc, "ローカル", 4, "", "", db, "", "");
			dsc.DBConnInfo.WriteXml(Path.Combine(dir, CommCls.FN_CONN_XML));
			DsItem dsi = new DsItem();
			// The valid item gets span 1 so it is checked on its own while the test waits.
			idOk = TestUtil.AddItem(dsi, "件数", nconn, "SELECT v FROM t", "1");
			idErr = TestUtil.AddItem(dsi, "誤り", nconn, "SELECT FROM nothing", "");
			dsi.MONItems.WriteXml(Path.Combine(dir, CommCls.FN_ITEM_XML));
			return dir;
		}

		private static DataGridViewRow Row(frmMain f, int id) {
			// Rows are found by the id cell, so the helpers do not depend on grid order.
			return TestUtil.Get<DataGridView>(f, "dgvItem").Rows.Cast<DataGridViewRow>().First(r => (int)r.Cells["dgvID"].Value == id);
		}

		[Fact]
		public void Monitoring_ChangeIsShownAndWrittenToHistory_FailingItemIsSwitchedOff() {
			TestUtil.Ui(() => {
				int idOk, idErr;
				string dir = MkData(out idOk, out idErr);
				frmMain f = null;
				var msgs = TestUtil.Answer(() => {
					f = new frmMain();
					f.Show();
					// This waits up to 10000 ms, until the broken item has been switched OFF and
					// at least one history line exists.
					TestUtil.Pump(() => (string)Row(f, idErr).Cells["dgvValid"].Value == "OFF" && TestUtil.HistLines(dir).Length > 0, 10000);
				});
				try {
					// LightCyan marks the changed value and DarkOrange the item switched off after
					// its error. The history gets one line of id, time and the quoted value.
					Assert.Equal(Color.LightCyan, Row(f, idOk).DefaultCellStyle.BackColor);
					Assert.Equal("2", Row(f, idOk).Cells["dgvTxtResult"].Value);
					Assert.Matches("^" + idOk + ", .+, \"2\"$", TestUtil.HistLines(dir).Single());
					Assert.Equal(Color.DarkOrange, Row(f, idErr).DefaultCellStyle.BackColor);
					Assert.Equal("OFF", Row(f, idErr).Cells["dgvValid"].Value);
					Assert.Contains(msgs, m => m.StartsWith("実行エラー:"));
				} finally {
					f.Dispose();
				}
			});
		}

		private static void ClickCell(frmMain f, int id, string column) {
			DataGridView dgv = TestUtil.Get<DataGridView>(f, "dgvItem");
			DataGridViewRow row = Row(f, id);
			dgv.CurrentCell = row.Cells[column];
			// OnCellContentClick is protected, so it is invoked by name to act as a click on the
			// cell; setting CurrentCell alone does not do that.
			TestUtil.Call(dgv, "OnCellContentClick", new DataGridViewCellEventArgs(dgv.Columns[column].Index, row.Index));
		}

		[Fact]
		public void Grid_CheckBoxSwitchesMonitoring_NameButtonRunsAtOnce() {
			TestUtil.Ui(() => {
				int idOk, idErr;
				string dir = MkData(out idOk, out idErr);
				frmMain f = null;
				var msgs = TestUtil.Answer(() => {
					f = new frmMain();
					f.Show();
					// With both items OFF, the 1500 ms wait produces no history line. Clicking the
					// name button then runs the OFF item once and writes exactly one line.
					ClickCell(f, idOk, "dgvValid");
					ClickCell(f, idErr, "dgvValid");
					TestUtil.Pump(() => false, 1500);
					Assert.Empty(TestUtil.HistLines(dir));
					ClickCell(f, idOk, "dgvBtnName");
				});
				try {
					Assert.Equal("OFF", Row(f, idOk).Cells["dgvValid"].Value);
					// The cell holds the text OFF, and the check box shows it as false.
					Assert.Equal(false, Row(f, idOk).Cells["dgvValid"].FormattedValue);
					Assert.Equal("2", Row(f, idOk).Cells["dgvTxtResult"].Value);
					Assert.Equal("ローカル", Row(f, idOk).Cells["dgvCmbConn"].FormattedValue);
					Assert.Single(TestUtil.HistLines(dir));
					Assert.DoesNotContain(msgs, m => m.StartsWith("実行エラー:"));
				} finally {
					f.Dispose();
				}
			});
		}

		[Fact]
		public void Reload_TakesTheReloadedEnvRowAndItems() {
			TestUtil.Ui(() => {
				int idOk, idErr;
				string dir = MkData(out idOk, out idErr);
				frmMain f = null;
				int idNew = 0;
				var msgs = TestUtil.Answer(() => {
					f = new frmMain();
					f.Show();
					// Saving first puts the current items on disk, so the test can add one to that
					// file and load it back. OK answers any message box raised meanwhile.
					TestUtil.Call(f, "mnuSave_Click", f, EventArgs.Empty);
					DsItem dsi = new DsItem();
					dsi.ReadXml(Path.Combine(dir, CommCls.FN_ITEM_XML), XmlReadMode.Auto);
					// The new item returns v + 1, so its result 3 proves the reloaded file is in
					// use.
					idNew = TestUtil.AddItem(dsi, "追加", (int)dsi.MONItems.Rows[0]["nconn"], "SELECT v + 1 FROM t", "");
					dsi.MONItems.WriteXml(Path.Combine(dir, CommCls.FN_ITEM_XML));
					TestUtil.Call(f, "mnuLoad_Click", f, EventArgs.Empty);
					ClickCell(f, idNew, "dgvBtnName");
				}, DialogResult.OK);
				try {
					// An Unchanged env row shows the form took the freshly read row instead of
					// keeping an edited one.
					Assert.Equal(DataRowState.Unchanged, TestUtil.Get<DsEnv.dbmonEnvRow>(f, "p_env").RowState);
					Assert.Equal("3", Row(f, idNew).Cells["dgvTxtResult"].Value);
				} finally {
					f.Dispose();
				}
			});
		}

		[Fact]
		public void FirstStart_WithoutEnvFile_OpensWithDefaults() {
			TestUtil.Ui(() => {
				TestUtil.NewDataDir();
				frmMain f = null;
				var msgs = TestUtil.Answer(() => { f = new frmMain(); f.Show(); TestUtil.Pump(() => false, 300); });
				try {
					// Without an env file the load error is the only message. The form still opens
					// fully visible, with default column widths and the status bar checked.
					Assert.StartsWith("例外発生:環境ファイル読込に失敗しました。", msgs.Single());
					Assert.True(f.Visible, "Visible");
					Assert.Equal(1.0, f.Opacity);
					DataGridView dgv = TestUtil.Get<DataGridView>(f, "dgvItem");
					Assert.Equal(new[] { 180, 110, 110, 100, 80 },
						new[] { "dgvBtnName", "dgvTxtResult", "dgvTxtTime", "dgvCmbConn", "dgvTxtSpan" }.Select(c => dgv.Columns[c].Width));
					Assert.True(TestUtil.Get<ToolStripMenuItem>(f, "mnuSBar").Checked, "mnuSBar");
				} finally {
					f.Dispose();
				}
			});
		}

		[Fact]
		public void ExitAfterFailedLoad_DoesNotSave() {
			TestUtil.Ui(() => {
				int idOk, idErr;
				string dir = MkData(out idOk, out idErr);
				string items = File.ReadAllText(Path.Combine(dir, CommCls.FN_ITEM_XML));
				// A truncated connection file makes loading fail. Closing then asks for
				// confirmation, answered Yes and then OK. The items file must stay as it was and
				// no env file may be created.
				File.WriteAllText(Path.Combine(dir, CommCls.FN_CONN_XML), "<DsConn><DBConnInfo>");
				frmMain f = null;
				var msgs = TestUtil.Answer(() => {
					f = new frmMain();
					f.Show();
					TestUtil.Pump(() => false, 300);
					f.Handle.ToString();	// Mono では Show() の後にハンドルが作り直し待ちのことがある
					f.Close();
					TestUtil.Pump(() => f.IsDisposed, 3000);
				}, DialogResult.Yes, DialogResult.OK);
				Assert.Single(msgs, m => m.StartsWith("例外発生:接続情報のXMLファイル読込に失敗しました。"));
				Assert.Contains(msgs, m => m.StartsWith("確認:ファイルの読込に失敗しています。"));
				Assert.True(f.IsDisposed);
				Assert.Equal(items, File.ReadAllText(Path.Combine(dir, CommCls.FN_ITEM_XML)));
				Assert.False(File.Exists(Path.Combine(dir, CommCls.FN_ENV_XML)));
			});
		}
	}
}
