/*
 * Defines the four-node approval flow, which is the three-node layout with one more final node.
 * Interface events carry a FourDocument holding the workflow record. The constructor maps each
 * state and event to the next state, and Handle stamps the flow type and saves the record.
 */
using System;
using System.Workflow.Activities;
using PurchaseApplyObject;

namespace FourWorkFlow
{
    /// <summary>窗体发给流程的事件</summary>
    [ExternalDataExchange]
    public interface FourInterface
    {
        event EventHandler<FourDocument> FourSubOfficeSubmit;
        event EventHandler<FourDocument> FourProductManagerApprove;
        event EventHandler<FourDocument> FourProductManageReject;
        event EventHandler<FourDocument> FourProductManagerAbolish;
        event EventHandler<FourDocument> FourGeneralManagerApprove;
        event EventHandler<FourDocument> FourGeneralManagerReject;
        event EventHandler<FourDocument> FourGeneralManagerRejectBack;
        event EventHandler<FourDocument> FourGeneralManagerAbolish;
        event EventHandler<FourDocument> FourFinancingApprove;
        event EventHandler<FourDocument> FourFinancingReject;
        event EventHandler<FourDocument> FourFinancingRejectBack;
        event EventHandler<FourDocument> FourSubOfficeUpdate;
        event EventHandler<FourDocument> FourSubofficeAbolish;
    }

    [Serializable]
    public class FourDocument : ExternalDataEventArgs
    {
        public FourDocument(Guid instanceId) : base(instanceId) { }
        public WorkflowObject CommonObject { get; set; }
    }

    /// <summary>
    /// 四节点流程（无表单模式）：登记人 → 第二节点 → 第三节点 → 第四节点（终审）。
    /// 每个等待状态接受的事件与下一状态（null 为流程结束）；接受的事件保存流程对象（提交时新增，其余更新）。
    /// </summary>
    public class WFFour : StateMachineWorkflowActivity
    {
        public WFFour()
        {
            On("Start", "FourSubOfficeSubmit", "Node2");
            On("Node2", "FourProductManagerApprove", "Node3");
            On("Node2", "FourProductManageReject", "Starter");
            On("Node2", "FourProductManagerAbolish", null);
            // Approval here no longer ends the flow but moves it on to Node4.
            On("Node3", "FourGeneralManagerApprove", "Node4");
            On("Node3", "FourGeneralManagerReject", "Starter");
            On("Node3", "FourGeneralManagerRejectBack", "Node2");
            On("Node3", "FourGeneralManagerAbolish", null);
            // Only Node4's approval finishes normally. Node4 has no abolish event.
            On("Node4", "FourFinancingApprove", null);
            // A reject from any node returns the flow to Starter, while RejectBack moves one node
            // back: Node4 to Node3, Node3 to Node2.
            On("Node4", "FourFinancingReject", "Starter");
            On("Node4", "FourFinancingRejectBack", "Node3");
            On("Starter", "FourSubOfficeUpdate", "Node2");
            On("Starter", "FourSubofficeAbolish", null);
        }

        protected override void Handle(string eventName, ExternalDataEventArgs e)
        {
            WorkflowObject o = ((FourDocument)e).CommonObject;
            o.WorkflowType = (int)FlowType.Four;
            // Submit from Start inserts the record; every other accepted event updates it.
            if (eventName == "FourSubOfficeSubmit") o.Save(); else o.Save(true);
        }
    }
}
