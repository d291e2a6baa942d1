/*
 * Builds ODBC connections from the rows in DsConn and runs SQL on them. getConnObj finds a
 * DBConnInfo row and its DBMSInfo row, fills the DBMS connection-string template with the
 * connection's fields and decrypted password, and returns an unopened OdbcConnection. SQLExecut
 * opens that connection if needed and returns a single scalar. getTables builds and opens its own
 * connection and lists tables using the DBMS's SQL. SQLExecut reports errors through ErrStr
 * instead of throwing, while the lookup paths throw ArgumentException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace DBMon {
	/// <summary>
	/// DB接続オブジェクトの作成とSQL実行を行うクラス
	/// </summary>
	public class clsConnMgr {
		// DB種別
		public enum DB_TYPE {
			/// <summary>
			/// ERR is the value before a connection kind is known. ODBC is the only kind this class
			/// builds.
			/// </summary>
			ERR,
			ODBC,
		}

		private DsConn p_dsConn;
		/// <summary>
		/// This is reset to empty at the start of each SQLExecut call, so it describes only the
		/// latest call.
		/// </summary>
		private string p_errStr;

		public string ErrStr {
			get { return p_errStr; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ds">DB接続情報データセット</param>
		public clsConnMgr(DsConn ds) {
			p_dsConn = ds;
			p_errStr = "";
		}

		/// <summary>
		/// 接続オブジェクトを作る（開かない）
		/// </summary>
		/// <param name="nconn">接続ID</param>
		/// <param name="typ">DB種別</param>
		public DbConnection getConnObj(int nconn, out DB_TYPE typ) {
			typ = DB_TYPE.ERR;
			DataRow conn = p_dsConn.DBConnInfo.Rows.Find(nconn);
			if (conn == null) {
				throw new ArgumentException("接続情報(" + nconn.ToString() + ")がありません。");
			}
			DataRow dbms = getDbmsRow(conn);
			// 接続文字列の各欄を接続情報で埋める
			string passwd = new clsCrypt(CommCls.CRYPT_KEY).DesDecodeStr(conn["cpasswd"].ToString());
			string connStr = dbms["cconnstr"].ToString();
			// Example: the template "DSN=%ODBC%;UID=%UID%;PWD=%PASSWD%" with codbc "mon" and cuid
			// "sa" becomes "DSN=mon;UID=sa;PWD=" followed by the password. A placeholder absent
			// from the template is ignored, and an empty field replaces its placeholder with empty
			// text.
			connStr = connStr.Replace("%ODBC%", conn["codbc"].ToString());
			connStr = connStr.Replace("%SERVER%", conn["cserver"].ToString());
			connStr = connStr.Replace("%DB%", conn["cdb"].ToString());
			connStr = connStr.Replace("%PATH%", conn["cpath"].ToString());
			connStr = connStr.Replace("%UID%", conn["cuid"].ToString());
			connStr = connStr.Replace("%PASSWD%", passwd);
			DbConnection dbc = new OdbcConnection(connStr);
			typ = DB_TYPE.ODBC;
			return dbc;
		}

		/// <summary>
		/// 接続情報に対応するDBMS情報行を返す
		/// </summary>
		private DataRow getDbmsRow(DataRow conn) {
			DataRow dbms = p_dsConn.DBMSInfo.Rows.Find(conn["ndbms"]);
			if (dbms == null) {
				throw new ArgumentException(conn["ctitle"].ToString() + "のDBMS情報がありません。");
			}
			return dbms;
		}

		/// <summary>
		/// SQLを実行して先頭行先頭列の値を返す
		/// </summary>
		/// <returns>正常ならTrue、エラーならFalse（ErrStrに内容）</returns>
		public bool SQLExecut(DbConnection conn, DB_TYPE typ, string sql, ref object result) {
			bool bres = false;
			p_errStr = "";
			try {
				// Only a closed connection is opened, so a caller can reuse an open one across
				// calls. This method does not close it.
				if (conn.State == ConnectionState.Closed) {
					conn.Open();
				}
				using (DbCommand cmd = conn.CreateCommand()) {
					cmd.CommandText = sql;
					object o = cmd.ExecuteScalar();
					// A DBNull value and an empty result (ExecuteScalar returns null when there
					// are no rows) both come back as null.
					result = (o == DBNull.Value) ? null : o;
				}
				bres = true;
			} catch (Exception ex) {
				p_errStr = ex.Message;
			}
			return bres;
		}

		/// <summary>
		/// 接続先のテーブル一覧（cschema, ctable, ctype）をDBMS情報のSQLで取得する
		/// ctype は TABLE / VIEW / SYSTEM TABLE。スキーマは TB_SCHEMA か TB_OWNER の時だけ返す。
		/// </summary>
		public DataTable getTables(int nconn) {
			DB_TYPE typ;
			using (DbConnection conn = getConnObj(nconn, out typ)) {
				// The connection row is looked up again to reach its DBMS row. getConnObj has
				// already thrown if either row is missing.
				DataRow dbms = getDbmsRow(p_dsConn.DBConnInfo.Rows.Find(nconn));
				int nflag = Convert.ToInt32(dbms["nflag"]);
				// This throws before the connection is opened when the DBMS lacks the SYS_SQL
				// flag.
				if ((nflag & (int)CommCls.TBLIST_FLAG.SYS_SQL) == 0) {
					throw new NotSupportedException(dbms["cname"].ToString() + "はテーブル一覧を取得できません。");
				}
				bool bSchema = (nflag & (int)(CommCls.TBLIST_FLAG.TB_SCHEMA | CommCls.TBLIST_FLAG.TB_OWNER)) != 0;
				DataTable tbl = new DataTable("Tables");
				tbl.Columns.Add("cschema", typeof(string));
				tbl.Columns.Add("ctable", typeof(string));
				tbl.Columns.Add("ctype", typeof(string));
				conn.Open();
				using (DbCommand cmd = conn.CreateCommand()) {
					cmd.CommandText = dbms["ctblsql"].ToString();
					using (DbDataReader rd = cmd.ExecuteReader()) {
						while (rd.Read()) {
							// The SQL must return schema, table and type in columns 0 to 2. Column
							// 0 is read only when a schema or owner flag is set; otherwise it is
							// stored as empty.
							tbl.Rows.Add(bSchema ? rd[0].ToString() : "", rd[1].ToString(), rd[2].ToString());
						}
					}
				}
				return tbl;
			}
		}
	}
}
