/*
 * Drives the connection editor frmConn through its named controls. The helpers type into fields,
 * press buttons with PerformClick and move the grid's current cell. TestUtil.Answer collects the
 * text of every message box shown meanwhile. The tests check three things: saving with an
 * encrypted password, refusing to delete a connection an item uses, and refusing duplicate or
 * blank titles. They also check that closing without OK undoes every edit.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DBMon.Tests {
	/// <summary>
	/// 接続情報編集（frmConn）
	/// </summary>
	public class ConnTests {
		private static void Input(frmConn f, string title, int ndbms, string path, string server, string passwd) {
			TestUtil.Get<TextBox>(f, "txtTitle").Text = title;
			// The DBMS is chosen before the text fields are filled, because changing it enables or
			// clears the path and server boxes.
			TestUtil.Get<ComboBox>(f, "cmbDbms").SelectedValue = ndbms;
			// A null argument leaves that field as the form left it after the DBMS change.
			if (path != null) { TestUtil.Get<TextBox>(f, "txtPath").Text = path; }
			if (server != null) { TestUtil.Get<TextBox>(f, "txtServer").Text = server; }
			if (passwd != null) { TestUtil.Get<TextBox>(f, "txtPasswd").Text = passwd; }
		}

		private static void Click(frmConn f, string button) {
			TestUtil.Get<Button>(f, button).PerformClick();
		}

		private static void Select(frmConn f, int nconn) {
			DataGridView dgv = TestUtil.Get<DataGridView>(f, "dgvConn");
			// findPosition returns the grid row holding the given nconn. Setting CurrentCell on it
			// selects that row as a click would.
			dgv.CurrentCell = dgv.Rows[new CommCls().findPosition(dgv, "nconn", nconn)].Cells["ctitle"];
		}

		[Fact]
		public void AddAndSave_WritesConnectionsWithEncryptedPassword() {
			TestUtil.Ui(() => {
				string dir = TestUtil.NewDataDir();
				DsConn ds = ConnMgrTests.ShippedConn();
				frmConn f = new frmConn(ds, new DsItem());
				var msgs = TestUtil.Answer(() => {
					f.Show();
					Input(f, "ローカル", 4, "/tmp/a.db", null, null);
					Assert.False(TestUtil.Get<TextBox>(f, "txtServer").Enabled);
					Assert.True(TestUtil.Get<TextBox>(f, "txtPath").Enabled);
					Click(f, "btnAdd");
					Input(f, "サーバー", 2, null, "localhost", "秘密pw");
					// Switching to DBMS 2 cleared the path typed for the previous entry, so the
					// saved row's cpath is empty.
					Assert.Equal("", TestUtil.Get<TextBox>(f, "txtPath").Text);
					Click(f, "btnAdd");
					Assert.Equal("サーバー", TestUtil.Get<DataGridView>(f, "dgvConn").CurrentRow.Cells["ctitle"].Value);
					Click(f, "btnOK");
				});
				Assert.Empty(msgs);
				// COMMIT becomes true through OK. The file written to the data folder must not
				// contain the plain password, and decrypting cpasswd with CRYPT_KEY must give it
				// back.
				Assert.True(f.COMMIT);
				string xml = File.ReadAllText(Path.Combine(dir, CommCls.FN_CONN_XML));
				Assert.DoesNotContain("秘密pw", xml);
				DsConn saved = new DsConn();
				saved.ReadXml(Path.Combine(dir, CommCls.FN_CONN_XML), XmlReadMode.Auto);
				Assert.Equal(new[] { "ローカル", "サーバー" }, saved.DBConnInfo.Rows.Cast<DataRow>().Select(r => (string)r["ctitle"]));
				DataRow pg = saved.DBConnInfo.Rows[1];
				Assert.Equal("秘密pw", new clsCrypt(CommCls.CRYPT_KEY).DesDecodeStr((string)pg["cpasswd"]));
				Assert.Equal("", pg["cpath"]);
				f.Dispose();
			});
		}

		[Fact]
		public void Delete_IsRefusedWhileAnItemUsesTheConnection() {
			TestUtil.Ui(() => {
				TestUtil.NewDataDir();
				DsConn ds = ConnMgrTests.ShippedConn();
				int used = TestUtil.AddConn(ds, "使用中", 4, "", "", "/tmp/a.db", "", "");
				int free = TestUtil.AddConn(ds, "未使用", 4, "", "", "/tmp/b.db", "", "");
				// AcceptChanges turns the added rows into the starting state, as if they had been
				// read from a file.
				ds.AcceptChanges();
				DsItem dsi = new DsItem();
				TestUtil.AddItem(dsi, "件数", used, "SELECT 1", "");
				frmConn f = new frmConn(ds, dsi);
				var msgs = TestUtil.Answer(() => {
					f.Show();
					// findPosition は指定した列で行を探す
					DataGridView dgv = TestUtil.Get<DataGridView>(f, "dgvConn");
					foreach (int nconn in new[] { used, free }) {
						object title = ds.DBConnInfo.Rows.Find(nconn)["ctitle"];
						Assert.Equal(nconn, dgv.Rows[new CommCls().findPosition(dgv, "ctitle", title)].Cells["nconn"].Value);
					}
					Select(f, used);
					Click(f, "btnDel");
					Select(f, free);
					Click(f, "btnDel");
				});
				// Only the connection in use produces a message, naming both its title and the
				// item that uses it. The unused one is deleted without asking.
				Assert.StartsWith("パラメタエラー:「使用中」はモニター項目「件数」で使用中", msgs.Single());
				Assert.NotNull(ds.DBConnInfo.Rows.Find(used));
				Assert.Null(ds.DBConnInfo.Rows.Find(free));
				f.Dispose();
			});
		}

		[Fact]
		public void DuplicateOrEmptyTitle_IsRefused_AndCancelUndoesChanges() {
			TestUtil.Ui(() => {
				string dir = TestUtil.NewDataDir();
				DsConn ds = ConnMgrTests.ShippedConn();
				int a = TestUtil.AddConn(ds, "A", 4, "", "", "/tmp/a.db", "", "");
				TestUtil.AddConn(ds, "B", 4, "", "", "/tmp/b.db", "", "");
				// A and B become the baseline that closing without OK must restore.
				ds.AcceptChanges();
				frmConn f = new frmConn(ds, new DsItem());
				var msgs = TestUtil.Answer(() => {
					f.Show();
					// In order, the expected refusals are: B as a duplicate title, a title of one
					// space, and renaming A to B. Renaming to A2 and adding C then succeed, which
					// makes three rows.
					Input(f, "B", 4, "/tmp/c.db", null, null);
					Click(f, "btnAdd");
					Input(f, " ", 4, "/tmp/c.db", null, null);
					Click(f, "btnAdd");
					Select(f, a);
					TestUtil.Get<TextBox>(f, "txtTitle").Text = "B";
					Click(f, "btnUpd");
					TestUtil.Get<TextBox>(f, "txtTitle").Text = "A2";
					Click(f, "btnUpd");
					Input(f, "C", 4, "/tmp/c.db", null, null);
					Click(f, "btnAdd");
					Assert.Equal(3, ds.DBConnInfo.Rows.Count);
					f.Close();
				});
				// Only the text before the first colon is compared, so message wording after it
				// can change.
				Assert.Equal(new[] { "重複エラー", "パラメタエラー", "重複エラー" }, msgs.Select(m => m.Split(':')[0]));
				Assert.False(f.COMMIT);
				Assert.Equal(new[] { "A", "B" }, ds.DBConnInfo.Rows.Cast<DataRow>().Select(r => (string)r["ctitle"]));
				// The data folder's connection file still equals the one beside the test binaries,
				// which shows Close wrote nothing.
				Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CommCls.FN_CONN_XML)), File.ReadAllText(Path.Combine(dir, CommCls.FN_CONN_XML)));
			});
		}
	}
}
