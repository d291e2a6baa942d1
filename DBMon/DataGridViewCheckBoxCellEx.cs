/*
 * A DataGridView check box cell that can be drawn disabled and that maps stored
 * TrueValue/FalseValue objects to and from a bool. GetFormattedValue turns a stored value into
 * true or false, and ParseFormattedValue turns a bool back into the stored object. OnContentClick
 * flips the bool and writes the matching stored value, and Paint draws the box from the formatted
 * bool. Enabled changes only the drawing: clicks are still accepted unless the cell is ReadOnly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DBMon
{
    /// <summary>
    /// Enabled を持つチェックボックスセル。無効なら灰色の（押せない見た目の）チェックボックスを描く。
    /// </summary>
    public class DataGridViewCheckBoxCellEx : DataGridViewCheckBoxCell
    {
        /// <summary>
        /// Drawing state only. It defaults to true so new cells paint as normal check boxes.
        /// </summary>
        private bool p_enabled = true;

        public bool Enabled
        {
            get { return p_enabled; }
            set { p_enabled = value; }
        }

        public override object Clone()
        {
            // The grid builds new cells by cloning the column's cell template, so Clone must copy
            // Enabled. Without this, every cloned cell would revert to enabled.
            DataGridViewCheckBoxCellEx cell = (DataGridViewCheckBoxCellEx)base.Clone();
            cell.Enabled = this.Enabled;
            return cell;
        }

        // Mono の DataGridViewCheckBoxCell は TrueValue / FalseValue（"ON"/"OFF" など）を表示値と保存値の
        // 変換に使わないので、ここで .NET と同じように変換する。
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // TrueValue is tested first, so if both mapping values equal the same object the cell
            // shows checked. Values matching neither (null, DBNull, other strings) fall through to
            // the base conversion.
            if (value != null && value.Equals(this.TrueValue)) { return true; }
            if (value != null && value.Equals(this.FalseValue)) { return false; }
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // Mapping applies only when both values are set; otherwise the bool goes to the base
            // parser. Example: with TrueValue "ON" and FalseValue "OFF", a formatted true is
            // stored as "ON".
            if (formattedValue is bool && this.TrueValue != null && this.FalseValue != null)
            {
                return (bool)formattedValue ? this.TrueValue : this.FalseValue;
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        // Mono はクリックでの切替えも描画も（TrueValue に変換しない）セルの値のまま行うので、
        // クリックではチェック状態を反転した TrueValue / FalseValue を値にし、描画もチェック状態から行う。
        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            // Read-only cells never toggle. Neither do cells whose formatted value is not a bool,
            // such as an unmatched string.
            if (!this.ReadOnly && this.FormattedValue is bool)
            {
                bool check = !(bool)this.FormattedValue;
                // The edit-time formatted value is set as well, so the drawn state and the stored
                // value agree at once.
                this.EditingCellFormattedValue = check;
                if (this.TrueValue != null && this.FalseValue != null)
                {
                    this.Value = check ? this.TrueValue : this.FalseValue;
                }
                else
                {
                    this.Value = check;
                }
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // 背景と罫線を描いてから、チェックボックス（無効なら灰色）を中央に描く
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
            // When the cell is disabled, Inactive replaces Checked, so a disabled box does not
            // show whether it is checked.
            ButtonState state = (formattedValue is bool && (bool)formattedValue) ? ButtonState.Checked : ButtonState.Normal;
            if (!p_enabled)
            {
                state = ButtonState.Inactive;
            }
            // The box is 13 pixels square and centred with integer halves. Example: a 60x21 cell
            // gives X+23 and Y+4.
            Rectangle box = new Rectangle(cellBounds.X + (cellBounds.Width - 13) / 2, cellBounds.Y + (cellBounds.Height - 13) / 2, 13, 13);
            // Flat is always added, so the box is drawn flat in every state.
            ControlPaint.DrawCheckBox(graphics, box, state | ButtonState.Flat);
        }
    }
}
