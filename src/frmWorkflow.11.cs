using System;
using CommonlyMode;
using FourWorkFlow;
using PurchaseApply;
using PurchaseApplyObject;
using TellSecret;

namespace Workflow
{
    /// <summary>
    /// 其它部分按另一套名字引发的事件与委托：这里声明事件的后备字段，并把每个名字连到它所代表的事件，
    /// 这样引发时到达工作流运行时订阅的处理。
    /// </summary>
    public partial class frmWorkflow
    {
        // 启动

        // 批准（frmWorkflow.7.cs）

        // 退回（frmWorkflow.8.cs）

        /// <summary>
        /// 单据的后处理（批准时 "next"，退回时 "back"），交给宿主的 FiveParamDelegate；
        /// 批准处叫 WorkflowStatic，退回处叫 DocumentProcessing。
        /// </summary>
        void WorkflowStatic(string wfid, string typeSign, string direction, string roleValue, string ids)
        {
            if (_fiveParamDelegate != null) _fiveParamDelegate(wfid, typeSign, direction, roleValue, ids);
        }

        void DocumentProcessing(string wfid, string typeSign, string direction, string roleValue, string ids)
        {
            WorkflowStatic(wfid, typeSign, direction, roleValue, ids);
        }
    }
}
