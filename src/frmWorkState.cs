using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>会签状态：每位会签人是否已批准</summary>
    public class frmWorkState : Form
    {
        private DataGridView dataState = new DataGridView();

        public frmWorkState(Guid paramWorkflowID)
        {
            Text = "会签状态";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(400, 240);
            dataState.Dock = DockStyle.Fill;
            dataState.AllowUserToAddRows = false;
            dataState.ReadOnly = true;
            dataState.RowHeadersVisible = false;
            dataState.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Controls.Add(dataState);
            FormClosed += delegate { OnlyInstantiated._OnlyList.Remove("frmWorkState"); };
            try
            {
                WorkflowObject wf = WorkflowObject.GetWorkflowObject(paramWorkflowID);
                Hashtable names = SetOneClient.GetAllUser().AllUser;
                DataTable view = new DataTable();
                view.Columns.Add("会签人");
                view.Columns.Add("状态");
                foreach (string jid in wf.CurrentlyPerson.Replace("<@Many>", "").Split(new[] { "$" }, StringSplitOptions.RemoveEmptyEntries))
                    view.Rows.Add(names[jid] ?? jid, wf.IsMoreWork.IndexOf(jid) >= 0 ? "已批准" : "未批准");
                dataState.DataSource = view;
            }
            catch (Exception ex)
            {
                new WFMonitoringLog { Methods = "函数名:frmWorkState(Guid),类名：frmWorkState,流程编号:" + paramWorkflowID, Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message, Field = ex.Source }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
