/*
 * Modal dialog listing business types from BusinessInfoList, loaded when the form loads. Submit
 * stores the selected BusinessInfo in WorkflowType and ends the dialog with OK. Cancel ends it
 * with Cancel and leaves WorkflowType unset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>选择业务（模态）：确定后 WorkflowType 为选中的业务。</summary>
    public class frmFlowType : Form
    {
        public BusinessInfo WorkflowType;
        private string _jid;
        private ListBox listBusiness = new ListBox();
        private Button btnSubmit = new Button();
        private Button btnCancel = new Button();

        public frmFlowType(string jid)
        {
            _jid = jid;
            Text = "选择业务";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 320);
            listBusiness.SetBounds(10, 10, 280, 260);
            // Each BusinessInfo item shows its BusinessName property.
            listBusiness.DisplayMember = "BusinessName";
            listBusiness.DoubleClick += delegate { Submit(); };
            btnSubmit.Text = "确定";
            btnSubmit.SetBounds(120, 282, 80, 27);
            btnSubmit.Click += delegate { Submit(); };
            btnCancel.Text = "取消";
            btnCancel.SetBounds(210, 282, 80, 27);
            // Because CancelButton is this button, Escape also closes the dialog with Cancel.
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { listBusiness, btnSubmit, btnCancel });
            CancelButton = btnCancel;
            Load += delegate
            {
                try
                {
                    foreach (BusinessInfo bi in BusinessInfoList.GetBusinessInfoList())
                        listBusiness.Items.Add(bi);
                }
                catch (Exception er)
                {
                    // If loading fails, the error is logged with the login id and a message cut to
                    // 950 characters. The list then stays empty, so Submit can only report that
                    // nothing is selected.
                    new WFMonitoringLog { Methods = "函数名:frmFlowType_Load,类名：frmFlowType,登陆人：" + _jid, Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message, Field = er.Source }.Save();
                    MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            };
        }

        private void Submit()
        {
            // Both the button and a double-click on the list come here; with nothing selected the
            // dialog stays open.
            if (listBusiness.SelectedItem == null)
            {
                MessageBox.Show("请选择业务！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            WorkflowType = (BusinessInfo)listBusiness.SelectedItem;
            DialogResult = DialogResult.OK;
        }
    }
}
