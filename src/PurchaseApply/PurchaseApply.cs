/*
 * Defines the purchase-application workflow. Forms raise the events declared on IWfCommunication
 * with a WfPurchaseDocumentArgs whose CommonObject is the document. The WFPurchaseApply
 * constructor registers which event each state accepts and where it leads. Handle tags the carried
 * document with the purchase flow type and persists it. Event names travel as plain strings, so
 * the interface, the constructor table and the check in Handle must spell them identically.
 */
using System;
using System.Workflow.Activities;
using PurchaseApplyObject;

namespace PurchaseApply
{
    /// <summary>窗体发给流程的事件</summary>
    [ExternalDataExchange]
    public interface IWfCommunication
    {
        /// <summary>
        /// Spellings such as ProductManageReject and SubofficeAbolish are repeated verbatim as
        /// strings below, so a rename here must be mirrored there.
        /// </summary>
        event EventHandler<WfPurchaseDocumentArgs> SubOfficeSubmit;
        event EventHandler<WfPurchaseDocumentArgs> ProductManagerApprove;
        event EventHandler<WfPurchaseDocumentArgs> ProductManageReject;
        event EventHandler<WfPurchaseDocumentArgs> ProductManagerAbolish;
        event EventHandler<WfPurchaseDocumentArgs> GeneralManagerApprove;
        event EventHandler<WfPurchaseDocumentArgs> GeneralManagerReject;
        event EventHandler<WfPurchaseDocumentArgs> GeneralManagerRejectBack;
        event EventHandler<WfPurchaseDocumentArgs> GeneralManagerAbolish;
        event EventHandler<WfPurchaseDocumentArgs> FinancingApprove;
        event EventHandler<WfPurchaseDocumentArgs> FinancingReject;
        event EventHandler<WfPurchaseDocumentArgs> FinancingRejectBack;
        event EventHandler<WfPurchaseDocumentArgs> FinancingAbolish;
        event EventHandler<WfPurchaseDocumentArgs> CashierApprove;
        event EventHandler<WfPurchaseDocumentArgs> CashierReject;
        event EventHandler<WfPurchaseDocumentArgs> CashierRejectBack;
        event EventHandler<WfPurchaseDocumentArgs> CashierAbolish;
        event EventHandler<WfPurchaseDocumentArgs> SubOfficeUpdate;
        event EventHandler<WfPurchaseDocumentArgs> SubofficeAbolish;
    }

    /// <summary>
    /// The workflow runtime can only queue payloads of external data exchange events that are
    /// serializable. The base constructor's instanceId picks the workflow instance that receives
    /// the event.
    /// </summary>
    [Serializable]
    public class WfPurchaseDocumentArgs : ExternalDataEventArgs
    {
        public WfPurchaseDocumentArgs(Guid instanceId) : base(instanceId) { }
        public WorkflowObject CommonObject { get; set; }
    }

    /// <summary>
    /// 五节点采购申请流程：登记人 → 第二节点 … 第五节点。
    /// 每个等待状态接受的事件与下一状态（null 为流程结束）；接受的事件保存流程对象（提交时新增，其余更新）。
    /// </summary>
    public class WFPurchaseApply : StateMachineWorkflowActivity
    {
        public WFPurchaseApply()
        {
            On("Start", "SubOfficeSubmit", "Node2");
            // Approve moves one node forward, Reject returns to Starter, RejectBack steps one node
            // back and Abolish ends the flow. Node2 has no step back.
            On("Node2", "ProductManagerApprove", "Node3");
            On("Node2", "ProductManageReject", "Starter");
            On("Node2", "ProductManagerAbolish", null);
            On("Node3", "GeneralManagerApprove", "Node4");
            On("Node3", "GeneralManagerReject", "Starter");
            On("Node3", "GeneralManagerRejectBack", "Node2");
            On("Node3", "GeneralManagerAbolish", null);
            On("Node4", "FinancingApprove", "Node5");
            On("Node4", "FinancingReject", "Starter");
            On("Node4", "FinancingRejectBack", "Node3");
            On("Node4", "FinancingAbolish", null);
            On("Node5", "CashierApprove", null);
            On("Node5", "CashierReject", "Starter");
            On("Node5", "CashierRejectBack", "Node4");
            On("Node5", "CashierAbolish", null);
            On("Starter", "SubOfficeUpdate", "Node2");
            On("Starter", "SubofficeAbolish", null);
        }

        protected override void Handle(string eventName, ExternalDataEventArgs e)
        {
            // The cast assumes the args are WfPurchaseDocumentArgs; any other args type throws
            // InvalidCastException here.
            WorkflowObject o = ((WfPurchaseDocumentArgs)e).CommonObject;
            o.WorkflowType = (int)FlowType.采购流程;
            if (eventName == "SubOfficeSubmit") o.Save(); else o.Save(true);
        }
    }
}
