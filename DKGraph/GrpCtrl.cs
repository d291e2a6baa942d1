/*
 * Draws one or more date-versus-value series as bars or joined dots on a shared date axis, with
 * dashed Y grid lines, date labels and optional value labels, and shows a popup with a point's
 * details when it is clicked. Load creates the Graphics, font, pens and formats that every drawing
 * method uses, so Load must run before any drawing. Each Draw recomputes the per-series ranges
 * (setRange) and the combined scale (setScale), which also sets the left margin, then draws the
 * axes and each series. Heights are computed upward from the bottom edge and flipped to screen
 * coordinates by substY. Point2Row repeats the drawing geometry to find which point a click hit.
 */
using misaRo;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;

namespace DKGraph {
    /// <summary>
    /// グラフ表示用のＣｔｌ。
    /// </summary>
    public class GrpCtrl : UserControl {
        #region 定数
        /// <summary>
        /// 左・右の余白。
        /// </summary>
        const int BLANK_SIDE = 10;
        /// <summary>
        /// 上・下の余白。
        /// </summary>
        const int BLANK_TOP = 18;
        /// <summary>
        /// ドットの最大サイズ。
        /// </summary>
        const int DOT_MAX = 9;
        #endregion
        #region メンバ
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblUnit;
        /// <summary>
        /// Detail popup, a child control shown by a click and hidden by every click and every
        /// Draw(true).
        /// </summary>
        private misaRo.GrpPopup grpPopup;

        /// <summary>
        /// スケールの同期を行うか。
        /// </summary>
        private bool p_sync;
        /// <summary>
        /// Ｙ軸のスケールを０スタートか？
        /// </summary>
        private bool p_zflg;
        /// <summary>
        /// 表示するグラフ。
        /// </summary>
        private GrpParam[] p_grps;
        /// <summary>
        /// 各グラフの表示スケール（p_syncがfalseの時に使用）。
        /// </summary>
        private GrpRange[] p_ranges;
        /// <summary>
        /// グラフの表示スケール（p_syncがtrueの時に使用）。
        /// </summary>
        private GrpRange p_scale;
        /// <summary>
        /// グラフ描画の０点のＸ座標。
        /// </summary>
        private int p_zero_x;
        /// <summary>
        /// グラフ描画の０点のＹ座標。
        /// </summary>
        private int p_zero_y;
        /// <summary>
        /// ﾌｫｰﾑ上右端の座標
        /// </summary>
        private int p_max_x;
        /// <summary>
        /// ﾌｫｰﾑ上下端の座標
        /// </summary>
        private int p_max_y;
        /// <summary>
        /// グラフ表示エリアの縦幅。
        /// </summary>
        private int p_size_y;
        /// <summary>
        /// グラフ表示エリアの横幅。
        /// </summary>
        private int p_size_x;
        /// <summary>
        /// 左端に表示する文字用のフォント（半角にしなければならない）。
        /// </summary>
        private Font p_font;
        /// <summary>
        /// 左端に表示するフォントのサイズ。
        /// </summary>
        private SizeF p_sizef;
        /// <summary>
        /// グラフ用のグラフィック。
        /// </summary>
        private Graphics g;
        /// <summary>
        /// 文字列を中央揃えで描画する時に使用するフォーマット。
        /// </summary>
        private StringFormat StrFmtCenter;
        /// <summary>
        /// 文字列を右揃えで描画する時に使用するフォーマット。
        /// </summary>
        private StringFormat StrFmtRight;
        /// <summary>
        /// 黒の線を描くのに使うペン（水平・垂直の軸）。
        /// </summary>
        private Pen pen_b;
        /// <summary>
        /// グレーの線を描くのに使うペン（目盛りの線）。
        /// </summary>
        private Pen pen_g;
        /// <summary>
        /// 黒の文字を描くのに使うブラシ。
        /// </summary>
        private SolidBrush brsh_b;
        #endregion
        #region コンストラクタ・デストラクタ
        /// <summary>
        /// p_font is set only in Load, so a non-null value shows that the drawing objects were
        /// created and must be released.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // Load で作った描画用のオブジェクトを解放する
            if (disposing && (p_font != null)) {
                g.Dispose();
                p_font.Dispose();
                pen_b.Dispose();
                pen_g.Dispose();
                brsh_b.Dispose();
                StrFmtCenter.Dispose();
                StrFmtRight.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.grpPopup = new misaRo.GrpPopup();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(44, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(253, 16);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "タイトル";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblTitle.Visible = false;
            // 
            // lblUnit
            // 
            this.lblUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblUnit.BackColor = System.Drawing.Color.White;
            this.lblUnit.Font = new System.Drawing.Font("Tahoma", 6F);
            this.lblUnit.Location = new System.Drawing.Point(0, 261);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(32, 10);
            this.lblUnit.TabIndex = 0;
            this.lblUnit.Text = "グラフ";
            // 
            // grpPopup
            // 
            this.grpPopup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.grpPopup.Location = new System.Drawing.Point(0, 18);
            this.grpPopup.Name = "grpPopup";
            this.grpPopup.Size = new System.Drawing.Size(180, 50);
            this.grpPopup.TabIndex = 2;
            this.grpPopup.TabStop = false;
            this.grpPopup.Visible = false;
            // 
            // GrpCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.Controls.Add(this.grpPopup);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblTitle);
            this.Name = "GrpCtrl";
            this.Size = new System.Drawing.Size(297, 271);
            this.Load += new System.EventHandler(this.GrpCtrl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GrpCtrl_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GrpCtrl_MouseDown);
            this.Resize += new System.EventHandler(this.GrpCtrl_Resize);
            this.ResumeLayout(false);

        }
        #endregion
        public GrpCtrl() {
            //デザイナが必要です。
            InitializeComponent();
        }
        #endregion
        #region 描画
        /// <summary>
        /// LOADイベント。
        /// </summary>
        private void GrpCtrl_Load(object sender, EventArgs e) {
            // g draws straight onto the control's surface; Resize replaces it, and BmpCopy swaps
            // it for a bitmap's Graphics for a while.
            g = this.CreateGraphics();
            // A monospace font gives every digit the same width, which calcSize relies on to
            // measure a label from its character count.
            p_font = new Font(FontFamily.GenericMonospace, 7, FontStyle.Regular);
            p_sizef = g.MeasureString("0", p_font);
            // Both flags are reset here, so ScaleSync and RangeZero set before Load is raised are
            // overwritten and take effect only when set afterwards.
            p_sync = false;
            p_zflg = false;
            p_zero_x = 40;
            // The bottom margin is two text lines plus 4 pixels, leaving room for the date labels
            // under the X axis; e.g. a 10-pixel line height gives 24.
            p_zero_y = Convert.ToInt32(p_sizef.Height * 2) + 4;
            // These sizes use the provisional left margin of 40; setScale replaces it at the first
            // draw.
            calcSizes();
            StrFmtCenter = new StringFormat();
            StrFmtCenter.Alignment = StringAlignment.Center;
            StrFmtCenter.LineAlignment = StringAlignment.Center;
            StrFmtRight = new StringFormat();
            StrFmtRight.Alignment = StringAlignment.Far;
            StrFmtRight.LineAlignment = StringAlignment.Center;
            pen_b = new Pen(Color.Black);
            pen_g = new Pen(Color.Gray);
            pen_g.DashStyle = DashStyle.Dash;
            brsh_b = new SolidBrush(Color.Black);
        }
        /// <summary>
        /// グラフを描画する。
        /// </summary>
        public void Draw() {
            Draw(true);
        }
        /// <summary>
        /// グラフを描画する（ペイントからは、表示中のポップアップを隠さずに描き直す。
        /// Mono ではポップアップを表示するとこの画面のペイントが起きるため）。
        /// </summary>
        private void Draw(bool bHidePop) {
            // With no graphs the method returns without clearing or drawing anything.
            if ((p_grps != null) && (p_grps.Length > 0)) {
                if (bHidePop) { HidePop(); }
                g.Clear(Color.White);
                // drawScale must run first: it rebuilds p_ranges and p_scale, including the left
                // margin, which drawOneGrp and calcX read.
                drawScale();
                // Only the first graph's unit is shown, even when the graphs have different units.
                lblUnit.Text = p_grps[0].Unit;
                GrpRange rng;
                int t = 0;
                rng = this.p_scale;
                foreach (GrpParam grp in p_grps) {
                    // With sync off each graph takes its own range from p_ranges, which is in the
                    // same order as p_grps; with sync on all graphs share p_scale.
                    if (!p_sync) {
                        rng = p_ranges[t++];
                    }
                    drawOneGrp(grp, rng);
                }
            }
        }
        /// <summary>
        /// ポップアップを隠す。
        /// </summary>
        public void HidePop() {
            this.grpPopup.Hide();
        }
        /// <summary>
        /// 文字列のサイズを計算して返す。
        /// </summary>
        /// <param name="length">半角文字数。</param>
        /// <returns></returns>
        private int calcSize(float length) {
            // Width of one '0' times the character count, plus one pixel, rounded; e.g. a 5-pixel
            // digit and 2.5 characters give 13.5, which rounds to 14.
            float _res = (p_sizef.Width * length) + 1;
            return Convert.ToInt32(_res);
        }
        /// <summary>
        /// 線タイプのグラフで使用。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private Rectangle getLineRect(int x, int y, int size) {
            // A square of side 2*size+1 centred on (x, y); e.g. size 4 gives a 9x9 square from
            // x-4. It is both the drawn dot and the click target in Point2Row.
            Rectangle _rct = new Rectangle();
            _rct.X = x - size;
            _rct.Width = (size * 2) + 1;
            _rct.Y = y - size;
            _rct.Height = _rct.Width;
            return _rct;
        }
        /// <summary>
        /// 棒タイプのグラフで使用。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private Rectangle getBarRect(int x, int y, int size) {
            // A bar of width 2*size+1 centred on x, running from the value's screen y down to the
            // X axis at substY(p_zero_y); y is already a screen coordinate here.
            return new Rectangle() {
                X = x - size,
                Width = (size * 2) + 1,
                Y = y,
                Height = (substY(p_zero_y) - y),
            };
        }
        /// <summary>
        /// 指定されたＧＲＰを描画する。
        /// </summary>
        /// <param name="grp"></param>
        /// <param name="rng"></param>
        private void drawOneGrp(GrpParam grp, GrpRange rng) {
            double num;
            bool values = false;
            int x, y;
            int s_x = 0;
            int s_y = 0;
            bool fflg = true;
            Rectangle rect = new Rectangle();
            SolidBrush sb = new SolidBrush(grp.ForeColor);
            Pen p = new Pen(grp.ForeColor);
            int dsiz;
            DataView dv = (DataView)grp.DataSource;
            dsiz = calcDotSize();
            // An empty DataView draws nothing, not even the reference line.
            if (dv.Count > 0) {
                // Value labels are shown only when the width of the range maximum's text plus 2 is
                // less than the pixel spacing per row; e.g. 300 pixels over 30 rows gives 10, too
                // narrow for a 3-digit label of 16.
                if ((calcSize(rng.MaxY.ToString().Length) + 2) <
                   ((p_max_x - p_zero_x) / dv.Count)) {
                    values = true;
                }
                // Rows are drawn in DataView order, and for LINE graphs that order decides which
                // points are joined.
                foreach (DataRowView drv in dv) {
                    x = calcX(drv[grp.Member_X]);
                    y = substY(calcY(drv[grp.Member_Y], rng));
                    switch (grp.Type) {
                    case GrpParam.GrpTypes.LINE:
                        rect = getLineRect(x, y, dsiz);
                        g.FillEllipse(sb, rect);
                        // The first row has no previous point, so joining segments start from the
                        // second row.
                        if (!fflg) {
                            g.DrawLine(p, s_x, s_y, x, y);
                        }
                        break;
                    case GrpParam.GrpTypes.BAR:
                        rect = getBarRect(x, y, dsiz);
                        g.FillRectangle(sb, rect);
                        break;
                    }
                    fflg = false;
                    // This point is kept so the next LINE row draws its segment from it.
                    s_x = x;
                    s_y = y;
                    if (values) {
                        num = Convert.ToDouble(drv[grp.Member_Y]);
                        // The value label is centred on x and raised above the top of the dot or
                        // bar by half the font size plus one.
                        int _y2 = (rect.Y - Convert.ToInt32((p_font.Size / 2) + 1));
                        g.DrawString(num.ToString(), p_font, brsh_b, x, _y2, StrFmtCenter);
                    }
                }
                if (grp.StandardLine) {
                    y = substY(calcY(grp.StandardNum, rng));
                    // The series pen is made dashed only after every point is drawn, so the
                    // joining segments stay solid.
                    p.DashStyle = DashStyle.Dash;
                    g.DrawLine(p, p_zero_x, y, p_zero_x + p_size_x, y);
                }
            }
            sb.Dispose();
            p.Dispose();
        }
        /// <summary>
        /// 算出が必要なサイズ用変数の算出をおこなう。
        /// </summary>
        private void calcSizes() {
            // p_max_x and p_max_y are the far ends of the plot, measured from the left and from
            // the bottom; the sizes are what remains after the zero offsets. E.g. a 297x271
            // control with p_zero_x 40 and p_zero_y 24 gives p_size_x 247 and p_size_y 229.
            p_max_x = this.Size.Width - BLANK_SIDE;
            p_max_y = this.Size.Height - BLANK_TOP;
            p_size_x = p_max_x - p_zero_x;
            p_size_y = p_max_y - p_zero_y;
        }
        /// <summary>
        /// Ｙ座標を反転する。
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        private int substY(int y) {
            // Turns a height measured upward from the bottom edge into a screen Y; e.g. with
            // height 271, 24 becomes 247.
            return this.Size.Height - y;
        }
        /// <summary>
        /// 各グラフのレンジを算出する。
        /// </summary>
        private void setRange() {
            // Rebuilt from the current DataSource rows on every call, so data changes appear at
            // the next Draw.
            p_ranges = new GrpRange[p_grps.Length];
            DataView dv;
            int t = 0;
            GrpRange rng;
            DateTime d;
            double n;
            foreach (GrpParam grp in p_grps) {
                rng = new GrpRange();
                dv = (DataView)grp.DataSource;
                // GrpRange setters only move a bound outward, so assigning each row to both max
                // and min leaves the extremes of the data.
                foreach (DataRowView drv in dv) {
                    // 日付
                    d = Convert.ToDateTime(drv[grp.Member_X]);
                    rng.MaxX = d;
                    rng.MinX = d;
                    // 数値
                    n = Convert.ToDouble(drv[grp.Member_Y]);
                    rng.MaxY = n;
                    rng.MinY = n;
                }
                // Setting 0 lowers the minimum only when every value is non-negative, since MinY
                // never rises above an earlier smaller value.
                if (this.p_zflg) {
                    rng.MinY = 0;
                }
                // Feeding the reference value into both bounds widens the range to include it, so
                // the reference line lies inside the plot.
                if (grp.StandardLine) {
                    rng.MaxY = grp.StandardNum;
                    rng.MinY = grp.StandardNum;
                }
                // A single repeated value would give a zero-height range, so it is widened: all 5
                // gives 4..6, all 1 gives 1..2, all 0 gives 0..1.
                if (rng.MaxY == rng.MinY) {
                    rng.MaxY += 1;
                    if (rng.MinY > 1) {
                        rng.MinY -= 1;
                    }
                }
                p_ranges[t++] = rng;
            }
            // Combines the ranges just built into p_scale, which also resizes the left margin.
            setScale();
        }
        /// <summary>
        /// スケールを決定する。
        /// </summary>
        private void setScale() {
            p_scale = new GrpRange();
            bool flg = true;
            // X bounds cover all graphs; Y bounds cover all graphs only with sync on, otherwise
            // they are the first graph's, which then drive the Y grid and labels.
            foreach (GrpRange rng in p_ranges) {
                p_scale.MaxX = rng.MaxX;
                p_scale.MinX = rng.MinX;
                if (p_sync || flg) {
                    p_scale.MaxY = rng.MaxY;
                    p_scale.MinY = rng.MinY;
                    flg = false;
                }
            }
            if (this.p_zflg) {
                p_scale.MinY = 0;
            }
            // With no rows in any graph the bounds stay inverted, so X falls back to today's date
            // and Y to 0.
            if (p_scale.MaxX < p_scale.MinX) {
                p_scale.MinX = p_scale.MaxX = DateTime.Now.Date;
            }
            if (p_scale.MaxY < p_scale.MinY) {
                p_scale.MinY = p_scale.MaxY = 0;
            }
            // The left labels need the digits of MaxY, plus room for a decimal digit and point
            // when the span is under 2, because the tick pitch then drops below 1; e.g. MinY 0 and
            // MaxY 1 give "1" plus 2, so 3 characters for labels like 0.1.
            string _num = p_scale.MaxY.ToString();
            int _cnt = _num.Length;
            if ((p_scale.MaxY - p_scale.MinY) < 2) {
                _cnt++;
                if (_num.IndexOf('.') == -1) {
                    _cnt++;
                }
            }
            // Left margin is sized to the widest Y label; this overwrites the fixed 40 set in
            // Load, so calcSizes runs again to fit p_size_x to it.
            p_zero_x = BLANK_SIDE + calcSize(_cnt);
            calcSizes();
        }
        /// <summary>
        /// 目盛りを描画する。
        /// </summary>
        private void drawScale() {
            string _str;
            int x, y, s_x = 0;
            // Ranges and scale are recomputed on every draw, so p_zero_x and the plot size follow
            // the current data.
            setRange();
            setScale();
            //線を描く
            g.DrawLine(pen_b, p_zero_x, substY(p_zero_y), p_max_x, substY(p_zero_y));
            g.DrawLine(pen_b, p_zero_x, substY(p_zero_y), p_zero_x, substY(p_max_y));
            //日付を描く
            int _xx = calcSize(5) + 2;
            // Walks one day at a time from MinX to MaxX inclusive, so the loop runs one more time
            // than the day count used by calcX.
            for (DateTime dt = p_scale.MinX.Date; dt <= p_scale.MaxX.Date; dt = dt.AddDays(1)) {
                _str = dt.Date.Month.ToString("00") + "/" + dt.Date.Day.ToString("00");
                // Shifting left by half of five characters centres the label on the day's position
                // from calcX.
                x = calcX(dt) - calcSize(2.5f);
                // A label is skipped when it would start within _xx of the last one drawn; s_x
                // starts at 0, so even the first is drawn only when its x exceeds _xx.
                if ((x - s_x) > _xx) {
                    g.DrawString(_str, p_font, brsh_b, x, substY(p_zero_y - 1));
                    s_x = x;
                }
            }
            //目盛りを描く
            double width = p_scale.MaxY - p_scale.MinY;
            //有効桁数を求める
            double _place = Math.Floor(Math.Log10(width));
            //最小目盛りを求める
            double pitch = Math.Pow(10, _place);
            // The pitch is the power of ten at or below the span, divided by 10 when it equals the
            // span; e.g. span 57 gives 10, span 10 gives 1, span 1 gives 0.1.
            if (pitch >= width) {
                pitch /= 10;
            }
            // The first tick is the first multiple of the pitch above MinY, because the X axis
            // already marks MinY; e.g. MinY 3 with pitch 10 gives 10, and MinY 10 gives 20.
            double n = Math.Floor((p_scale.MinY + (pitch)) / pitch) * pitch;
            while (n <= p_scale.MaxY) {
                _str = n.ToString();
                y = substY(calcY(n, p_scale));
                g.DrawLine(pen_g, p_zero_x, y, p_zero_x + p_size_x, y);
                // Labels are right-aligned one pixel left of the Y axis and centred vertically on
                // their grid line.
                g.DrawString(_str, p_font, brsh_b, p_zero_x - 1, y, StrFmtRight);
                n += pitch;
            }
        }
        /// <summary>
        /// 指定された数値からＹ座標を算出する。
        /// </summary>
        /// <param name="o"></param>
        /// <param name="rng"></param>
        /// <returns></returns>
        private int calcY(object o, GrpRange rng) {
            double n;
            double rD = 0;//比率
            n = Convert.ToDouble(o);
            // A zero or inverted span leaves the ratio at 0, so every value sits on the X axis.
            if (rng.MaxY > rng.MinY) {
                rD = (n - rng.MinY) / (rng.MaxY - rng.MinY);
            }
            rD *= p_size_y;
            rD += p_zero_y;
            // Returns a height above the bottom edge, not a screen Y, so callers pass it through
            // substY; e.g. MinY 0, MaxY 10, value 5, p_size_y 229, p_zero_y 24 give 0.5*229+24 =
            // 138.5, floored to 138.
            return Convert.ToInt32(Math.Floor(rD));
        }
        /// <summary>
        /// 指定された日付からＸ座標を算出する。
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private int calcX(object o) {
            DateTime dt = Convert.ToDateTime(o);
            int days;
            double pill;
            TimeSpan ts;
            int res;
            // MaxX is the day after the last data date, so data from day 1 to day 3 gives 3 days.
            ts = p_scale.MaxX.Date - p_scale.MinX.Date;
            days = Convert.ToInt32(ts.TotalDays);
            // Any time of day in the value is kept, so a timed entry lands partway through its
            // day's slot.
            ts = dt - p_scale.MinX;
            // pill is the pixel width of one day, by integer division, and half of it is added to
            // centre each date in its slot; e.g. 247 pixels over 3 days gives pill 82, and a date
            // one day after MinX lands at 82 + 41 + p_zero_x.
            pill = p_size_x / days;
            res = Convert.ToInt32(p_size_x * ts.TotalDays / days);
            res += Convert.ToInt32(pill / 2);
            res += p_zero_x;
            return res;
        }
        /// <summary>
        /// 指定された座標にあるグラフを選択してデータを返す。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private DataRowView Point2Row(int x, int y, ref int grpNo) {
            DataView dv;
            int _x, _y, _s;
            GrpRange rng;
            Rectangle _rct = new Rectangle();
            _s = calcDotSize();
            grpNo = 0;
            rng = p_scale;
            // Repeats drawOneGrp's geometry with the same ranges, so the hit areas match the drawn
            // dots and bars.
            if (p_grps != null) {
                foreach (GrpParam grp in p_grps) {
                    dv = (DataView)grp.DataSource;
                    foreach (DataRowView drv in dv) {
                        // grpNo advances once per graph, so it indexes p_ranges here and p_grps
                        // for the caller.
                        if (!p_sync) {
                            rng = p_ranges[grpNo];
                        }
                        _x = calcX(drv[grp.Member_X]);
                        _y = substY(calcY(drv[grp.Member_Y], rng));
                        switch (grp.Type) {
                        case GrpParam.GrpTypes.LINE:
                            _rct = getLineRect(_x, _y, _s);
                            break;
                        case GrpParam.GrpTypes.BAR:
                            _rct = getBarRect(_x, _y, _s);
                            break;
                        }
                        // Where shapes overlap, the first one in graph and row order wins.
                        if (_rct.Contains(x, y)) {
                            return drv;
                        }
                    }
                    grpNo++;
                }
            }
            return null;
        }
        /// <summary>
        /// ポップアップの座標を計算する。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private Point calcPopupPoint(int x, int y) {
            // Puts the popup's bottom-right corner at the click, then keeps it inside the left,
            // top and right edges; the bottom needs no check because the popup sits above the
            // click.
            Point _pnt = new Point();
            _pnt.X = x - grpPopup.Width;
            _pnt.Y = y - grpPopup.Height;
            if (_pnt.X < 0) {
                _pnt.X = 0;
            }
            if (_pnt.Y < 0) {
                _pnt.Y = 0;
            }
            if (_pnt.X > (this.Width - grpPopup.Width)) {
                _pnt.X = this.Width - grpPopup.Width;
            }
            return _pnt;
        }

        #endregion
        #region マウス操作
        /// <summary>
        /// マウスが押された時。
        /// </summary>
        private void GrpCtrl_MouseDown(object sender, MouseEventArgs e) {
            int no = 0;
            // Every click hides the current popup, so a click on empty space only dismisses it.
            this.grpPopup.Hide();
            if ((p_grps != null) && (p_grps.Length > 0)) {
                DataRowView drv = Point2Row(e.X, e.Y, ref no);
                if (drv != null) {
                    GrpParam grp = p_grps[no];
                    // The popup's fields are filled from the hit row and its graph, and SetLabel
                    // runs before Show.
                    grpPopup.num = Convert.ToDouble(drv[grp.Member_Y]);
                    grpPopup.unit = grp.Unit;
                    grpPopup.graphName = grp.NumName;
                    grpPopup.date = Convert.ToDateTime(drv[grp.Member_X]);

                    // An empty comment column name gives an empty memo instead of reading a
                    // column.
                    if (grp.Member_C.Length > 0) grpPopup.memo = drv[grp.Member_C].ToString();
                    else grpPopup.memo = "";
                    grpPopup.SetLabel();
                    Point _pnt = calcPopupPoint(e.X, e.Y);
                    grpPopup.Location = _pnt;
                    grpPopup.Show();
                }
            }
        }
        /// <summary>
        /// ドットを描くサイズを計算して返す。
        /// </summary>
        /// <returns></returns>
        private int calcDotSize() {
            TimeSpan tsp;
            double pit;//間隔
            tsp = p_scale.MaxX.Date - p_scale.MinX.Date;
            // Pixels per day divided by 3, clamped to 2..9; e.g. 247 pixels over a span with Days
            // 3: 247/4 = 61 by integer division, /3 = 20.3, clamped to 9; over Days 30: 247/31 =
            // 7, /3 = 2.33, rounded to 2.
            pit = p_size_x / (tsp.Days + 1);
            pit /= 3;
            if (pit > DOT_MAX) {
                pit = DOT_MAX;
            } else if (pit < 2) {
                pit = 2;
            }
            return Convert.ToInt32(pit);
        }
        /// <summary>
        /// リサイズイベント。
        /// </summary>
        private void GrpCtrl_Resize(object sender, EventArgs e) {
            // The Graphics from CreateGraphics belongs to the old size, so a fresh one is made
            // before redrawing.
            if (g != null) {
                g.Dispose();
            }
            g = this.CreateGraphics();
            p_max_x = this.Size.Width - BLANK_SIDE;
            p_max_y = this.Size.Height - BLANK_TOP;
            calcSizes();
            // Draw() also hides the popup; the left margin stays as it was until drawScale
            // recomputes it.
            this.Draw();
        }
        /// <summary>
        /// ペイントイベント。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrpCtrl_Paint(object sender, PaintEventArgs e) {
            this.Draw(false);
        }
        /// <summary>
        /// 描画内容を全選択状態でクリップボードにコピー
        /// </summary>
        public void BmpCopy() {
            // Draw writes only through g, so pointing g at the bitmap's Graphics renders the chart
            // into the bitmap; the title, the unit label and the popup are child controls and are
            // not included.
            using (Bitmap bmp = new Bitmap(this.Width, this.Height)) {
                Graphics _gBk = g;
                g = Graphics.FromImage(bmp);
                try {
                    this.Draw();//描画
                    Clipboard.SetData(DataFormats.Bitmap, bmp);
                } finally {
                    // finally restores the screen Graphics even when drawing or the clipboard call
                    // fails, so later draws go back to the screen.
                    g.Dispose();
                    g = _gBk;//戻す
                }
            }
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// グラフタイトル
        /// </summary>
        public string TitleGraph {
            get {
                return lblTitle.Text;
            }
            set {
                lblTitle.Text = value;
                // The title label is shown only for non-empty text.
                if (value.Length > 0) {
                    lblTitle.Visible = true;
                } else {
                    lblTitle.Visible = false;
                }
            }
        }
        /// <summary>
        /// スケールの同期を行うか。
        /// </summary>
        public bool ScaleSync {
            get {
                return p_sync;
            }
            set {
                // Read at the next Draw; setting it does not redraw.
                p_sync = value;
            }
        }
        /// <summary>
        /// Ｙ軸のスケールを０スタートか？
        /// </summary>
        public bool RangeZero {
            get {
                return p_zflg;
            }
            set {
                p_zflg = value;
            }
        }
        /// <summary>
        /// 表示するグラフ。
        /// </summary>
        public GrpParam[] Graphs {
            get {
                return p_grps;
            }
            set {
                // Setting the graphs does not redraw. Each DataSource must be a DataView, because
                // every drawing and hit-test path casts to it.
                p_grps = value;
            }
        }
        #endregion
        private void mnuCopy_Click(object sender, EventArgs e) {
            // DrawToBitmap captures the control together with its child controls, unlike BmpCopy.
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            this.DrawToBitmap(bmp, new Rectangle(0, 0, this.Width, this.Height));
            Clipboard.SetData(DataFormats.Bitmap, bmp);
        }
    }
}
