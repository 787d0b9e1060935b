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
        EventHandler<WfPurchaseDocumentArgs> bt => SubOfficeSubmit;
        EventHandler<TellScretDocument> cn => TellSubOfficeSubmit;
        EventHandler<CommonlyDocument> ct => CommSubOfficeSubmit;

        // 批准（frmWorkflow.7.cs）
        EventHandler<WfPurchaseDocumentArgs> _fromCollaborateInvoke => SubOfficeUpdate;
        EventHandler<WfPurchaseDocumentArgs> _fromInitialChangeToApprovalInvoke => ProductManagerApprove;
        EventHandler<WfPurchaseDocumentArgs> _fromApprovalToInitialChangeInvoke => ProductManagerAbolish;
        EventHandler<WfPurchaseDocumentArgs> _fromApprovalToFinalApprovalInvoke => GeneralManagerApprove;
        EventHandler<WfPurchaseDocumentArgs> _fromFinalApprovalToApprovalInvoke => GeneralManagerAbolish;
        EventHandler<WfPurchaseDocumentArgs> _fromFinalApprovalToPostPrcessInvoke => FinancingApprove;
        EventHandler<WfPurchaseDocumentArgs> _fromPostPrcessToFinalApprovalInvoke => FinancingAbolish;
        EventHandler<WfPurchaseDocumentArgs> _fromPostPrcessApprovalToSimulateApply => CashierApprove;
        EventHandler<TellScretDocument> _onStartObtainApprovalInvoke => TellProductManagerApprove;
        EventHandler<TellScretDocument> _onFromBranFromCollabOffice => TellSubOfficeUpdate;
        EventHandler<CommonlyDocument> _onFromBranch => CommSubOfficeUpdate;
        EventHandler<CommonlyDocument> _initiatingInvoke => CommProductManagerApprove;
        EventHandler<CommonlyDocument> _submmitToFitstApplyInvoke => CommProductManagerAbolish;
        EventHandler<CommonlyDocument> _fromApprovalToCollateInvoke => CommGeneralManagerApprove;

        // 退回（frmWorkflow.8.cs）
        EventHandler<WfPurchaseDocumentArgs> PurchaseRejectEvent => ProductManageReject;
        EventHandler<WfPurchaseDocumentArgs> PurchaseRejectToStart => GeneralManagerReject;
        EventHandler<WfPurchaseDocumentArgs> PurchaseRejectToBack => GeneralManagerRejectBack;
        EventHandler<WfPurchaseDocumentArgs> PurchaseRejectManagerToStart => FinancingReject;
        EventHandler<WfPurchaseDocumentArgs> PurchaseRejectManagerToBack => FinancingRejectBack;
        EventHandler<WfPurchaseDocumentArgs> PurchaseRejectApproverToStart => CashierReject;
        EventHandler<WfPurchaseDocumentArgs> PurchaseRejectApproverToBack => CashierRejectBack;
        EventHandler<TellScretDocument> TellRejectEvent => TellProductManageReject;
        EventHandler<CommonlyDocument> CommonlyRejectEvent => CommProductManageReject;
        EventHandler<CommonlyDocument> CommonlyRejectToStart => CommGeneralManagerReject;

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
