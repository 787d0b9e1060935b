/*
 * Builds the workflow form: every public constructor first chains to the private one, which
 * creates a Windows Workflow runtime backed by SQL persistence and registers the form itself as an
 * external data exchange service. After that, each constructor fills in the form's fields and
 * adjusts its controls. One constructor opens an existing flow instance for a role, one prepares a
 * new flow for its starter, and one loads no-form flow data on a background thread without
 * building any controls. The first two call setFromToFlowtype after the flow type is set; it picks
 * the deadline label and _FlowEndTime from flow type, role and state. Failures go to
 * WFMonitoringLog, and the two form constructors also show them in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Csla;
using System.Data.SqlClient;
using System.Workflow.Runtime;
using System.Workflow.Runtime.Hosting;
using System.Workflow.Activities;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data.SqlTypes;
using System.ComponentModel;
using System.Threading;
using PurchaseApply;
using BoyuFTP;
using SourceGrid;
using PurchaseApplyObject;

namespace Workflow
{
    public partial class frmWorkflow : System.Windows.Forms.Form, PurchaseApply.IWfCommunication, TellSecret.TellCommunication, CommonlyMode.CommonlyCommunication, FourWorkFlow.FourInterface
    {
        #region 声明变量
        private string cfrmWorkflow_ReviewIdea = "";
        private string cfrmWorkflow_ID = "1";

        private string cfrmWorkflow_ApplyUpdatedatetime = "";
        private string cfrmWorkflow_ProductManagerdatetime = "";
        private string cfrmWorkflow_GeneralManagerdatetime = "";
        private string _FlowEndTime = "";
        /// <summary>
        /// Stamped with the local time when the form object is created, unlike the other date
        /// fields, which start empty.
        /// </summary>
        private string cfrmWorkflow_Financingdatetime = System.DateTime.Now.ToString();
        private string cfrmWorkflow_LoginID="";

        private string cfrmWorkflow_StartPerson = "";
        private string cfrmWorkflow_CurrentlyPerson = "";
        private string cfrmWorkflow_SourcePerson = "";

        private string cfrmWorkflow_AccessoryTableNmae = "BUS_Accessories";
        
        private string cfrmWorkflow_ApplyDatetime = "";

        /// <summary>
        /// Set from the business passed to the new-flow constructor, or from the integer ID given
        /// to the no-form constructor.
        /// </summary>
        private string cfrmWorkflow_BusinessID = "";

        private string _CompanyID = "";

        private string _SmallType = "";

        private string _OrdesTypeList="";

        /// <summary>
        /// Starts true; this file changes it only through the IsMonitoring property.
        /// </summary>
        private bool _IsMonitoring = true;

        /// <summary>
        /// Starts true; the new-flow constructor clears it when the business TypeSign contains
        /// "nosend" in any letter case.
        /// </summary>
        private bool _IsSendInfo = true;

        /// <summary>
        /// Backing delegates for the events below. The custom add/remove accessors let code in this
        /// class invoke these fields directly, and each stays null until something subscribes.
        /// </summary>
        private Del_TwoParam _updateOrders;
        private Del_TwoParam _openOrders;
        private Del_OneParam _onTheWay;
        private Del_RefThreeParam _validatedRights;
        private Del_OneParamReturnObj _getProductRighsts;
        private Del_FourParam _fourParamDelegate;
        private Del_FiveParam _fiveParamDelegate;
        public event Del_TwoParam UpdateOrders { add { _updateOrders += value; } remove { _updateOrders -= value; } }
        public event Del_TwoParam OpenOrders { add { _openOrders += value; } remove { _openOrders -= value; } }
        public event Del_OneParam OnTheWay { add { _onTheWay += value; } remove { _onTheWay -= value; } }
        public event Del_RefThreeParam ValidatedRights { add { _validatedRights += value; } remove { _validatedRights -= value; } }
        public event Del_OneParamReturnObj GetProductRighsts { add { _getProductRighsts += value; } remove { _getProductRighsts -= value; } }
        public event Del_FourParam FourParamDelegate { add { _fourParamDelegate += value; } remove { _fourParamDelegate -= value; } }
        public event Del_FiveParam FiveParamDelegate { add { _fiveParamDelegate += value; } remove { _fiveParamDelegate -= value; } }

        /// <summary>
        /// Display name shown after the login label. It comes from NextPersion of the data loaded
        /// for the login ID, or from StartWorkPerson on the no-form path.
        /// </summary>
        private string _startWorkName = "";

        /// <summary>
        /// Holds the message of a failure in the no-form constructor or in its background load;
        /// nothing is shown to the user on that path.
        /// </summary>
        private string _NotFormExecption = "";

        PaybillList _PayBillList = new PaybillList();

        PaybillList _FlipList = new PaybillList();

        System.Collections.ArrayList _MappingID = new ArrayList();

        /// <summary>
        /// Message of the latest failed runtime start. It is reset to empty at the start of each
        /// InitWorkFlow attempt, so a retry that succeeds leaves it empty.
        /// </summary>
        string _WFInitExecption="";
        #endregion

        #region 属性
        public bool IsMonitoring {
            get { return _IsMonitoring; }
            set { this._IsMonitoring = value; }
        }

        public bool IsSendInfo
        {
            get { return _IsSendInfo; }
            set { this._IsSendInfo = value; }
        }
        #endregion

        /// <summary>
        /// Runs before the body of every public constructor through : this(), so the runtime exists
        /// before any field or control is set. At that point cfrmWorkflow_LoginID still holds its
        /// empty initial value, and that empty value is what a failure log written here records.
        /// </summary>
        private frmWorkflow()
        {
            InitWorkFlow();
        }

        /// <summary>
        /// 工作流初始化方法
        /// </summary>
        private void InitWorkFlow()
        {
            try
            {
                _WFInitExecption = "";
                string strDb = Common.GetConnectString().ConnectString;
                // Persistence uses the shared connection string, so unloaded instances are stored
                // in that database and can be loaded again from there.
                persistenceService = new SqlWorkflowPersistenceService(strDb);
                workflowruntime = new System.Workflow.Runtime.WorkflowRuntime();
                // Idle instances are unloaded through OnWorkflowIdled, which hands them to the
                // persistence service added on the next line.
                workflowruntime.WorkflowIdled += new EventHandler<WorkflowEventArgs>(OnWorkflowIdled);
                workflowruntime.AddService(persistenceService);
                // The exchange service must be added to the runtime before the form is added to
                // it, as Windows Workflow requires. The form then serves as the local service for
                // the communication interfaces this class implements.
                exterserv = new System.Workflow.Activities.ExternalDataExchangeService();
                workflowruntime.AddService(exterserv);
                exterserv.AddService(this);
                // Started only after every service is registered.
                workflowruntime.StartRuntime();

                // SetAdmins runs on its own thread, so the constructor does not wait for it.
                _AdminsThread = new Thread(new ThreadStart(SetAdmins));
                _AdminsThread.Start();

                // The empty handler makes _onTheWay non-null, so invoking it cannot throw a
                // NullReferenceException even when nothing else subscribed; RefurbishList gets the
                // same empty handler.
                OnTheWay += (o) => { };
                RefurbishList += (o) => { };

            }
            catch (System.Exception ex)
            {
                // Retry path: the counter is raised, and once it reaches 5 the method returns
                // without recording anything. Otherwise it stores the message and calls itself,
                // which builds a fresh persistence service and runtime. The counter is not reset
                // in this method, even after a success.
                initcount++;
                if (initcount >= 5) { return; }
                _WFInitExecption = ex.Message;
                InitWorkFlow();
                // This entry is saved only after the nested attempt returns. With two failures
                // followed by a success, the second failure's entry is written before the first's,
                // and _WFInitExecption is already empty again.
                new WFMonitoringLog()
                {
                    Methods = "函数名:frmWorkflow(),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "。初始化workflow变量时发生的异常。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
            }
        }

        /// <summary>
        /// Static, so its retry counter is shared by every form whose runtime uses this handler.
        /// TryUnload asks the runtime to persist the idle instance and drop it from memory. On an
        /// exception the handler retries until the counter reaches 5, then logs and shows error
        /// code 104 as each nested call returns.
        /// </summary>
        private static void OnWorkflowIdled(object sender, WorkflowEventArgs e)
        {
            try
            {
                e.WorkflowInstance.TryUnload();
            }
            catch (System.Exception ex)
            {
                oncount++;
                if (oncount >= 5) { return; }
                OnWorkflowIdled(sender, e);
                new WFMonitoringLog()
                {
                    Methods = "函数名:frmWorkflow(),类名：frmWorkflow。当流程持久化到数据库中时发生的异常。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show("错误代码104,错误信息：" + ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Opens an existing flow instance. The requested role is kept only if the login appears in
        /// CurrentlyPerson, does not appear in IsMoreWork, and the flow is not over. Every other
        /// case is lowered to the visitor role before anything below uses it.
        /// </summary>
        public frmWorkflow(FlowType paramflowtype, Role paramRole, WorkflowObject paramWF, string paramLoginID,FTPMain ftp)
            : this()
        {

            try
            {
                if (paramRole != Role.访问者)
                {
                    // IndexOf is a substring test: with CurrentlyPerson "<@Many>a$b$" and login
                    // "b", the login counts as present.
                    if (paramWF.CurrentlyPerson.IndexOf(paramLoginID) < 0)
                    { paramRole = Role.访问者; }
                    else if (paramWF.CurrentlyPerson.IndexOf(paramLoginID) >= 0 && paramWF.IsMoreWork.IndexOf(paramLoginID) >= 0)
                    { paramRole = Role.访问者; }
                    else if (paramWF.IsOver == true)
                    { paramRole = Role.访问者; }
                }

                cfrmWorkflow_FTP = ftp;
                cfrmWorkflow_WorkflowType = paramflowtype;
                cfrmWorkflow_Role = paramRole;
                cfrmWorkflow_WorkflowObject = paramWF;
                cfrmWorkflow_LoginID = paramLoginID;

                // Controls exist only after InitializeComponent, so every control access below has
                // to follow it.
                InitializeComponent();

                cmbdateMode.SelectedIndex = 0;

                // Receives the possibly lowered role, not the value the caller passed.
                addComboBox(paramRole);
                AddFormToObject(paramWF);

                WorkflowObject vWO = null;
                // A login string containing the expiry marker carries the ID to load after "&":
                // "X过期&42" splits into ["X过期", "42"], and "42" is loaded. If there is no "&", the
                // index throws, and the catch below logs and shows the error.
                if (cfrmWorkflow_LoginID.IndexOf("过期") >= 0)
                { vWO = WorkflowObject.InitData(cfrmWorkflow_LoginID.Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries)[1]); }
                else
                { vWO = WorkflowObject.InitData(cfrmWorkflow_LoginID); }

                this._SmallTypeList = vWO.InitDataList;//项目小类型  供类型选择的时候用。
                this._startWorkName = vWO.NextPersion;
                // Any role other than the starter, the visitor included, first gets the approver
                // layout; the visitor block further down then hides the action buttons again.
                if (paramRole == Role.发起人)
                {
                    this.btnApply.Visible = true;
                    this.btnApply.Text = "启动流程";
                    this.btnLog.Visible = true;
                }
                else  //审批人
                {
                    btnView.Visible = true;
                    cmbdateMode.Visible = false;   //审批人负完成时间
                    label1.Visible = false;
                    this.btnApply.Visible = true;
                    this.btnReject.Visible = true;
                    this.btnLog.Visible = true;
                    dateEndDate.Enabled = false;
                    textWorkPerson.Enabled = false;   //审批人不负责下一个工作人员
                    textRemark.ReadOnly = true;       //不让修改记录
                    DoloadMenuItem.Enabled = true;
                    btnType.Visible = false;
                    // The work-state button is shown only when CurrentlyPerson contains the
                    // <@Many> marker.
                    if (cfrmWorkflow_WorkflowObject.CurrentlyPerson.IndexOf("<@Many>") >= 0)
                    { btnWorkState.Visible = true; }
                    if (paramRole == Role.行政人员 || (paramflowtype == FlowType.四流程_无表单模式 && paramRole == Role.总经理))
                    {
                        // Order matters, because each button copies the position of the next one
                        // before that one moves. btnLog takes btnReject's old spot and btnReject
                        // takes btnApply's, both shifted by one pixel, and btnApply takes
                        // btnStart's place.
                        this.btnLog.SetBounds(this.btnReject.Location.X + 1, this.btnReject.Location.Y + 1, this.btnReject.Width, this.btnReject.Height);
                        this.btnReject.SetBounds(this.btnApply.Location.X + 1, this.btnApply.Location.Y + 1, this.btnApply.Width, this.btnApply.Height);
                        this.btnApply.SetBounds(btnStart.Location.X, btnStart.Location.Y, this.btnStart.Width, this.btnStart.Height);
                    }

                    if (paramRole == Role.访问者)
                    {
                        this.btnApply.Visible = false;
                        this.btnReject.Visible = false;
                        this.btnStart.Visible = false;
                        this.btnLog.Visible = true;
                        this.picComboBox.Enabled = false;
                        // With the other action buttons hidden, btnLog moves into btnStart's spot,
                        // 3 pixels to the right.
                        this.btnLog.SetBounds(this.btnStart.Location.X + 3, this.btnStart.Location.Y, this.btnLog.Width, this.btnLog.Height);
                        this.linkaccessories.Enabled = false;
                    }
                }

                this.Text = paramWF.Business[paramWF.BusinessID].ToString();
                lbltitle.Text = paramWF.Business[paramWF.BusinessID].ToString();

                // Runs before the expiry check below, so "流程已过期" replaces any deadline text it
                // writes.
                setFromToFlowtype();

                if (paramLoginID.IndexOf("过期") >= 0)
                {
                    lbldatetime.Text = "流程已过期";
                }

                lblLoginName.Text = " 登录人：" +_startWorkName;
                
                // Removes the people listed in IsMoreWork from a <@Many> list. With
                // CurrentlyPerson "<@Many>a$b$c$" and IsMoreWork "<@Many>a$c$", both "a" and "c"
                // are removed, which leaves "<@Many>b$". When CharCount then reports a single "$",
                // the marker and the separator are stripped, leaving "b".
                string working = cfrmWorkflow_WorkflowObject.CurrentlyPerson;
                if (working.IndexOf("<@Many>") >= 0)
                {
                    string oneWorking = cfrmWorkflow_WorkflowObject.IsMoreWork.Replace("<@Many>", "");
                    List<string> list = new List<string>(oneWorking.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries));  
                    foreach (string s in list)
                    {
                        // Both patterns are needed: the first removes a name right after the
                        // marker, the second a name between two separators.
                        working = working.Replace(">" + s + "$", ">").Replace("$" + s + "$", "$");
                    }
                    if (CharCount(working, "$") == 1)
                    {
                        working = working.Replace("<@Many>", "");
                        working = working.Replace("$", "");
                    }
                }

            }
            catch (System.Exception ex)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:frmWorkflow(FlowType paramflowtype, Role paramRole, WorkflowObject paramWF, string paramLoginID,FTPMain ftp),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        /// <summary>
        /// Prepares a new flow for its starter: the combo box is filled for the starter role and
        /// btnStart is shown. A business whose FolwType is "3" always uses the four-step no-form
        /// type, whatever type the caller passes.
        /// </summary>
        public frmWorkflow(string paramLoginID, FlowType paramFlowtype, BusinessInfo parambusiness, FTPMain ftp,string paramCompanyID)
            : this()
        {
          try
            {
                _businessInfo = parambusiness;
                cfrmWorkflow_FTP = ftp;

                cfrmWorkflow_WorkflowType = paramFlowtype;
                if (parambusiness.FolwType == "3")
                { cfrmWorkflow_WorkflowType = FlowType.四流程_无表单模式; }
                cfrmWorkflow_LoginID = paramLoginID;
                cfrmWorkflow_StartPerson = paramLoginID;
                _CompanyID = paramCompanyID;
                cfrmWorkflow_BusinessID = parambusiness.ID;
                InitializeComponent();

                cmbdateMode.SelectedIndex = 0;

                addComboBox(Role.发起人);
                this.btnStart.Visible = true;

                setFromToFlowtype();

                this.Text = parambusiness.BusinessName;
                lbltitle.Text = parambusiness.BusinessName;


                // Loads the starter's data by login ID; NextPersion fills both the next-worker box
                // and the display name.
                WorkflowObject wo = WorkflowObject.InitData(paramLoginID);
                this._startWorkName = textWorkPerson.Text = wo.NextPersion;

                this.SetComboBoxPersion(wo.ComboBoxPersion);
                this.lblwfsign.Text = wo.WFSign;
                this._SmallTypeList = wo.InitDataList;//项目小类型

                lblLoginName.Text = " 登录人：" + _startWorkName;

                // ToLower makes the match case-insensitive, so a TypeSign of "NoSend" also turns
                // sending off.
                if (this._businessInfo.TypeSign.ToLower().IndexOf("nosend") >= 0)
                { this._IsSendInfo = false; }
            }
            catch (System.Exception ex)
            {
                new WFMonitoringLog()
               {
                   Methods = "函数名:frmWorkflow(string paramLoginID, FlowType paramFlowtype, BusinessInfo parambusiness, FTPMain ftp,string paramCompanyID),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID,
                   Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                   Field = ex.Source
               }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Used without a visible form: InitializeComponent is never called, and loading runs on a
        /// new thread, so the constructor returns at once. Callers cannot rely on _NotFormObject
        /// being set when it returns.
        /// </summary>
        public frmWorkflow(string paramJID, string paramCompanyID, int paramBsinessID)
            : this() 
        {
           try
            {
                this.cfrmWorkflow_LoginID = paramJID;
                this._CompanyID = paramCompanyID;
                this.cfrmWorkflow_BusinessID = paramBsinessID.ToString();
                var t = new Thread(new ThreadStart(GetNotFormInit));
                t.Start();
            }
            catch (System.Exception ex)
            {
               // Only a failure to create or start the thread is caught here; failures in the load
               // itself are recorded by GetNotFormInit.
               _NotFormExecption = ex.Message;
            }
        }

        /// <summary>
        /// Loads the no-form flow for the login and business ID, then copies the starter name and
        /// the business name. _NotFormObject is assigned last. If anything throws, _NotFormObject
        /// keeps its previous value and the message goes to _NotFormExecption.
        /// </summary>
        private void GetNotFormInit()
        {
            try
            {
                WorkflowObject notForm = WorkflowObject.NotFormFlow(cfrmWorkflow_LoginID, cfrmWorkflow_BusinessID);
                // 启动人与流程名，管理员的通知要用（同其它构造函数）
                _startWorkName = notForm.StartWorkPerson;
                Text = notForm.BusinessObject.BusinessName;
                _NotFormObject = notForm;
            }
            catch (Exception ex)
            {
                _NotFormExecption = ex.Message;
            }
        }

        /// <summary>
        /// Picks the deadline shown in lbldatetime, and kept in _FlowEndTime, from the flow type
        /// and role. Each non-visitor role reads a different date field of
        /// cfrmWorkflow_WorkflowObject. Visitors instead get text chosen by State and have the
        /// update and delete menu items disabled. A role or state that no branch covers leaves the
        /// label as it was.
        /// </summary>
        private void setFromToFlowtype()
        {
         try
            {
                #region 三流程设置属性
                if (cfrmWorkflow_WorkflowType == FlowType.三流程)
                {

                    btnView.Visible = false;
                    cmbdateMode.Visible = false;
                    label1.Visible = false;
                    this.pictureBox6.Location = new Point(225, 38);

                    // For 登记人 in the three-step flow, this shows Enddatetime and locks the
                    // attachments link and picComboBox. It also sets _PurchaseOrderApply and makes
                    // the starter the current person.
                    if (cfrmWorkflow_Role == Role.登记人)
                    {
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Enddatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.Enddatetime;
                        linkaccessories.Enabled = false;
                        _PurchaseOrderApply = true;
                        this.picComboBox.Enabled = false;
                        cfrmWorkflow_CurrentlyPerson = cfrmWorkflow_WorkflowObject.StartPerson;
                    }

                    if (cfrmWorkflow_Role == Role.访问者)
                    {
                        UpdateMenuItem.Enabled = false;
                        DeleteMenuItem.Enabled = false;
                        // States are tested with separate ifs: 0 shows Enddatetime, 1 shows ended
                        // and 2 shows returned. Any other State leaves the label unchanged.
                        if (cfrmWorkflow_WorkflowObject.State == 0)
                        {
                            this.lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Enddatetime;
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 1)
                        {
                            lbldatetime.Text = "流程已结束";
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 2)
                        {
                            lbldatetime.Text = "流程已退回";
                        }
                    }
                }
                #endregion

                #region 四流程设置属性
                // Four-step roles read, in order, ProductManagerdatetime (登记人),
                // GeneralManagerdatetime (产品主管), Financingdatetime (总经理) and Enddatetime (行政人员).
                // Only 行政人员 also locks the attachments link and picComboBox.
                if (cfrmWorkflow_WorkflowType == FlowType.四流程)
                {
                    if (cfrmWorkflow_Role == Role.登记人)
                    {
                        UpdateMenuItem.Enabled = true;
                        DeleteMenuItem.Enabled = true;
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.ProductManagerdatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.ProductManagerdatetime;
                    }
                    else if (cfrmWorkflow_Role == Role.产品主管)
                    {
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.GeneralManagerdatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.GeneralManagerdatetime;

                    }
                    else if (cfrmWorkflow_Role == Role.总经理)
                    {
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Financingdatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.Financingdatetime;
                    }
                    else if (cfrmWorkflow_Role == Role.行政人员)
                    {
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Enddatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.Enddatetime;
                        linkaccessories.Enabled = false;
                        this.picComboBox.Enabled = false;
                        cfrmWorkflow_CurrentlyPerson = cfrmWorkflow_WorkflowObject.StartPerson;
                    }
                    else if (cfrmWorkflow_Role == Role.访问者)
                    {
                        UpdateMenuItem.Enabled = false;
                        DeleteMenuItem.Enabled = false;
                        // Visitor state map for this flow: 0, 1, 3 and 5 show
                        // ProductManagerdatetime, GeneralManagerdatetime, Enddatetime and
                        // Financingdatetime. States 2 and 4 show returned, 7 shows ended, and any
                        // other value, such as 6, keeps the previous text.
                        if (cfrmWorkflow_WorkflowObject.State == 0)
                        {
                            this.lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.ProductManagerdatetime;
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 1)
                        {
                            this.lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.GeneralManagerdatetime;
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 3)
                        {
                            lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Enddatetime;
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 2)
                        {
                            lbldatetime.Text = "流程已退回";
                        }

                        if (cfrmWorkflow_WorkflowObject.State == 5)
                        {
                            lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Financingdatetime;
                        }

                        if (cfrmWorkflow_WorkflowObject.State == 4)
                        {
                            lbldatetime.Text = "流程已退回";
                        }

                        if (cfrmWorkflow_WorkflowObject.State == 7)
                        {
                            lbldatetime.Text = "流程已结束";
                        }
                    }
                }
                #endregion

                #region 两流程设置
                // In the two-step flow, 登记人 reads ProductManagerdatetime. 产品主管 reads Enddatetime
                // and also gets the locked controls, _PurchaseOrderApply and the starter as
                // current person.
                if (cfrmWorkflow_WorkflowType == FlowType.两流程)
                {
                    if (cfrmWorkflow_Role == Role.登记人)
                    {
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.ProductManagerdatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.ProductManagerdatetime;
                    }
                    else if (cfrmWorkflow_Role == Role.产品主管)
                    {
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Enddatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.Enddatetime;
                        linkaccessories.Enabled = false;
                        _PurchaseOrderApply = true;
                        this.picComboBox.Enabled = false;
                        cfrmWorkflow_CurrentlyPerson = cfrmWorkflow_WorkflowObject.StartPerson;
                    }

                    if (cfrmWorkflow_Role == Role.访问者)
                    {
                        UpdateMenuItem.Enabled = false;
                        DeleteMenuItem.Enabled = false;
                        // Two-step visitors: 0 shows ProductManagerdatetime, 1 shows Enddatetime,
                        // 3 shows ended, and 2 and 4 show returned.
                        if (cfrmWorkflow_WorkflowObject.State == 0)
                        {
                            this.lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.ProductManagerdatetime;
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 1)
                        {
                            this.lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Enddatetime;
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 3)
                        {
                            lbldatetime.Text = "流程已结束";
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 2)
                        {
                            lbldatetime.Text = "流程已退回";
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 4)
                        {
                            lbldatetime.Text = "流程已退回";
                        }

                    }
                }
                #endregion

                #region 四流程<无表单流程> 设置属性
                // Uses the same date fields as the four-step flow up to 产品主管. Here 总经理 reads
                // Enddatetime and gets the locked controls that 行政人员 gets in the four-step flow.
                if (cfrmWorkflow_WorkflowType == FlowType.四流程_无表单模式)
                {
                    if (cfrmWorkflow_Role == Role.登记人)
                    {
                        UpdateMenuItem.Enabled = true;
                        DeleteMenuItem.Enabled = true;
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.ProductManagerdatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.ProductManagerdatetime;
                    }
                    else if (cfrmWorkflow_Role == Role.产品主管)
                    {
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.GeneralManagerdatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.GeneralManagerdatetime;
                    }
                    else if (cfrmWorkflow_Role == Role.总经理)
                    {
                        lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Enddatetime;
                        _FlowEndTime = cfrmWorkflow_WorkflowObject.Enddatetime;
                        linkaccessories.Enabled = false;
                        this.picComboBox.Enabled = false;
                        cfrmWorkflow_CurrentlyPerson = cfrmWorkflow_WorkflowObject.StartPerson;
                    }
                    else if (cfrmWorkflow_Role == Role.访问者)
                    {
                        UpdateMenuItem.Enabled = false;
                        DeleteMenuItem.Enabled = false;
                        if (cfrmWorkflow_WorkflowObject.State == 0)
                        {
                            this.lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.ProductManagerdatetime;
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 1)
                        {
                            this.lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.GeneralManagerdatetime;
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 3)
                        {
                            lbldatetime.Text = "流程结束日期：" + cfrmWorkflow_WorkflowObject.Enddatetime;
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 2)
                        {
                            lbldatetime.Text = "流程已退回";
                        }
                        // Unlike the four-step flow, where state 5 shows Financingdatetime, here
                        // it shows ended.
                        if (cfrmWorkflow_WorkflowObject.State == 5)
                        {
                            lbldatetime.Text = "流程已结束";
                        }
                        if (cfrmWorkflow_WorkflowObject.State == 4)
                        {
                            lbldatetime.Text = "流程已退回";
                        }

                    }
                }
                #endregion
            }
         catch (System.Exception ex)
         {
             // Exceptions keeps at most the first 950 characters of the message, so a
             // 1,200-character message is cut to 950.
             new WFMonitoringLog()
             {
                 Methods = "函数名:setFromToFlowtype(),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID,
                 Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                 Field = ex.Source
             }.Save();
             MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
         }
        }
    }
}
