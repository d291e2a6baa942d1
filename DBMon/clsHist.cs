/*
 * Appends check results as CSV lines to dbmonHist.csv under the data path from CommCls, encoded as
 * Shift-JIS. The file stays open from construction until Close or Dispose, and each putOne call
 * writes and flushes one line.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace DBMon
{
    class clsHist
    {
        CommCls cCom;
        private string p_path;
        private StreamWriter p_sWrite;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsHist()
        {
            cCom = new CommCls();

            p_path = cCom.getDataPath() + @"\dbmonHist.csv";
            // Passing true appends to an existing history instead of overwriting it.
            p_sWrite = new StreamWriter(p_path, true, Encoding.GetEncoding("Shift-JIS"));

        }

        // ファイル切り離し
        public void Close()
        {
            p_sWrite.Close();
        }

        ///<summary>
        ///オブジェクトのリソースを解放します
        ///</summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// 履歴を1行ファイルに書き込む
        /// </summary>
        /// <param name="id">対象DB</param>
        /// <param name="date">チェック実行日時</param>
        /// <param name="result">判定結果</param>
        public bool putOne(int id, string date, string result)
        {
            bool rc = false;
            string outStr;

            // Fields are joined with ", ", and only the result is quoted and escaped; the date is
            // written as given. For example, id 3, date D and result a"b give 3, D, "a""b".
            outStr = id.ToString() + ", ";         // 対象DB
            outStr += date + ", ";               // チェック実行日時
            outStr += fmtCSV(result);             // 判定結果を転記

            try
            {
                p_sWrite.WriteLine(outStr);
                // Flushing after each line keeps written history on disk even if Close is never
                // reached.
                p_sWrite.Flush();
                rc = true;
            }
            catch (Exception ex)
            {
                cCom.MsgBoxErr("履歴の書き込みに失敗しました。", ex);
            }

            return rc;

        }

        // = CSV形式エンコード（ダブルクォートのエスケープ）
        private string fmtCSV(string src)
        {
            string dst;

            if (src == null)
            {
                src = "";
            }

            dst = src.Replace("\"", "\"\"");     // ダブルクォートはエスケープする
            dst = "\"" + dst + "\"";


            return dst;
        }

    }
}
