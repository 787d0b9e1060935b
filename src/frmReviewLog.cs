/*
 * Builds a read-only table of a workflow's review history and binds it to the inherited dataLog
 * grid. Each log row becomes operator name, step label, opinion and time. Any failure while
 * loading is saved to WFMonitoringLog and shown in a message box, and the grid is left unbound.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>审批记录：流程每一步的操作人、状态、意见与时间</summary>
    public class frmReviewLog : frmLogView
    {
        public frmReviewLog(Guid paramWorkflowID)
            : base("审批记录", "frmReviewLog", 560, 300)
        {
            try
            {
                DataTable log = ReviewLogList.GetReviewLog(paramWorkflowID).Loginfo;
                // 记录里的状态是那一步的操作：0 提交，单数批准，双数退回申请人，9 会签，10 结束，11-16 返回上一步，17 清空会签
                string[] steps = { "提交", "批准", "退回申请人", "批准", "退回申请人", "批准", "退回申请人", "批准", "退回申请人", "会签批准", "结束流程",
                    "返回上一步", "返回上一步", "返回上一步", "返回上一步", "返回上一步", "返回上一步", "清空会签状态" };
                DataTable view = new DataTable();
                foreach (string c in new[] { "操作人", "状态", "意见", "时间" }) view.Columns.Add(c);
                Hashtable names = SetOneClient.GetAllUser().AllUser;
                // Column 1 holds a user id that is looked up in the name table, falling back to
                // the raw id. Column 2 must hold an int and is mapped through steps: for example,
                // 3 gives 批准 and 10 gives 结束流程, while 18 or more is shown as the bare number.
                foreach (DataRow r in log.Rows)
                    view.Rows.Add(names[r[1].ToString()] ?? r[1], ((int)r[2] < steps.Length ? steps[(int)r[2]] : r[2]), r[3], r[4]);
                dataLog.DataSource = view;
            }
            catch (Exception ex)
            {
                // The exception message is cut to 950 characters before it is saved.
                new WFMonitoringLog { Methods = "函数名:frmReviewLog(Guid),类名：frmReviewLog,流程编号:" + paramWorkflowID, Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message, Field = ex.Source }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
