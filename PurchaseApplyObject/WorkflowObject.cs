using System;
using System.Collections;
using System.Data;

namespace PurchaseApplyObject
{
    /// <summary>流程实例：会签状态（frmCommonLog "WorkState"）读取的部分；流程的其余成员在别的文件中。</summary>
    public partial class WorkflowObject
    {
        public Guid WorkflowID { get; set; }
        public string CurrentlyPerson { get; set; } = "";
        public string StartPerson { get; set; } = "";
        /// <summary>已审批的会签人 "&lt;@Many&gt;a$b$"</summary>
        public string IsMoreWork { get; set; } = "";
        /// <summary>各会签人选择的送达人，"#" 分隔，顺序同 IsMoreWork</summary>
        public string MoreWorkMapptingMoreCurrent { get; set; } = "";
        /// <summary>发起人 jid → 姓名</summary>
        public Hashtable StartPersonList { get; set; } = new Hashtable();

        public static WorkflowObject GetWorkflowObject(Guid workflowId)
        {
            DataTable t = Db.Table("SELECT w.*, COALESCE(u.name, w.startperson) AS startpersonname FROM workflows w"
                + " LEFT JOIN users u ON u.jid = w.startperson WHERE w.workflowid = @p0", workflowId);
            WorkflowObject o = t.Rows.Count == 0 ? new WorkflowObject { WorkflowID = workflowId } : Rows.To<WorkflowObject>(t.Rows[0]);
            if (t.Rows.Count > 0) o.StartPersonList[o.StartPerson] = t.Rows[0]["startpersonname"].ToString();
            return o;
        }
    }
}
