/*
 * A typed DataSet for the environment settings row. dbmonEnvDataTable declares each setting as a
 * column with a default value. Its GetRowType and NewRowFromBuilder overrides make the table
 * create dbmonEnvRow objects, so callers read and write settings as typed properties. The integer
 * settings are int columns, and the sound file is the only string column.
 */
using System;
using System.Data;

namespace DBMon {
	/// <summary>
	/// 環境情報データセット（dbmonEnv.xml）
	/// </summary>
	public class DsEnv : DataSet {
		private dbmonEnvDataTable tabledbmonEnv;

		public DsEnv() {
			this.DataSetName = "DsEnv";
			this.tabledbmonEnv = new dbmonEnvDataTable();
			this.Tables.Add(this.tabledbmonEnv);
		}

		public dbmonEnvDataTable dbmonEnv {
			get { return this.tabledbmonEnv; }
		}

		/// <summary>
		/// 環境情報テーブル。各列の既定値で NewRow() がそのまま使える行になる。
		/// </summary>
		public class dbmonEnvDataTable : DataTable {
			public dbmonEnvDataTable() : base("dbmonEnv") {
				// Every int setting is added through addInt, so it carries a default. A row from
				// NewRow() therefore starts with no DBNull cells, and the int casts in dbmonEnvRow
				// succeed on it.
				addInt("NFormType", 0);
				addInt("NIniPointType", 0);
				addInt("NXPoint", 0);
				addInt("NYPoint", 0);
				addInt("NWidth", 429);			// frmMain の初期サイズ
				addInt("NHeight", 214);
				addInt("NMinimum", 0);
				addInt("NTray", 1);
				addInt("NErrMsg", 0);
				addInt("NDialog", 0);
				addInt("NSound", 0);
				addInt("NView", 0);
				addInt("NSysTable", 0);
				addInt("NOpacity", 100);
				addInt("NSBar", 1);
				addInt("NClmNameW", 180);		// frmMain のグリッド列幅
				addInt("NClmResultW", 110);
				addInt("NClmResTimeW", 110);
				addInt("NClmConnW", 100);
				addInt("NClmTimingW", 80);
				// The empty-string default keeps the SSoundFile getter from meeting DBNull, which
				// its string cast would reject.
				this.Columns.Add("SSoundFile", typeof(string)).DefaultValue = "";
			}

			private void addInt(string name, int def) {
				// DefaultValue is applied when a new row is created. Existing rows are not changed
				// by it.
				this.Columns.Add(name, typeof(int)).DefaultValue = def;
			}

			/// <summary>
			/// Both overrides are needed. GetRowType tells the table which row type it holds, and
			/// NewRowFromBuilder constructs it. Without them, NewRow() returns a plain DataRow and
			/// the typed properties cannot be reached.
			/// </summary>
			protected override Type GetRowType() {
				return typeof(dbmonEnvRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new dbmonEnvRow(builder);
			}
		}

		/// <summary>
		/// 環境情報の行
		/// </summary>
		public class dbmonEnvRow : DataRow {
			/// <summary>
			/// The constructor is internal, so code outside this assembly gets rows only from the
			/// table's NewRow.
			/// </summary>
			internal dbmonEnvRow(DataRowBuilder rb) : base(rb) {
			}

			/// <summary>
			/// Each property casts the cell directly, so a cell set to DBNull throws
			/// InvalidCastException on read. The column defaults keep new rows from starting that
			/// way.
			/// </summary>
			public int NFormType { get { return (int)this["NFormType"]; } set { this["NFormType"] = value; } }
			public int NIniPointType { get { return (int)this["NIniPointType"]; } set { this["NIniPointType"] = value; } }
			public int NXPoint { get { return (int)this["NXPoint"]; } set { this["NXPoint"] = value; } }
			public int NYPoint { get { return (int)this["NYPoint"]; } set { this["NYPoint"] = value; } }
			public int NWidth { get { return (int)this["NWidth"]; } set { this["NWidth"] = value; } }
			public int NHeight { get { return (int)this["NHeight"]; } set { this["NHeight"] = value; } }
			public int NMinimum { get { return (int)this["NMinimum"]; } set { this["NMinimum"] = value; } }
			public int NTray { get { return (int)this["NTray"]; } set { this["NTray"] = value; } }
			public int NErrMsg { get { return (int)this["NErrMsg"]; } set { this["NErrMsg"] = value; } }
			public int NDialog { get { return (int)this["NDialog"]; } set { this["NDialog"] = value; } }
			public int NSound { get { return (int)this["NSound"]; } set { this["NSound"] = value; } }
			public int NView { get { return (int)this["NView"]; } set { this["NView"] = value; } }
			public int NSysTable { get { return (int)this["NSysTable"]; } set { this["NSysTable"] = value; } }
			public int NOpacity { get { return (int)this["NOpacity"]; } set { this["NOpacity"] = value; } }
			public int NSBar { get { return (int)this["NSBar"]; } set { this["NSBar"] = value; } }
			public int NClmNameW { get { return (int)this["NClmNameW"]; } set { this["NClmNameW"] = value; } }
			public int NClmResultW { get { return (int)this["NClmResultW"]; } set { this["NClmResultW"] = value; } }
			public int NClmResTimeW { get { return (int)this["NClmResTimeW"]; } set { this["NClmResTimeW"] = value; } }
			public int NClmConnW { get { return (int)this["NClmConnW"]; } set { this["NClmConnW"] = value; } }
			public int NClmTimingW { get { return (int)this["NClmTimingW"]; } set { this["NClmTimingW"] = value; } }
			public string SSoundFile { get { return (string)this["SSoundFile"]; } set { this["SSoundFile"] = value; } }
		}
	}
}
