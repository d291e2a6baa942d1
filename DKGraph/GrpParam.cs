/*
 * Holds the settings for one series drawn by GrpCtrl: the DataView supplying rows, the names of
 * its date, value and comment columns, its colour, bar or line style, and an optional horizontal
 * reference line. The properties only store values; GrpCtrl reads them at each draw and click, so
 * changes apply at the next Draw.
 */
using System;
using System.Drawing;

namespace DKGraph {
    /// <summary>
    /// GrpCtrlで使用するパラメータ。
    /// </summary>
    public class GrpParam {
        /// <summary>
        /// Picks between a bar rising from the X axis and a dot joined to the previous row's dot.
        /// </summary>
        public enum GrpTypes {
            BAR = 1,
            LINE = 2,
        }
        private GrpTypes p_Type;
        private Color p_ForeColor;
        private Object p_DataSource;
        private string p_Member_X;
        private string p_Member_Y;
        private string p_Member_C;
        private string p_NumName;
        private string p_Unit;
        /// <summary>
        /// The reference value is also fed into the series range, so the line stays inside the
        /// plot.
        /// </summary>
        private double p_stdNum;
        private bool p_stdLine;
        /// <summary>
        /// GrpParamクラスのインスタンスを生成する。
        /// </summary>
        public GrpParam() {
            // A new series is a black bar chart by default, and comments are read from a column
            // named CCMNT unless Member_C is changed.
            p_Type = GrpTypes.BAR;
            p_ForeColor = Color.Black;
            //デフォルトのコメントメンバ名
            p_Member_C = "CCMNT";
        }
        /// <summary>
        /// 種類（棒 or 線）。
        /// </summary>
        public GrpTypes Type {
            set {
                p_Type = value;
            }
            get {
                return p_Type;
            }
        }
        /// <summary>
        /// 表示色。
        /// </summary>
        public Color ForeColor {
            set {
                p_ForeColor = value;
            }
            get {
                return p_ForeColor;
            }
        }
        /// <summary>
        /// 基準線の数値。
        /// </summary>
        public double StandardNum {
            set {
                p_stdNum = value;
            }
            get {
                return p_stdNum;
            }
        }
        /// <summary>
        /// 基準線を描くか。
        /// </summary>
        public bool StandardLine {
            set {
                p_stdLine = value;
            }
            get {
                return p_stdLine;
            }
        }
        /// <summary>
        /// データソース（DataView）。
        /// </summary>
        public Object DataSource {
            // Typed as Object, but GrpCtrl casts it to DataView wherever it reads rows.
            set {
                p_DataSource = value;
            }
            get {
                return p_DataSource;
            }
        }
        /// <summary>
        /// Ｘ軸（日付）カラム名。
        /// </summary>
        public string Member_X {
            set {
                p_Member_X = value;
            }
            get {
                return p_Member_X;
            }
        }
        /// <summary>
        /// Ｙ軸（数値）カラム名。
        /// </summary>
        public string Member_Y {
            set {
                p_Member_Y = value;
            }
            get {
                return p_Member_Y;
            }
        }
        /// <summary>
        /// コメントカラム名。
        /// </summary>
        public string Member_C {
            // An empty string keeps the click popup from reading any comment column.
            set {
                p_Member_C = value;
            }
            get {
                return p_Member_C;
            }
        }
        /// <summary>
        /// 数値名。
        /// </summary>
        public string NumName {
            set {
                p_NumName = value;
            }
            get {
                return p_NumName;
            }
        }
        /// <summary>
        /// 数値の単位。
        /// </summary>
        public string Unit {
            set {
                p_Unit = value;
            }
            get {
                return p_Unit;
            }
        }
    }
}
