/*
 * A typed DataSet for monitor items. MONItems holds one row per monitored query, and its nconn
 * column refers to a DBConnInfo row in DsConn. HistCSV is an untyped table of result history, with
 * an item nid, a time and a result string.
 */
using System;
using System.Data;

namespace DBMon {
	/// <summary>
	/// モニター項目データセット（MONItems.xml）と履歴（dbmonHist.csv）
	/// </summary>
	public class DsItem : DataSet {
		private MONItemsDataTable tableMONItems;
		private DataTable tableHistCSV;

		public DsItem() {
			this.DataSetName = "DsItem";
			this.tableMONItems = new MONItemsDataTable();
			this.Tables.Add(this.tableMONItems);
			this.tableHistCSV = new DataTable("HistCSV");
			this.tableHistCSV.Columns.Add("nid", typeof(int));
			this.tableHistCSV.Columns.Add("ctime", typeof(DateTime));
			this.tableHistCSV.Columns.Add("cresult", typeof(string));
			this.Tables.Add(this.tableHistCSV);
		}

		public MONItemsDataTable MONItems {
			get { return this.tableMONItems; }
		}

		public DataTable HistCSV {
			get { return this.tableHistCSV; }
		}

		/// <summary>
		/// モニター項目（cvalid は "ON"/"OFF"、nspan は秒）
		/// </summary>
		public class MONItemsDataTable : DataTable {
			private DataColumn columnnid;

			public MONItemsDataTable() : base("MONItems") {
				this.columnnid = this.Columns.Add("nid", typeof(int));
				this.columnnid.AutoIncrement = true;
				this.columnnid.AutoIncrementSeed = 1;
				this.PrimaryKey = new DataColumn[] { this.columnnid };
				this.Columns.Add("nsort", typeof(int));
				// Item names must be unique; a duplicate throws ConstraintException.
				this.Columns.Add("cname", typeof(string)).Unique = true;
				this.Columns.Add("nconn", typeof(int));
				this.Columns.Add("csql", typeof(string));
				this.Columns.Add("nspan", typeof(int));
				this.Columns.Add("cvalid", typeof(string));
				this.Columns.Add("cresult", typeof(string));
				// ctime is a string here, unlike HistCSV.ctime, which is a DateTime column.
				this.Columns.Add("ctime", typeof(string));
			}

			public DataColumn nidColumn {
				get { return this.columnnid; }
			}
		}
	}
}
