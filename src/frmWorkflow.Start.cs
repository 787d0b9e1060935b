/*
 * Starts a new workflow instance from this form. It first checks that load has finished and that
 * the company account fits the type sign, then builds the workflow object and runs type-specific
 * checks on the attached documents. It then uploads local files, creates and starts the workflow
 * class chosen by cfrmWorkflow_WorkflowType, and hands the shared object to that type's submit
 * handler. Afterwards it notifies subscribers and admins, registers the instance for monitoring
 * and closes the form. Each failure after the wait cursor is set restores the cursor and buttons
 * before returning, and most failures also save a WFMonitoringLog entry.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Workflow
{
    public partial class frmWorkflow : Form, PurchaseApply.IWfCommunication, TellSecret.TellCommunication, CommonlyMode.CommonlyCommunication, FourWorkFlow.FourInterface
    {
        /// <summary>
        /// 启动流程
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            // A null _admins is treated as the form not having finished loading. The list is read
            // later to build the notification targets, so starting has to wait for it.
            if (_admins == null)
            {
                MessageBox.Show("请稍候，界面数据尚未加载完成！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The type sign is compared lower-cased, so case does not matter. cgsq is refused when
            // _CompanyID is 0001102, and cgsqgf is refused for any other company. These returns
            // come before the cursor or buttons change, so they need no restore.
            if (_businessInfo.TypeSign.ToLower() == "cgsq" && _CompanyID == "0001102")
            {
                MessageBox.Show("在股份公司帐套下不允许使用此流程，请选择股份公司采购申请流程!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (_businessInfo.TypeSign.ToLower() == "cgsqgf" && _CompanyID != "0001102")
            {
                MessageBox.Show("使用此流程必须要切换到股份公司帐套下!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The wait cursor and disabled buttons cover the whole start. From here on, every
            // early return must undo both, which is why each exit below repeats the same two
            // lines.
            this.Cursor = Cursors.WaitCursor;
            SetButtonEnabled(false);
            // When ValidateData returns false, nothing is started and control drops to the restore
            // at the end of the method.
            if (ValidateData())
            {
                // The object built from the form gets the login as sender, state 0, and the
                // current time as a string for both apply and update time. This one object is
                // later handed to whichever workflow type starts.
                PurchaseApplyObject.WorkflowObject wfObject = AddObjectToForm();
                wfObject.FromPerson = cfrmWorkflow_LoginID;
                wfObject.State = 0;
                wfObject.ApplyDatetime = DateTime.Now.ToString();
                wfObject.ApplyUpdatedatetime = DateTime.Now.ToString();

                //采购申请流程：验证送达人与单据中的实际负责人是否一致
                try
                {
                    // IndexOf(...) == 0 is a prefix test, so this block runs for cgsq and for any
                    // sign that starts with it, cgsqgf included.
                    if (_businessInfo.TypeSign.ToLower().IndexOf("cgsq") == 0)
                    {
                        try
                        {
                            // GetOrsersType fills _OrdesTypeList only when the list is empty. The
                            // next check then requires that some attached document is of type
                            // BUS_PurchaseOrders.
                            if (_OrdesTypeList.Length < 1)
                                GetOrsersType();
                            if (_OrdesTypeList.IndexOf("BUS_PurchaseOrders") < 0)
                            {
                                this.Cursor = Cursors.Default;
                                SetButtonEnabled(true);
                                MessageBox.Show("必须选择采购单", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            // The log records the step, the login ID and the workflow ID in
                            // Methods. It stores the message cut to its first 950 characters, and
                            // the exception source in Field.
                            new PurchaseApplyObject.WFMonitoringLog()
                            {
                                Methods = "验证是否选择采购单时发生，函数名:btnStart_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                                Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                Field = ex.Source
                            }.Save();
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        string receivers;
                        // CurrentlyPerson holds either a list marked with "<@Many>", where the
                        // marker is stripped, or a single person, to whom a "$" is appended. For
                        // example, "a" becomes "a$", which matches the separator used by the
                        // duplicate check and the Split below.
                        if (wfObject.CurrentlyPerson.IndexOf("<@Many>") >= 0)
                            receivers = wfObject.CurrentlyPerson.Replace("<@Many>", "");
                        else
                            receivers = wfObject.CurrentlyPerson + "$";

                        DataTable productRights = null;
                        try
                        {
                            // The returned table is read by position: column 0 is taken as the
                            // product and column 1 as its responsible person.
                            productRights = (DataTable)_getProductRighsts(receivers);
                        }
                        catch (Exception ex)
                        {
                            this.Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            new PurchaseApplyObject.WFMonitoringLog()
                            {
                                Methods = "获得产品权限时发生，函数名:btnStart_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                                Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                Field = ex.Source
                            }.Save();
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        //品种 -> 负责人
                        Hashtable productOwners = new Hashtable();
                        // When two rows share a product, the later row overwrites the earlier one,
                        // so each product keeps exactly one owner.
                        foreach (DataRow row in productRights.Rows)
                            productOwners[row[0].ToString()] = row[1].ToString();

                        //负责人 -> 品种列表
                        Hashtable ownerProducts = new Hashtable();
                        string orderKeys = "";
                        // In each accessory row, column 7 is compared with the document type name
                        // and column 4 supplies the key. Purchase-order keys are joined as
                        // "k1$k2$" and passed to GetOrsersList together with the login ID.
                        for (int i = 0; i < dataAccessories.Rows.Count; i++)
                        {
                            if (dataAccessories.Rows[i].Cells[7].Value.ToString() == "BUS_PurchaseOrders")
                                orderKeys = orderKeys + dataAccessories.Rows[i].Cells[4].Value.ToString() + "$";
                        }

                        PurchaseApplyObject.PurchaseApplyList applyList = null;
                        try
                        {
                            applyList = PurchaseApplyObject.PurchaseApplyList.GetOrsersList(orderKeys, cfrmWorkflow_LoginID);
                        }
                        catch (Exception ex)
                        {
                            this.Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            new PurchaseApplyObject.WFMonitoringLog()
                            {
                                Methods = "获得单据ID集合中的行信息集合时发生，函数名:btnStart_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                                Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                                Field = ex.Source
                            }.Save();
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        ArrayList productIds = new ArrayList();
                        // Every product line of every returned apply is collected, duplicates
                        // included. As a result, matchedCount below counts product lines, not
                        // distinct products.
                        foreach (PurchaseApplyObject.PurchaseApply apply in applyList)
                        {
                            foreach (PurchaseApplyObject.Products product in apply.ProductsDetails)
                                productIds.Add(product.Productid);

                            foreach (PurchaseApplyObject.PurchaseOrdersApplyList orderApply in apply.PurchaseOrdersApplyList)
                            {
                                // Only order entries whose Rolevalue is CHZ (in any case) and
                                // whose Sign1 is "1" are used. Each one adds its Workperson as a
                                // receiver and claims products, overriding owners taken from the
                                // rights table.
                                if (orderApply.Rolevalue.ToUpper() == "CHZ" && orderApply.Sign1 == "1")
                                {
                                    // The person is looked for as a whole "$" entry, so a name
                                    // already present is not added again.
                                    if (("$" + receivers).IndexOf("$" + orderApply.Workperson + "$") < 0)
                                        receivers = receivers + orderApply.Workperson + "$";

                                    // Workremark holds either one product or a "$"-separated list.
                                    // For "p1$p2$", both p1 and p2 map to the Workperson, and
                                    // RemoveEmptyEntries drops the empty piece after the last "$".
                                    if (orderApply.Workremark.IndexOf("$") >= 0)
                                    {
                                        string[] remarks = orderApply.Workremark.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string remark in remarks)
                                            productOwners[remark] = orderApply.Workperson;
                                    }
                                    else
                                        productOwners[orderApply.Workremark] = orderApply.Workperson;
                                }
                            }
                        }

                        // Products that have an owner are grouped under that owner in
                        // ownerProducts. matchedCount counts the product lines that found an
                        // owner.
                        int matchedCount = 0;
                        for (int i = 0; i < productIds.Count; i++)
                        {
                            string productId = productIds[i].ToString();
                            if (productOwners[productId] != null)
                            {
                                string owner = productOwners[productId].ToString();
                                if (ownerProducts[owner] == null)
                                    ownerProducts[owner] = new ArrayList();
                                ((ArrayList)ownerProducts[owner]).Add(productId);
                                matchedCount++;
                            }
                        }

                        // Split drops the empty entries, so for "a$b$" the list is ["a", "b"].
                        string[] receiverList = receivers.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                        // Start is refused unless every product line found an owner and the number
                        // of distinct owners equals the number of receivers. For example,
                        // receivers "a$b$" with all products owned by a gives 2 receivers against
                        // 1 owner, so it fails. An empty product list with one receiver also
                        // fails, because 1 is not 0.
                        if (receiverList.Length != ownerProducts.Count || matchedCount != productIds.Count)
                        {
                            this.Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            MessageBox.Show("采购单的品种与所选送达人负责的品种不一致!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This outer catch also takes exceptions from steps that have no catch of
                    // their own. Examples are a null productRights table, a null accessory cell
                    // value, or a null Workremark.
                    this.Cursor = Cursors.Default;
                    SetButtonEnabled(true);
                    new PurchaseApplyObject.WFMonitoringLog()
                    {
                        Methods = "验证采购申请流程的送达人是否和单据中的实际负责人一致时发生，函数名:btnStart_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                        Field = ex.Source
                    }.Save();
                    MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                //借款流程：必须选择借款单
                try
                {
                    // The same prefix test is applied to jklc. The check reuses _OrdesTypeList if
                    // it is already filled and otherwise loads it, then requires a BUS_PayBill
                    // document among the attachments.
                    if (_businessInfo.TypeSign.ToLower().IndexOf("jklc") == 0)
                    {
                        if (_OrdesTypeList.Length < 1)
                            GetOrsersType();
                        if (_OrdesTypeList.IndexOf("BUS_PayBill") < 0)
                        {
                            this.Cursor = Cursors.Default;
                            SetButtonEnabled(true);
                            MessageBox.Show("必须选择借款单!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Default;
                    SetButtonEnabled(true);
                    new PurchaseApplyObject.WFMonitoringLog()
                    {
                        Methods = "判断是否有借款单时发生，函数名:btnStart_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                        Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                        Field = ex.Source
                    }.Save();
                    MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // Files are uploaded before any workflow type is created, so the started object
                // carries the list returned by UploadFile in place of the local one.
                wfObject.AccessoriesLists = UploadFile(wfObject.AccessoriesLists); // 启动时也上传本地文件（同批准）
                //采购流程
                if (cfrmWorkflow_WorkflowType == PurchaseApplyObject.FlowType.NoReturn)
                {
                    // Each workflow type follows the same order. It creates the instance, puts its
                    // InstanceId into the args and into wfObject, starts it, sets WaitForIdle, and
                    // then calls the type's submit handler with a null sender.
                    workflowinstance = workflowruntime.CreateWorkflow(typeof(PurchaseApply.WFPurchaseApply));
                    PurchaseApply.WfPurchaseDocumentArgs purchaseArgs = new PurchaseApply.WfPurchaseDocumentArgs(workflowinstance.InstanceId);
                    wfObject.WorkflowID = workflowinstance.InstanceId;
                    purchaseArgs.CommonObject = wfObject;
                    workflowinstance.Start();
                    purchaseArgs.WaitForIdle = true;
                    try
                    {
                        SubOfficeSubmit(null, purchaseArgs);
                    }
                    catch (Exception ex)
                    {
                        // If the submit handler throws, the instance has already been started. The
                        // catch logs the error, restores the UI and returns without notifying
                        // anyone or closing the form.
                        new PurchaseApplyObject.WFMonitoringLog()
                        {
                            Methods = "启动采购流程时发生，函数名:btnStart_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                            Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                            Field = ex.Source
                        }.Save();
                        this.Cursor = Cursors.Default;
                        SetButtonEnabled(true);
                        MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }

                //两节点流程
                if (cfrmWorkflow_WorkflowType == PurchaseApplyObject.FlowType.AsReturn)
                {
                    // The AsReturn type follows the same create, start and submit order, using the
                    // TellSecret classes and TellSubOfficeSubmit.
                    workflowinstance = workflowruntime.CreateWorkflow(typeof(TellSecret.WFTellSecret));
                    TellSecret.TellScretDocument tellArgs = new TellSecret.TellScretDocument(workflowinstance.InstanceId);
                    wfObject.WorkflowID = workflowinstance.InstanceId;
                    tellArgs.CommonObject = wfObject;
                    workflowinstance.Start();
                    tellArgs.WaitForIdle = true;
                    try
                    {
                        TellSubOfficeSubmit(null, tellArgs);
                    }
                    catch (Exception ex)
                    {
                        new PurchaseApplyObject.WFMonitoringLog()
                        {
                            Methods = "启动两节点流程时发生，函数名:btnStart_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                            Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                            Field = ex.Source
                        }.Save();
                        this.Cursor = Cursors.Default;
                        SetButtonEnabled(true);
                        MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }

                //三节点流程
                if (cfrmWorkflow_WorkflowType == PurchaseApplyObject.FlowType.Commonly)
                {
                    workflowinstance = workflowruntime.CreateWorkflow(typeof(CommonlyMode.WFCommonly));
                    CommonlyMode.CommonlyDocument commonlyArgs = new CommonlyMode.CommonlyDocument(workflowinstance.InstanceId);
                    wfObject.WorkflowID = workflowinstance.InstanceId;
                    commonlyArgs.CommonObject = wfObject;
                    // Only the Commonly type copies Enddatetime into GeneralManagerdatetime, and
                    // it does so before the instance starts.
                    wfObject.GeneralManagerdatetime = wfObject.Enddatetime;
                    workflowinstance.Start();
                    commonlyArgs.WaitForIdle = true;
                    try
                    {
                        CommSubOfficeSubmit(null, commonlyArgs);
                    }
                    catch (Exception ex)
                    {
                        new PurchaseApplyObject.WFMonitoringLog()
                        {
                            Methods = "启动三节点流程时发生，函数名:btnStart_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                            Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                            Field = ex.Source
                        }.Save();
                        this.Cursor = Cursors.Default;
                        SetButtonEnabled(true);
                        MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }

                //四节点流程
                if (cfrmWorkflow_WorkflowType == PurchaseApplyObject.FlowType.Four)
                {
                    // The Four type follows the same order and is submitted through
                    // _fourSubOfficeSubmit.
                    workflowinstance = workflowruntime.CreateWorkflow(typeof(FourWorkFlow.WFFour));
                    FourWorkFlow.FourDocument fourArgs = new FourWorkFlow.FourDocument(workflowinstance.InstanceId);
                    wfObject.WorkflowID = workflowinstance.InstanceId;
                    fourArgs.CommonObject = wfObject;
                    workflowinstance.Start();
                    fourArgs.WaitForIdle = true;
                    try
                    {
                        _fourSubOfficeSubmit(null, fourArgs);
                    }
                    catch (Exception ex)
                    {
                        new PurchaseApplyObject.WFMonitoringLog()
                        {
                            Methods = "启动四节点流程时发生，函数名:btnStart_Click(object sender, EventArgs e),类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString(),
                            Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                            Field = ex.Source
                        }.Save();
                        this.Cursor = Cursors.Default;
                        SetButtonEnabled(true);
                        MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }

                //通知订阅人与管理员，并加入流程监控
                try
                {
                    // The notification targets are the subscriber JIDs for this business, starter,
                    // company and sign, followed by every admin JID, all joined as "j1$j2$".
                    PurchaseApplyObject.SubscriberList subscribers = PurchaseApplyObject.SubscriberList.GetSubscriberList(wfObject.BusinessID, wfObject.StartPerson, _CompanyID, wfObject.WFSign);
                    string notifyPersons = "";
                    foreach (PurchaseApplyObject.Subscriber subscriber in subscribers)
                        notifyPersons = notifyPersons + subscriber.Jid + "$";
                    foreach (PurchaseApplyObject.Admins admin in _admins)
                        notifyPersons = notifyPersons + admin.JID + "$";

                    // The message is built from the starter's name, the apply time, the sign and
                    // the form title, and it goes to every collected JID.
                    SendAdminInfo(notifyPersons, _startWorkName + "于" + wfObject.ApplyDatetime + "启动了一条编号为：" + wfObject.WFSign + "，名为：" + this.Text + "的流程");

                    // The monitoring deadline is Enddatetime when WorkflowType is 1 and
                    // ProductManagerdatetime otherwise. Monitoring is skipped when the sign
                    // contains notjk anywhere, because IndexOf < 0 here tests for absence, not for
                    // a prefix.
                    string endDatetime = wfObject.WorkflowType == 1 ? wfObject.Enddatetime : wfObject.ProductManagerdatetime;
                    if (_businessInfo.TypeSign.ToLower().IndexOf("notjk") < 0)
                        PurchaseApplyObject.WorkflowMonitoringStatic.SetWorkflowList(wfObject.WorkflowID.ToString(), wfObject.CurrentlyPerson, endDatetime, false, notifyPersons);
                    // On success the form closes once the instance is registered for monitoring.
                    Close();
                }
                catch (Exception ex)
                {
                    // If notification or monitoring throws, the workflow is already running. This
                    // path shows the exception, tells the user the receivers were not notified,
                    // then registers monitoring with admin JIDs only (leaving subscribers out) and
                    // closes the form.
                    MessageBox.Show(ex.ToString());
                    this.Cursor = Cursors.Default;
                    SetButtonEnabled(true);
                    MessageBox.Show("由于你的即时通讯没上去,所以你所选的送达人不能立刻知道你已发送了工作流.请你打电话通知或等待8分钟后系统自动通知.", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    // The deadline is chosen by the same rule as on the success path, so both
                    // paths register the same end time.
                    string endDatetime = wfObject.WorkflowType == 1 ? wfObject.Enddatetime : wfObject.ProductManagerdatetime;
                    string adminPersons = "";
                    foreach (PurchaseApplyObject.Admins admin in _admins)
                        adminPersons = adminPersons + admin.JID + "$";
                    if (_businessInfo.TypeSign.ToLower().IndexOf("notjk") < 0)
                        PurchaseApplyObject.WorkflowMonitoringStatic.SetWorkflowList(wfObject.WorkflowID.ToString(), wfObject.CurrentlyPerson, endDatetime, false, adminPersons);
                    Close();
                }
            }
            // This restore also runs when ValidateData fails, and after Close() on the two paths
            // above, because Close does not leave the method.
            this.Cursor = Cursors.Default;
            SetButtonEnabled(true);
        }
    }
}
