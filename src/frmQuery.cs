/*
 * Modal supplier picker for one company. The supplier table is loaded in the constructor, shown
 * through its DefaultView and narrowed as the user types. Submit returns the underlying DataRow of
 * the selected grid row in GetDataRow and ends the dialog with OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>供应商选择：确定后 GetDataRow 为选中的行（0 编号，1 供应商）</summary>
    public class frmQuery : Form
    {
        public DataRow GetDataRow;
        private DataTable _suppliers;
        private TextBox textName = new TextBox();
        private DataGridView dataSupplier = new DataGridView();
        private Button btnSubmit = new Button();
        private Button btnCancel = new Button();

        public frmQuery(string companyId)
        {
            Text = "选择供应商";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 360);
            Controls.Add(new Label { Text = "名称：", Location = new Point(10, 13), AutoSize = true });
            textName.SetBounds(60, 10, 200, 21);
            textName.TextChanged += delegate
            {
                // _suppliers is null when loading failed, so typing does nothing then.
                if (_suppliers != null)
                    _suppliers.DefaultView.RowFilter = "供应商 LIKE '%" + textName.Text.Replace("'", "''") + "%'";
            };
            dataSupplier.SetBounds(10, 40, 400, 270);
            dataSupplier.AllowUserToAddRows = false;
            dataSupplier.ReadOnly = true;
            dataSupplier.RowHeadersVisible = false;
            dataSupplier.MultiSelect = false;
            dataSupplier.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataSupplier.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // RowIndex -1 is the header row, which is ignored.
            dataSupplier.CellDoubleClick += delegate(object s, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) Submit(); };
            btnSubmit.SetBounds(240, 322, 80, 27);
            btnSubmit.Text = "确定";
            btnSubmit.Click += delegate { Submit(); };
            btnCancel.SetBounds(330, 322, 80, 27);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { textName, dataSupplier, btnSubmit, btnCancel });
            try
            {
                // Loading runs after the controls exist. On failure the error is logged with the
                // company id and the grid stays empty.
                _suppliers = QuerySupplier.GetQuerySupplier(companyId).Suppliers;
                dataSupplier.DataSource = _suppliers.DefaultView;
            }
            catch (Exception er)
            {
                new WFMonitoringLog { Methods = "函数名:frmQuery(string companyId),类名：frmQuery,公司：" + companyId, Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message, Field = er.Source }.Save();
                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void Submit()
        {
            // With no selection the dialog stays open.
            if (dataSupplier.SelectedRows.Count == 0)
            {
                MessageBox.Show("请选择供应商！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // DataBoundItem is a DataRowView of the filtered view. .Row gives the table row
            // itself, whose column order is the table's, independent of the grid's display.
            GetDataRow = ((DataRowView)dataSupplier.SelectedRows[0].DataBoundItem).Row;
            DialogResult = DialogResult.OK;
        }
    }
}
