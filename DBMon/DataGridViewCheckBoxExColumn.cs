/*
 * Column whose cells are created from a DataGridViewCheckBoxCellEx template instead of the default
 * checkbox cell.
 */
using System.Windows.Forms;

namespace DBMon
{
    public class DataGridViewCheckBoxExColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewCheckBoxExColumn()
        {
            this.CellTemplate = new DataGridViewCheckBoxCellEx();
        }
    }

}
