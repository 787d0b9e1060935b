/*
 * Handles the approve button of the workflow form. It checks the user's node and role rights, asks
 * FlowState which flow event applies, and builds the updated WorkflowObject from the form. For a
 * step shared by several approvers it records one vote; otherwise it raises the matching event on
 * the loaded workflow instance for the purchase, TELLSECRET, general (通用) or WIFI flow type.
 * Failures show a message box and return early, most after saving a WFMonitoringLog entry with the
 * message cut to 950 characters. After an event, admins are notified, the monitoring list and
 * purchase-order approvals are updated, and the form closes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Workflow;
using System.Collections;
using System.Media;
using System.Workflow.ComponentModel;
using System.Workflow.Activities;
using System.Workflow.Runtime;
using PurchaseApplyObject;
using PurchaseApply;
using TellSecret;
using System.Diagnostics;
using CommonlyMode;
using FourWorkFlow;
using Microsoft.VisualBasic;
using CommonControlObject;
using CommonControl;

namespace Workflow
{
    public partial class frmWorkflow : Form, IWfCommunication, TellCommunication, CommonlyCommunication ,FourInterface
    {
        #region //审核

        /// <summary>
        /// Control either returns early with the form left open or reaches one of the this.Close()
        /// calls. The grid dataAccessories is read throughout, with column 7 as the attachment
        /// table name and column 4 as its id.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // _admins is enumerated later to build the admin notice list. Until it is set, the
            // click is refused with a please-wait message and nothing else happens.
            if (_admins == null)
            {
                // Nothing has been changed at this point, so returning here needs no cursor or
                // button reset.
                MessageBox.Show("请稍候，界面数据尚未加载完成！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // _validatedRights reports its outcome through the ref flag. When the flag comes back
            // false the handler returns at once, before any server call for the flow itself.
            bool applyReturn = false;
            #region 判断流程节点权限
            // The node right required depends on the workflow's State: 0 needs
            // workflow.TwoNodeApply, 1 ThreeNodeApply, 3 FourNodeApply and 5 FiveNodeApply. Any
            // other State matches no case and skips the node check entirely.
            switch (cfrmWorkflow_WorkflowObject.State)
            {
                case 0:
                    _validatedRights("workflow.TwoNodeApply", ref applyReturn, true);
                    // Each case returns on failure, so a user who lacks the node right never
                    // reaches the role checks below.
                    if (!applyReturn) return;
                    break;
                case 1:
                    _validatedRights("workflow.ThreeNodeApply", ref applyReturn, true);
                    if (!applyReturn) return;
                    break;
                case 3:
                    _validatedRights("workflow.FourNodeApply", ref applyReturn, true);
                    if (!applyReturn) return;
                    break;
                case 5:
                    _validatedRights("workflow.FiveNodeApply", ref applyReturn, true);
                    if (!applyReturn) return;
                    break;
            }
            #endregion
            #region 判断角色权限
            // Role rights apply only when the lowercased TypeSign starts with "cgsq". IndexOf must
            // return 0, so "cgsq" appearing later in the string does not count. Each role adds its
            // own right on top of the node right.
            if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower().IndexOf("cgsq") == 0)
            {
                // RoleValue is compared upper-cased, so "chz" and "CHZ" both need cgsqd.Apply. A
                // role other than CHZ, CW or YXZJ gets no extra check here.
                if (cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "CHZ")
                {
                    bool isCloud = false;
                    // Each role block uses its own local flag that starts at false, so one role's
                    // result cannot carry into another role's check.
                    _validatedRights("cgsqd.Apply", ref isCloud, true);
                    if (!isCloud) return;
                }
                // The CW role needs cgsqd.CwApply.
                if (cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "CW")
                {
                    bool isCloud = false;
                    _validatedRights("cgsqd.CwApply", ref isCloud, true);
                    if (!isCloud) return;
                }
                // YXZJ must hold both cgsqd.Audit and paybill.Apply. The same flag is reused for
                // the second call, and a failure on either one ends the handler.
                if (cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "YXZJ")
                {
                    bool isCloud = false;
                    _validatedRights("cgsqd.Audit", ref isCloud, true);
                    if (!isCloud) return;
                    _validatedRights("paybill.Apply", ref isCloud, true);
                    if (!isCloud) return;
                }
            }

            // For a TypeSign starting with "jklc" combined with role YXZJ, paybill.Apply is
            // required. Attached pay bills are then checked for the single-price condition.
            if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower().IndexOf("jklc") == 0 && cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "YXZJ")
            {
                bool isCloud = false;
                _validatedRights("paybill.Apply", ref isCloud, true);
                if (!isCloud) return;

                // Builds one params element per grid row whose column 7 is "BUS_PayBill", with
                // column 4 as ordersid. Example: rows with ids X and Y give <params ordersid="X"
                // /><params ordersid="Y"  />.
                string payBillXml = "";
                foreach (DataGridViewRow row in dataAccessories.Rows)
                {
                    if (row.Cells[7].Value.ToString() == "BUS_PayBill")
                        payBillXml += "<params ordersid=\"" + row.Cells[4].Value.ToString() + "\"  />";
                }
                // With no pay-bill rows the string stays empty and the single-price query is
                // skipped. Otherwise the elements are wrapped in a gb2312-declared data root and
                // sent to PayBill.IsOnePriceQX.
                if (payBillXml.Trim().Length > 0)
                {
                    payBillXml = "<?xml version=\"1.0\" encoding=\"gb2312\" ?><data>" + payBillXml + "</data>";
                    int ret = PayBill.IsOnePriceQX(payBillXml).IsOnePrice;
                    // A positive IsOnePrice means the extra right paybill.OnePrice is needed. This
                    // call passes false as the third argument, unlike the other checks. On failure
                    // the handler shows its own message: a single-price purchase order should
                    // carry no freight and cannot be approved.
                    if (ret > 0)
                    {
                        _validatedRights("paybill.OnePrice", ref isCloud, false);
                        if (!isCloud)
                        {
                            MessageBox.Show("采购单是一票价格,不应该有运费,没有权限批准!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                }
            }
            #endregion

            // From here the form is busy, with a wait cursor and disabled buttons. Paths that stop
            // early reset both before leaving so the user can try again.
            Cursor = Cursors.WaitCursor;
            SetButtonEnabled(false);
            {
                #region 重新加载订单的模式
                // Both flags start false, so a flow with no purchase orders reaches
                // GetWorkFlowApplyEvent with both switched off.
                bool isControl = false;
                bool hasPurchaseOrders = false;
                FlowCirculationJKMoney cMoney = new FlowCirculationJKMoney();
                // _OrdesTypeList is searched with IndexOf just below. When its Length is below 1,
                // GetOrsersType is called before that search.
                if (_OrdesTypeList.Length < 1)
                {
                    GetOrsersType();
                }
                // hasPurchaseOrders records that purchase orders are attached. isControl carries the
                // money check result over the grid. Both feed into resolving the flow event.
                if (_OrdesTypeList.IndexOf("BUS_PurchaseOrders") >= 0)
                {
                    // FlowControl receives the whole grid, not only the purchase-order rows.
                    isControl = cMoney.FlowControl(dataAccessories);
                    hasPurchaseOrders = true;
                }
                // GetWorkFlowApplyEvent takes the business permissions, the State and WorkflowType
                // (both turned into strings with + "") and the two flags. It returns the
                // FlowStateEnum event to raise, and every branch below switches on this value,
                // fse.
                FlowState _flowState = new FlowState();
                FlowStateEnum? fse = null;
                try
                {
                    fse = _flowState.GetWorkFlowApplyEvent(cfrmWorkflow_WorkflowObject.BusinessObject.BusinessPermissions, cfrmWorkflow_WorkflowObject.State + "", cfrmWorkflow_WorkflowObject.WorkflowType + "", isControl, hasPurchaseOrders);
                }
                catch (Exception ex)
                {
                    // A failure is logged with the login and workflow id, keeping at most 950
                    // characters of the message; a 1200-character message is stored as its first
                    // 950. The busy state is undone before the warning appears.
                    new WFMonitoringLog()
                    {
                        Methods = ("判断流程状态时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                        Field = ex.Source
                    }.Save();
                    Cursor = Cursors.Default;
                    SetButtonEnabled(true);
                    MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A null result leaves no event to raise, so the handler stops with a message
                // before anything is built or saved.
                if (!fse.HasValue)
                {
                    Cursor = Cursors.Default;
                    SetButtonEnabled(true);
                    MessageBox.Show("返回的枚举类型为NULL");
                    return;
                }
                else
                {
                    // The listed events (the four abolish variants, 批准修改 and 后处理) go ahead without
                    // a recipient. Every other event needs textGivePersion to hold more than one
                    // character, so an empty or single-character value is refused.
                    if (fse != FlowStateEnum.批准废除 && fse != FlowStateEnum.四节点批准废除 && fse != FlowStateEnum.备案启动废除 && fse != FlowStateEnum.初审废除 && fse != FlowStateEnum.批准修改 &&
                        fse != FlowStateEnum.后处理)
                    {
                        if (textGivePersion.Text == null || textGivePersion.Text.Length <= 1)
                        {
                            Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            MessageBox.Show("请选择送达人！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    #region 保存单据信息
                    // AddObjectToForm builds the object that will be saved from the form fields,
                    // and the login becomes FromPerson. UploadFile receives the accessory list and
                    // its return value replaces it; this happens before any save or event below.
                    WorkflowObject businessObj = AddObjectToForm();
                    businessObj.FromPerson = cfrmWorkflow_LoginID;
                    businessObj.AccessoriesLists = UploadFile(businessObj.AccessoriesLists);


                    #endregion

                    #region 保存流转信息
                    // The current step is shared when cfrmWorkflow_WorkflowObject.CurrentlyPerson
                    // carries the <@Many> marker. This approval is then a vote: the chosen
                    // recipients go into IsMoreWork and MoreWorkMapptingMoreCurrent. The flow
                    // moves on only when the CharCount comparison further down shows the group is
                    // complete.
                    if (cfrmWorkflow_WorkflowObject.CurrentlyPerson.IndexOf("<@Many>") >= 0)
                    {
                        Cursor = Cursors.Default; SetButtonEnabled(true); // the returns below leave the form usable
                        if (businessObj.CurrentlyPerson.IndexOf("<@Many>") >= 0)
                        {
                            string receivers = businessObj.CurrentlyPerson;
                            receivers = receivers.Replace("<@Many>", "");
                            // RemoveEmptyEntries drops the empty piece after the trailing "$". For
                            // example, "c$a$" splits into c and a.
                            string[] receiverList = receivers.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                            for (int i = 0; i < receiverList.Length; i++)
                            {
                                // Refuses a recipient from the step's own group. Example: the step
                                // holds "<@Many>a$b$" and the user chose "<@Many>c$a$"; "a" occurs
                                // in the step string, so the approval stops. The test is a plain
                                // substring search on that string.
                                if (cfrmWorkflow_WorkflowObject.CurrentlyPerson.IndexOf(receiverList[i]) >= 0)
                                {
                                    MessageBox.Show("你所选择的送达人中有同级指向，流程将由于不能确定唯一指向而无法流转！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                        }
                        else if (businessObj.CurrentlyPerson.Length > 1)
                        {
                            // A single chosen recipient longer than one character gets the
                            // same-group test as one whole string.
                            if (cfrmWorkflow_WorkflowObject.CurrentlyPerson.IndexOf(businessObj.CurrentlyPerson) >= 0)
                            {
                                MessageBox.Show("你所选择的送达人中有同级指向，流程将由于不能确定唯一指向而无法流转！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                        WorkflowObject oldWorkflowObject = null;
                        try
                        {
                            // The workflow is read again from the server, so votes stored by other
                            // group members since this form opened are included. The merge below
                            // builds on oldWorkflowObject rather than on the copy the form holds.
                            oldWorkflowObject = WorkflowObject.GetWorkflowObject(cfrmWorkflow_WorkflowObject.WorkflowID);
                        }
                        catch (Exception ex)
                        {
                            new WFMonitoringLog()
                            {
                                Methods = ("在当前人为多人时，与服务器交互的时候发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                Field = ex.Source
                            }.Save();
                            // This catch only logs and warns; the cursor and buttons were already
                            // reset before the vote logic began.
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        // If the stored State is 2, 4, 6 or 8, no vote is recorded. The list is
                        // refreshed with a message carrying the workflow id and the form closes.
                        if (oldWorkflowObject.State == 2 || oldWorkflowObject.State == 4 || oldWorkflowObject.State == 6 || oldWorkflowObject.State == 8)
                        {
                            string message = @"belretraPurchaseApply::" + businessObj.WorkflowID;
                            RefurbishList(message);
                            this.Close();
                            return;
                        }
                        // An IsMoreWork longer than one character means earlier votes are stored.
                        // The new vote is then compared with the choices already recorded.
                        if (oldWorkflowObject.IsMoreWork.Length > 1)
                        {
                            // The vote agrees only if the chosen recipient string occurs in the
                            // stored choices. Example: stored "<@Many>x$y$#" with a choice of "x"
                            // finds "x", so the vote is appended. A choice that is not found means
                            // the members disagree.
                            if (oldWorkflowObject.MoreWorkMapptingMoreCurrent.IndexOf(businessObj.CurrentlyPerson) < 0)
                            {
                                DialogResult dsr = MessageBox.Show(@"恭喜你，你无意中触发了一条相对复杂的流程，它的逻辑如下：
  1、本流程除了你本人还需要其他人批准才能流转。
  2、你所选的送达人与其他人选的送达人不一致。
  3、系统无法分辩以你所选的送达人为主还是以其他人的为主。
你目前应该做的操作如下：
  1、与其他人协商，统一意见。如果不知道其他都有谁，请点击界面上""查看审核状态""按钮。
  2、意见统一后如果是你的选错送达人，那么你需要调整为与其他人一致。
  3、如果是其他人选错送达人，那么你需要点""忽略""后再次选择你的送达人。
如果还不明白，请致电ERP事业部。", "系统提示", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Question);
                                // Only Ignore goes on. Abort and Retry both return and leave the
                                // stored votes unchanged.
                                if (dsr != DialogResult.Ignore)
                                {
                                    return;
                                }
                                else
                                {
                                    // A second Yes/No prompt guards the reset. Answering No
                                    // returns with nothing saved.
                                    if (MessageBox.Show("你是否强烈确定完成此操作(清空流程状态)？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    {
                                        return;
                                    }
                                    // The reset clears the stored votes and keeps the step's
                                    // current and source persons. State becomes 17 and the object
                                    // is saved, then the list refreshes and the form closes
                                    // without raising a workflow event.
                                    businessObj.IsMoreWork = "";
                                    businessObj.MoreWorkMapptingMoreCurrent = "";
                                    businessObj.CurrentlyPerson = cfrmWorkflow_WorkflowObject.CurrentlyPerson;
                                    businessObj.SourcePerson = cfrmWorkflow_WorkflowObject.SourcePerson;
                                    businessObj.State = 17;
                                    businessObj.Save(true);
                                    string message = @"belretraPurchaseApply::" + businessObj.WorkflowID;
                                    RefurbishList(message);
                                    this.Close();
                                    return;
                                }
                            }
                            else
                            {
                                // An agreeing vote appends the login with "$" and the choice with
                                // "#". CurrentlyPerson and SourcePerson are put back to the step's
                                // group, so the saved object still points at the voters who
                                // remain.
                                businessObj.IsMoreWork = oldWorkflowObject.IsMoreWork + cfrmWorkflow_LoginID + "$";
                                businessObj.MoreWorkMapptingMoreCurrent = oldWorkflowObject.MoreWorkMapptingMoreCurrent + businessObj.CurrentlyPerson + "#";
                                businessObj.CurrentlyPerson = cfrmWorkflow_WorkflowObject.CurrentlyPerson;
                                businessObj.SourcePerson = cfrmWorkflow_WorkflowObject.SourcePerson;
                            }
                        }
                        else
                        {
                            // First vote of the step: IsMoreWork starts as <@Many> plus this
                            // login, and the mapping holds this user's choice followed by "#".
                            // Example: login a choosing x gives "<@Many>a$" and "x#".
                            businessObj.IsMoreWork = "<@Many>" + cfrmWorkflow_LoginID + "$";
                            businessObj.MoreWorkMapptingMoreCurrent = businessObj.CurrentlyPerson + "#";
                            businessObj.CurrentlyPerson = cfrmWorkflow_WorkflowObject.CurrentlyPerson;
                            businessObj.SourcePerson = cfrmWorkflow_WorkflowObject.SourcePerson;
                        }
                        // Completion test: compares the CharCount results for "$" in the voter
                        // list and in the group list. Example: the group "<@Many>a$b$" holds two
                        // "$". After a's vote "<@Many>a$" holds one, so the vote is only stored.
                        // After b's vote both hold two, and the choices are merged.
                        int workNumber = CharCount(businessObj.IsMoreWork, "$");
                        int curNumber = CharCount(businessObj.CurrentlyPerson, "$");
                        if (workNumber == curNumber)
                        {
                            // Merges all votes into one recipient list. Example: the mapping
                            // "<@Many>x$y$#x#" loses its markers to become "x$y$#x#", splits on
                            // "#" into "x$y$" and "x", and yields the rows x, y, x.
                            string person = businessObj.MoreWorkMapptingMoreCurrent.Replace("<@Many>", ""); ;
                            string[] choices = person.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                            DataTable dt = new DataTable();
                            dt.Columns.Add("temp");
                            for (int i = 0; i < choices.Length; i++)
                            {
                                // A choice that contains "$" is a multi-recipient list and is
                                // split into single ids. A choice without "$" is already a single
                                // id and is added as it is.
                                if (choices[i].IndexOf("$") >= 0)
                                {
                                    string[] chosen = choices[i].Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int j = 0; j < chosen.Length; j++)
                                    {
                                        dt.Rows.Add(new string[] { chosen[j] });
                                    }
                                }
                                else
                                {
                                    dt.Rows.Add(new string[] { choices[i] });
                                }
                            }
                            DataTable tempDt = new DataTable();
                            tempDt.Columns.Add("temp");
                            // ToTable with distinct set to true keeps each value once, so the rows
                            // x, y, x become x and y.
                            tempDt = dt.DefaultView.ToTable(true, new string[] { "temp" });
                            // One distinct recipient is stored as a plain id. Several are rebuilt
                            // as a marked list such as "<@Many>x$y$".
                            if (tempDt.Rows.Count == 1)
                            {
                                person = tempDt.Rows[0][0].ToString();
                            }
                            else
                            {
                                person = "<@Many>";
                                for (int i = 0; i < tempDt.Rows.Count; i++)
                                {
                                    person = person + tempDt.Rows[i][0].ToString() + "$";
                                }
                            }
                            // The merged list becomes both current and source person, and the vote
                            // fields are cleared. No return follows, so execution continues into
                            // the flow-type branches below, which raise the event for this
                            // approval.
                            businessObj.CurrentlyPerson = person;
                            businessObj.SourcePerson = person;
                            businessObj.IsMoreWork = "";
                            businessObj.MoreWorkMapptingMoreCurrent = "";
                        }
                        else
                        {
                            // Group not yet complete: once a review comment has been entered, the
                            // vote is saved with State 9 and no workflow event is raised.
                            businessObj.State = 9;
                            Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            // frmReviewIdea reports back through the SetReviewIdea delegate. The
                            // handler goes on only if cfrmWorkflow_ReviewIdeaISCancel is true
                            // after the dialog, and then stores cfrmWorkflow_ReviewIdea as the log
                            // text.
                            frmReviewIdea reviewIdea = new frmReviewIdea();
                            reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                            reviewIdea.ShowDialog();
                            if (!cfrmWorkflow_ReviewIdeaISCancel)
                            {
                                return;
                            }
                            businessObj.Log = cfrmWorkflow_ReviewIdea;
                            // The vote is saved before any notice is sent, so a failure while
                            // notifying leaves the vote stored.
                            businessObj.Save(true);

                            #region 通知其他审核人
                            // The notice to the other approvers joins the workflow id, the literal
                            // Null, the start person and this login, separated by "::".
                            string message = @"belretraPurchaseApply::" + businessObj.WorkflowID + @"::Null::" + businessObj.StartPerson + @"::" + cfrmWorkflow_LoginID;
                            SendInfo(message);
                            string adminPersons = "";
                            // Admin JIDs are joined as "j1$j2$". The same string goes to
                            // SendAdminInfo and to the monitoring update as AdminId.
                            foreach (Admins admin in _admins)
                            {
                                adminPersons = adminPersons + admin.JID + "$";
                            }
                            // The notice text names _startWorkName, the current time, WFSign, the
                            // applicant and the business name. The applicant's name is looked up
                            // in StartPersonList by StartPerson.
                            SendAdminInfo(adminPersons, _startWorkName + @"于" + DateTime.Now + "批准了编号为：" + businessObj.WFSign + ",申请人为：" + cfrmWorkflow_WorkflowObject.StartPersonList[businessObj.StartPerson] + ",名为:" + cfrmWorkflow_WorkflowObject.BusinessObject.BusinessName + "的流程");
                            // Monitoring is updated only when NodeConfig is empty or its first
                            // entry's Sign1 is not "1". Here isEnd is passed as false, and only
                            // endDatetime is taken from GetFlowEnd.
                            if (cfrmWorkflow_WorkflowObject.NodeConfig.Count <= 0 || cfrmWorkflow_WorkflowObject.NodeConfig[0].Sign1 != @"1")
                            {
                                string endDatetime = "";
                                GetFlowEnd(businessObj, out endDatetime);
                                WorkflowMonitoringStatic.SetWorkflowList(currentPerson: GetCurrperson(businessObj), WorkflowID: businessObj.WorkflowID.ToString(), endDatetime: endDatetime, isEnd: false, AdminId: adminPersons);
                            }
                            #endregion
                            //审批订单
                            if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower().IndexOf("cgsq") == 0)
                            {
                                Cursor = Cursors.WaitCursor;
                                SetButtonEnabled(false);
                                if (cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "CHZ")
                                {
                                    PurductOrderApplyLog("1", cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower());
                                }
                                else
                                {
                                    for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                    {
                                        if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                        {
                                            // Each saved entry ties the order id from column 4 to
                                            // this role and login, plus the lowercased TypeSign in
                                            // Sign2.
                                            new PurchaseOrdersApplyList() { Ordersid = dataAccessories.Rows[i].Cells[4].Value.ToString(), Rolevalue = cfrmWorkflow_WorkflowObject.RoleValue, Workperson = cfrmWorkflow_LoginID, Workremark = "", Sign1 = "1", Sign2 = cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower() }.Save();
                                        }
                                    }
                                }
                                Cursor = Cursors.Default;
                                SetButtonEnabled(true);
                            }
                            // When BusinessExplain is "nothing" in any case, the attached ids are
                            // passed to DocumentProcessing with "next". The list starts with
                            // AccessoryTableNmae, or "<@null>$" when that is just "$". Column 4 of
                            // every grid row is then appended, whatever its type. Example: "$"
                            // with rows 11 and 12 gives "<@null>$11$12$".
                            if (cfrmWorkflow_WorkflowObject.BusinessObject.BusinessExplain.ToLower() == "nothing")
                            {
                                string orderids = "";
                                orderids = cfrmWorkflow_WorkflowObject.AccessoryTableNmae == @"$" ? "<@null>$" : cfrmWorkflow_WorkflowObject.AccessoryTableNmae;
                                for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                {
                                    orderids = orderids + dataAccessories[4, i].Value.ToString() + "$";
                                }
                                DocumentProcessing(businessObj.WorkflowID.ToString(), cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign, "next", cfrmWorkflow_WorkflowObject.RoleValue, orderids);
                            }
                            // The vote path ends here. The flow-type branches below run only for a
                            // single approver or a group whose votes were just merged.
                            this.Close();
                            return;
                        }
                    }
                    #endregion
                    //##########################################################################################
                    #region 调用工作流类
                    #region 采购审批工作流
                    if (cfrmWorkflow_WorkflowType == FlowType.采购)
                    {
                        Type type = typeof(WFPurchaseApply);
                        // CreateWorkflow builds a new instance of the flow type in
                        // workflowinstance. The events below go to the existing instance named by
                        // WorkflowID in the args.
                        workflowinstance = workflowruntime.CreateWorkflow(type);
                        WfPurchaseDocumentArgs purchaseArgs = new WfPurchaseDocumentArgs(businessObj.WorkflowID);
                        // CommonObject carries the updated businessObj to the workflow with the
                        // event. Later changes to businessObj's State, CurrentlyPerson and Log are
                        // therefore made before each event call.
                        purchaseArgs.CommonObject = businessObj;
                        purchaseArgs.WaitForIdle = true;
                        try
                        {
                            // GetWorkflow fetches the existing instance for this WorkflowID. If
                            // the runtime cannot provide it, the error is logged and shown and
                            // nothing is changed.
                            workflowruntime.GetWorkflow(businessObj.WorkflowID);
                        }
                        catch (Exception workflowRuntimeException)
                        {
                            new WFMonitoringLog()
                            {
                                Methods = ("五节点流程点批准并初始化时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                Exceptions = workflowRuntimeException.Message.Length > 950 ? workflowRuntimeException.Message.Substring(0, 950) : workflowRuntimeException.Message,
                                Field = workflowRuntimeException.Source
                            }.Save();
                            MessageBox.Show(workflowRuntimeException.Message + "\n" + workflowRuntimeException.StackTrace + "\n" + workflowRuntimeException.Source + "1111111111111");
                            Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            return;
                        }
                        // The busy state ends before the event code, because the review and
                        // pay-bill dialogs below need a usable form.
                        Cursor = Cursors.Default;
                        SetButtonEnabled(true);
                        #region 新申请2
                        // 撤回修改 is a resubmission. Before SubOfficeUpdate it checks that the chosen
                        // recipients match the products in the attached purchase orders. The check
                        // runs only when TypeSign equals "cgsq" exactly, not when it merely starts
                        // with it.
                        if (fse == FlowStateEnum.撤回修改)
                        {
                            try
                            {
                                #region 验证是否选择采购单流程的送达人是否和单据中的实际负责人一致
                                if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower() == "cgsq")
                                {
                                    try
                                    {
                                        // At least one grid row must be a purchase order (column 7
                                        // "BUS_PurchaseOrders"); otherwise the resubmission is
                                        // refused.
                                        bool isChose = false;
                                        for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                        {
                                            if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                            {
                                                isChose = true;
                                                break;
                                            }
                                        }
                                        if (!isChose)
                                        {
                                            Cursor = Cursors.Default;
                                            SetButtonEnabled(true);
                                            MessageBox.Show(@"必须选择采购单", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            return;
                                        }
                                    }
                                    catch (Exception er)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("验证是否选择采购单时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                            Field = er.Source
                                        }.Save();
                                        MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    string receivers = "";
                                    if (businessObj.CurrentlyPerson.IndexOf("<@Many>") >= 0)
                                    {
                                        // Receivers are turned into a "$"-terminated list:
                                        // "<@Many>p1$p2$" becomes "p1$p2$" and a single "p1"
                                        // becomes "p1$".
                                        receivers = businessObj.CurrentlyPerson.Replace("<@Many>", "");
                                    }
                                    else
                                    {
                                        receivers = businessObj.CurrentlyPerson + "$";
                                    }

                                    DataTable productRights = null;
                                    try
                                    {
                                        // The result is cast to DataTable. Each row maps column 0,
                                        // a product id, to column 1, the responsible person, and a
                                        // later row for the same product overwrites an earlier one
                                        // in the Hashtable.
                                        productRights = (DataTable)_getProductRighsts(receivers);
                                    }
                                    catch (Exception eqw)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("获得产品权限时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = eqw.Message.Length > 950 ? eqw.Message.Substring(0, 950) : eqw.Message,
                                            Field = eqw.Source
                                        }.Save();
                                        MessageBox.Show(eqw.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    var proPurhaseIdea = new Hashtable();
                                    foreach (DataRow row in productRights.Rows)
                                    {
                                        proPurhaseIdea[row[0].ToString()] = row[1].ToString();
                                    }
                                    var proPurhasePerson = new Hashtable();
                                    string pao = "";
                                    for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                    {
                                        if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                        {
                                            // pao collects the ids of the purchase-order rows as
                                            // "id1$id2$". GetOrsersList loads those orders
                                            // together with this login.
                                            pao = pao + dataAccessories.Rows[i].Cells[4].Value.ToString() + @"$";
                                        }
                                    }

                                    PurchaseApplyList apply = null;
                                    try
                                    {
                                        apply = PurchaseApplyList.GetOrsersList(pao, cfrmWorkflow_LoginID);
                                    }
                                    catch (Exception er)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("获得单据ID集合中的行信息集合时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                            Field = er.Source
                                        }.Save();
                                        MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }

                                    ArrayList forLimitProduct = new ArrayList();
                                    ArrayList resultProduct;
                                    foreach (PurchaseApplyObject.PurchaseApply app in apply)
                                    {
                                        // Every product id of every order is added, repeats
                                        // included, so a product listed twice counts twice in both
                                        // totals below.
                                        foreach (Products prox in app.ProductsDetails)
                                        {
                                            forLimitProduct.Add(prox.Productid);
                                        }
                                        // Earlier product-group (CHZ) approvals with Sign1 "1"
                                        // override the mapping. Workremark holds one product id,
                                        // or several separated by "$". The approver is added to
                                        // the recipient set if not already present as a whole "$"
                                        // entry.
                                        foreach (PurchaseOrdersApplyList limit in app.PurchaseOrdersApplyList)
                                        {
                                            // Only CHZ entries with Sign1 "1" change the mapping.
                                            // Other roles' approval records are ignored here.
                                            if (limit.Rolevalue.ToUpper() == "CHZ" && limit.Sign1 == "1")
                                            {
                                                // Wrapping in "$" matches whole entries only.
                                                // "$p1$p2$" does not contain "$p$", so p is added
                                                // even though it is a prefix of p1.
                                                if (("$" + receivers).IndexOf("$" + limit.Workperson + "$") < 0)
                                                {
                                                    receivers = receivers + limit.Workperson + "$";
                                                }
                                                // A Workremark containing "$" names several
                                                // products, and each one is reassigned to this
                                                // approver. Otherwise the whole Workremark is used
                                                // as one product id.
                                                if (limit.Workremark.IndexOf("$") >= 0)
                                                {
                                                    string[] workRemark = limit.Workremark.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                                    foreach (string works in workRemark)
                                                    {
                                                        proPurhaseIdea[works] = limit.Workperson;
                                                    }
                                                }
                                                else
                                                {
                                                    proPurhaseIdea[limit.Workremark] = limit.Workperson;
                                                }
                                            }
                                        }
                                    }
                                    int count = 0;
                                    for (int i = 0; i < forLimitProduct.Count; i++)
                                    {
                                        // Products with no owner in the mapping are skipped, so
                                        // they are not counted.
                                        if (proPurhaseIdea[forLimitProduct[i].ToString()] != null)
                                        {
                                            // Groups the products by owner: the first product of a
                                            // person creates that person's list, and later ones
                                            // are appended to it.
                                            if (proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] == null)
                                            {
                                                proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] = new ArrayList();
                                            }
                                            resultProduct = (ArrayList)proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()];
                                            resultProduct.Add(forLimitProduct[i].ToString());
                                            proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] = resultProduct;
                                            count++;
                                        }
                                    }
                                    string[] receiverList = receivers.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                    // Passes only when the receiver count equals the number of
                                    // distinct owners found and every product has an owner.
                                    // Example: receivers p1$p2$ with rights A→p1 and B→p2, and
                                    // products A and B, give 2 owners and a count of 2 of 2, so it
                                    // passes. With product A alone there is 1 owner for 2
                                    // receivers, and an unowned product C gives 2 of 3; both are
                                    // refused.
                                    if (receiverList.Length != proPurhasePerson.Count || count != forLimitProduct.Count)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        MessageBox.Show("采购单的品种与所选送达人负责的品种不一致!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                }
                                #endregion
                            }
                            catch (Exception er)
                            {
                                // Any other error in the check is logged and shown, and the
                                // resubmission does not take place.
                                Cursor = Cursors.Default;
                                SetButtonEnabled(true);
                                new WFMonitoringLog()
                                {
                                    Methods = ("验证采购申请流程的送达人是否和单据中的实际负责人一致时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                    Field = er.Source
                                }.Save();
                                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            // The resubmission resets State to 0, stamps ApplyUpdatedatetime with
                            // the local time as a string and uses the form's Remark as the log
                            // entry before the event.
                            businessObj.State = 0;
                            businessObj.ApplyUpdatedatetime = DateTime.Now.ToString();
                            businessObj.Log = businessObj.Remark;
                            // The event methods get a null sender and the prepared args. Only
                            // EventDeliveryFailedException is caught here; any other exception
                            // from the call leaves this handler.
                            try { SubOfficeUpdate(null, purchaseArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("分公司再次申请时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #endregion
                        else if (fse != FlowStateEnum.初审纠正密码 && fse != FlowStateEnum.初始修改 && fse != FlowStateEnum.终审纠正密码)
                        {
                            frmReviewIdea reviewIdea = new frmReviewIdea();
                            reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                            reviewIdea.ShowDialog();
                            if (!cfrmWorkflow_ReviewIdeaISCancel)
                            {
                                return;
                            }
                            businessObj.Log = cfrmWorkflow_ReviewIdea;
                        }
                        // Second decision on fse: it sets the State that goes with the event and
                        // calls the matching event method. 撤回修改 matches none of these tests, so
                        // SubOfficeUpdate is the only event raised for it.
                        if (fse == FlowStateEnum.初始修改批准返回 || fse == FlowStateEnum.初始修改)
                        {
                            #region 初始修改
                            if (fse == FlowStateEnum.初始修改)
                            {
                                try
                                {
                                    // ShowPayBill must return the pay bills to attach; null
                                    // cancels the approval before any event. The returned
                                    // accessories are added to the saved object.
                                    AccessoriesList payBill = ShowPayBill();
                                    if (payBill == null)
                                    {
                                        return;
                                    }
                                    foreach (Accessories acc in payBill)
                                    {
                                        businessObj.AccessoriesLists.Add(acc);
                                    }
                                    // Both flags are set before the comment dialog, so they stay
                                    // set even if the comment is then cancelled.
                                    _PayBillIsEncrypt = true;
                                    _PurchaseOrderApply = true;
                                    frmReviewIdea reviewIdea = new frmReviewIdea();
                                    reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                                    reviewIdea.ShowDialog();
                                    if (!cfrmWorkflow_ReviewIdeaISCancel)
                                        return;
                                    businessObj.Log = cfrmWorkflow_ReviewIdea;
                                }
                                catch (EventDeliveryFailedException ex)
                                {
                                    new WFMonitoringLog()
                                    {
                                        Methods = ("五节点流程，第二节点批准并弹出审核意见窗体时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                        Field = ex.Source
                                    }.Save();
                                    MessageBox.Show(ex.Message + "\n\n");
                                    return;
                                }
                            }
                            #endregion
                            // State 1 goes with ProductManagerApprove for both 初始修改批准返回 and 初始修改.
                            businessObj.State = 1;
                            try { ProductManagerApprove(null, purchaseArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("五节点流程，第二节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #region
                        else if (fse == FlowStateEnum.批准修改)
                        {
                            // 批准修改 hands the document back with State 10 and the start person as
                            // current person, through ProductManagerAbolish. _PurchaseOrderApply
                            // is set only after the event call returns.
                            businessObj.State = 10;
                            businessObj.CurrentlyPerson = businessObj.StartPerson;
                            try { ProductManagerAbolish(null, purchaseArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("五节点流程，第二节废除时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                            _PurchaseOrderApply = true;
                        }
                        #endregion
                        else if (fse == FlowStateEnum.一次纠正密码 || fse == FlowStateEnum.初审纠正密码)
                        {
                            #region 初始修改
                            if (fse == FlowStateEnum.初审纠正密码)
                            {
                                try
                                {
                                    // This pay-bill step works like the one for 初始修改, but here the
                                    // two flags are set only after the comment is confirmed.
                                    AccessoriesList payBill = ShowPayBill();
                                    if (payBill == null)
                                    {
                                        return;
                                    }
                                    foreach (Accessories acc in payBill)
                                    {
                                        businessObj.AccessoriesLists.Add(acc);
                                    }
                                    frmReviewIdea reviewIdea = new frmReviewIdea();
                                    reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                                    reviewIdea.ShowDialog();
                                    if (!cfrmWorkflow_ReviewIdeaISCancel)
                                        return;
                                    businessObj.Log = cfrmWorkflow_ReviewIdea;
                                    _PayBillIsEncrypt = true;
                                    _PurchaseOrderApply = true;
                                }
                                catch (EventDeliveryFailedException ex)
                                {
                                    new WFMonitoringLog()
                                    {
                                        Methods = ("五节点流程，第三节点批准并弹出审核意见窗体时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                        Field = ex.Source
                                    }.Save();
                                    MessageBox.Show(ex.Message + "\n\n");
                                    return;
                                }
                            }

                            #endregion
                            // State 3 goes with GeneralManagerApprove for both 一次纠正密码 and 初审纠正密码.
                            businessObj.State = 3;
                            try { GeneralManagerApprove(null, purchaseArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("五节点流程，第三节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #region
                        else if (fse == FlowStateEnum.初审废除)
                        {
                            // 初审废除 sends the document back to the start person with State 10
                            // through GeneralManagerAbolish.
                            businessObj.State = 10;
                            businessObj.CurrentlyPerson = businessObj.StartPerson;
                            try { GeneralManagerAbolish(null, purchaseArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("五节点流程，第三节点废除时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                            _PurchaseOrderApply = true;
                        }
                        #endregion
                        else if (fse == FlowStateEnum.备案启动纠正密码 || fse == FlowStateEnum.终审纠正密码)
                        {
                            #region 终审纠正密码
                            if (fse == FlowStateEnum.终审纠正密码)
                            {
                                try
                                {
                                    // 终审纠正密码 adds pay bills and takes the comment the same way as
                                    // 初始修改, before FinancingApprove.
                                    AccessoriesList payBill = ShowPayBill();
                                    if (payBill == null)
                                    {
                                        return;
                                    }
                                    foreach (Accessories acc in payBill)
                                    {
                                        businessObj.AccessoriesLists.Add(acc);
                                    }
                                    _PayBillIsEncrypt = true;
                                    _PurchaseOrderApply = true;
                                    frmReviewIdea reviewIdea = new frmReviewIdea();
                                    reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                                    reviewIdea.ShowDialog();
                                    if (!cfrmWorkflow_ReviewIdeaISCancel)
                                        return;
                                    businessObj.Log = cfrmWorkflow_ReviewIdea;
                                }
                                catch (EventDeliveryFailedException ex)
                                {
                                    new WFMonitoringLog()
                                    {
                                        Methods = ("五节点流程，第四节点批准并弹出审核意见窗体时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                        Field = ex.Source
                                    }.Save();
                                    MessageBox.Show(ex.Message + "\n\n");
                                    return;
                                }
                            }
                            #endregion
                            // State 5 goes with FinancingApprove for 备案启动纠正密码 and 终审纠正密码.
                            businessObj.State = 5;
                            try { FinancingApprove(null, purchaseArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("五节点流程，第四节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #region
                        else if (fse == FlowStateEnum.后处理)
                        {
                            // 后处理 is one of the events that needs no recipient. It returns the
                            // document to the start person with State 10 via FinancingAbolish.
                            businessObj.State = 10;
                            businessObj.CurrentlyPerson = businessObj.StartPerson;
                            try { FinancingAbolish(null, purchaseArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("五节点流程，第四节点废除时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                            _PurchaseOrderApply = true;
                        }
                        #endregion
                        else if (fse == FlowStateEnum.后处理批准废除)
                        {
                            // 后处理批准废除 sets State 7 and makes the start person current before
                            // CashierApprove.
                            businessObj.State = 7;
                            businessObj.CurrentlyPerson = businessObj.StartPerson;
                            try { CashierApprove(null, purchaseArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("五节点流程，第五节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                    }
                    #endregion
                    #region 分公司2节点工作流
                    else if (cfrmWorkflow_WorkflowType == FlowType.TELLSECRET)
                    {
                        Type type = typeof(WFTellSecret);
                        workflowinstance = workflowruntime.CreateWorkflow(type);
                        TellScretDocument tellArgs = new TellScretDocument(businessObj.WorkflowID);
                        tellArgs.CommonObject = businessObj;
                        tellArgs.WaitForIdle = true;
                        try
                        {
                            // Same instance lookup as in the purchase branch; a failure is logged
                            // and shown before any change.
                            workflowruntime.GetWorkflow(businessObj.WorkflowID);
                        }
                        catch (Exception workflowRuntimeException)
                        {
                            new WFMonitoringLog()
                            {
                                Methods = ("两节点流程初始化时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                Exceptions = workflowRuntimeException.Message.Length > 950 ? workflowRuntimeException.Message.Substring(0, 950) : workflowRuntimeException.Message,
                                Field = workflowRuntimeException.Source
                            }.Save();
                            Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            MessageBox.Show(workflowRuntimeException.Message + "\n" + workflowRuntimeException.StackTrace + "\n" + workflowRuntimeException.Source + "1111111111111");
                            return;
                        }
                        Cursor = Cursors.Default;
                        SetButtonEnabled(true);
                        #region
                        // 待审核退回重新修改 sets State 1 and the start person as current person, asks for
                        // a review comment and raises TellProductManagerApprove.
                        if (fse == FlowStateEnum.待审核退回重新修改)
                        {
                            businessObj.State = 1;
                            businessObj.CurrentlyPerson = businessObj.StartPerson;
                            frmReviewIdea reviewIdea = new frmReviewIdea();
                            reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                            reviewIdea.ShowDialog();
                            if (!cfrmWorkflow_ReviewIdeaISCancel)
                            {
                                return;
                            }
                            businessObj.Log = cfrmWorkflow_ReviewIdea;
                            try
                            {
                                TellProductManagerApprove(null, tellArgs);
                            }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("两节点流程第二节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #endregion
                        #region 新申请2
                        // This test is a separate if, not an else. 两节点撤回修改 runs the same
                        // recipient-to-product check as the purchase resubmission, then sets State
                        // 0 and raises TellSubOfficeUpdate.
                        if (fse == FlowStateEnum.两节点撤回修改)
                        {
                            try
                            {
                                #region 验证是否选择采购单流程的送达人是否和单据中的实际负责人一致
                                // As before, the coverage check applies only when TypeSign is
                                // exactly "cgsq"; other types go straight to the State 0 update.
                                if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower() == "cgsq")
                                {
                                    try
                                    {
                                        bool isChose = false;
                                        for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                        {
                                            if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                            {
                                                isChose = true;
                                                break;
                                            }
                                        }
                                        if (!isChose)
                                        {
                                            Cursor = Cursors.Default;
                                            SetButtonEnabled(true);
                                            MessageBox.Show(@"必须选择采购单", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            return;
                                        }
                                    }
                                    catch (Exception er)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("验证是否选择采购单时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                            Field = er.Source
                                        }.Save();
                                        MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    string receivers = "";
                                    if (businessObj.CurrentlyPerson.IndexOf("<@Many>") >= 0)
                                    {
                                        // The receiver list is normalised the same way, so the
                                        // entry-wise "$" search below works on both single and
                                        // multiple recipients.
                                        receivers = businessObj.CurrentlyPerson.Replace("<@Many>", "");
                                    }
                                    else
                                    {
                                        receivers = businessObj.CurrentlyPerson + "$";
                                    }
                                    DataTable productRights = null;
                                    try
                                    {
                                        // The owner mapping starts from the rights of the chosen
                                        // receivers and may then be overridden by earlier CHZ
                                        // approvals.
                                        productRights = (DataTable)_getProductRighsts(receivers);
                                    }
                                    catch (Exception eqw)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("获得产品权限时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = eqw.Message.Length > 950 ? eqw.Message.Substring(0, 950) : eqw.Message,
                                            Field = eqw.Source
                                        }.Save();
                                        MessageBox.Show(eqw.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    var proPurhaseIdea = new Hashtable();
                                    foreach (DataRow row in productRights.Rows)
                                    {
                                        proPurhaseIdea[row[0].ToString()] = row[1].ToString();
                                    }
                                    var proPurhasePerson = new Hashtable();
                                    string pao = "";
                                    for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                    {
                                        if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                        {
                                            pao = pao + dataAccessories.Rows[i].Cells[4].Value.ToString() + @"$";
                                        }
                                    }

                                    PurchaseApplyList apply = null;
                                    try
                                    {
                                        apply = PurchaseApplyList.GetOrsersList(pao, cfrmWorkflow_LoginID);
                                    }
                                    catch (Exception er)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("获得单据ID集合中的行信息集合时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                            Field = er.Source
                                        }.Save();
                                        MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }

                                    ArrayList forLimitProduct = new ArrayList();
                                    ArrayList resultProduct;
                                    foreach (PurchaseApplyObject.PurchaseApply app in apply)
                                    {
                                        foreach (Products prox in app.ProductsDetails)
                                        {
                                            forLimitProduct.Add(prox.Productid);
                                        }
                                        foreach (PurchaseOrdersApplyList limit in app.PurchaseOrdersApplyList)
                                        {
                                            if (limit.Rolevalue.ToUpper() == "CHZ" && limit.Sign1 == "1")
                                            {
                                                // A CHZ approver who is not among the chosen
                                                // receivers is appended, so the receiver count can
                                                // grow past what the user selected.
                                                if (("$" + receivers).IndexOf("$" + limit.Workperson + "$") < 0)
                                                {
                                                    receivers = receivers + limit.Workperson + "$";
                                                }
                                                if (limit.Workremark.IndexOf("$") >= 0)
                                                {
                                                    string[] workRemark = limit.Workremark.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                                    foreach (string works in workRemark)
                                                    {
                                                        proPurhaseIdea[works] = limit.Workperson;
                                                    }
                                                }
                                                else
                                                {
                                                    proPurhaseIdea[limit.Workremark] = limit.Workperson;
                                                }
                                            }
                                        }
                                    }
                                    int count = 0;
                                    for (int i = 0; i < forLimitProduct.Count; i++)
                                    {
                                        if (proPurhaseIdea[forLimitProduct[i].ToString()] != null)
                                        {
                                            if (proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] == null)
                                            {
                                                proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] = new ArrayList();
                                            }
                                            resultProduct = (ArrayList)proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()];
                                            resultProduct.Add(forLimitProduct[i].ToString());
                                            proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] = resultProduct;
                                            count++;
                                        }
                                    }
                                    string[] receiverList = receivers.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                    // Same rule as in the purchase branch: receiver count must
                                    // equal the owner count, and every ordered product must have
                                    // an owner.
                                    if (receiverList.Length != proPurhasePerson.Count || count != forLimitProduct.Count)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        MessageBox.Show("采购单的品种与所选送达人负责的品种不一致!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                }
                                #endregion
                            }
                            catch (Exception er)
                            {
                                Cursor = Cursors.Default;
                                SetButtonEnabled(true);
                                new WFMonitoringLog()
                                {
                                    Methods = ("验证采购申请流程的送达人是否和单据中的实际负责人一致时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                    Field = er.Source
                                }.Save();
                                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            // Resubmission state: State 0, a fresh ApplyUpdatedatetime and Remark
                            // as the log, then TellSubOfficeUpdate.
                            businessObj.State = 0;
                            businessObj.ApplyUpdatedatetime = DateTime.Now.ToString();
                            businessObj.Log = businessObj.Remark;
                            try
                            {
                                TellSubOfficeUpdate(null, tellArgs);
                            }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("两节点流程重新申请时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #endregion
                    }
                    #endregion
                    #region 通用流程
                    else if (cfrmWorkflow_WorkflowType == FlowType.通用)
                    {
                        Type type = typeof(WFCommonly);
                        workflowinstance = workflowruntime.CreateWorkflow(type);
                        CommonlyDocument commonlyArgs = new CommonlyDocument(businessObj.WorkflowID);
                        commonlyArgs.CommonObject = businessObj;
                        commonlyArgs.WaitForIdle = true;
                        try
                        {
                            // Instance lookup and error handling follow the purchase branch.
                            workflowruntime.GetWorkflow(businessObj.WorkflowID);
                        }
                        catch (Exception workflowRuntimeException)
                        {
                            new WFMonitoringLog()
                            {
                                Methods = ("三节点流程初始化时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                Exceptions = workflowRuntimeException.Message.Length > 950 ? workflowRuntimeException.Message.Substring(0, 950) : workflowRuntimeException.Message,
                                Field = workflowRuntimeException.Source
                            }.Save();
                            Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            MessageBox.Show(workflowRuntimeException.Message + "\n" + workflowRuntimeException.StackTrace + "\n" + workflowRuntimeException.Source + "1111111111111");
                            return;
                        }
                        Cursor = Cursors.Default;
                        SetButtonEnabled(true);
                        #region
                        if (fse == FlowStateEnum.批准)
                        {
                            try
                            {
                                // The coverage test again runs only for a TypeSign that is exactly
                                // "cgsq".
                                if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower() == "cgsq")
                                {
                                    try
                                    {
                                        bool isChose = false;
                                        for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                        {
                                            if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                            {
                                                isChose = true;
                                                break;
                                            }
                                        }
                                        if (!isChose)
                                        {
                                            Cursor = Cursors.Default;
                                            SetButtonEnabled(true);
                                            MessageBox.Show(@"必须选择采购单", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            return;
                                        }
                                    }
                                    catch (Exception er)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("验证是否选择采购单时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                            Field = er.Source
                                        }.Save();
                                        MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    string receivers = "";
                                    if (businessObj.CurrentlyPerson.IndexOf("<@Many>") >= 0)
                                    {
                                        receivers = businessObj.CurrentlyPerson.Replace("<@Many>", "");
                                    }
                                    else
                                    {
                                        receivers = businessObj.CurrentlyPerson + "$";
                                    }
                                    DataTable productRights = null;
                                    try
                                    {
                                        // Rights are looked up for the normalised receiver list,
                                        // one "$"-terminated entry per person.
                                        productRights = (DataTable)_getProductRighsts(receivers);
                                    }
                                    catch (Exception eqw)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("获得产品权限时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = eqw.Message.Length > 950 ? eqw.Message.Substring(0, 950) : eqw.Message,
                                            Field = eqw.Source
                                        }.Save();
                                        MessageBox.Show(eqw.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    var proPurhaseIdea = new Hashtable();
                                    foreach (DataRow row in productRights.Rows)
                                    {
                                        proPurhaseIdea[row[0].ToString()] = row[1].ToString();
                                    }
                                    var proPurhasePerson = new Hashtable();
                                    string pao = "";
                                    for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                    {
                                        if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                        {
                                            pao = pao + dataAccessories.Rows[i].Cells[4].Value.ToString() + @"$";
                                        }
                                    }

                                    PurchaseApplyList apply = null;
                                    try
                                    {
                                        apply = PurchaseApplyList.GetOrsersList(pao, cfrmWorkflow_LoginID);
                                    }
                                    catch (Exception er)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("获得单据ID集合中的行信息集合时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                            Field = er.Source
                                        }.Save();
                                        MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }

                                    ArrayList forLimitProduct = new ArrayList();
                                    ArrayList resultProduct;
                                    foreach (PurchaseApplyObject.PurchaseApply app in apply)
                                    {
                                        foreach (Products prox in app.ProductsDetails)
                                        {
                                            forLimitProduct.Add(prox.Productid);
                                        }
                                        foreach (PurchaseOrdersApplyList limit in app.PurchaseOrdersApplyList)
                                        {
                                            if (limit.Rolevalue.ToUpper() == "CHZ" && limit.Sign1 == "1")
                                            {
                                                if (("$" + receivers).IndexOf("$" + limit.Workperson + "$") < 0)
                                                {
                                                    // Adds earlier CHZ approvers to the receivers as
                                                    // whole "$" entries, as in the other branches.
                                                    receivers = receivers + limit.Workperson + "$";
                                                }
                                                if (limit.Workremark.IndexOf("$") >= 0)
                                                {
                                                    string[] workRemark = limit.Workremark.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                                    foreach (string works in workRemark)
                                                    {
                                                        proPurhaseIdea[works] = limit.Workperson;
                                                    }
                                                }
                                                else
                                                {
                                                    proPurhaseIdea[limit.Workremark] = limit.Workperson;
                                                }
                                            }
                                        }
                                    }
                                    int count = 0;
                                    for (int i = 0; i < forLimitProduct.Count; i++)
                                    {
                                        if (proPurhaseIdea[forLimitProduct[i].ToString()] != null)
                                        {
                                            if (proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] == null)
                                            {
                                                proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] = new ArrayList();
                                            }
                                            resultProduct = (ArrayList)proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()];
                                            resultProduct.Add(forLimitProduct[i].ToString());
                                            proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] = resultProduct;
                                            count++;
                                        }
                                    }
                                    string[] receiverList = receivers.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                    // A mismatch stops the resubmission before State or Log on
                                    // businessObj is changed.
                                    if (receiverList.Length != proPurhasePerson.Count || count != forLimitProduct.Count)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        MessageBox.Show("采购单的品种与所选送达人负责的品种不一致!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                }
                            }
                            catch (Exception er)
                            {
                                Cursor = Cursors.Default;
                                SetButtonEnabled(true);
                                new WFMonitoringLog()
                                {
                                    Methods = ("验证采购申请流程的送达人是否和单据中的实际负责人一致时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                    Field = er.Source
                                }.Save();
                                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            businessObj.State = 0;
                            businessObj.ApplyUpdatedatetime = DateTime.Now.ToString();
                            // The applicant's Remark is used as the log entry for the resubmission
                            // event.
                            businessObj.Log = businessObj.Remark;
                            try
                            {
                                CommSubOfficeUpdate(null, commonlyArgs);
                            }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("三节点流程重新申请时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #endregion

                        else if (fse != FlowStateEnum.三节点初始修改)
                        {
                            frmReviewIdea reviewIdea = new frmReviewIdea();
                            reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                            reviewIdea.ShowDialog();
                            if (!cfrmWorkflow_ReviewIdeaISCancel)
                            {
                                return;
                            }
                            businessObj.Log = cfrmWorkflow_ReviewIdea;
                        }
                        if (fse == FlowStateEnum.三节点初始修改批准返回 || fse == FlowStateEnum.三节点初始修改)
                        {
                            #region 初始修改
                            // For 三节点初始修改, ShowPayBill must return the pay bills to attach. Null
                            // cancels before the comment dialog and before any event.
                            if (fse == FlowStateEnum.三节点初始修改)
                            {
                                try
                                {
                                    AccessoriesList payBill = ShowPayBill();
                                    if (payBill == null)
                                    {
                                        return;
                                    }
                                    foreach (Accessories acc in payBill)
                                    {
                                        businessObj.AccessoriesLists.Add(acc);
                                    }
                                    _PurchaseOrderApply = true;
                                    _PayBillIsEncrypt = true;
                                    frmReviewIdea reviewIdea = new frmReviewIdea();
                                    reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                                    reviewIdea.ShowDialog();
                                    if (!cfrmWorkflow_ReviewIdeaISCancel)
                                        return;
                                    businessObj.Log = cfrmWorkflow_ReviewIdea;
                                }
                                catch (EventDeliveryFailedException ex)
                                {
                                    new WFMonitoringLog()
                                    {
                                        Methods = ("三节点流程第二节点批准并弹出审核意见窗体时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                        Field = ex.Source
                                    }.Save();
                                    MessageBox.Show(ex.Message + "\n\n");
                                    return;
                                }
                            }
                            #endregion
                            // State 1 goes with CommProductManagerApprove for 三节点初始修改批准返回 and
                            // 三节点初始修改.
                            businessObj.State = 1;
                            try { CommProductManagerApprove(null, commonlyArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("三节点流程第二节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #region
                        else if (fse == FlowStateEnum.批准废除)
                        {
                            // 批准废除 clears _PayBillIsEncrypt and sets _PurchaseOrderApply before
                            // the event. State becomes 10 while CurrentlyPerson keeps the chosen
                            // value.
                            _PayBillIsEncrypt = false;
                            _PurchaseOrderApply = true;
                            businessObj.State = 10;
                            try { CommProductManagerAbolish(null, commonlyArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("三节点流程第二节点废除时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #endregion
                        else if (fse == FlowStateEnum.三节点一次纠正密码)
                        {
                            // 三节点一次纠正密码 moves to State 3 through CommGeneralManagerApprove, with
                            // no pay-bill step.
                            businessObj.State = 3;
                            try { CommGeneralManagerApprove(null, commonlyArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("三节点流程第三节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }

                    }
                    #endregion
                    #region 四节点工作流
                    else if (cfrmWorkflow_WorkflowType == FlowType.WIFI)
                    {
                        Type type = typeof(WFFour);
                        workflowinstance = workflowruntime.CreateWorkflow(type);
                        FourDocument fourArgs = new FourDocument(businessObj.WorkflowID);
                        fourArgs.CommonObject = businessObj;
                        fourArgs.WaitForIdle = true;
                        try
                        {
                            workflowruntime.GetWorkflow(businessObj.WorkflowID);
                        }
                        catch (Exception workflowRuntimeException)
                        {
                            new WFMonitoringLog()
                            {
                                Methods = ("四节点流程初始化时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                Exceptions = workflowRuntimeException.Message.Length > 950 ? workflowRuntimeException.Message.Substring(0, 950) : workflowRuntimeException.Message,
                                Field = workflowRuntimeException.Source
                            }.Save();
                            // Cursor and buttons are reset on the same line before the error is
                            // shown.
                            Cursor = Cursors.Default; SetButtonEnabled(true);
                            MessageBox.Show(workflowRuntimeException.Message + "\n" + workflowRuntimeException.StackTrace + "\n" + workflowRuntimeException.Source + "1111111111111");
                            return;
                        }
                        Cursor = Cursors.Default;
                        SetButtonEnabled(true);
                        #region
                        if (fse == FlowStateEnum.四节点撤回修改)
                        {
                            try
                            {
                                // The coverage test again applies only to a TypeSign that is
                                // exactly "cgsq".
                                if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower() == "cgsq")
                                {
                                    try
                                    {
                                        bool isChose = false;
                                        for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                        {
                                            if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                            {
                                                isChose = true;
                                                break;
                                            }
                                        }
                                        if (!isChose)
                                        {
                                            Cursor = Cursors.Default;
                                            SetButtonEnabled(true);
                                            MessageBox.Show(@"必须选择采购单", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            return;
                                        }
                                    }
                                    catch (Exception er)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("验证是否选择采购单时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                            Field = er.Source
                                        }.Save();
                                        MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    string receivers = "";
                                    if (businessObj.CurrentlyPerson.IndexOf("<@Many>") >= 0)
                                    {
                                        receivers = businessObj.CurrentlyPerson.Replace("<@Many>", "");
                                    }
                                    else
                                    {
                                        receivers = businessObj.CurrentlyPerson + "$";
                                    }
                                    DataTable productRights = null;
                                    try
                                    {
                                        productRights = (DataTable)_getProductRighsts(receivers);
                                    }
                                    catch (Exception eqw)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("获得产品权限时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = eqw.Message.Length > 950 ? eqw.Message.Substring(0, 950) : eqw.Message,
                                            Field = eqw.Source
                                        }.Save();
                                        MessageBox.Show(eqw.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    var proPurhaseIdea = new Hashtable();
                                    foreach (DataRow row in productRights.Rows)
                                    {
                                        proPurhaseIdea[row[0].ToString()] = row[1].ToString();
                                    }
                                    var proPurhasePerson = new Hashtable();
                                    string pao = "";
                                    for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                    {
                                        if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                        {
                                            // Only purchase-order rows feed pao; other attachment
                                            // types in the grid are ignored here.
                                            pao = pao + dataAccessories.Rows[i].Cells[4].Value.ToString() + @"$";
                                        }
                                    }

                                    PurchaseApplyList apply = null;
                                    try
                                    {
                                        apply = PurchaseApplyList.GetOrsersList(pao, cfrmWorkflow_LoginID);
                                    }
                                    catch (Exception er)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        new WFMonitoringLog()
                                        {
                                            Methods = ("获得单据ID集合中的行信息集合时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                            Field = er.Source
                                        }.Save();
                                        MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }

                                    ArrayList forLimitProduct = new ArrayList();
                                    ArrayList resultProduct;
                                    foreach (PurchaseApplyObject.PurchaseApply app in apply)
                                    {
                                        foreach (Products prox in app.ProductsDetails)
                                        {
                                            forLimitProduct.Add(prox.Productid);
                                        }
                                        foreach (PurchaseOrdersApplyList limit in app.PurchaseOrdersApplyList)
                                        {
                                            if (limit.Rolevalue.ToUpper() == "CHZ" && limit.Sign1 == "1")
                                            {
                                                if (("$" + receivers).IndexOf("$" + limit.Workperson + "$") < 0)
                                                {
                                                    receivers = receivers + limit.Workperson + "$";
                                                }
                                                if (limit.Workremark.IndexOf("$") >= 0)
                                                {
                                                    string[] workRemark = limit.Workremark.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                                    foreach (string works in workRemark)
                                                    {
                                                        proPurhaseIdea[works] = limit.Workperson;
                                                    }
                                                }
                                                else
                                                {
                                                    proPurhaseIdea[limit.Workremark] = limit.Workperson;
                                                }
                                            }
                                        }
                                    }
                                    int count = 0;
                                    for (int i = 0; i < forLimitProduct.Count; i++)
                                    {
                                        if (proPurhaseIdea[forLimitProduct[i].ToString()] != null)
                                        {
                                            if (proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] == null)
                                            {
                                                proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] = new ArrayList();
                                            }
                                            resultProduct = (ArrayList)proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()];
                                            resultProduct.Add(forLimitProduct[i].ToString());
                                            proPurhasePerson[proPurhaseIdea[forLimitProduct[i].ToString()].ToString()] = resultProduct;
                                            count++;
                                        }
                                    }
                                    string[] receiverList = receivers.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                    // Refuses when the receivers and the product owners do not
                                    // line up one to one, or when any product lacks an owner.
                                    if (receiverList.Length != proPurhasePerson.Count || count != forLimitProduct.Count)
                                    {
                                        Cursor = Cursors.Default;
                                        SetButtonEnabled(true);
                                        MessageBox.Show("采购单的品种与所选送达人负责的品种不一致!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                }
                            }
                            catch (Exception er)
                            {
                                Cursor = Cursors.Default;
                                SetButtonEnabled(true);
                                new WFMonitoringLog()
                                {
                                    Methods = ("验证采购申请流程的送达人是否和单据中的实际负责人一致时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                    Field = er.Source
                                }.Save();
                                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            businessObj.State = 0;
                            businessObj.ApplyUpdatedatetime = DateTime.Now.ToString();
                            // State 0, a fresh timestamp and Remark as the log precede
                            // _fourSubOfficeUpdate.
                            businessObj.Log = businessObj.Remark;
                            try
                            {
                                _fourSubOfficeUpdate(null, fourArgs);
                            }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("四节点流程重新申请时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #endregion
                        else if (fse != FlowStateEnum.四节点初始修改 && fse != FlowStateEnum.四节点初审纠正密码)
                        {
                            frmReviewIdea reviewIdea = new frmReviewIdea();
                            reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                            reviewIdea.ShowDialog();
                            if (!cfrmWorkflow_ReviewIdeaISCancel)
                            {
                                return;
                            }
                            businessObj.Log = cfrmWorkflow_ReviewIdea;
                        }
                        if (fse == FlowStateEnum.四节点初始修改批准返回 || fse == FlowStateEnum.四节点初始修改)
                        {
                            #region 初始修改
                            if (fse == FlowStateEnum.四节点初始修改)
                            {
                                try
                                {
                                    // For 四节点初始修改, null from ShowPayBill cancels. The flags are
                                    // set before the comment dialog.
                                    AccessoriesList payBill = ShowPayBill();
                                    if (payBill == null)
                                    {
                                        return;
                                    }
                                    foreach (Accessories acc in payBill)
                                    {
                                        businessObj.AccessoriesLists.Add(acc);
                                    }
                                    _PayBillIsEncrypt = true;
                                    _PurchaseOrderApply = true;
                                    frmReviewIdea reviewIdea = new frmReviewIdea();
                                    reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                                    reviewIdea.ShowDialog();
                                    if (!cfrmWorkflow_ReviewIdeaISCancel)
                                        return;
                                    businessObj.Log = cfrmWorkflow_ReviewIdea;
                                }
                                catch (EventDeliveryFailedException ex)
                                {
                                    new WFMonitoringLog()
                                    {
                                        Methods = ("四节点流程第二节点批准并弹出审核意见窗体时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                        Field = ex.Source
                                    }.Save();
                                    MessageBox.Show(ex.Message + "\n\n");
                                    return;
                                }
                            }
                            #endregion
                            // State 1 goes with _fourProductManagerApprove.
                            businessObj.State = 1;
                            try { _fourProductManagerApprove(null, fourArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("四节点流程第二节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #region
                        else if (fse == FlowStateEnum.四节点批准废除)
                        {
                            // 四节点批准废除 returns the document to the start person with State 10
                            // through _fourProductManagerAbolish.
                            businessObj.State = 10;
                            businessObj.CurrentlyPerson = businessObj.StartPerson;
                            try { _fourProductManagerAbolish(null, fourArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("四节点流程第二节点废除时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                            _PurchaseOrderApply = true;
                        }
                        #endregion
                        else if (fse == FlowStateEnum.四节点一次纠正密码 || fse == FlowStateEnum.四节点初审纠正密码)
                        {
                            #region 初始修改
                            // For 四节点初审纠正密码 the pay-bill step runs first. Both 四节点一次纠正密码 and
                            // 四节点初审纠正密码 then set State 3 and raise _fourGeneralManagerApprove.
                            if (fse == FlowStateEnum.四节点初审纠正密码)
                            {
                                try
                                {
                                    AccessoriesList payBill = ShowPayBill();
                                    if (payBill == null)
                                    {
                                        return;
                                    }
                                    foreach (Accessories acc in payBill)
                                    {
                                        businessObj.AccessoriesLists.Add(acc);
                                    }
                                    _PayBillIsEncrypt = true;
                                    _PurchaseOrderApply = true;
                                    frmReviewIdea reviewIdea = new frmReviewIdea();
                                    reviewIdea.ReviewIdea = new Del_OneParam(this.SetReviewIdea);
                                    reviewIdea.ShowDialog();
                                    if (!cfrmWorkflow_ReviewIdeaISCancel)
                                        return;
                                    businessObj.Log = cfrmWorkflow_ReviewIdea;
                                }
                                catch (EventDeliveryFailedException ex)
                                {
                                    new WFMonitoringLog()
                                    {
                                        Methods = ("四节点流程第三节点批准并弹出审核意见窗体时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                        Field = ex.Source
                                    }.Save();
                                    MessageBox.Show(ex.Message + "\n\n");
                                    return;
                                }
                            }
                            #endregion
                            businessObj.State = 3;
                            try { _fourGeneralManagerApprove(null, fourArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("四节点流程第三节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                        #region
                        else if (fse == FlowStateEnum.备案启动废除)
                        {
                            // 备案启动废除 returns the document to the start person with State 10 via
                            // _fourGeneralManagerAbolish.
                            businessObj.State = 10;
                            businessObj.CurrentlyPerson = businessObj.StartPerson;
                            try { _fourGeneralManagerAbolish(null, fourArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("四节点流程第三节点废除时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                            _PurchaseOrderApply = true;
                        }
                        #endregion
                        else if (fse == FlowStateEnum.四节点备案启动纠正密码)
                        {
                            // 四节点备案启动纠正密码 moves to State 5 with _fourFinancingApprove. An fse that
                            // matches no test here raises no event but still reaches the notices.
                            businessObj.State = 5;
                            try { _fourFinancingApprove(null, fourArgs); }
                            catch (EventDeliveryFailedException ex)
                            {
                                new WFMonitoringLog()
                                {
                                    Methods = ("四节点流程第四节点批准时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                    Field = ex.Source
                                }.Save();
                                MessageBox.Show(ex.Message + "\n\n");
                                return;
                            }
                        }
                    }
                    #endregion
                    #endregion
                    #region 通知管理员新批准的流程
                    // Admin notice after an event. Failures are only logged, not shown, so the
                    // approval still goes on to the monitoring update and Close.
                    string admins = "";
                    try
                    {
                        foreach (Admins admin in _admins)
                        {
                            admins = admins + admin.JID + "$";
                        }
                        // The notice text is built the same way as in the vote path, with
                        // _startWorkName and the current time.
                        SendAdminInfo(admins, _startWorkName + @"于" + DateTime.Now + "批准了编号为：" + businessObj.WFSign + ",申请人为：" + cfrmWorkflow_WorkflowObject.StartPersonList[businessObj.StartPerson] + ",名为:" + cfrmWorkflow_WorkflowObject.BusinessObject.BusinessName + "的流程");
                    }
                    catch (Exception er)
                    {
                        new WFMonitoringLog()
                        {
                            Methods = ("批准流程时通知管理员时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                            Field = er.Source
                        }.Save();
                    }
                    try
                    {
                        // Same monitoring condition as in the vote path, but isEnd now comes from
                        // GetFlowEnd's return value.
                        if (cfrmWorkflow_WorkflowObject.NodeConfig.Count <= 0 || cfrmWorkflow_WorkflowObject.NodeConfig[0].Sign1 != @"1")
                        {
                            string endDatetime = "";
                            bool isEnd = GetFlowEnd(businessObj, out endDatetime);
                            WorkflowMonitoringStatic.SetWorkflowList(currentPerson: GetCurrperson(businessObj), WorkflowID: businessObj.WorkflowID.ToString(), endDatetime: endDatetime, isEnd: isEnd, AdminId: admins);
                        }
                    }
                    catch (Exception er)
                    {
                        new WFMonitoringLog()
                        {
                            Methods = ("批准流程时通知流程监控系统时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                            Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                            Field = er.Source
                        }.Save();
                    }
                    #endregion
                    #region 如果是采购流程并且是产品组批准的时候，将批准信息保存到数据库
                    // Records the approval on the purchase orders for TypeSigns starting with
                    // cgsq, with the form busy again while it runs.
                    if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower().IndexOf("cgsq") == 0)
                    {
                        try
                        {
                            Cursor = Cursors.WaitCursor;
                            SetButtonEnabled(false);
                            // CHZ writes through PurductOrderApplyLog. YXZJ first calls
                            // EncrptyPayBill(1) and ApplyPurchaseOrders(1), then, like every other
                            // non-CHZ role, saves one PurchaseOrdersApplyList entry per
                            // purchase-order row with Sign1 "1".
                            if (cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "CHZ")
                            {
                                PurductOrderApplyLog("1", cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower());
                            }
                            else
                            {
                                if (cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "YXZJ")
                                {
                                    EncrptyPayBill(1);
                                    ApplyPurchaseOrders(1);
                                }
                                for (int i = 0; i < dataAccessories.Rows.Count; i++)
                                {
                                    if (dataAccessories.Rows[i].Cells[7].Value.ToString() == @"BUS_PurchaseOrders")
                                    {
                                        new PurchaseOrdersApplyList() { Ordersid = dataAccessories.Rows[i].Cells[4].Value.ToString(), Rolevalue = cfrmWorkflow_WorkflowObject.RoleValue, Workperson = cfrmWorkflow_LoginID, Workremark = "", Sign1 = "1", Sign2 = cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower() }.Save();
                                    }
                                }
                            }
                            Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                        }
                        catch (Exception er)
                        {
                            // A failure here happens after the event was raised. It is logged and
                            // shown, but the form still closes below.
                            Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            new WFMonitoringLog()
                            {
                                Methods = ("如果是采购流程并且是产品组批准的时候，将批准信息保存到数据库时发生，函数名:btnApply_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID),
                                Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message,
                                Field = er.Source
                            }.Save();
                            MessageBox.Show(er.Message);
                        }
                    }
                    #endregion

                    #region 
                    // For jklc with role YXZJ, EncrptyPayBill(1) runs here. A TypeSign cannot
                    // start with both cgsq and jklc, so at most one of the two blocks reaches
                    // EncrptyPayBill.
                    if (cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign.ToLower().IndexOf("jklc") == 0 && cfrmWorkflow_WorkflowObject.RoleValue.ToUpper() == "YXZJ")
                    {
                        EncrptyPayBill(1);
                    }
                    #endregion

                    #region
                    // Same DocumentProcessing hand-off as in the vote path: the AccessoryTableNmae
                    // prefix, or "<@null>$", followed by column 4 of every grid row.
                    if (cfrmWorkflow_WorkflowObject.BusinessObject.BusinessExplain.ToLower() == "nothing")
                    {
                        string orderids = "";
                        orderids = cfrmWorkflow_WorkflowObject.AccessoryTableNmae == @"$" ? "<@null>$" : cfrmWorkflow_WorkflowObject.AccessoryTableNmae;
                        for (int i = 0; i < dataAccessories.Rows.Count; i++)
                        {
                            orderids = orderids + dataAccessories[4, i].Value.ToString() + "$";
                        }
                        DocumentProcessing(businessObj.WorkflowID.ToString(), cfrmWorkflow_WorkflowObject.BusinessObject.TypeSign, "next", cfrmWorkflow_WorkflowObject.RoleValue, orderids);

                    }
                    #endregion
                    // The form closes on every path that did not return, including flow types or
                    // events that raised nothing.
                    this.Close();
                }
                #endregion
            }
        }
        #endregion
    }
}
