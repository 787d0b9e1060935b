/*
 * Single-row picker over any caller-supplied DataTable, titled by the caller. The chosen row's
 * first two columns go to GetInfo after the form closes, and Cancel just closes. Closing by any
 * path removes the frmQueryMerchandise entry from OnlyInstantiated._OnlyList.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>从一张表（列 0 键，列 1 名称）中选一行，交给 GetInfo(键, 名称)。</summary>
    public class frmQueryMerchandise : Form
    {
        public Del_TwoParam GetInfo;
        private DataGridView dataList = new DataGridView();
        private Button btnSubmit = new Button();
        private Button btnCancel = new Button();

        public frmQueryMerchandise(DataTable paramData, string paramTitle)
        {
            Text = paramTitle;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 300);
            dataList.SetBounds(10, 10, 300, 245);
            dataList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataList.AllowUserToAddRows = false;
            dataList.ReadOnly = true;
            dataList.RowHeadersVisible = false;
            dataList.MultiSelect = false;
            dataList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Binding a DataTable goes through its default view, so each row's DataBoundItem is a
            // DataRowView.
            dataList.DataSource = paramData;
            dataList.CellDoubleClick += delegate(object s, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) Submit(); };
            btnSubmit.Text = "确定";
            btnSubmit.SetBounds(140, 265, 80, 27);
            btnSubmit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSubmit.Click += delegate { Submit(); };
            btnCancel.Text = "取消";
            btnCancel.SetBounds(230, 265, 80, 27);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { dataList, btnSubmit, btnCancel });
            FormClosed += delegate { OnlyInstantiated._OnlyList.Remove("frmQueryMerchandise"); };
        }

        private void Submit()
        {
            // Submit comes from the button or from double-clicking a data row; the double-click
            // handler skips the header row through RowIndex >= 0.
            if (dataList.SelectedRows.Count == 0)
            {
                MessageBox.Show("请选择一行！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DataRow row = ((DataRowView)dataList.SelectedRows[0].DataBoundItem).Row;
            // The row is read before Close, and GetInfo runs after the form has closed. A table
            // with fewer than two columns throws IndexOutOfRangeException at row[1].
            Close();
            if (GetInfo != null)
                GetInfo(row[0], row[1]);
        }
    }
}
