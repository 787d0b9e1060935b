/*
 * Defines a two-step workflow with the same shape as the purchase flow. The form raises a
 * TellCommunication event carrying a TellScretDocument, and the WFTellSecret constructor maps each
 * event to its next state. Handle then tags the document as FlowType.TellSecret and saves it.
 */
using System;
using System.Workflow.Activities;
using PurchaseApplyObject;

namespace TellSecret
{
    /// <summary>窗体发给流程的事件</summary>
    [ExternalDataExchange]
    public interface TellCommunication
    {
        event EventHandler<TellScretDocument> TellSubOfficeSubmit;
        event EventHandler<TellScretDocument> TellProductManagerApprove;
        event EventHandler<TellScretDocument> TellProductManageReject;
        event EventHandler<TellScretDocument> TellProductManagerAbolish;
        event EventHandler<TellScretDocument> TellSubOfficeUpdate;
        event EventHandler<TellScretDocument> TellSubOfficeAbolish;
    }

    [Serializable]
    public class TellScretDocument : ExternalDataEventArgs
    {
        public TellScretDocument(Guid instanceId) : base(instanceId) { }
        public WorkflowObject CommonObject { get; set; }
    }

    /// <summary>
    /// 两节点流程：登记人 → 第二节点（终审）。
    /// 每个等待状态接受的事件与下一状态（null 为流程结束）；接受的事件保存流程对象（提交时新增，其余更新）。
    /// </summary>
    public class WFTellSecret : StateMachineWorkflowActivity
    {
        public WFTellSecret()
        {
            On("Start", "TellSubOfficeSubmit", "Node2");
            // Approval at Node2 is final, so it ends the flow the same way an abolish does.
            On("Node2", "TellProductManagerApprove", null);
            On("Node2", "TellProductManageReject", "Starter");
            On("Node2", "TellProductManagerAbolish", null);
            On("Starter", "TellSubOfficeUpdate", "Node2");
            On("Starter", "TellSubOfficeAbolish", null);
        }

        protected override void Handle(string eventName, ExternalDataEventArgs e)
        {
            // Args of any other type make this cast throw InvalidCastException.
            WorkflowObject o = ((TellScretDocument)e).CommonObject;
            o.WorkflowType = (int)FlowType.TellSecret;
            // Only TellSubOfficeSubmit calls the parameterless Save; resubmission through
            // TellSubOfficeUpdate calls Save(true).
            if (eventName == "TellSubOfficeSubmit") o.Save(); else o.Save(true);
        }
    }
}
