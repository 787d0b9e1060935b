/*
 * Multi-select person picker. On Load, LoadPersons turns every client row from SetOneClient into a
 * row of _persons, splitting the jid and deriving a status and a delegate. Find filters that table
 * by name through its DefaultView. Submit copies the selected rows into a new table with the same
 * columns, closes the form and passes the table to GetInfo.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>
    /// 人员选择：列出所有人员，可多选；确定后把选中的行交给 GetInfo。
    /// 结果表的列：0 用户ID，1 公司名称，2 部门，3 姓名，4 公司ID，5 jid，
    /// 6 在线时为 True/False，离开并有委托人时为委托人的 jid，7 委托人姓名。
    /// </summary>
    public class frmQueryPersion : Form
    {
        public Del_OneParam GetInfo;
        private string _jid;
        private DataTable _persons;
        private TextBox textName = new TextBox();
        private Button btnFind = new Button();
        private DataGridView dataPersion = new DataGridView();
        private Button btnSubmit = new Button();
        private Button btnCancel = new Button();

        public frmQueryPersion(string jid)
        {
            _jid = jid;
            Text = "选择人员";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(520, 400);
            Controls.Add(new Label { Text = "姓名：", Location = new Point(10, 13), AutoSize = true });
            textName.SetBounds(60, 10, 200, 21);
            btnFind.SetBounds(270, 8, 70, 25);
            btnFind.Text = "查询";
            btnFind.Click += delegate { Find(); };
            dataPersion.SetBounds(10, 40, 500, 310);
            dataPersion.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataPersion.AllowUserToAddRows = false;
            dataPersion.ReadOnly = true;
            dataPersion.RowHeadersVisible = false;
            dataPersion.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataPersion.MultiSelect = true;
            dataPersion.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataPersion.CellDoubleClick += delegate(object s, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) Submit(); };
            btnSubmit.SetBounds(340, 362, 80, 27);
            btnSubmit.Text = "确定";
            btnSubmit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSubmit.Click += delegate { Submit(); };
            btnCancel.SetBounds(430, 362, 80, 27);
            btnCancel.Text = "取消";
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { textName, btnFind, dataPersion, btnSubmit, btnCancel });
            // Enter runs the name search rather than submitting.
            AcceptButton = btnFind;
            FormClosed += delegate { OnlyInstantiated._OnlyList.Remove("frmQueryPersion"); };
            Load += delegate { LoadPersons(); };
        }

        private void LoadPersons()
        {
            try
            {
                _persons = new DataTable();
                foreach (string c in new string[] { "用户ID", "公司", "部门", "姓名", "公司ID", "jid", "状态", "委托人" })
                    _persons.Columns.Add(c);
                foreach (DataRow r in SetOneClient.GetAllClient().AllClient.Rows)
                {
                    string jid = r["jid"].ToString();
                    // The jid is split at its last '_': "u01_a_c9" gives user ID "u01_a" and
                    // company ID "c9". A jid without '_' gives -1, so Substring throws, the catch
                    // below logs it and the grid is never bound.
                    int i = jid.LastIndexOf('_');
                    // A person counts as away when islive is "0" and client1 is not "0".
                    bool away = r["islive"].ToString() == "0" && r["client1"].ToString() != "0";
                    // When away, status holds the delegate's jid. Otherwise it is "True" for
                    // islive "1" and "False" for anything else, e.g. islive "0" with client1 "0"
                    // gives "False" and an empty delegate name.
                    _persons.Rows.Add(jid.Substring(0, i), r["lib_name"], r["deptname"], r["name"], jid.Substring(i + 1), jid,
                        away ? r["client1"].ToString() : (r["islive"].ToString() == "1").ToString(), away ? r["client1name"] : "");
                }
                dataPersion.DataSource = _persons.DefaultView;
                // Hides user ID, company ID, jid and status, leaving company, department, name and
                // delegate visible.
                foreach (int c in new int[] { 0, 4, 5, 6 })
                    dataPersion.Columns[c].Visible = false;
            }
            catch (Exception er)
            {
                new WFMonitoringLog { Methods = "函数名:LoadPersons(),类名：frmQueryPersion,登陆人：" + _jid, Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message, Field = er.Source }.Save();
                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void Find()
        {
            if (_persons != null)
                _persons.DefaultView.RowFilter = "姓名 LIKE '%" + textName.Text.Replace("'", "''") + "%'";
        }

        private void Submit()
        {
            if (dataPersion.SelectedRows.Count == 0)
            {
                MessageBox.Show("请选择人员！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Clone copies only the columns. Rows are gathered in grid order, not click order, and
            // only rows visible under the current filter can be selected.
            DataTable result = _persons.Clone();
            for (int i = 0; i < dataPersion.Rows.Count; i++)
                if (dataPersion.Rows[i].Selected)
                    result.ImportRow(((DataRowView)dataPersion.Rows[i].DataBoundItem).Row);
            // The form closes before GetInfo receives the table.
            Close();
            if (GetInfo != null)
                GetInfo(result);
        }
    }
}
