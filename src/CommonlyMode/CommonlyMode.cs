/*
 * Defines the three-node approval flow driven by form events. The form raises one of the interface
 * events with a CommonlyDocument that carries the workflow record. The constructor's transition
 * table picks the next state for each state and event, and Handle stamps the flow type and saves
 * the record.
 */
using System;
using System.Workflow.Activities;
using PurchaseApplyObject;

namespace CommonlyMode
{
    /// <summary>窗体发给流程的事件</summary>
    [ExternalDataExchange]
    public interface CommonlyCommunication
    {
        event EventHandler<CommonlyDocument> CommSubOfficeSubmit;
        event EventHandler<CommonlyDocument> CommProductManagerApprove;
        event EventHandler<CommonlyDocument> CommProductManageReject;
        event EventHandler<CommonlyDocument> CommProductManagerAbolish;
        event EventHandler<CommonlyDocument> CommGeneralManagerApprove;
        event EventHandler<CommonlyDocument> CommGeneralManagerReject;
        event EventHandler<CommonlyDocument> CommGeneralManagerRejcetBack;
        event EventHandler<CommonlyDocument> CommGeneralManagerAbolish;
        event EventHandler<CommonlyDocument> CommSubOfficeUpdate;
        event EventHandler<CommonlyDocument> CommSubofficeAbolish;
    }

    /// <summary>
    /// Event arguments handed to the workflow runtime must be serializable.
    /// </summary>
    [Serializable]
    public class CommonlyDocument : ExternalDataEventArgs
    {
        public CommonlyDocument(Guid instanceId) : base(instanceId) { }
        public WorkflowObject CommonObject { get; set; }
    }

    /// <summary>
    /// 三节点流程：登记人 → 第二节点 → 第三节点（终审）。
    /// 每个等待状态接受的事件与下一状态（null 为流程结束）；接受的事件保存流程对象（提交时新增，其余更新）。
    /// </summary>
    public class WFCommonly : StateMachineWorkflowActivity
    {
        public WFCommonly()
        {
            On("Start", "CommSubOfficeSubmit", "Node2");
            On("Node2", "CommProductManagerApprove", "Node3");
            // A reject returns the flow to the applicant's state Starter. RejcetBack from Node3
            // only steps back to Node2.
            On("Node2", "CommProductManageReject", "Starter");
            // A null target ends the flow, as do the final approval and every abolish.
            On("Node2", "CommProductManagerAbolish", null);
            On("Node3", "CommGeneralManagerApprove", null);
            On("Node3", "CommGeneralManagerReject", "Starter");
            On("Node3", "CommGeneralManagerRejcetBack", "Node2");
            On("Node3", "CommGeneralManagerAbolish", null);
            On("Starter", "CommSubOfficeUpdate", "Node2");
            On("Starter", "CommSubofficeAbolish", null);
        }

        protected override void Handle(string eventName, ExternalDataEventArgs e)
        {
            WorkflowObject o = ((CommonlyDocument)e).CommonObject;
            o.WorkflowType = (int)FlowType.Commonly;
            // Only the first submit inserts. Every later event, including a resubmit from Starter,
            // updates the saved record.
            if (eventName == "CommSubOfficeSubmit") o.Save(); else o.Save(true);
        }
    }
}
