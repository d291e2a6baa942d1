/*
 * Tests clsConnMgr directly, without any form. It checks what SQLExecut returns and reports on
 * success and failure against a SQLite file, and the connection string getConnObj builds from a
 * stored row. It also checks getTables on each shipped DBMS definition. Every test starts from
 * ShippedConn and adds its own connection rows with TestUtil.AddConn. The server cases need the
 * dbmon_test database and dbmon login to exist.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Xunit;

namespace DBMon.Tests {
	/// <summary>
	/// clsConnMgr：SQL実行とエラー、同梱の各DBMSのテーブル一覧（.ci/run が起動したサーバー）
	/// </summary>
	public class ConnMgrTests {
		/// <summary>
		/// 同梱の dbmsInfo.xml を読んだ接続情報データセット
		/// </summary>
		internal static DsConn ShippedConn() {
			DsConn ds = new DsConn();
			ds.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CommCls.FN_DBMS_XML), XmlReadMode.Auto);
			return ds;
		}

		private static object Exec(clsConnMgr cm, DbConnection conn, string sql, out bool ok) {
			// The sentinel shows whether SQLExecut touched result. A failing statement leaves it
			// as it was, while a successful one replaces it, even with null.
			object result = "前回値";
			// ODBC is passed because the first test asserts that getConnObj reports ODBC for the
			// connection it uses.
			ok = cm.SQLExecut(conn, clsConnMgr.DB_TYPE.ODBC, sql, ref result);
			return result;
		}

		[Fact]
		public void SQLExecut_ReturnsValueOrNull_AndReportsErrors() {
			string dir = TestUtil.NewDataDir();
			string db = Path.Combine(dir, "x.db");
			TestUtil.Sqlite(db, "CREATE TABLE t (v TEXT)", "INSERT INTO t VALUES ('日本語')");
			DsConn ds = ShippedConn();
			int nconn = TestUtil.AddConn(ds, "ローカル", 4, "", "", db, "", "");
			clsConnMgr cm = new clsConnMgr(ds);
			clsConnMgr.DB_TYPE typ;
			using (DbConnection conn = cm.getConnObj(nconn, out typ)) {
				bool ok;
				Assert.Equal(clsConnMgr.DB_TYPE.ODBC, typ);
				Assert.Equal("日本語", Exec(cm, conn, "SELECT v FROM t", out ok));
				Assert.True(ok);
				Assert.Null(Exec(cm, conn, "SELECT NULL", out ok));
				// A missing table makes SQLExecut return false and keep the earlier value. The
				// database's message, which names the table, goes into ErrStr.
				Assert.Equal("前回値", Exec(cm, conn, "SELECT v FROM nothing", out ok));
				Assert.False(ok);
				Assert.Contains("nothing", cm.ErrStr);
			}
			// nconn + 1 has no connection row, and getConnObj rejects it with ArgumentException
			// instead of returning null.
			Assert.Throws<ArgumentException>(() => cm.getConnObj(nconn + 1, out typ));
		}

		[Fact]
		public void GetConnObj_FillsConnectionStringWithDecryptedPassword() {
			DsConn ds = ShippedConn();
			int nconn = TestUtil.AddConn(ds, "PG", 2, "db.example", "sales", "", "scott", "tiger");
			clsConnMgr.DB_TYPE typ;
			using (DbConnection conn = new clsConnMgr(ds).getConnObj(nconn, out typ)) {
				// The string carries the password in plain form, and getConnObj leaves the
				// connection closed for the caller to open.
				Assert.Equal("Driver={PostgreSQL Unicode};Servername=db.example;Database=sales;Username=scott;Password=tiger;", conn.ConnectionString);
				Assert.Equal(ConnectionState.Closed, conn.State);
			}
		}

		[Theory]
		[InlineData(2, "public")]
		[InlineData(3, "")]
		[InlineData(4, "")]
		public void GetTables_ListsTablesViewsAndSystemTablesOfEachShippedDbms(int ndbms, string schema) {
			string dir = TestUtil.NewDataDir();
			DsConn ds = ShippedConn();
			int nconn = ndbms == 4
				? TestUtil.AddConn(ds, "SQLite", 4, "", "", Path.Combine(dir, "s.db"), "", "")
				: TestUtil.AddConn(ds, "server", ndbms, "localhost", "dbmon_test", "", "dbmon", "dbmon");
			clsConnMgr cm = new clsConnMgr(ds);
			clsConnMgr.DB_TYPE typ;
			using (DbConnection conn = cm.getConnObj(nconn, out typ)) {
				conn.Open();
				// Dropping the view before its table and recreating both lets the test rerun
				// against a server that keeps objects from earlier runs. AUTOINCREMENT makes
				// SQLite create sqlite_sequence.
				foreach (string sql in new[] {
					"DROP VIEW IF EXISTS mon_v", "DROP TABLE IF EXISTS mon_t",
					ndbms == 4 ? "CREATE TABLE mon_t (id INTEGER PRIMARY KEY AUTOINCREMENT, v INTEGER)" : "CREATE TABLE mon_t (id INTEGER, v INTEGER)",
					"INSERT INTO mon_t (v) VALUES (1)", "CREATE VIEW mon_v AS SELECT v FROM mon_t" }) {
					using (DbCommand cmd = conn.CreateCommand()) {
						cmd.CommandText = sql;
						cmd.ExecuteNonQuery();
					}
				}
			}
			DataTable tbl = cm.getTables(nconn);
			var rows = tbl.Rows.Cast<DataRow>().Select(r => r["cschema"] + "|" + r["ctable"] + "|" + r["ctype"]).ToList();
			Assert.Contains(schema + "|mon_t|TABLE", rows);
			Assert.Contains(schema + "|mon_v|VIEW", rows);
			// Each DBMS must list at least one system table, and sqlite_sequence must never appear
			// as a table or view.
			Assert.Contains(rows, r => r.EndsWith("|SYSTEM TABLE"));
			Assert.DoesNotContain(rows, r => r.Contains("|sqlite_sequence|") && !r.EndsWith("|SYSTEM TABLE"));
		}

		[Fact]
		public void GetTables_DbmsWithoutTableListSql_IsRefused() {
			DsConn ds = ShippedConn();
			int nconn = TestUtil.AddConn(ds, "DSN", 1, "", "", "", "", "");
			// A DBMS without table-list SQL is refused with NotSupportedException rather than
			// given an empty list.
			Assert.Throws<NotSupportedException>(() => new clsConnMgr(ds).getTables(nconn));
		}
	}
}
