/*
 * A typed DataSet with two tables. DBMSInfo has one row per database kind, holding its
 * connection-string template, flags and table-list SQL, keyed on ndbms. DBConnInfo has one row per
 * saved connection, whose ndbms refers to a DBMSInfo row. Other code finds rows in both tables by
 * primary key with Rows.Find, so the keys set in the constructors must stay.
 */
using System;
using System.Data;

namespace DBMon {
	/// <summary>
	/// DB接続情報データセット（dbmsInfo.xml, dbmsInfo2.xml, dbConnect.xml）
	/// </summary>
	public class DsConn : DataSet {
		private DBMSInfoDataTable tableDBMSInfo;
		private DBConnInfoDataTable tableDBConnInfo;

		public DsConn() {
			this.DataSetName = "DsConn";
			this.tableDBMSInfo = new DBMSInfoDataTable();
			this.Tables.Add(this.tableDBMSInfo);
			this.tableDBConnInfo = new DBConnInfoDataTable();
			this.Tables.Add(this.tableDBConnInfo);
		}

		public DBMSInfoDataTable DBMSInfo {
			get { return this.tableDBMSInfo; }
		}

		public DBConnInfoDataTable DBConnInfo {
			get { return this.tableDBConnInfo; }
		}

		/// <summary>
		/// DBMS情報（nflag は DISENA_FLAG と TBLIST_FLAG の組合せ）
		/// </summary>
		public class DBMSInfoDataTable : DataTable {
			private DataColumn columnndbms;

			public DBMSInfoDataTable() : base("DBMSInfo") {
				// ndbms is the primary key, so Rows.Find(ndbms) works and duplicate ids are
				// rejected.
				this.columnndbms = this.Columns.Add("ndbms", typeof(int));
				this.Columns.Add("cname", typeof(string));
				this.Columns.Add("nflag", typeof(int));
				this.Columns.Add("cconnstr", typeof(string));
				this.Columns.Add("ctblsql", typeof(string));
				this.PrimaryKey = new DataColumn[] { this.columnndbms };
			}

			public DataColumn ndbmsColumn {
				get { return this.columnndbms; }
			}
		}

		/// <summary>
		/// DB接続情報（cpasswd は暗号化して保持する）
		/// </summary>
		public class DBConnInfoDataTable : DataTable {
			private DataColumn columnctitle;

			public DBConnInfoDataTable() : base("DBConnInfo") {
				// nconn is generated from 1 upward when a row is created, so callers never need to
				// set it.
				DataColumn col = this.Columns.Add("nconn", typeof(int));
				col.AutoIncrement = true;
				col.AutoIncrementSeed = 1;
				this.PrimaryKey = new DataColumn[] { col };
				this.columnctitle = this.Columns.Add("ctitle", typeof(string));
				// Titles must be unique. Adding a row, or editing one, to an existing title throws
				// ConstraintException.
				this.columnctitle.Unique = true;
				this.Columns.Add("ndbms", typeof(int));
				this.Columns.Add("codbc", typeof(string));
				this.Columns.Add("cserver", typeof(string));
				this.Columns.Add("cdb", typeof(string));
				this.Columns.Add("cpath", typeof(string));
				this.Columns.Add("cuid", typeof(string));
				this.Columns.Add("cpasswd", typeof(string));
			}

			public DataColumn ctitleColumn {
				get { return this.columnctitle; }
			}
		}
	}
}
