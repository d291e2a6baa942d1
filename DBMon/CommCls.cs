namespace DBMon {
    using System;
    using System.Data;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.IO;
    using System.Security.Cryptography;
    using System.Drawing;
    using System.Media;
    using System.Deployment.Application;

    class CommCls {
        // XML保存先ファイル名
        public const string FN_CONN_XML = "dbConnect.xml";
        public const string FN_DBMS_XML = "dbmsInfo.xml";
        public const string FN_DBMS2_XML = "dbmsInfo2.xml";
        public const string FN_ITEM_XML = "MONItems.xml";
        public const string FN_ENV_XML = "dbmonEnv.xml";
        public const string FN_HIST_CSV = "dbmonHist.csv";

        public const string CRYPT_KEY = "CRYPT_KEY_PLACEHOLDER";

        // PointType
        public enum PointType
        {
            WIN = 0,
            LAST,
            RB,
            RT,
            LB,
            LT,
        }

        /// <summary>
        /// Each value is a distinct power of two from 1 to 32, so the flags can be OR-ed into one
        /// int mask and tested bit by bit; for example DE_SERVER | DE_UID is 18.
        /// </summary>
        public enum DISENA_FLAG
        {
            DE_ODBC = 1,
            DE_SERVER = 2,
            DE_DB = 4,
            DE_PATH = 8,
            DE_UID = 16,
            DE_PASSWD = 32,
        }

        // TBLIST_FLAG
        public enum TBLIST_FLAG {
            /// <summary>
            /// These start at 256, above DISENA_FLAG's highest bit of 32, so both enums can share
            /// one mask without their bits overlapping.
            /// </summary>
            TB_SCHEMA = 256,
            TB_OWNER = 512,
            SYS_SQL = 1024,
        }

        // プログラム情報        
        private string p_prg_name;
        private string p_prg_cpyrght;
        private string p_prg_ver;
        private string p_prg_build;
        private string p_prg_rev;

        // 背景色
        private System.Drawing.Color DATAERRColor = System.Drawing.Color.Orange;
        private System.Drawing.Color DATAERRColor2 = System.Drawing.Color.DarkOrange;

        /// <summary>
        /// This and the properties below return null until getAssInfo has filled the fields.
        /// </summary>
        public string PrgName {
            get { return p_prg_name; }
        }
        public string PrgCopyright {
            get { return p_prg_cpyrght; }
        }
        public string PrgVer {
            get { return p_prg_ver; }
        }
        public string PrgBuild {
            get { return p_prg_build; }
        }
        public string PrgRevison {
            get { return p_prg_rev; }
        }

        public CommCls()
        {
        }

        public void getAssInfo()
        {
            Assembly oAssBase = Assembly.GetExecutingAssembly();
            // アセンブリ情報
            Attribute[] attrs = Attribute.GetCustomAttributes(oAssBase);
            foreach (Attribute attr in attrs)
            {
                if (attr.GetType() == typeof(System.Reflection.AssemblyTitleAttribute))
                {
                    p_prg_name = ((AssemblyTitleAttribute)attr).Title;
                }
                else if (attr.GetType() == typeof(System.Reflection.AssemblyCopyrightAttribute))
                {
                    p_prg_cpyrght = ((AssemblyCopyrightAttribute)attr).Copyright;
                }
            }
            // バージョン
            p_prg_ver = oAssBase.GetName().Version.Major.ToString();
            p_prg_ver += ".";
            p_prg_ver += oAssBase.GetName().Version.Minor.ToString();
            // ビルド
            p_prg_build = oAssBase.GetName().Version.Build.ToString();
            // リビジョン
            p_prg_rev = oAssBase.GetName().Version.Revision.ToString();

        }

        private string getCurPath()
        {
	        string strPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
	        // Location is the full path of the loaded assembly file, so GetDirectoryName leaves
	        // the folder the program runs from.
	        strPath = System.IO.Path.GetDirectoryName(strPath);
	        return strPath;
        }

        public string getDataPath() {
            string dbPath = "";
            // ClickOnceで配置されているか
            if (ApplicationDeployment.IsNetworkDeployed) {
                dbPath = ApplicationDeployment.CurrentDeployment.DataDirectory;
            } else {
                dbPath = getCurPath();
            }
            return dbPath;
        }

        public void MsgBox(string strErr, string strCap)
        {
            MessageBox.Show(strErr, strCap, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                                                    MessageBoxDefaultButton.Button1);
        }

        // Information dialog with specific title
        public void MsgBoxInf(string strMsg, string strCap){
            MessageBox.Show(strMsg, strCap, MessageBoxButtons.OK, MessageBoxIcon.None,
                                                                    MessageBoxDefaultButton.Button1);
        }

        public void MsgBoxErr(string strMsg, Exception ex)
        {
            string strErr;
            strErr = strMsg + "\r\n(" + ex.Message + ")";
            MsgBox(strErr, "例外発生");
        }

        public void MsgBoxAPI(string strMsg)
        {
            string strErr;
            // GetLastWin32Error is only meaningful right after a P/Invoke call declared with
            // SetLastError, so this must be called immediately after the failing API call.
            strErr = strMsg + "(" + System.Runtime.InteropServices.Marshal.GetLastWin32Error().ToString() + ")";
            MsgBox(strErr, "APIエラー");
        }
        public void MsgBoxCon(ConstraintException ex)
        {
            MsgBox("同名の項目が既に登録されています。", "重複エラー");
        }

        public void MsgBoxPara(string strMsg)
        {
            MsgBox(strMsg, "パラメタエラー");
        }

        public bool MsgBoxYN(string strMsg)
        {
            DialogResult dr;
            bool fYN = false;

            // Button2 (Cancel) is the default, so pressing Enter does not confirm; any result
            // other than OK, including closing the dialog, gives false.
            dr = MessageBox.Show(strMsg, "確認", MessageBoxButtons.OKCancel,MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (dr == DialogResult.OK)
            {
                fYN = true;
            }
            return fYN;

        }

        public DialogResult MsgBoxYNC(string strMsg)
        {
            DialogResult dr;

            // Cancel is the default button, and the raw Yes, No or Cancel result is returned for
            // the caller to branch on.
            dr = MessageBox.Show(strMsg, "確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);

            return dr;
        }

        // "true"と"false"はbool型に変換できないため
        //     : false なら "0", "OFF", "NO", "FALSE"
        //     : true ならそれ以外
        public bool S2B(string s)
        {
            bool b = true;
            // Null and empty give false. Other text is upper-cased before matching, so "off" or
            // "False" give false, while "yes", "2" or "abc" give true.
            if (s == null || s.Length == 0) b = false;
            else {
                // 小文字だったら、大文字に変換します
                s = s.ToUpper();
                switch (s) {
                    case "0":
                    case "OFF":
                    case "NO":
                    case "FALSE":
                        b = false;
                        break;
                    default:
                        b = true;
                        break;
                }
            }
            return b;
        }

        // 0 なら false, 0 以外なら true
        public bool I2B(int i){
            bool b = true;
            // Any nonzero value, including negatives such as -1, gives true.
            switch (i) {
                case 0:
                    b = false;
                    break;
                default:
                    b = true;
                    break;
            }
            return b;
        }

        // boolean値を0/1に変換
        // true : 1, false : 0
        public int B2I(bool b) {
            if (b) {
                return 1;
            } else {
                return 0;
            }
        }

        // object値を文字列化(NULLなら NULLを返す)
        public string ToS(object o) {
            string s = null;
            // Both null and DBNull.Value give null, so callers need only one null test instead of
            // getting DBNull's empty string.
            if ( o != null && o != DBNull.Value)
                s = o.ToString();

            return s;
        }

        // 指定ファイルの再生を開始する
        public void playSnd(string wavfile) {
            using (System.Media.SoundPlayer player = new System.Media.SoundPlayer(wavfile)) {
                // Play starts playback and returns without waiting for the sound to finish.
                player.Play();
            }
        }

        // DataGridView(ボタン以外)のキー値に合致する行番号を取得
        public int findPosition(DataGridView dgv, string clmName, object key) {
            int ret = 0;
            foreach (DataGridViewRow row in dgv.Rows) {
                // object.Equals is used on the cell value, so the key must have the same type as
                // the cell; a string "5" does not match a boxed int 5.
                if (Equals(row.Cells[clmName].Value, key)) {
                    break;
                }
                ret++;
            }
            // 見つからなかった場合は、行数-1
            if (ret >= dgv.Rows.Count) {
                ret = dgv.Rows.Count - 1;
            }
            return ret;
        }

        // DataViewのindex位置から、dir分移動した行の表示順を入れ替えます。(場合によってはこの処理で落ちます)
        public bool swapRow(DataView dv, int index, int dir) {
            bool ret = false;
            // 間違った処理方法を習得してしまったので学習を兼ねて、
            //      1. 入れ替える対象の値を1つ変数(中継用)に代入
            //      2. 他方の値を入れ替える対象の値へ代入
            //      3. 中継用の値を他方の値へ代入
            // 上記の手順で入れ替えます。

            DataRowView row;
            // 選択行のインスタンス取得
            row = dv[index];

            // 移動後の行位置計算
            index += dir;       // 移動する(正/負)の方向に１行移動するので、index = index + 1 or index = index - 1

            // 移動後のレコードがはみ出しチェック
            if (index >= 0 && index < dv.Count) {
                DataRowView subrow = dv[index];
                Object tmp = subrow["nsort"];
                subrow["nsort"] = row["nsort"];
                row["nsort"] = tmp;
                ret = true;
            }
            return ret;
        }

        // DataGridView の選択行に結び付いたデータ行（選択が無ければ null）
        public DataRowView curRowView(DataGridView dgv) {
            // CurrentRow is null when the grid has no current row, for example when it is empty.
            if (dgv.CurrentRow == null) {
                return null;
            }
            // The cast needs the grid to be bound to a DataView or DataTable so that each bound
            // item is a DataRowView.
            return (DataRowView)dgv.CurrentRow.DataBoundItem;
        }

        // コード値の列（clmName）を、tbl の主キーで引いた行の dispName 列で表示する（CellFormatting 用）
        public void fmtLookup(DataGridView dgv, DataGridViewCellFormattingEventArgs e, string clmName, DataTable tbl, string dispName) {
            // Only the named column is changed. Rows.Find needs tbl to have a primary key. When no
            // row matches, e.Value keeps the raw code and FormattingApplied stays false, so
            // default formatting still runs.
            if (dgv.Columns[e.ColumnIndex].Name == clmName) {
                DataRow row = tbl.Rows.Find(e.Value);
                if (row != null) {
                    e.Value = row[dispName].ToString();
                    e.FormattingApplied = true;
                }
            }
        }

        public void setDataErrRowColor(DataGridView dgv, int index) {
            // A separate darker selection color keeps the error mark visible while the row is
            // selected.
            dgv.Rows[index].DefaultCellStyle.BackColor = DATAERRColor;
            dgv.Rows[index].DefaultCellStyle.SelectionBackColor = DATAERRColor2;
        }

        public void unsetRowColor(DataGridView dgv, int index) {
            // The row is reset to the grid's default colors, undoing setDataErrRowColor.
            dgv.Rows[index].DefaultCellStyle.BackColor = dgv.DefaultCellStyle.BackColor;
            dgv.Rows[index].DefaultCellStyle.SelectionBackColor = dgv.DefaultCellStyle.SelectionBackColor;
        }
    }
}
