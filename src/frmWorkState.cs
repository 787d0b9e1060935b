/*
 * Shows countersign progress for one workflow. Each person in CurrentlyPerson is marked approved
 * if their id appears in IsMoreWork, and their chosen recipients come from the same position in
 * MoreWorkMapptingMoreCurrent. Ids are shown as names from the user table, falling back to the raw
 * id. Any failure is logged to WFMonitoringLog and shown in a message box.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>会签状态：每位会签人是否已批准，批准时选了谁</summary>
    public class frmWorkState : frmLogView
    {
        public frmWorkState(Guid paramWorkflowID)
            : base("会签状态", "frmWorkState", 400, 240)
        {
            try
            {
                WorkflowObject wf = WorkflowObject.GetWorkflowObject(paramWorkflowID);
                Hashtable names = SetOneClient.GetAllUser().AllUser;
                DataTable view = new DataTable();
                view.Columns.Add("会签人");
                view.Columns.Add("状态");
                view.Columns.Add("所选送达人");
                // 已批准的人按 IsMoreWork 的次序，各人选的送达人是 MoreWorkMapptingMoreCurrent 中同一位置的一项（"#" 分隔）
                string[] done = wf.IsMoreWork.Replace("<@Many>", "").Split(new[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                string[] chosen = wf.MoreWorkMapptingMoreCurrent.Split(new[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                // Lists are split on $ after <@Many> is stripped, and empty entries are dropped;
                // for example, "<@Many>a$b$" gives a and b.
                foreach (string jid in wf.CurrentlyPerson.Replace("<@Many>", "").Split(new[] { "$" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // i is the person's position in the approved list. -1 means not approved, and
                    // the recipient cell stays empty. If an approved position has no matching
                    // entry in chosen, the cell also stays empty.
                    int i = Array.IndexOf(done, jid);
                    string to = "";
                    if (i >= 0 && i < chosen.Length)
                        foreach (string p in chosen[i].Replace("<@Many>", "").Split(new[] { "$" }, StringSplitOptions.RemoveEmptyEntries))
                            to += (to == "" ? "" : "，") + (names[p] ?? p);
                    view.Rows.Add(names[jid] ?? jid, i >= 0 ? "已批准" : "未批准", to);
                }
                dataLog.DataSource = view;
            }
            catch (Exception ex)
            {
                // The exception message is cut to 950 characters, and the workflow id is recorded
                // with the method name.
                new WFMonitoringLog { Methods = "函数名:frmWorkState(Guid),类名：frmWorkState,流程编号:" + paramWorkflowID, Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message, Field = ex.Source }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
