/*
 * Moves workflow data between this form and a WorkflowObject, and handles the deadline window.
 * AddObjectToForm reads the cfrmWorkflow_* fields, the text boxes, the end-date picker and the
 * accessory grid (through addAccessoriceList) into a new object. AddFormToObject does the reverse:
 * it fills those fields and controls from a given object, then addComboBox relabels the person box
 * for the current role and flow type. The two date handlers share the "frmSelectDatetime" entry in
 * OnlyInstantiated._OnlyList, so only one deadline window is opened through them. Each method
 * catches its own exceptions, writes a WFMonitoringLog entry and shows the message instead of
 * rethrowing.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using Workflow.UILogic;
using PurchaseApply;
using GetPulicDataTable;
using PurchaseApplyObject;
using BoyuFTP;
using TellSecret;
using CommonlyMode;
using FourWorkFlow;
using CommonControlObject;




namespace Workflow
{
    public partial class frmWorkflow : Form,IWfCommunication,TellCommunication,CommonlyCommunication,FourInterface
    {       
        //创建公共事件 －－通过　IwfCommunication　接口与父窗体交互

        public event EventHandler<WfPurchaseDocumentArgs> SubOfficeSubmit;   //保存　

        public event EventHandler<WfPurchaseDocumentArgs> SubOfficeUpdate;  //提交

        public event EventHandler<WfPurchaseDocumentArgs> SubofficeAbolish;  //废除

        public event EventHandler<WfPurchaseDocumentArgs> ProductManagerApprove; //产品经理审批


        public event EventHandler<WfPurchaseDocumentArgs> ProductManageReject;  //产品经理reject


        public event EventHandler<WfPurchaseDocumentArgs> ProductManagerAbolish;  //产品经理废除


        public event EventHandler<WfPurchaseDocumentArgs> GeneralManagerApprove; //总经理审批


        public event EventHandler<WfPurchaseDocumentArgs> GeneralManagerReject;  //总经理reject


        public event EventHandler<WfPurchaseDocumentArgs> GeneralManagerAbolish;  //总经理废除
   #region 日期选择
        /// <summary>
        /// Index 1 opens the deadline window in pick mode and subscribes a callback chosen by flow
        /// type. Index 0 clears all three deadline strings, which AddObjectToForm then copies into
        /// the object. Any other index does nothing. For 采购申请 no callback is attached, so values
        /// picked in the window do not reach this form through this method.
        /// </summary>
        private void cmbdateMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbdateMode.SelectedIndex == 1)
                {
                    // A non-null entry means a deadline window was already opened through this
                    // handler or btnView_Click, so no second window is created. The entry is
                    // written only after Show succeeds.
                    if (OnlyInstantiated._OnlyList["frmSelectDatetime"] != null) //如果该属性已经实例化，直接返回
                    {
                        return;
                    }
                    // This constructor takes only the flow type, unlike the four-argument form
                    // used in btnView_Click to show stored deadlines.
                    frmSelectDatetime setF1 = new frmSelectDatetime(cfrmWorkflow_WorkflowType);
                    //事件订阅
                    if (cfrmWorkflow_WorkflowType == FlowType.产品申请流程)
                    {
                        // Product applications report three values through SetGMDatetiem.
                        setF1.GetGMDateTime += new Del_ThreeParam(SetGMDatetiem);
                    }
                    if (cfrmWorkflow_WorkflowType == FlowType.权限申请单)
                    {
                        // Permission forms report a single value through SetPMDatetiem.
                        setF1.GetPMDateTime += new Del_OneParam(SetPMDatetiem);
                    }

                    if (cfrmWorkflow_WorkflowType == FlowType.委外订单流程)
                    {
                        // Outsourcing orders report two values: the first becomes the
                        // product-manager deadline and the second the general-manager deadline.
                        // The financing deadline is left unchanged.
                        setF1.GetFourdatetime += new Del_TwoParam(
                            delegate(object o1, object o2)
                            {
                                cfrmWorkflow_ProductManagerdatetime = o1.ToString();
                                cfrmWorkflow_GeneralManagerdatetime = o2.ToString();
                            }
                            );
                    }
                    setF1.Show();
                    // The entry is set after Show. If the constructor or Show throws, the key
                    // stays unset and a later selection can try again.
                    OnlyInstantiated._OnlyList["frmSelectDatetime"] = "true"; //实例化该属性 使其只实例化一次
                }
                //如果选择不使用时间
                if (cmbdateMode.SelectedIndex == 0)
                {
                    cfrmWorkflow_ProductManagerdatetime = "";
                    cfrmWorkflow_GeneralManagerdatetime = "";
                    cfrmWorkflow_Financingdatetime = "";
                }
            }
            catch (Exception ex)
            {
                //错误处理
                //建立对象
                WFMonitoringLog wFMonitoringLog = new WFMonitoringLog();
                wFMonitoringLog.Methods = "函数名:cmbdateMode_SelectedIndexChanged(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID;
                // Messages longer than 950 characters are cut to their first 950 before logging.
                // For example, a 1200-character message stores characters 0 to 949. The other
                // catch blocks in this class do the same.
                wFMonitoringLog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message; // 异常的信息
                wFMonitoringLog.Field = ex.Source;  //错误的类 
                wFMonitoringLog.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        //工作流时间查看
        private void btnView_Click(object sender, EventArgs e)
        {
            try
            {
                // This uses the same guard key as cmbdateMode_SelectedIndexChanged. Once either
                // handler has opened a window, both return here.
                if (OnlyInstantiated._OnlyList["frmSelectDatetime"] != null) //如果该属性已经实例化，直接返回
                {
                    return;
                }
                // Only the deadlines the window shows for this flow type are parsed: a start with
                // deadlines set by hand stores no others. If a shown one is empty, for example after
                // "no deadline" was chosen, a FormatException is thrown. The catch below logs it and
                // shows the message instead of opening the window.
                frmSelectDatetime setF1 = new frmSelectDatetime(DateTime.Parse(cfrmWorkflow_WorkflowObject.ProductManagerdatetime), cfrmWorkflow_WorkflowType == FlowType.权限申请单 ? DateTime.MinValue : DateTime.Parse(cfrmWorkflow_WorkflowObject.GeneralManagerdatetime), cfrmWorkflow_WorkflowType == FlowType.产品申请流程 ? DateTime.Parse(cfrmWorkflow_WorkflowObject.Financingdatetime) : DateTime.MinValue, cfrmWorkflow_WorkflowType);

                // The window is shown without subscribing any callback, so nothing chosen in it is
                // written back to this form.
                setF1.Show();
                OnlyInstantiated._OnlyList["frmSelectDatetime"] = "true"; //实例化该属性 使其只实例化一次

            }
            catch (Exception ex)
            {


                //错误处理
                //建立对象
                WFMonitoringLog wFMonitoringLog = new WFMonitoringLog();
                wFMonitoringLog.Methods = "函数名:btnView_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID;
                wFMonitoringLog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message; // 异常的信息
                wFMonitoringLog.Field = ex.Source;  //错误的类 
                wFMonitoringLog.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }
    #endregion

        /// <summary>
        /// 添加对象到窗体
        /// </summary>
        private WorkflowObject AddObjectToForm()
        {
            try
            {
              // Builds a fresh object from the current form state on every call, so edits made in
              // the controls since loading are included.
              WorkflowObject workflowObject = new WorkflowObject();
                workflowObject.ID = cfrmWorkflow_ID;
                workflowObject.WorkflowID = cfrmWorkflow_WorkflowID;
                // Flow types map to stored codes: 产品申请流程 is 0, 采购申请 is 1, 权限申请单 is 2, 委外订单流程 is 3.
                // Any other type leaves WorkflowType at whatever the WorkflowObject constructor
                // set.
                if (cfrmWorkflow_WorkflowType == FlowType.权限申请单)
                {
                    workflowObject.WorkflowType = 2;
                }
                if (cfrmWorkflow_WorkflowType == FlowType.产品申请流程)
                {
                    workflowObject.WorkflowType = 0;
                }
                if (cfrmWorkflow_WorkflowType == FlowType.采购申请)
                {
                    workflowObject.WorkflowType = 1;
                }
                if (cfrmWorkflow_WorkflowType == FlowType.委外订单流程)
                {
                    workflowObject.WorkflowType = 3;
                }
                workflowObject.CurrentlyPerson = cfrmWorkflow_CurrentlyPerson;
                workflowObject.FromPerson = cfrmWorkflow_LoginID;
                workflowObject.StartPerson = cfrmWorkflow_StartPerson;
                // StartWorkPerson comes from the text box the user can see, while StartPerson
                // comes from the field that AddFormToObject loaded.
                workflowObject.StartWorkPerson = textWorkPerson.Text;
                workflowObject.SourcePerson = cfrmWorkflow_SourcePerson;
                workflowObject.AccessoryTableNmae = cfrmWorkflow_AccessoryTableNmae;
                workflowObject.Remark = textRemark.Text;
                workflowObject.ApplyDatetime = cfrmWorkflow_ApplyDatetime;
                // This uses the picker value formatted by the current culture. AddFormToObject
                // reads it back with DateTime.Parse, so both steps depend on the same culture
                // settings.
                workflowObject.Enddatetime = dateEndDate.Value.ToString();
                workflowObject.ApplyUpdatedatetime = cfrmWorkflow_ApplyUpdatedatetime;
                workflowObject.ProductManagerdatetime = cfrmWorkflow_ProductManagerdatetime;
                workflowObject.GeneralManagerdatetime = cfrmWorkflow_GeneralManagerdatetime;
                workflowObject.Financingdatetime = cfrmWorkflow_Financingdatetime;
                workflowObject.IsClient = 0; //不用区分是不是生产环境
                workflowObject.BusinessID = cfrmWorkflow_BusinessID;
                // If reading the grid fails, addAccessoriceList shows its own message and returns
                // null. The object is still returned, with a null accessory list.
                workflowObject.AccessoriesLists = addAccessoriceList();
                workflowObject.CompanyID = _CompanyID;
                // The next handler is taken from the current-person field, which AddFormToObject
                // sets from the multi-handler mapping or from PersonJID.
                workflowObject.NextPersion = workflowObject.CurrentlyPerson;
                workflowObject.LoginID = cfrmWorkflow_LoginID;
                workflowObject.WFSign = lblwfsign.Text;
                workflowObject.SmallType = _SmallType;
                return workflowObject;
            }
            catch(Exception ex)
            {
                //错误处理
                //建立对象
                WFMonitoringLog wFMonitoringLog = new WFMonitoringLog();
                wFMonitoringLog.Methods = "函数名:AddObjectToForm()"
                                          + "," + "类名：" + "frmWorkflow" + ","
                                          + "登录人:" + cfrmWorkflow_LoginID
                                          + "流程编号:" + cfrmWorkflow_WorkflowID.ToString();

                wFMonitoringLog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message; // 异常的信息
                wFMonitoringLog.Field = ex.Source;  //错误的类 
                wFMonitoringLog.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Null is returned only when an exception was caught above, so callers must check for
            // it before using the object.
            return null;
        }
        /// <summary>
        /// 将附件列表加入到附件列表对象中
        /// </summary>
        /// <returns></returns>
        private AccessoriesList addAccessoriceList()
        {
            try
            {
                AccessoriesList accessoriesList = new AccessoriesList();
                // Cells are read by position 0 to 9. This matches the ten-string row order written
                // in AddFormToObject, so the two lists must change together.
                for (int i = 0; i < dataAccessories.Rows.Count; i++)
                {
                    Accessories ac = new Accessories();
                    // Id falls back to 0 when the cell is empty or not an integer. For example, a
                    // null cell value makes ToString throw, and that exception is caught here.
                    try
                    {
                        ac.Id = int.Parse(dataAccessories.Rows[i].Cells[0].Value.ToString());
                    }
                    catch
                    {
                        ac.Id = 0;
                    }
                    try
                    {
                        // A missing or malformed Guid is ignored, and Wfgudi keeps its default.
                        ac.Wfgudi = new Guid(dataAccessories.Rows[i].Cells[1].Value.ToString());
                    }
                    catch { }
                    // From here on, cells are not guarded. A null cell, an unparsable date or a
                    // non-integer FTP id throws to the outer catch. In that case the whole list is
                    // dropped and null is returned.
                    ac.Type = dataAccessories.Rows[i].Cells[2].Value.ToString();
                    ac.Name = dataAccessories.Rows[i].Cells[3].Value.ToString();
                    ac.Foreignkey = dataAccessories.Rows[i].Cells[4].Value.ToString();
                    ac.Worktime = DateTime.Parse(dataAccessories.Rows[i].Cells[5].Value.ToString());
                    ac.Ftpid = int.Parse(dataAccessories.Rows[i].Cells[6].Value.ToString());
                    ac.MappingTable = dataAccessories.Rows[i].Cells[7].Value.ToString();
                    ac.IsUpload = dataAccessories.Rows[i].Cells[8].Value.ToString();
                    ac.Reason = dataAccessories.Rows[i].Cells[9].Value.ToString();
                    accessoriesList.Add(ac);
                }
                return accessoriesList;
            }
            catch (Exception ex)
            {
                //错误处理
                //建立对象
                WFMonitoringLog wFMonitoringLog = new WFMonitoringLog();
                wFMonitoringLog.Methods = "函数名:addAccessoriceList()"
                                          + "," + "类名：" + "frmWorkflow" + ","
                                          + "登录人:" + cfrmWorkflow_LoginID
                                          + "流程编号:" + cfrmWorkflow_WorkflowID.ToString();

                wFMonitoringLog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message; // 异常的信息
                wFMonitoringLog.Field = ex.Source;  //错误的类 
                wFMonitoringLog.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return null;
        }
        /// <summary>
        /// 添加窗体内容
        /// </summary>
        /// <param name="paramWF">流程对象</param>
        private void AddFormToObject(WorkflowObject paramWF)
        {
            try
            {
                // This is the inverse of AddObjectToForm. WorkflowType, FromPerson and LoginID are
                // not read back here, and the current person is set only by the branches below.
                cfrmWorkflow_ID = paramWF.ID;
                cfrmWorkflow_WorkflowID = paramWF.WorkflowID;
                cfrmWorkflow_StartPerson = paramWF.StartPerson;
                textWorkPerson.Text = paramWF.StartWorkPerson;
                cfrmWorkflow_SourcePerson = paramWF.SourcePerson;
                cfrmWorkflow_AccessoryTableNmae = paramWF.AccessoryTableNmae;
                textRemark.Text = paramWF.Remark;
                cfrmWorkflow_ApplyDatetime = paramWF.ApplyDatetime;
                // If Enddatetime does not parse, the exception skips every later step. In that
                // case the grid, labels and type are not loaded.
                dateEndDate.Value = DateTime.Parse(paramWF.Enddatetime);
                cfrmWorkflow_ApplyUpdatedatetime = paramWF.ApplyUpdatedatetime;
                cfrmWorkflow_ProductManagerdatetime = paramWF.ProductManagerdatetime;
                cfrmWorkflow_GeneralManagerdatetime = paramWF.GeneralManagerdatetime;
                cfrmWorkflow_Financingdatetime = paramWF.Financingdatetime;
                cfrmWorkflow_IsClient = paramWF.IsClient;
                cfrmWorkflow_BusinessID = paramWF.BusinessID;
                _CompanyID = paramWF.CompanyID;
                // Multi-handler case: CurrentlyPerson holds the "<@Many>" marker and the mapping
                // string is not empty. The mapping is split on "#" with empty parts dropped, and
                // only the first part is used. If the mapping is only "#", the array is empty and
                // str[0] throws to the catch.
                if (paramWF.CurrentlyPerson.IndexOf("<@Many>")>=0 && paramWF.MoreWorkMapptingMoreCurrent.Length>0)
                {
                    Hashtable hashtable = SetOneClient.GetAllUser().AllUser;
                    string[] str = paramWF.MoreWorkMapptingMoreCurrent.Split(new string[] { "#" },StringSplitOptions.RemoveEmptyEntries);
                    if (str[0].IndexOf("<@Many>")>= 0)
                    {
                        // Example: a first part of "<@Many>a$b" loses its marker to become "a$b",
                        // which splits into ["a","b"]. Both person fields keep the full
                        // "<@Many>a$b", and only user "a" is looked up for display.
                        string replaceString = str[0].Replace("<@Many>","");
                        string[] moreWorkMapping = replaceString.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                        cfrmWorkflow_CurrentlyPerson = str[0];
                        cfrmWorkflow_SourcePerson = str[0];
                        // The display name is the user-table entry cut before its first "(" and
                        // trimmed. For example, "Name (dept)" becomes "Name", followed by 等多人…. A
                        // key missing from the table, or an entry without "(", throws to the
                        // catch.
                        string currentlyPerson = hashtable[moreWorkMapping[0]].ToString().Substring(0, hashtable[moreWorkMapping[0]].ToString().IndexOf("(")).Trim();
                        textGivePersion.Text = currentlyPerson + "等多人…";
                    }
                    else
                    {
                        // Single-handler case: the first part is used as the user key directly,
                        // and the shown name is cut the same way.
                        cfrmWorkflow_CurrentlyPerson = str[0];
                        cfrmWorkflow_SourcePerson = str[0];
                        string currentlyPerson = hashtable[str[0]].ToString().Substring(0, hashtable[str[0]].ToString().IndexOf("(")).Trim();
                        textGivePersion.Text = currentlyPerson;
                    }
                }
                //这里判断是否需要发送签核信息
                if (cfrmWorkflow_WorkflowObject.NodeConfig.Count>0 && cfrmWorkflow_WorkflowObject.NodeConfig[0].Sign2=="1")
                {
                    _IsSendInfo = false;
                }
                // Rows are appended without clearing the grid first, so loading twice lists each
                // accessory twice.
                foreach (Accessories accessories in paramWF.AccessoriesLists)
                {
                    string[] str = new string[]{accessories.Id.ToString(),
                        accessories.Wfgudi.ToString(),
                        accessories.Type,
                        accessories.Name,
                        accessories.Foreignkey,
                        accessories.Worktime.ToString(),
                        accessories.Ftpid.ToString(),
                        accessories.MappingTable,
                        accessories.IsUpload,
                        accessories.Reason
                    };
                    this.dataAccessories.Rows.Add(str);
                }
                lblwfsign.Text = paramWF.WFSign;
                // SmallType is used as the key into SmallTypeName, so the name shown matches the
                // stored small type.
                textType.Text = paramWF.SmallTypeName[paramWF.SmallType].ToString();
                _SmallType = paramWF.SmallType;
                SetComboBoxPersion(paramWF.ComboBoxPersion);
                // A non-empty PersonJID runs last and overrides any current or source person set
                // by the multi-handler branch above. The display text changes to PersonName.
                if (paramWF.PersonJID!=null && paramWF.PersonJID.Length > 0)
                {
                    cfrmWorkflow_CurrentlyPerson = paramWF.PersonJID;
                    cfrmWorkflow_SourcePerson = paramWF.PersonJID;
                    textGivePersion.Text = paramWF.PersonName;
                }
            }
            catch(Exception ex)
            {
                //错误处理
                //建立对象
                WFMonitoringLog wFMonitoringLog = new WFMonitoringLog();
                wFMonitoringLog.Methods = "函数名:AddFormToObject(WorkflowObject paramWF)" + 
                                          "," + "类名：" + "frmWorkflow" + "," + 
                                          "登录人:" + cfrmWorkflow_LoginID +
                                          "流程编号:" + cfrmWorkflow_WorkflowID.ToString();
               
                wFMonitoringLog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message; // 异常的信息
                wFMonitoringLog.Field = ex.Source;  //错误的类 
                wFMonitoringLog.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);  
            }
        }
        /// <summary>
        /// 加载控件
        /// </summary>
        /// <param name="paramRole">流程角色</param>
        private void addComboBox(Role paramRole)
        {
            try
            {
               
                // For roles that receive a flow from someone else, the person label becomes "来
                // 自:", the box shows the FromPersonList entry for FromPerson, and the query button
                // is hidden. 经办人, 部门经理 and 产品经理 apply only with 采购申请, 权限申请单 and 委外订单流程
                // respectively. 财务经理, 总经理 and 信息部 apply for any flow type, and other pairs leave
                // the controls as they are.
                if (paramRole == Role.经办人 && cfrmWorkflow_WorkflowType ==FlowType.采购申请)
                {
                    this.label3.Text = "来 自:";
                    this.textGivePersion.Text = cfrmWorkflow_WorkflowObject.FromPersonList[cfrmWorkflow_WorkflowObject.FromPerson].ToString();
                    this.btnQuery.Visible = false;
                }
                if (paramRole == Role.部门经理 && cfrmWorkflow_WorkflowType == FlowType.权限申请单)
                {
                    this.label3.Text = "来 自:";
                    this.textGivePersion.Text = cfrmWorkflow_WorkflowObject.FromPersonList[cfrmWorkflow_WorkflowObject.FromPerson].ToString();
                    this.btnQuery.Visible = false; 
                }
                if (paramRole == Role.产品经理 && cfrmWorkflow_WorkflowType == FlowType.委外订单流程)
                {
                    this.label3.Text = "来 自:";
                    this.textGivePersion.Text = cfrmWorkflow_WorkflowObject.FromPersonList[cfrmWorkflow_WorkflowObject.FromPerson].ToString();
                    this.btnQuery.Visible = false;
                }
                if (paramRole == Role.财务经理)
                {
                    this.label3.Text = "来 自:";
                    this.textGivePersion.Text = cfrmWorkflow_WorkflowObject.FromPersonList[cfrmWorkflow_WorkflowObject.FromPerson].ToString();
                    this.btnQuery.Visible = false;
                }
                // Only the 总经理 role also disables picComboBox.
                if (paramRole == Role.总经理)
                {
                    this.label3.Text = "来 自:";
                    this.textGivePersion.Text = cfrmWorkflow_WorkflowObject.FromPersonList[cfrmWorkflow_WorkflowObject.FromPerson].ToString();
                    this.btnQuery.Visible = false;
                    this.picComboBox.Enabled = false; 
                }
                if (paramRole == Role.信息部)
                {
                    this.label3.Text = "来 自:";
                    this.textGivePersion.Text = cfrmWorkflow_WorkflowObject.FromPersonList[cfrmWorkflow_WorkflowObject.FromPerson].ToString();
                    this.btnQuery.Visible = false;
                }
            }
            catch (Exception ex)
            {
                //错误处理
                //建立对象
                WFMonitoringLog wFMonitoringLog = new WFMonitoringLog();
                // A FromPerson missing from FromPersonList gives null, and the resulting exception
                // is logged with the flow number.
                wFMonitoringLog.Methods = "函数名:addComboBox(Role paramRole)" +
                                          "," + "类名：" + "frmWorkflow" + "," +
                                          "登录人:" + cfrmWorkflow_LoginID +
                                          "流程编号:" + cfrmWorkflow_WorkflowID.ToString();

                wFMonitoringLog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message; // 异常的信息
                wFMonitoringLog.Field = ex.Source;  //错误的类 
                wFMonitoringLog.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
     }
}
