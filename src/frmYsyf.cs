/*
 * Lists account sets from a DataTable, showing its last column. On OK or double-click, the first
 * column of the selected row is passed to GetZt. With no selection, a prompt is shown and the
 * dialog stays open.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>帐套选择：确定后把选中帐套的ID交给 GetZt</summary>
    public class frmYsyf : Form
    {
        public event Del_OneParam GetZt;
        private ListBox listZt = new ListBox();
        private Button btnSubmit = new Button();

        public frmYsyf(DataTable accountSets)
        {
            Text = "选择帐套";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 230);
            listZt.SetBounds(10, 10, 280, 170);
            listZt.DataSource = accountSets;
            // The display text comes from the table's last column, so the table needs at least one
            // column.
            listZt.DisplayMember = accountSets.Columns[accountSets.Columns.Count - 1].ColumnName;
            listZt.DoubleClick += delegate { Submit(); };
            btnSubmit.SetBounds(210, 192, 80, 27);
            btnSubmit.Text = "确定";
            btnSubmit.Click += delegate { Submit(); };
            Controls.AddRange(new Control[] { listZt, btnSubmit });
        }

        private void Submit()
        {
            if (listZt.SelectedItem == null)
            {
                MessageBox.Show("请选择帐套！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Close is called before GetZt fires.
            Close();
            // Sends column 0 of the selected DataRowView, even though the list shows the last
            // column.
            if (GetZt != null)
                GetZt(((DataRowView)listZt.SelectedItem)[0]);
        }
    }
}
