/*
 * Declares the events this form exposes for approval, rejection, send-back and abolish steps,
 * grouped by three document argument types. It also has a Notify method that relays status text.
 * Notify passes its message to SendInfo only when the _IsSendInfo flag is set; otherwise the
 * message is dropped.
 */
namespace Workflow
{
	using PurchaseApply;
	using TellSecret;
	using CommonlyMode;
	using FourWorkFlow;
	using PurchaseApplyObject;
	using System;
	using System.Windows.Forms;
	using System.Workflow.Activities;
	using System.Workflow.Runtime;

	public partial class frmWorkflow : Form, IWfCommunication, TellCommunication, CommonlyCommunication, FourInterface
	{
		/// <summary>
		/// Every event in this group carries WfPurchaseDocumentArgs, so one handler signature fits
		/// any of them.
		/// </summary>
		public event EventHandler<WfPurchaseDocumentArgs> FinancingApprove;

		public event EventHandler<WfPurchaseDocumentArgs> FinancingReject;

		public event EventHandler<WfPurchaseDocumentArgs> CashierReject;

		public event EventHandler<WfPurchaseDocumentArgs> CashierApprove;

		public event EventHandler<WfPurchaseDocumentArgs> GeneralManagerRejectBack;

		public event EventHandler<WfPurchaseDocumentArgs> FinancingRejectBack;

		public event EventHandler<WfPurchaseDocumentArgs> CashierRejectBack;

		public event EventHandler<WfPurchaseDocumentArgs> FinancingAbolish;

		public event EventHandler<WfPurchaseDocumentArgs> CashierAbolish;

		/// <summary>
		/// Returns without sending when _IsSendInfo is false, so clearing that flag suppresses
		/// every Notify message.
		/// </summary>
		public void Notify(string paramMessage) {
			if (_IsSendInfo) {
				SendInfo(paramMessage);
			}
		}

		/// <summary>
		/// These six events carry TellScretDocument instead of the purchase arguments.
		/// </summary>
		public event EventHandler<TellScretDocument> TellSubOfficeSubmit;
		public event EventHandler<TellScretDocument> TellSubOfficeUpdate;
		public event EventHandler<TellScretDocument> TellSubOfficeAbolish;
		public event EventHandler<TellScretDocument> TellProductManagerApprove;
		public event EventHandler<TellScretDocument> TellProductManageReject;
		public event EventHandler<TellScretDocument> TellProductManagerAbolish;

		/// <summary>
		/// This group uses CommonlyDocument and, unlike the Tell group, adds general manager
		/// approve and reject events.
		/// </summary>
		public event EventHandler<CommonlyDocument> CommSubOfficeSubmit;
		public event EventHandler<CommonlyDocument> CommSubOfficeUpdate;
		public event EventHandler<CommonlyDocument> CommSubofficeAbolish;
		public event EventHandler<CommonlyDocument> CommProductManagerApprove;
		public event EventHandler<CommonlyDocument> CommProductManageReject;
		public event EventHandler<CommonlyDocument> CommProductManagerAbolish;
		public event EventHandler<CommonlyDocument> CommGeneralManagerApprove;
		public event EventHandler<CommonlyDocument> CommGeneralManagerReject;

	}
}
