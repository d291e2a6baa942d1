using System.Drawing;
using System.Windows.Forms;

namespace DBMon
{
    /// <summary>
    /// Enabled を持つチェックボックスセル。無効なら灰色の（押せない見た目の）チェックボックスを描く。
    /// </summary>
    public class DataGridViewCheckBoxCellEx : DataGridViewCheckBoxCell
    {
        private bool p_enabled = true;

        public bool Enabled
        {
            get { return p_enabled; }
            set { p_enabled = value; }
        }

        public override object Clone()
        {
            DataGridViewCheckBoxCellEx cell = (DataGridViewCheckBoxCellEx)base.Clone();
            cell.Enabled = this.Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (p_enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            // 背景と罫線を描いてから、無効状態のチェックボックスを中央に描く
            using (SolidBrush brush = new SolidBrush(cellStyle.BackColor))
            {
                graphics.FillRectangle(brush, cellBounds);
            }
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            Rectangle box = new Rectangle(cellBounds.X + (cellBounds.Width - 13) / 2, cellBounds.Y + (cellBounds.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(graphics, box, ButtonState.Inactive | ButtonState.Flat);
        }
    }
}
