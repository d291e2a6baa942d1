/*
 * A pale yellow popup control that shows one chart point as three captioned lines: the value with
 * its unit and graph name, the date and time, and a memo. Callers set the values through
 * write-only properties, then call SetLabel, which writes the labels and sets the height from the
 * memo's line count given by calcLNum. The constructor records the default height and measures one
 * text line before SetLabel needs them. Any key press hides the popup.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace misaRo {
    /// <summary>
    /// チャートのデータをツールチップで表示するクラス
    /// </summary>
    public class GrpPopup : UserControl {

        /// <summary>
        /// These values reach the labels only when SetLabel runs; setting a property alone changes
        /// nothing on screen.
        /// </summary>
        private double p_num;
        private string p_unit;
        private string p_grpName;
        private DateTime p_date;
        private string p_memo;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblMemo;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblNum;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// 通常時のサイズを表す
        /// </summary>
        private int p_def_h;
        /// <summary>
        /// １行分のサイズ
        /// </summary>
        private int p_lin_h;

        /// <summary>
        /// InitializeComponent here never assigns components, so the null check leaves only the
        /// base disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.lblMemo = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblNum = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMemo
            // 
            this.lblMemo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblMemo.Location = new System.Drawing.Point(36, 32);
            this.lblMemo.Name = "lblMemo";
            this.lblMemo.Size = new System.Drawing.Size(144, 20);
            this.lblMemo.TabIndex = 6;
            // 
            // lblDate
            // 
            this.lblDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDate.Location = new System.Drawing.Point(36, 17);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(144, 20);
            this.lblDate.TabIndex = 7;
            this.lblDate.Text = "2000/01/01";
            // 
            // lblNum
            // 
            this.lblNum.Location = new System.Drawing.Point(36, 2);
            this.lblNum.Name = "lblNum";
            this.lblNum.Size = new System.Drawing.Size(144, 20);
            this.lblNum.TabIndex = 8;
            this.lblNum.Text = "0.00mmHg（XXX）";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 20);
            this.label3.TabIndex = 9;
            this.label3.Text = "メモ：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 20);
            this.label2.TabIndex = 10;
            this.label2.Text = "日付：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 20);
            this.label1.TabIndex = 11;
            this.label1.Text = "数値：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // GrpPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.Controls.Add(this.lblMemo);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblNum);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "GrpPopup";
            this.Size = new System.Drawing.Size(180, 50);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GrpPopup_KeyPress);
            this.ResumeLayout(false);

        }
        #endregion

        public GrpPopup() {
            InitializeComponent();
            // Defaults that SetLabel shows for any value not set beforehand; p_memo has no
            // default.
            p_num = 0;
            p_unit = "mmHg";
            p_grpName = "ＸＸＸ";
            p_date = DateTime.Now.Date;
            // Read after InitializeComponent, so it is the 50-pixel designer height unless scaling
            // has already changed it.
            p_def_h = Size.Height;
            //１行サイズ計算
            Graphics _g = CreateGraphics();
            //１行サイズの余裕分を足す
            SizeF _sizef = _g.MeasureString("m", lblMemo.Font);
            // Line height is the measured text height plus 2 px of margin.
            p_lin_h = Convert.ToInt32(_sizef.Height + 2);
            // 測るために作ったハンドルは捨て、親（GrpCtrl）に入ってから作り直させる（Mono は親の無いうちに
            // 作られたハンドルを親の下へ移さないので、表示しても画面に出ない）。
            _g.Dispose();
            DestroyHandle();
        }

        /// <summary>
        /// The properties are write-only; call SetLabel afterwards to show the new values.
        /// </summary>
        public double num {
            set { p_num = value; }
        }
        public string unit {
            set { p_unit = value; }
        }
        public string graphName {
            set { p_grpName = value; }
        }
        public DateTime date {
            set { p_date = value; }
        }
        public string memo {
            set { p_memo = value; }
        }
        /// <summary>
        /// ラベルにパラメータを設定する。
        /// </summary>
        public void SetLabel() {
            // The number uses the current culture's default format, so 120.5 with unit mmHg and
            // name A gives "120.5mmHg(A)".
            lblNum.Text = p_num.ToString() + p_unit + "(" + p_grpName + ")";
            lblDate.Text = p_date.ToShortDateString() + " " + p_date.ToShortTimeString();
            lblMemo.Text = p_memo;
            // At 15 half-width characters per line: with a line height of 14, no memo gives 50 -
            // 14 + 3 = 39, and three lines give 50 + 2 × 14 = 78.
            int _ln = calcLNum(p_memo, 15);
            if (_ln == 0) {
                // With no memo the popup shrinks by one line and the memo caption is disposed, so
                // later calls cannot show it again.
                this.Height = (p_def_h - p_lin_h) + 3;
                label3.Dispose();
            }
            else if (_ln < 2) {
                // The default height already fits one memo line.
                this.Height = p_def_h;
            }
            else {
                // Each line beyond the first adds one measured line height to the default height.
                this.Height = p_def_h + ((_ln - 1) * p_lin_h);
            }
        }
        /// <summary>
        /// 指定された文字列から行数を算出して返す。
        /// </summary>
        /// <param name="str">文字列。</param>
        /// <param name="lineSize">１行当たりの半角文字数。</param>
        /// <returns>行数。</returns>
        private int calcLNum(string str, int lineSize) {
            // An empty string gives 0, which SetLabel treats as having no memo.
            int _cnt = 0;
            // A null memo would throw here; GrpCtrl always assigns a string before SetLabel.
            if (str.Length > 0) {
                // Empty parts are kept, so "abc\n" counts as two lines.
                foreach (String _str in str.Split('\n')) {
                    _cnt++;
                    // Integer division happens before the cast, so each part adds its length
                    // divided by 15, rounded down. Example: 31 characters gives 1 + 2 = 3 lines.
                    double _res = (double)(_str.Length / lineSize);
                    _cnt += Convert.ToInt32(Math.Floor(_res));
                }
            }
            return _cnt;
        }

        /// <summary>
        /// Only hides the control, so a later Show can display it again.
        /// </summary>
        private void GrpPopup_KeyPress(object sender, KeyPressEventArgs e) {
            this.Hide();
        }
    }
}
