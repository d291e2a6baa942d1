/*
 * Collects the date and value bounds of a series or of the combined scale: each setter only moves
 * its bound outward, so repeated assignments keep the extremes.
 */
using System;

namespace DKGraph {
    /// <summary>
    /// グラフの範囲設定を行う。
    /// </summary>
    public class GrpRange {
        private DateTime p_max_x;
        private DateTime p_min_x;
        private double p_max_y;
        private double p_min_y;
        /// <summary>
        /// インスタンスを生成する。
        /// </summary>
        public GrpRange() {
            p_max_x = DateTime.MinValue;
            p_max_y = double.MinValue;
            p_min_x = DateTime.MaxValue;
            p_min_y = double.MaxValue;
        }
        /// <summary>
        /// 有効性を調べる。
        /// </summary>
        public bool vaild {
            // True once both axes have received at least one value.
            get {
                bool _res = false;
                if ((p_max_x >= p_min_x) && (p_max_y >= p_min_y)) {
                    _res = true;
                }
                return _res;
            }
        }
        /// <summary>
        /// Ｘ軸最大（日付）。
        /// </summary>
        public DateTime MaxX {
            set {
                // The shifted day is compared, so a later midnight date still moves the max on.
                if (value.AddDays(1).Date > this.p_max_x) {
                    p_max_x = value.AddDays(1).Date;//グラフの右端に１マスずれるようにする。
                }
            }
            get {
                return p_max_x;
            }
        }
        /// <summary>
        /// Ｘ軸に表示する開始日。
        /// </summary>
        public DateTime MinX {
            set {
                if (value < this.p_min_x) {
                    // Only the date part is kept, so the scale starts at midnight of the earliest
                    // day.
                    p_min_x = value.Date;
                }
            }
            get {
                return p_min_x;
            }
        }
        /// <summary>
        /// Ｙ軸最大（数値）。
        /// </summary>
        public double MaxY {
            set {
                // A smaller value is ignored, so this setter never lowers the maximum.
                if (value > p_max_y) {
                    p_max_y = value;
                }
            }
            get {
                return p_max_y;
            }
        }
        /// <summary>
        /// Ｙ軸最小（数値）。
        /// </summary>
        public double MinY {
            set {
                if (value < p_min_y) {
                    p_min_y = value;
                }
            }
            get {
                return p_min_y;
            }
        }
    }
}
