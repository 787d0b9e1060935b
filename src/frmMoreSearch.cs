/*
 * Collects up to four search filters (company, date range, business, type) and hands them back to
 * the opener as one MoreSearchParam through the GetInfo event. One shared CheckedChanged handler
 * turns each filter's input on or off. The business list loads on a worker thread and is bound to
 * the combo box back on the UI thread. Company and type are chosen in a separate
 * frmQueryMerchandise window, whose callback writes the ID into param and the display name into a
 * read-only text box. Submit checks the ticked filters, records which ones are on, raises GetInfo
 * and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using PurchaseApplyObject;
using System.Threading; 


namespace Workflow
{
    public partial class frmMoreSearch : Form
    {
        /// <summary>
        /// Filled in piece by piece: CompanyID, TypeID and BusinessID as the user picks them, and
        /// the dates and Is flags only on submit. Unticking a box does not clear an ID already
        /// stored, so the Is flags decide which fields count.
        /// </summary>
        MoreSearchParam param = new MoreSearchParam();
        string _LoginJID = "";
        public frmMoreSearch(string jid)
        {
            try
            {
                InitializeComponent();
                _LoginJID = jid;

                // A do-nothing subscriber keeps GetInfo non-null, so btnSubmit_Click can raise it
                // even when the opener attached no handler.
                GetInfo += (o) => 
                {
                    return; 
                };
            }
            catch (Exception er)
            {
                // As in every handler here, a message longer than 950 characters is cut to its
                // first 950 before the log entry is saved, and the full message is then shown to
                // the user.
                new WFMonitoringLog()
                {
                    Methods = "函数名:frmMoreSearch(string jid),类名：" + this.GetType().Name + ",登录人:" + _LoginJID + " )。",
                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0,950):er.Message,
                    Field = er.Source
                }.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        

        #region 回调事件
        public event Del_OneParam GetInfo;
        #endregion

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void chbCompany_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The designer wires all four checkboxes to this handler, so the case is chosen by
                // the sender's Name; a checkbox with any other name matches no case and changes
                // nothing.
                switch (((CheckBox)sender).Name)
                {
                    case "chbCompany": btnCompany.Enabled = chbCompany.Checked; break;
                    // The one date checkbox turns both the begin and the end picker on or off
                    // together.
                    case "chbDate": dateBegin.Enabled = dateEnd.Enabled = chbDate.Checked; break;
                    case "chbYW":
                        {
                            cmbYW.Enabled = chbYW.Checked;
                            if (cmbYW.Enabled)
                            {
                                // A new load starts each time the box becomes ticked, so ticking
                                // it again refetches the list and rebinds the combo box.
                                Thread threadBusiness = new Thread(new ThreadStart(GetBusinessList));
                                threadBusiness.Start();
                            }
                        }
                        break;
                    case "chbType": btnType.Enabled = chbType.Checked; break;
                }
            }
            catch (Exception er)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:chbCompany_CheckedChanged(object sender, EventArgs e),类名：" + this.GetType().Name + ",登录人:" + _LoginJID + " )。",
                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                    Field = er.Source
                }.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void GetBusinessList()
        {
            try
            {
                // Runs on the worker thread, so controls are touched only through the BeginInvoke
                // below.
                BusinessInfoList infolist = BusinessInfoList.GetBusinessInfoList();

                DataTable dt = new DataTable();
                // The column names "key" and "value" must match cmbYW's ValueMember and
                // DisplayMember set in the designer.
                dt.Columns.Add("key");
                dt.Columns.Add("value");

                foreach (BusinessInfo info in infolist)
                {
                    string[] value = { info.ID, info.BusinessName };
                    dt.Rows.Add(value);
                }

                // BeginInvoke queues the binding on the UI thread. Binding a non-empty table
                // selects its first row, which fires cmbYW_SelectedIndexChanged and stores that
                // row's key in param.BusinessID.
                this.BeginInvoke(new Del_NotParam(delegate()
                {
                    this.cmbYW.DataSource = dt;
                }));
            }
            catch (Exception er)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:GetBusinessList(),类名：" + this.GetType().Name + ",登录人:" + _LoginJID + " )。",
                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                    Field = er.Source
                }.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void btnCompany_Click(object sender, EventArgs e)
        {
            try
            {
                // The "frmQueryMerchandise" entry in OnlyInstantiated._OnlyList marks an open
                // picker; a non-null entry makes the click do nothing. btnType_Click uses the same
                // key, so the company and type pickers cannot be open at the same time.
                if (OnlyInstantiated._OnlyList["frmQueryMerchandise"] != null)
                {
                    return;
                }
                // The wait cursor covers the company lookup; the finally block resets the cursor
                // on every path, including the early return above.
                this.Cursor = Cursors.WaitCursor;
                DataTable data = PurchaseApplyObject.Common.GetCompany().Companys;

                frmQueryMerchandise fm = new frmQueryMerchandise(data, "流程类别");

                #region 流程类型
                // The picker passes the chosen row's ID as o1 and its display text as o2.
                fm.GetInfo += delegate(object o1, object o2)
                {
                    param.CompanyID = o1.ToString();
                    textCompany.Text = o2.ToString(); 
                };
                #endregion 

                fm.Show();

                // The entry is set only after Show succeeds, so a failed load leaves the guard
                // open for another try.
                OnlyInstantiated._OnlyList["frmQueryMerchandise"] = "true";
            }
            catch (Exception er)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btnCompany_Click(object sender, EventArgs e),类名：" + this.GetType().Name + ",登录人:" + _LoginJID + " )。",
                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                    Field = er.Source
                }.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally 
            {
                this.Cursor = Cursors.Default; 
            }
        }

        private void btnType_Click(object sender, EventArgs e)
        {
            try
            {
                if (OnlyInstantiated._OnlyList["frmQueryMerchandise"] != null)
                {
                    return;
                }

                // The type list is loaded for the logged-in JID passed to the constructor.
                DataTable data = WorkflowObject.InitData(_LoginJID).InitDataList;

                frmQueryMerchandise fm = new frmQueryMerchandise(data, "流程类别");

                #region 流程类型
                fm.GetInfo += delegate(object o1, object o2)
                {
                    param.TypeID = o1.ToString();
                    textType.Text = o2.ToString(); ;
                };
                #endregion 

                fm.Show();

                OnlyInstantiated._OnlyList["frmQueryMerchandise"] = "true";
            }
            catch (Exception er)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btnType_Click(object sender, EventArgs e),类名：" + this.GetType().Name + ",登录人:" + _LoginJID + " )。",
                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                    Field = er.Source
                }.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void cmbYW_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While the combo box is bound, SelectedValue is the "key" column of the chosen row.
            param.BusinessID = cmbYW.SelectedValue.ToString();
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        { 
            try
            {
                #region 空检验
                // At least one filter must be ticked before anything is returned.
                if (!chbCompany.Checked && !chbDate.Checked && !chbYW.Checked && !chbType.Checked)
                {
                    MessageBox.Show("啥条件也不选,点什么确定!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (chbCompany.Checked)
                {
                    if (textCompany.Text.Length < 1)
                    {
                        MessageBox.Show("请选择公司名称!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }

                if (chbDate.Checked)
                {
                    // Only the year, month and day are kept, at midnight; for example, a picker
                    // value of 15:30 on the 5th becomes 00:00:00 on the 5th. The same applies to
                    // the end date.
                    param.DateBegin = DateTime.Parse(dateBegin.Value.Year + "-" + dateBegin.Value.Month + "-" + dateBegin.Value.Day + " 00:00:00");
                    param.DateEnd = DateTime.Parse(dateEnd.Value.Year + "-" + dateEnd.Value.Month + "-" + dateEnd.Value.Day + " 00:00:00");
                }

                if (chbYW.Checked)
                {
                    // Both a selected row and non-empty display text are required.
                    if (cmbYW.SelectedIndex < 0 || cmbYW.Text.Length < 1)
                    {
                        MessageBox.Show("请选择业务名称!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }

                if (chbType.Checked)
                { 
                    if (textType.Text.Length < 1)
                    {
                        MessageBox.Show("请选择类别!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                #endregion

                // The opener reads these flags to know which fields of param apply.
                param.IsCompany = chbCompany.Checked;
                param.IsDate = chbDate.Checked;
                param.IsBusiness = chbYW.Checked;
                param.IsType = chbType.Checked;

                // Raises the event for every subscriber, including the no-op one added in the
                // constructor.
                GetInfo(param);

                this.Close();
            }
            catch (Exception er)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btnSubmit_Click(object sender, EventArgs e),类名：" + this.GetType().Name + ",登录人:" + _LoginJID + " )。",
                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                    Field = er.Source
                }.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); 
            }
        }

        private void frmMoreSearch_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Removes this form's "frmMoreSearch" entry from the shared registry so the
                // opener's single-instance check can allow a new one. Any exception from the
                // removal is swallowed, so closing always completes.
                OnlyInstantiated._OnlyList.Remove("frmMoreSearch"); 
            }
            catch 
            { 
            }
        }
    }
}
