/*
 * Provides shared test helpers: it builds a throwaway data folder and points the app at it, seeds
 * connection and monitor-item rows, and reaches private fields and methods by reflection. It also
 * answers message boxes automatically and reads the history CSV. UI tests run inside Ui on a fresh
 * STA thread and wrap dialog-raising actions in Answer, which pumps messages through Pump. Test
 * parallelization is disabled because the environment variable and open forms are process-wide.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DBMon.Tests {
	/// <summary>
	/// テストの共通処理：データフォルダ、画面の非公開メンバー、メッセージボックスへの応答
	/// </summary>
	static class TestUtil {
		/// <summary>
		/// 新しいデータフォルダ（出荷時の dbmsInfo.xml, dbConnect.xml, MONItems.xml 入り）を作り、getDataPath がそこを返すようにする
		/// </summary>
		public static string NewDataDir() {
			// A GUID in the folder name gives every call its own directory, so tests never see
			// each other's files.
			string dir = Path.Combine(Path.GetTempPath(), "dbmon_test_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach (string fn in new[] { CommCls.FN_DBMS_XML, CommCls.FN_CONN_XML, CommCls.FN_ITEM_XML }) {
				// The shipped XML files must sit in the test output folder, or File.Copy throws.
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fn), Path.Combine(dir, fn));
			}
			Environment.SetEnvironmentVariable("CLICKONCE_DATA_DIRECTORY", dir);
			return dir;
		}

		/// <summary>
		/// SQLite のDBファイルにSQLを実行する
		/// </summary>
		public static void Sqlite(string file, params string[] sqls) {
			using (OdbcConnection conn = new OdbcConnection("Driver={SQLite3};Database=" + file + ";")) {
				conn.Open();
				foreach (string sql in sqls) {
					using (OdbcCommand cmd = new OdbcCommand(sql, conn)) {
						cmd.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// 接続情報を1件追加して nconn を返す（パスワードは暗号化して保持）
		/// </summary>
		public static int AddConn(DsConn ds, string title, int ndbms, string server, string db, string path, string uid, string passwd) {
			string enc = new clsCrypt(CommCls.CRYPT_KEY).DesEncodeStr(passwd);
			// Null in the first column leaves nconn to the table, and the assigned value is read
			// back from the row.
			DataRow row = ds.DBConnInfo.Rows.Add(null, title, ndbms, "", server, db, path, uid, enc);
			return (int)row["nconn"];
		}

		/// <summary>
		/// モニター項目を1件追加して nid を返す
		/// </summary>
		public static int AddItem(DsItem ds, string name, int nconn, string sql, string result) {
			// The display order is the current row count plus one, so items added one after
			// another get 1, 2, 3 and so on.
			DataRow row = ds.MONItems.Rows.Add(null, ds.MONItems.Rows.Count + 1, name, nconn, sql, 5, "ON", result, "");
			return (int)row["nid"];
		}

		public static T Get<T>(object o, string name) {
			// GetField returns null for a wrong name, so a typo fails here with
			// NullReferenceException.
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public static object Call(object o, string name, params object[] args) {
			return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		/// <summary>
		/// action の間に出たメッセージボックスを「タイトル:本文」で記録し、answers の順（尽きたらOK）で答える
		/// </summary>
		public static List<string> Answer(Action action, params DialogResult[] answers) {
			// 前のテストで破棄した画面宛てのメッセージを先に処理しておく（Mono ではこれでモーダルループが抜けてしまう）
			Pump(() => false, 200);
			List<string> shown = new List<string>();
			Queue<DialogResult> queue = new Queue<DialogResult>(answers);
			HashSet<Form> done = new HashSet<Form>();
			using (System.Windows.Forms.Timer tim = new System.Windows.Forms.Timer()) {
				tim.Interval = 50;
				tim.Tick += (s, e) => {
					foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) {
						// The timer keeps ticking while a box closes, so the done set makes sure
						// each box is recorded and answered only once.
						if (f.GetType().Name == "MessageBoxForm" && f.Visible && done.Add(f)) {
							shown.Add(f.Text + ":" + Get<string>(f, "msgbox_text"));
							// With answers Yes and No, the first box gets Yes, the second No, and
							// any third box gets OK.
							f.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.OK;
						}
					}
				};
				tim.Start();
				action();
				tim.Stop();
			}
			return shown;
		}

		/// <summary>
		/// until が真になるまで（最長 ms ミリ秒）メッセージを処理する
		/// </summary>
		public static void Pump(Func<bool> until, int ms) {
			Stopwatch sw = Stopwatch.StartNew();
			// Passing a condition that is always false, as Answer does, simply pumps messages for
			// about ms milliseconds.
			while (!until() && sw.ElapsedMilliseconds < ms) {
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// clsHist が開いたままの履歴ファイルを読む
		/// </summary>
		public static string[] HistLines(string dir) {
			string path = Path.Combine(dir, CommCls.FN_HIST_CSV);
			if (!File.Exists(path)) {
				return new string[0];
			}
			// FileShare.ReadWrite is required because the history writer keeps the file open;
			// without it the open throws IOException.
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.GetEncoding("Shift-JIS"))) {
				return sr.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		/// <summary>
		/// 画面を使うテストの本体を新しいスレッドで動かす（Mono では前のテストの画面のメッセージや状態が
		/// スレッドに残り、後のテストのグリッドや表示が遅れることがあるため）
		/// </summary>
		public static void Ui(Action body) {
			Exception error = null;
			Thread th = new Thread(() => {
				try {
					body();
				} catch (Exception ex) {
					error = ex;
				}
			});
			// WinForms forms and dialogs need an STA thread.
			th.SetApartmentState(ApartmentState.STA);
			th.Start();
			th.Join();
			if (error != null) {
				// The exception is rethrown on the test thread with its original stack trace, so
				// the test fails with the real cause.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
			}
		}
	}
}
