/*
 * Drives the monitor item editor frmItem. It adds, reorders, deletes and validates items through
 * the form's buttons, and checks that the SQL wizard lists the chosen connection's tables. Which
 * tables appear depends on the view and system-table options in the environment row. Connection
 * rows are built in memory, and message box texts are collected with TestUtil.Answer. OK sets
 * COMMIT and keeps the edits in the DsItem passed in, while Close puts its rows back as they were.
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
	/// モニター項目編集（frmItem）とSQLウィザード
	/// </summary>
	public class ItemTests {
		private static void Input(frmItem f, string name, object nconn, string sql, string span) {
			TestUtil.Get<TextBox>(f, "txtName").Text = name;
			if (nconn == null) {
				// SelectedIndex -1 leaves no connection chosen, which triggers the connection
				// refusal.
				TestUtil.Get<ComboBox>(f, "cmbConn").SelectedIndex = -1;
			} else {
				TestUtil.Get<ComboBox>(f, "cmbConn").SelectedValue = nconn;
			}
			TestUtil.Get<TextBox>(f, "txtSql").Text = sql;
			TestUtil.Get<TextBox>(f, "txtSpan").Text = span;
		}

		private static void Click(frmItem f, string button) {
			TestUtil.Get<Button>(f, button).PerformClick();
		}

		private static string[] Names(DataGridView dgv) {
			return dgv.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["cname"].Value).ToArray();
		}

		[Fact]
		public void AddAndReorder_KeepsOrderAndSelection_MarksItemsWithoutConnection() {
			TestUtil.Ui(() => {
				TestUtil.NewDataDir();
				DsConn dsc = ConnMgrTests.ShippedConn();
				int nconn = TestUtil.AddConn(dsc, "ローカル", 4, "", "", "/tmp/a.db", "", "");
				DsItem dsi = new DsItem();
				// This item points at nconn + 1, which has no connection row, so its grid row is
				// coloured orange.
				TestUtil.AddItem(dsi, "孤立", nconn + 1, "SELECT 1", "");
				frmItem f = new frmItem(dsi, dsc, new DsEnv().dbmonEnv.NewRow() as DsEnv.dbmonEnvRow);
				DataGridView dgv = TestUtil.Get<DataGridView>(f, "dgvItem");
				var msgs = TestUtil.Answer(() => {
					f.Show();
					Input(f, "A", nconn, "SELECT 1", "5");
					Click(f, "btnAdd");
					Input(f, "B", nconn, "SELECT 2", "0");
					Click(f, "btnAdd");
					// Two moves up take B from third to first. Moving it down then puts it second,
					// and the current row follows B each time.
					Click(f, "btnUp");
					Click(f, "btnUp");
					Assert.Equal("B", dgv.CurrentRow.Cells["cname"].Value);
					// The orange colour travels with the orphan item as rows move, not with a
					// fixed position.
					Assert.Equal(Color.Orange, dgv.Rows[1].DefaultCellStyle.BackColor);
					Click(f, "btnDown");
					Assert.Equal(new[] { "孤立", "B", "A" }, Names(dgv));
					Assert.Equal("B", dgv.CurrentRow.Cells["cname"].Value);
					Assert.Equal(Color.Orange, dgv.Rows[0].DefaultCellStyle.BackColor);
					Assert.NotEqual(Color.Orange, dgv.Rows[1].DefaultCellStyle.BackColor);
					Click(f, "btnOK");
				});
				Assert.Empty(msgs);
				Assert.True(f.COMMIT);
				Assert.Equal(new[] { "孤立", "B", "A" }, dsi.MONItems.Select("", "nsort").Select(r => (string)r["cname"]));
				DataRow b = dsi.MONItems.Select("cname = 'B'")[0];
				// B keeps its span of 0 and is stored ON, and nsort 2 matches its second place.
				Assert.Equal(new object[] { nconn, "SELECT 2", 0, "ON", 2 }, new[] { b["nconn"], b["csql"], b["nspan"], b["cvalid"], b["nsort"] });
				f.Dispose();
			});
		}

		[Fact]
		public void RefusedInputs_AndCancelLeavesItemsAsTheyWere() {
			TestUtil.Ui(() => {
				TestUtil.NewDataDir();
				DsConn dsc = ConnMgrTests.ShippedConn();
				int nconn = TestUtil.AddConn(dsc, "ローカル", 4, "", "", "/tmp/a.db", "", "");
				DsItem dsi = new DsItem();
				TestUtil.AddItem(dsi, "A", nconn, "SELECT 1", "");
				frmItem f = new frmItem(dsi, dsc, new DsEnv().dbmonEnv.NewRow() as DsEnv.dbmonEnvRow);
				var msgs = TestUtil.Answer(() => {
					f.Show();
					// These five inputs are each refused without adding anything: duplicate name
					// A, empty name, empty SQL, span abc and span -1.
					foreach (var input in new[] { new[] { "A", "SELECT 1", "5" }, new[] { "", "SELECT 1", "5" },
							new[] { "B", "", "5" }, new[] { "B", "SELECT 1", "abc" }, new[] { "B", "SELECT 1", "-1" } }) {
						Input(f, input[0], nconn, input[1], input[2]);
						Click(f, "btnAdd");
					}
					Input(f, "B", null, "SELECT 1", "5");
					Click(f, "btnAdd");
					Input(f, "C", nconn, "SELECT 3", "5");
					Click(f, "btnAdd");
					// The two deletes remove C and then A, so the table has no current rows.
					Click(f, "btnDel");
					Click(f, "btnDel");
					Assert.Empty(dsi.MONItems.Select());
					f.Close();
				});
				// Parameter errors are cut at the first を or は so the field named after the colon
				// is compared. Other errors keep only the text before the colon.
				Assert.Equal(new[] { "重複エラー", "パラメタエラー:名称", "パラメタエラー:SQL", "パラメタエラー:確認間隔", "パラメタエラー:確認間隔", "パラメタエラー:接続先" },
					msgs.Select(m => m.StartsWith("パラメタエラー") ? m.Substring(0, m.IndexOfAny("をは".ToCharArray())) : m.Split(':')[0]));
				Assert.False(f.COMMIT);
				Assert.Equal(new[] { "A" }, dsi.MONItems.Rows.Cast<DataRow>().Select(r => (string)r["cname"]));
				// A is Unchanged again after Close, so both the deletion and the adds were rolled
				// back.
				Assert.Equal(DataRowState.Unchanged, dsi.MONItems.Rows[0].RowState);
			});
		}

		[Fact]
		public void Wizard_ListsViewsAndSystemTablesAsTheOptionsSay_AndWritesCountSql() {
			TestUtil.Ui(() => {
				string dir = TestUtil.NewDataDir();
				string db = Path.Combine(dir, "w.db");
				TestUtil.Sqlite(db, "CREATE TABLE t (id INTEGER PRIMARY KEY AUTOINCREMENT)", "INSERT INTO t DEFAULT VALUES", "CREATE VIEW v AS SELECT id FROM t");
				DsConn dsc = ConnMgrTests.ShippedConn();
				int nconn = TestUtil.AddConn(dsc, "ローカル", 4, "", "", db, "", "");
				int ndsn = TestUtil.AddConn(dsc, "DSN", 1, "", "", "", "", "");
				DsEnv.dbmonEnvRow env = new DsEnv().dbmonEnv.NewRow() as DsEnv.dbmonEnvRow;
				frmItem f = new frmItem(new DsItem(), dsc, env);
				ComboBox cmbTable = TestUtil.Get<ComboBox>(f, "cmbTable");
				// The options are set before each wizard run because the wizard reads them from
				// the env row when the button is pressed.
				Func<int, int, string> list = (view, sys) => {
					env.NView = view;
					env.NSysTable = sys;
					Click(f, "btnWizard");
					return string.Join(",", cmbTable.Items.Cast<string>());
				};
				var msgs = TestUtil.Answer(() => {
					f.Show();
					TestUtil.Get<ComboBox>(f, "cmbConn").SelectedValue = nconn;
					// With 0,0 the list holds sqlite_sequence and t but not the view. With 1,1 it
					// holds t and v but not sqlite_sequence.
					Assert.Equal("sqlite_sequence,t", list(0, 0));
					Assert.Equal("t,v", list(1, 1));
					cmbTable.SelectedIndex = 0;
					// Picking a table writes a row-count query for it into the SQL box.
					Assert.Equal("SELECT COUNT(*) FROM t", TestUtil.Get<TextBox>(f, "txtSql").Text);
					TestUtil.Get<ComboBox>(f, "cmbConn").SelectedValue = ndsn;
					Click(f, "btnWizard");
				});
				// The DSN connection has no table-list SQL, so the wizard reports this by the DBMS
				// name instead of opening a list.
				Assert.StartsWith("パラメタエラー:ODBC (DSN)はテーブル一覧を取得できません。", msgs.Single());
				f.Dispose();
			});
		}
	}
}
