/*
 * Entry point that refuses to start a second instance and otherwise runs the main form. Any
 * security or other exception from startup or the message loop is shown in a message box instead
 * of ending the process with an error.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace DBMon
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // These must run before any form is created, so they come ahead of the duplicate check
            // and Application.Run.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                // ---- ２重起動チェック
                bool isDupli = false;
                try
                {
                    //自分自身のプロセス名を取得して同じ名前のプロセスの数を得る
                    Process[] ps = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                    // The current process is in the list itself, so more than one entry means
                    // another process with the same name is already running.
                    if (ps.Length > 1)
                    {
                        // 2重起動
                        isDupli = true;
                    }
                }
                catch (Exception)
                {
                }

                // If listing processes failed, isDupli is still false and the program starts
                // normally.
                if (isDupli)
                {
                    // 2重起動の場合
                    MessageBox.Show("ＤＢ変動モニターは既に起動しています。", "二重起動", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    Application.Run(new frmMain());
                }
            }
            catch (System.Security.SecurityException secEx)
            {
                string errMsg = "セキュリティエラーです。\r\n" + secEx.Message;
                errMsg += "\r\n補足：他ホストの共有フォルダで実行しようとした場合にもこのエラーになります。";
                MessageBox.Show(errMsg, "ＤＢ変動モニター", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                string errMsg = "例外発生：\r\n" + ex.Message;
                MessageBox.Show(errMsg, "ＤＢ変動モニター", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
