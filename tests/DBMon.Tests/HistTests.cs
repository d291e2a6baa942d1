/*
 * Tests the history view and the graph. Lines written by clsHist must read back into HistCSV
 * unchanged. An unreadable line is reported by its line number, and the rows before it are kept.
 * frmGraph filters each series by its start and end dates and hands it to GrpCtrl. The graph test
 * reaches private GrpCtrl members through TestUtil.Call and TestUtil.Get to click inside a bar and
 * read the popup.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DKGraph;
using Xunit;

namespace DBMon.Tests {
	/// <summary>
	/// 履歴表示（frmHist）とグラフ（frmGraph, DKGraph.GrpCtrl）
	/// </summary>
	public class HistTests {
		[Fact]
		public void Hist_ReadsBackWhatClsHistWrote() {
			TestUtil.Ui(() => {
				TestUtil.NewDataDir();
				DsItem dsi = new DsItem();
				int id = TestUtil.AddItem(dsi, "件数", 1, "SELECT 1", "");
				DateTime d1 = new DateTime(2026, 12, 1, 9, 30, 0);
				clsHist h = new clsHist();
				// A value with a comma and quotes checks that the line is quoted on writing and
				// restored exactly on reading.
				h.putOne(id, d1.ToString(), "a, \"b\"");
				h.putOne(id, d1.AddDays(1).ToString(), "日本語");
				frmHist f = null;
				var msgs = TestUtil.Answer(() => { f = new frmHist(dsi); f.Show(); });
				// The form reads the file while this writer still has it open; the writer is
				// closed only afterwards.
				h.Close();
				Assert.Empty(msgs);
				Assert.Equal(new object[] { id, d1, "a, \"b\"", id, d1.AddDays(1), "日本語" },
					dsi.HistCSV.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
				DataGridView dgv = TestUtil.Get<DataGridView>(f, "dgvHist");
				// The nid cell shows the item's name rather than its number.
				Assert.Equal("件数", dgv.Rows[1].Cells["nid"].FormattedValue);
				Assert.Equal("日本語", dgv.Rows[1].Cells["cresult"].Value);
				f.Dispose();
			});
		}

		[Fact]
		public void Hist_ReportsALineThatCannotBeRead() {
			TestUtil.Ui(() => {
				string dir = TestUtil.NewDataDir();
				File.WriteAllText(Path.Combine(dir, CommCls.FN_HIST_CSV), "1, " + DateTime.Now + ", \"5\"\r\nこわれた行\r\n");
				DsItem dsi = new DsItem();
				frmHist f = null;
				var msgs = TestUtil.Answer(() => { f = new frmHist(dsi); });
				Assert.StartsWith("例外発生:履歴ファイルの2行目が読めません。", msgs.Single());
				Assert.Equal(1, dsi.HistCSV.Rows.Count);
				f.Dispose();
			});
		}

		[Fact]
		public void Graph_DateRangeFiltersTheSeries_TextItemsCannotBeTicked() {
			TestUtil.Ui(() => {
				TestUtil.NewDataDir();
				DsItem dsi = new DsItem();
				int num = TestUtil.AddItem(dsi, "件数", 1, "SELECT 1", "");
				int txt = TestUtil.AddItem(dsi, "名前", 1, "SELECT 1", "");
				DateTime day = DateTime.Today.AddDays(-2);
				for (int i = 0; i < 3; i++) {
					// The values 0, 10 and 20 are recorded at 10:00 on three days in a row; the
					// other item holds only the text abc.
					dsi.HistCSV.Rows.Add(num, day.AddDays(i).AddHours(10), (i * 10).ToString());
				}
				dsi.HistCSV.Rows.Add(txt, day, "abc");
				frmGraph f = new frmGraph(dsi);
				DataGridView dgv = TestUtil.Get<DataGridView>(f, "dgvItem");
				GrpCtrl grp = TestUtil.Get<GrpCtrl>(f, "grpCtrl");
				var msgs = TestUtil.Answer(() => {
					f.Show();
					TestUtil.Get<Button>(f, "btnDrow").PerformClick();
					// The item whose history is text has its check box disabled, so clicking both
					// rows ticks only the first.
					Assert.False(((DataGridViewCheckBoxCellEx)dgv.Rows[1].Cells["ckSelect"]).Enabled);
					foreach (int row in new[] { 0, 1 }) {
						TestUtil.Call(dgv, "OnCellContentClick", new DataGridViewCellEventArgs(dgv.Columns["ckSelect"].Index, row));
					}
					Assert.Equal(new object[] { true, false }, dgv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ckSelect"].FormattedValue));
					dgv.Rows[0].Cells["cmbType"].Value = "棒";
					TestUtil.Get<CheckBox>(f, "ckStart").Checked = true;
					// Start and end on the middle day keep its 10:00 value, so the end date covers
					// the whole day and the result is just 10.
					TestUtil.Get<DateTimePicker>(f, "dtpStart").Value = day.AddDays(1);
					TestUtil.Get<CheckBox>(f, "ckEnd").Checked = true;
					TestUtil.Get<DateTimePicker>(f, "dtpEnd").Value = day.AddDays(1);
					TestUtil.Get<Button>(f, "btnDrow").PerformClick();
				});
				// The first draw runs with nothing ticked, which produces the one refusal; the
				// second draw makes a single bar graph.
				Assert.Equal("パラメタエラー:対象が選択されていません。", msgs.Single());
				GrpParam prm = grp.Graphs.Single();
				Assert.Equal(GrpParam.GrpTypes.BAR, prm.Type);
				Assert.Equal(new[] { "10" }, ((DataView)prm.DataSource).Cast<DataRowView>().Select(r => (string)r["cresult"]));
				// 棒の中をクリックすると、その値と日付のポップアップが出る
				int x = (int)TestUtil.Call(grp, "calcX", day.AddDays(1).AddHours(10));
				// The point is two units past the zero line through substY, at the middle day's x,
				// which lies inside the bar of value 10.
				int y = (int)TestUtil.Call(grp, "substY", TestUtil.Get<int>(grp, "p_zero_y") + 2);
				TestUtil.Call(grp, "GrpCtrl_MouseDown", grp, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
				// Messages are pumped for 300 ms so the popup can appear before it is read.
				TestUtil.Pump(() => false, 300);
				misaRo.GrpPopup pop = TestUtil.Get<misaRo.GrpPopup>(grp, "grpPopup");
				Assert.StartsWith("10", TestUtil.Get<Label>(pop, "lblNum").Text);
				Assert.True(pop.Visible);
				Assert.StartsWith(day.AddDays(1).ToShortDateString(), TestUtil.Get<Label>(pop, "lblDate").Text);
				f.Dispose();
			});
		}
	}
}
