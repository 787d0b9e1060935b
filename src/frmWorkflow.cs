/*
 * Declares the fields of a Windows Forms window that implements one communication interface each
 * from the PurchaseApply, TellSecret, CommonlyMode and FourWorkFlow libraries. It holds the
 * Windows Workflow Foundation hosting objects (runtime, instance, persistence service and external
 * data exchange service) and delegate fields for passing information and database access outward.
 * It also holds groups of EventHandler fields, one group for each library's document argument
 * class. A P/Invoke declaration of the Win32 AnimateWindow function and its flag constants lets
 * the window be shown or hidden with an animation. Dispose releases the designer component
 * container before the base form cleanup.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.SqlClient;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;
using System.Workflow.Runtime.Hosting;
using System.Workflow.Runtime.Tracking;
using System.Workflow.Activities;
using System.Workflow.Activities.Rules;
using BoyuFTP;
using DevAge.Windows.Forms;
using FourWorkFlow;
using CommonlyMode;
using TellSecret;


using System.Security.Cryptography;
using PurchaseApplyObject;
using PurchaseApply;

namespace Workflow
{
    public partial class frmWorkflow : Form,PurchaseApply.IWfCommunication,TellSecret.TellCommunication,CommonlyMode.CommonlyCommunication,FourWorkFlow.FourInterface
    {
      
        /// <summary>
        /// Flags for the dwFlags argument of AnimateWindow, combined with bitwise OR. For example,
        /// AW_SLIDE | AW_HOR_POSITIVE gives 0x00040001, a slide from left to right. This flag moves
        /// left to right, and AW_HOR_NEGATIVE moves right to left.
        /// </summary>
        public const int AW_HOR_POSITIVE = 0x0001;
        public const int AW_HOR_NEGATIVE = 0x0002;
        /// <summary>
        /// AW_VER_POSITIVE animates from top to bottom, and AW_VER_NEGATIVE from bottom to top.
        /// </summary>
        public const int AW_VER_POSITIVE = 0x0004;
        public const int AW_VER_NEGATIVE = 0x0008;
        /// <summary>
        /// Makes the window collapse inward when hidden or expand outward when shown.
        /// </summary>
        public const int AW_CENTER = 0x0010;
        /// <summary>
        /// With AW_HIDE the call hides the window, and without it the call shows it. AW_ACTIVATE
        /// activates the window and is not meant to be combined with AW_HIDE.
        /// </summary>
        public const int AW_HIDE = 0x00010000;
        public const int AW_ACTIVATE = 0x00020000;
        /// <summary>
        /// AW_SLIDE uses a slide instead of the default roll animation. AW_BLEND fades the window
        /// and applies only to top-level windows.
        /// </summary>
        public const int AW_SLIDE = 0x00040000;
        public const int AW_BLEND = 0x00080000;
        /// <summary>
        /// hwnd is the native window handle, such as Form.Handle, and dwTime is the animation
        /// length in milliseconds. The call returns false when the animation fails.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags);

        #region Controls
        /// <summary>
        /// Designer container whose components are released in Dispose. Dispose checks it for null
        /// because it is not always created.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbdateMode;
        private System.Windows.Forms.DateTimePicker dateEndDate;
        private System.Windows.Forms.Label lblenddate;
        private System.Windows.Forms.LinkLabel linkaccessories;
        private System.Windows.Forms.DataGridView dataAccessories;
        private System.Windows.Forms.TextBox textWorkPerson;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textRemark;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Label lbltitle;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnReject;
        private System.Windows.Forms.Button btnLog;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.ToolTip toolInfo;
        private Workflow.UIClass.TextBoxXP textGivePersion;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lbldatetime;
        private System.Windows.Forms.ContextMenuStrip MenDataGridView;
        private System.Windows.Forms.ToolStripMenuItem DoloadMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.LinkLabel linkFile;
        private System.Windows.Forms.OpenFileDialog openFile;
        private System.Windows.Forms.Button btnAccessoriesSubmit;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label6;
        private DevAge.Windows.Forms.Line line1;
        private System.Windows.Forms.PictureBox picRight;
        private System.Windows.Forms.ToolStripMenuItem OpenMenuItem;
        private System.Windows.Forms.LinkLabel linkSelectBuss;
        private System.Windows.Forms.ContextMenuStrip MenuBusiness;
        private System.Windows.Forms.ToolStripMenuItem PurchaseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PayBillMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteMenuItem;
        private System.Windows.Forms.PictureBox picRight2;
        private System.Windows.Forms.ToolStripStatusLabel lblLoginName;
        private System.Windows.Forms.ToolStripMenuItem UpdateMenuItem;
        private System.Windows.Forms.Button btnWorkState;
        private System.Windows.Forms.Panel palComboBox;
        private System.Windows.Forms.PictureBox picComboBox;
        /// <summary>
        /// Grid columns keep their identifiers exactly as declared, some of them in Chinese. Any
        /// code or binding that refers to a column must use the same identifier.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn WFID;
        private System.Windows.Forms.DataGridViewTextBoxColumn 类型;
        private System.Windows.Forms.DataGridViewTextBoxColumn 名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 业务ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn 操作时间;
        private System.Windows.Forms.DataGridViewTextBoxColumn ftp;
        private System.Windows.Forms.DataGridViewTextBoxColumn MappingTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn IsUpload;
        private System.Windows.Forms.DataGridViewTextBoxColumn Reason;
        private System.Windows.Forms.PictureBox picBlacLine9;
        private Workflow.UIClass.TextBoxXP textType;
        private System.Windows.Forms.Label lblStandards;
        private System.Windows.Forms.Button btnType;
        private System.Windows.Forms.Label lblSign;
        private System.Windows.Forms.Label lblwfsign;
        private System.Windows.Forms.ToolStripMenuItem MenuOutWarehouse;
        #endregion

        #region Plain Variables
        /// <summary>
        /// Public delegates are null until the owner of the form assigns them. Invoking one while
        /// it is still null throws a NullReferenceException.
        /// </summary>
        public Del_OneParam SendInfo;
        public Del_TwoParam SendAdminInfo;
        public Del_ReturnOneParam OrdersList;

        /// <summary>
        /// The explicit null initialisers only restate the default value of a reference field, so
        /// every one of these delegates starts unassigned.
        /// </summary>
        private Del_TwoParam OrderChange=null;
        private Del_TwoParam GiveFinish=null;
        private Del_OneParam NackMessage=null;
        private Del_RefThreeParam DataBaseSource=null;
        private Del_OneParamReturnObj GetDBSource = null;   //得到Client端数据库信息
        public Del_OneParam RefurbishList = null;   //刷新订单列表的代理
        private Del_FourParam DataBaseSourceDAO=null;
        private Del_FiveParam DataBaseWeBDAO = null;
        private Role cfrmWorkflow_Role;
        private WorkflowObject cfrmWorkflow_WorkflowObject;
        /// <summary>
        /// A bool field starts out false until it is set.
        /// </summary>
        private bool cfrmWorkflow_ReviewIdeaISCancel;
        private AdminsList _admins=null;
        private Thread _AdminsThread=null;
        /// <summary>
        /// Starts as Guid.Empty until a workflow id is assigned.
        /// </summary>
        private Guid cfrmWorkflow_WorkflowID;
        private FlowType cfrmWorkflow_WorkflowType;
        /// <summary>
        /// An int field that starts at 0.
        /// </summary>
        private int cfrmWorkflow_IsClient=0;
        private BoyuFTP.FTPMain cfrmWorkflow_FTP;
        private DataTable _SmallTypeList=null; //记录类型
        private PurchaseApplyObject.BusinessInfo _businessInfo=null; //存放业务信息
        private PurchaseApplyObject.WorkflowObject _NotFormObject=null;
        /// <summary>
        /// All three flags start out false.
        /// </summary>
        private bool _PayBillIsEncrypt=false;
        private bool _PurchaseOrderApply=false;
        private bool _isMapping=false;
        private DataTable _AccessoriesInfo=null;

        //工作流程对象
        System.Workflow.Runtime.Hosting.WorkflowPersistenceService persistenceService;
        /// <summary>
        /// The WorkflowRuntime hosts workflow instances, and services such as persistence and data
        /// exchange are registered with it. The instance field holds one running workflow created
        /// by that runtime.
        /// </summary>
        System.Workflow.Runtime.WorkflowRuntime workflowruntime;
        System.Workflow.Runtime.WorkflowInstance workflowinstance;

        /// <summary>
        /// ExternalDataExchangeService is the channel through which local services raise events
        /// into running workflow instances.
        /// </summary>
        System.Workflow.Activities.ExternalDataExchangeService exterserv;

        /// <summary>
        /// initcount belongs to each form instance, while the static oncount is one value shared by
        /// every frmWorkflow in the application domain.
        /// </summary>
        int initcount = 0;
        static int oncount = 0;
        #endregion

        #region DelegateEvent
        #region Purchase
        /// <summary>
        /// These are plain delegate fields, not event declarations, so assigning with = replaces
        /// any handler already stored. Each stays null until a handler is assigned.
        /// </summary>
        System.EventHandler<WfPurchaseDocumentArgs> EventPurchasePayment;
        System.EventHandler<WfPurchaseDocumentArgs> EventOutwarehouse;
        System.EventHandler<WfPurchaseDocumentArgs> EventMapping;
        System.EventHandler<WfPurchaseDocumentArgs> PurchaseDelegateEvent;
        System.EventHandler<WfPurchaseDocumentArgs> EventUg4nReviwePass;
        System.EventHandler<WfPurchaseDocumentArgs> EventUg4nReviwePassBack;
        System.EventHandler<WfPurchaseDocumentArgs> EventUg4nReviweNotPass;
        System.EventHandler<WfPurchaseDocumentArgs> EventUg4nAppPass;
        System.EventHandler<WfPurchaseDocumentArgs> EventConfirmCommission;
        System.EventHandler<WfPurchaseDocumentArgs> EventConfirmCommissionPassBack;
        System.EventHandler<WfPurchaseDocumentArgs> EventConfirmCommissionNoPass;
        System.EventHandler<WfPurchaseDocumentArgs> EventOrderCommission;
        System.EventHandler<WfPurchaseDocumentArgs> EventOrderCommissionPassBack;
        System.EventHandler<WfPurchaseDocumentArgs> EventCalloffProduction;
        System.EventHandler<WfPurchaseDocumentArgs> EventCalloffProductionPassBack;
        System.EventHandler<WfPurchaseDocumentArgs> EventReceiveGoods;
        System.EventHandler<WfPurchaseDocumentArgs> EventBackOut;
        System.EventHandler<WfPurchaseDocumentArgs> EventQuantifyPass;
        #endregion

        #region TellSecret
        /// <summary>
        /// Handler fields typed by TellScretDocument, declared the same way as the purchase group.
        /// </summary>
        System.EventHandler<TellScretDocument> TellScretDelegateEvent;
        System.EventHandler<TellScretDocument> TellApply;
        System.EventHandler<TellScretDocument> TellReviewPass;
        System.EventHandler<TellScretDocument> TellReviewPass2;
        System.EventHandler<TellScretDocument> TellReviewBack;
        System.EventHandler<TellScretDocument> TellReviewNotPass;
        #endregion

        #region Commonly
        /// <summary>
        /// Handler fields typed by CommonlyDocument, each null until assigned.
        /// </summary>
        System.EventHandler<CommonlyDocument> CommonlyDelegateEvent;
        System.EventHandler<CommonlyDocument> EventCommonlyApply;
        System.EventHandler<CommonlyDocument> EventCommonlyReviewPass;
        System.EventHandler<CommonlyDocument> EventCommonlyReviewPass2;
        System.EventHandler<CommonlyDocument> EventCommonlyReviewBack;
        System.EventHandler<CommonlyDocument> EventCommonlyReviewBack2;
        System.EventHandler<CommonlyDocument> EventCommonlyReview2Pass;
        System.EventHandler<CommonlyDocument> EventCommonlyReviewNotPass;
        System.EventHandler<CommonlyDocument> EventCommonlySelectObj;
        System.EventHandler<CommonlyDocument> EventCommonlyPrice;
        #endregion

        #region FourWF
        /// <summary>
        /// Handler fields typed by FourDocument, each null until assigned.
        /// </summary>
        System.EventHandler<FourDocument> FourWFDelegateEvent;
        System.EventHandler<FourDocument> EventFourApply;
        System.EventHandler<FourDocument> EventFourReviewPass;
        System.EventHandler<FourDocument> EventFourReviewPass2;
        System.EventHandler<FourDocument> EventFourReviewNotPass;
        System.EventHandler<FourDocument> EventFourQuotedPrice;
        System.EventHandler<FourDocument> EventFourReviewQuotedPass;
        System.EventHandler<FourDocument> EventFourReviewQuotedNotPass;
        System.EventHandler<FourDocument> EventFourManageDecide;
        System.EventHandler<FourDocument> EventFourManageDecidePass;
        System.EventHandler<FourDocument> EventFourManageDecideBack;
        System.EventHandler<FourDocument> EventFourManageDecideBack2;
        System.EventHandler<FourDocument> EventFourManageDecideNotPass;
        #endregion
        #endregion

        /// <summary>
        /// Standard Form dispose pattern. The framework calls it with true from Dispose() and with
        /// false from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed objects such as the container are only released when disposing is true,
            // because during finalization they may already have been collected.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Base cleanup runs in both cases and releases the window handle and child controls of
            // the form.
            base.Dispose(disposing);
        }
    }
}
