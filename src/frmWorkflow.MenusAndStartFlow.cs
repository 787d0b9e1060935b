/*
 * Handles the workflow form's attachment context menu, the pickers that attach a purchase order or
 * pay bill, the dropdown panel, and the start of a new workflow. Attachment rows are identified by
 * their business ID in grid column 4 and their mapping table name in column 7, matching the column
 * order that SetPurchaseApply and SetPayBill build. Child forms are kept to one instance through
 * OnlyInstantiated._OnlyList and receive this form's rights delegates. StartFlow checks the form's
 * loaded state and its arguments, fills a WorkflowObject, picks one of four workflow types from
 * FolwType, starts it, notifies subscribers and admins, then closes the form.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Workflow.Activities;
using System.Workflow.Runtime;
using PurchaseApply; 
using SourceGrid;
using TellSecret;
using PurchaseApplyObject;
using BoyuFTP;
using CommonlyMode;
using FourWorkFlow;

namespace Workflow
{
    public partial class frmWorkflow : System.Windows.Forms.Form, PurchaseApply.IWfCommunication, TellSecret.TellCommunication, CommonlyMode.CommonlyCommunication, FourWorkFlow.FourInterface
    {
        /// <summary>
        /// Opens an editor for the selected attachment, choosing it by the mapping table name in
        /// column 7: purchase orders, pay bills, plain files (refused) or any other business table
        /// (passed to _updateOrders).
        /// </summary>
        private void 修改UToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataAccessories.SelectedRows.Count > 0)
            {
                int accIndex = dataAccessories.SelectedRows[0].Index;
                if (accIndex >= 0)
                {
                    // The row index is read from the first selected cell, which
                    // dataAccessories_CellMouseUp sets on right-click along with the row.
                    int r = dataAccessories.SelectedCells[0].RowIndex;
                    if ("BUS_PurchaseOrders" == dataAccessories.Rows[r].Cells[7].Value.ToString())
                    {
                        try
                        {
                            bool blExists1 = false;
                            // The rights check reports through the ref flag; if "cgsqd.btnSubmit"
                            // is not granted the editor is not opened.
                            this._validatedRights("cgsqd.btnSubmit", ref blExists1, true);
                            if (!blExists1)
                            {
                                return;
                            }
                            // Any non-null entry means a purchase order editor is already
                            // registered, so a second one is not opened.
                            if (OnlyInstantiated._OnlyList["frmPurchaseOrsers"] != null)
                            {
                                return;
                            }
                            string accId = dataAccessories.Rows[r].Cells[4].Value.ToString();
                            // The final true argument opens the order for the existing ID given by
                            // column 4.
                            frmPurchaseOrsers fps = new frmPurchaseOrsers(cfrmWorkflow_LoginID, _CompanyID, accId, true);
                            fps.ValidatedRights += this._validatedRights;
                            fps.GetProductRighsts += this._getProductRighsts;
                            fps.Show();
                            // The registry entry is set only after Show succeeds, so a failed
                            // construction leaves the slot free.
                            OnlyInstantiated._OnlyList["frmPurchaseOrsers"] = "true";

                        }
                        catch (Exception ex)
                        {
                            WFMonitoringLog log = new WFMonitoringLog { Methods = "修改采购单时发生，函数名:修改UToolStripMenuItem_Click,类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString() };
                            // Log messages are capped at 950 characters; a 1200-character message
                            // is stored as its first 950.
                            log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                            log.Field = ex.Source;
                            log.Save();
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else if ("BUS_PayBill" == dataAccessories.Rows[r].Cells[7].Value.ToString())
                    {
                        try
                        {
                            if (OnlyInstantiated._OnlyList["frmCheque"] != null)
                            {
                                return;
                            }
                            string accId = dataAccessories.Rows[r].Cells[4].Value.ToString();
                            // The business ID must parse as a Guid; otherwise the constructor
                            // throws and the catch below logs it and shows the message.
                            PayBill pb = PayBill.GetPayBill(new Guid(accId));
                            // An encrypted bill counts as approved, so editing is refused and no
                            // editor opens.
                            if (pb.IsEncrypt)
                            {
                                MessageBox.Show("对不起，该单已被批准，不能进行修改!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            frmCheque fps = new frmCheque(pb, true, cfrmWorkflow_LoginID);
                            fps.GetProductRighsts += this._getProductRighsts;
                            fps.ValidatedRights += this._validatedRights;
                            // When the editor reports a saved bill, the new MoneyCount is copied
                            // into the first _PayBillList entry with the same Signid; a bill not
                            // in the list is ignored.
                            fps.Getinfo += delegate(object o)
                            {
                                PayBill bills = (PayBill)o;

                                for (int i = 0; i < _PayBillList.Count; i++)
                                {
                                    if (bills.Signid.ToString() == _PayBillList[i].Signid.ToString())
                                    {
                                        _PayBillList[i].MoneyCount = bills.MoneyCount;
                                        return;
                                    }
                                }
                            };
                            fps.Show();
                            OnlyInstantiated._OnlyList["frmCheque"] = "true";
                        }
                        catch (Exception ex)
                        {
                            WFMonitoringLog log = new WFMonitoringLog { Methods = "修改支据时发生，函数名:修改UToolStripMenuItem_Click,类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + cfrmWorkflow_WorkflowID.ToString() };
                            log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                            log.Field = ex.Source;
                            log.Save();
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else
                    {
                        // Rows mapped to "nothing" are plain files with no business record, so
                        // they cannot be edited.
                        if ("nothing" == dataAccessories.Rows[r].Cells[7].Value.ToString())
                        {
                            MessageBox.Show("文件不能被修改!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        // Any other mapping table goes to _updateOrders with the table name and
                        // the business ID.
                        _updateOrders(dataAccessories.Rows[r].Cells[7].Value.ToString(), dataAccessories.Rows[r].Cells[4].Value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Opens the warehouse list picker once; a chosen item list comes back through GetInfo into
        /// SetPurchaseApply.
        /// </summary>
        private void PurchaseMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (OnlyInstantiated._OnlyList["frmWarehouseList"] != null)
                {
                    return;
                }
                frmWarehouseList attr = new frmWarehouseList(_CompanyID, this.cfrmWorkflow_LoginID, false);
                attr.IsShort = 1;
                attr.GetProductRighsts += this._getProductRighsts;
                attr.ValidatedRights += this._validatedRights;
                attr.GetInfo += new Del_OneParam(SetPurchaseApply);
                attr.Show();
                OnlyInstantiated._OnlyList["frmWarehouseList"] = "true";
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog { Methods = "函数名:btncaigou_Click(object sender, EventArgs e),类名：frmCheque,登陆人：" + this.cfrmWorkflow_LoginID + ")。" };
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// 把选取的采购单放到附件列表中去
        /// </summary>
        /// <param name="o"></param>
        private void SetPurchaseApply(object o)
        {
            // Only the first item's Ordersid is used. The table is rebuilt each time, so it holds
            // one row and replaces any earlier pick.
            ProductsList Ol = (ProductsList)o;
            _AccessoriesInfo = new DataTable();
            _AccessoriesInfo.Columns.Add("ID");
            _AccessoriesInfo.Columns.Add("WFID");
            _AccessoriesInfo.Columns.Add("类型");
            _AccessoriesInfo.Columns.Add("名称");
            _AccessoriesInfo.Columns.Add("业务ID");
            _AccessoriesInfo.Columns.Add("操作时间");
            _AccessoriesInfo.Columns.Add("ftp");
            _AccessoriesInfo.Columns.Add("MappingTable");
            _AccessoriesInfo.Columns.Add("IsUpload");
            _AccessoriesInfo.Columns.Add("相关信息");
            // Values follow the column order above; "BUS_PurchaseOrders" in the MappingTable
            // column is the key the menu handlers and ApplyPurchaseOrders look for.
            string[] add = { "0", "", "业务单据", "采购申请单", Ol[0].Ordersid, DateTime.Now.ToString(), "0", "BUS_PurchaseOrders", "0", "" };
            _AccessoriesInfo.Rows.Add(add);
            // Shows the indicator that a new attachment is waiting.
            picRight2.Visible = true;
        }

        /// <summary>
        /// Opens the common list form in its "PayBillList" mode once; the chosen bill comes back
        /// through Getinfo into SetPayBill.
        /// </summary>
        private void PayBillMenuItem_Click(object sender, EventArgs e)
        {
            if (OnlyInstantiated._OnlyList["frmCommonLog"] != null)
            {
                return;
            }
            frmCommonLog fcl = new frmCommonLog("支据列表", cfrmWorkflow_LoginID, this._CompanyID, "PayBillList", "");
            fcl.GetProductRighsts += this._getProductRighsts;   // 获取权限
            fcl.ValidatedRights += this._validatedRights;	// 验证
            fcl.Getinfo += new Del_OneParam(SetPayBill);
            fcl.Show();
            OnlyInstantiated._OnlyList["frmCommonLog"] = "true";
        }
        /// <summary>
        /// Replaces _AccessoriesInfo with a table holding the chosen bill. The bill is also added
        /// to _PayBillList so later edits can update its amount.
        /// </summary>
        private void SetPayBill(object o)
        {
            PayBill lf = (PayBill)o;
            _AccessoriesInfo = new DataTable();
            _AccessoriesInfo.Columns.Add("ID");
            _AccessoriesInfo.Columns.Add("WFID");
            _AccessoriesInfo.Columns.Add("类型");
            _AccessoriesInfo.Columns.Add("名称");
            _AccessoriesInfo.Columns.Add("业务ID");
            _AccessoriesInfo.Columns.Add("操作时间");
            _AccessoriesInfo.Columns.Add("ftp");
            _AccessoriesInfo.Columns.Add("MappingTable");
            _AccessoriesInfo.Columns.Add("IsUpload");
            _AccessoriesInfo.Columns.Add("相关信息");
            // With a null bill the table is left with columns but no rows, and the indicator is
            // not shown.
            if (lf != null)
            {
                // The mapping table comes from the bill's own TableName, not a fixed string.
                string[] add = { "0", "", "业务单据", "借款单", lf.Signid.ToString(), DateTime.Now.ToString(), "0", lf.TableName, "0", "无" };
                _AccessoriesInfo.Rows.Add(add);
                this._PayBillList.Add(lf);
                picRight2.Visible = true;
            }
        }

        /// <summary>
        /// Makes a right-click select the row under the cursor, so the context menu handlers act on
        /// that row.
        /// </summary>
        private void dataAccessories_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if ((e.RowIndex >= 0) && (e.Button == System.Windows.Forms.MouseButtons.Right))
            {
                dataAccessories.ClearSelection();
                dataAccessories.Rows[e.RowIndex].Cells[Math.Max(e.ColumnIndex, 0)].Selected = true; // 行头的列号为 -1
                dataAccessories.Rows[e.RowIndex].Selected = true; // mono 整行选择时选中单元格不选中行，右键菜单要 SelectedRows
            }
        }
        /// <summary>
        /// 加密支据
        /// </summary>
        /// <param name="paramIsApply"></param>
        private void EncrptyPayBill(int paramIsApply)
        {
            // Builds a "$"-terminated list of pay bill business IDs; two pay bill rows with IDs A
            // and B give "A$B$".
            string uploadIds = "";
            for (int i = 0; i < dataAccessories.Rows.Count; i++)
            {
                if (dataAccessories.Rows[i].Cells[7].Value.ToString() == "BUS_PayBill")
                {
                    uploadIds = uploadIds + dataAccessories.Rows[i].Cells[4].Value.ToString() + "$";
                }
            }
            // Called even when the list is empty; paramIsApply is passed through unchanged.
            PayBill.ApplyPayBill(uploadIds, cfrmWorkflow_LoginID, paramIsApply);
        }

        /// <summary>
        /// 向采购单归档
        /// </summary>
        private void ApplyPurchaseOrders(int paramIsReject)
        {
            // Isexec records whether any purchase order row was found, so the approval call is
            // skipped when there are none.
            bool Isexec = false;
            string PurchaseApplyXml = "<?xml version=\"1.0\" encoding=\"gb2312\" ?>";
            PurchaseApplyXml += "<data>";
            PurchaseApplyXml += "<type type=\"" + paramIsReject + "\" />"; // 0审批，1 为驳回
            for (int i = 0; i < dataAccessories.Rows.Count; i++)
            {
                if (dataAccessories.Rows[i].Cells[7].Value.ToString() == "BUS_PurchaseOrders")
                {
                    Isexec = true;
                    // One params element per purchase order row, each carrying the order ID, the
                    // login ID and the company ID.
                    PurchaseApplyXml += "<params ordersid=\"" + dataAccessories.Rows[i].Cells[4].Value.ToString() + "\" jid=\"" + cfrmWorkflow_LoginID + "\" companyid=\"" + _CompanyID + "\" />";
                }
            }
            PurchaseApplyXml += "</data>";
            if (Isexec)
            {
                // The same XML is sent to the purchase apply flow and then handed to _onTheWay.
                PurchaseApplyObject.PurchaseApply.ApplyFlow(PurchaseApplyXml);
                this._onTheWay(PurchaseApplyXml);
            }
        }
        #region 鼠标事件
        /// <summary>
        /// Images 5 and 4 of imageList1 are the hover and normal looks of the dropdown button.
        /// </summary>
        private void pictureBox2_MouseEnter(object sender, EventArgs e)
        {
            picComboBox.Image = imageList1.Images[5];
        }

        private void pictureBox2_MouseLeave(object sender, EventArgs e)
        {
            picComboBox.Image = imageList1.Images[4];
        }

        /// <summary>
        /// Toggles the dropdown panel; when it opens, it slides down over 100 ms where the native
        /// call exists.
        /// </summary>
        private void picComboBox_Click(object sender, EventArgs e)
        {
            if (palComboBox.Visible)
            {
                palComboBox.Visible = false;
                return;
            }
            try { AnimateWindow(palComboBox.Handle, 100, AW_VER_POSITIVE); } catch (EntryPointNotFoundException) { } // mono 没有 user32
            palComboBox.Visible = true;
        }
        #endregion

        /// <summary>
        /// Clicks on the form, the grid or the remark box close the dropdown panel.
        /// </summary>
        private void frmWorkflow_Click(object sender, EventArgs e)
        {
            palComboBox.Visible = false;
        }

        private void dataAccessories_Click(object sender, EventArgs e)
        {
            palComboBox.Visible = false;
        }

        private void textRemark_Enter(object sender, EventArgs e)
        {
            palComboBox.Visible = false;
        }

        /// <summary>
        /// Starts a new workflow and returns "" on success, a wait message while components are
        /// still loading, or throws with the reason for any other failure.
        /// </summary>
        public string StartFlow(string paramNextPerson, string paramRemark, System.Collections.ArrayList paramContent, DateTime paramEndTime, string paramFKID)
        {
            try
            {
                // A stored init or form-load error message blocks the start and is raised as the
                // exception text.
                if (_WFInitExecption.Length > 0)
                {
                    throw new Exception(_WFInitExecption);
                }
                if (_NotFormExecption.Length > 0)
                {
                    throw new Exception(_NotFormExecption);
                }
                if (_admins == null)
                {
                    return "请稍候，系统正在加载工作流组件!";
                }
                if (_NotFormObject == null)
                {
                    return "请稍候，系统正在加载工作流组件!";
                }
                if (SendAdminInfo == null)
                {
                    throw new Exception("没有预定 SendAdminInfo 委托");
                }

                // The end time must be at least one minute ahead, so every stage slot computed
                // below is positive.
                if ((paramEndTime - DateTime.Now).TotalMinutes < 1)
                {
                    throw new Exception("结束时间小于当前时间");
                }
                if (paramNextPerson == null || paramNextPerson.Length < 1)
                {
                    throw new Exception("送达人不能为空");
                }
                // This is a substring test, so the login ID appearing anywhere in the recipient
                // string is rejected.
                if (paramNextPerson.IndexOf(cfrmWorkflow_LoginID) >= 0)
                {
                    throw new Exception("送达人中含有登录人");
                }
                WorkflowObject wfObject = new WorkflowObject();
                wfObject.CurrentlyPerson = paramNextPerson; // 表示传递下一个
                wfObject.FromPerson = cfrmWorkflow_LoginID;
                wfObject.StartPerson = cfrmWorkflow_LoginID;  // 表示启动流程人 
                wfObject.StartWorkPerson = _NotFormObject.StartWorkPerson;  // 表示启动流程人 
                wfObject.SourcePerson = cfrmWorkflow_LoginID;  // 表示启动流程原始人 
                // A null key becomes "$"; "T1" becomes "T1$".
                wfObject.AccessoryTableNmae = paramFKID == null ? "$" : paramFKID + "$";  // 附件相关表名字
                // 附件列表
                if (paramContent != null)
                {
                    AccessoriesList alList = new AccessoriesList();
                    for (int i = 0; i < paramContent.Count; i++)
                    {
                        // Each content entry must be a string array of at least five items: type,
                        // name, foreign key, mapping table and reason.
                        string[] strCont = (string[])paramContent[i];
                        Accessories accessory = new Accessories();
                        accessory.Type = strCont[0];
                        accessory.Name = strCont[1];
                        accessory.Foreignkey = strCont[2];
                        accessory.Worktime = DateTime.Now;
                        accessory.Ftpid = 0;
                        accessory.MappingTable = strCont[3];
                        accessory.IsUpload = "0";
                        accessory.Reason = strCont[4];
                        alList.Add(accessory);
                    }
                    wfObject.AccessoriesLists = alList;
                }
                wfObject.Remark = paramRemark == null ? "" : paramRemark; // 内容
                wfObject.ApplyDatetime = DateTime.Now.ToString(); // 申请起点时间
                wfObject.ApplyUpdatedatetime = DateTime.Now.ToString(); // 申请修改时间时间
                wfObject.Enddatetime = paramEndTime.ToString(); // 结束时间
                // 根据业务来判断各级审批时间
                if (_NotFormObject.BusinessObject.FolwType == "0")
                {
                    // 每个节点的持续时间
                    double dbTotalTime = (paramEndTime - DateTime.Now).TotalMinutes / 4;
                    // 第一级审批时间
                    wfObject.ProductManagerdatetime = DateTime.Now.AddMinutes(dbTotalTime).ToString();
                    // 第二级审批时间
                    wfObject.GeneralManagerdatetime = DateTime.Parse(wfObject.ProductManagerdatetime).AddMinutes(dbTotalTime).ToString();
                    // 第三级审批时间
                    wfObject.Financingdatetime = DateTime.Parse(wfObject.GeneralManagerdatetime).AddMinutes(dbTotalTime).ToString();
                }
                else if (_NotFormObject.BusinessObject.FolwType == "2")
                {
                    // 每个节点的持续时间
                    double dbTotalTime = (paramEndTime - DateTime.Now).TotalMinutes / 2;
                    // Type "2" gives the first stage half the time; the second deadline is later
                    // replaced by the end time when the workflow starts.
                    wfObject.ProductManagerdatetime = DateTime.Now.AddMinutes(dbTotalTime).ToString();
                    wfObject.GeneralManagerdatetime = DateTime.Now.ToString();
                    wfObject.Financingdatetime = DateTime.Now.ToString();
                }
                else if (_NotFormObject.BusinessObject.FolwType == "3")
                {
                    // 每个节点的持续时间
                    double dbTotalTime = (paramEndTime - DateTime.Now).TotalMinutes / 3;
                    // Type "3" uses thirds: with 300 minutes left the first two deadlines are
                    // now+100 and now+200 minutes.
                    wfObject.ProductManagerdatetime = DateTime.Now.AddMinutes(dbTotalTime).ToString();
                    wfObject.GeneralManagerdatetime = DateTime.Parse(wfObject.ProductManagerdatetime).AddMinutes(dbTotalTime).ToString();
                    wfObject.Financingdatetime = DateTime.Now.ToString();
                }
                else if (_NotFormObject.BusinessObject.FolwType == "1")
                {
                    // Type "1" gives the whole span to the first stage; the other two deadlines
                    // are set to now.
                    wfObject.Enddatetime = paramEndTime.ToString(); // 结束时间
                    // 第一级审批时间
                    wfObject.ProductManagerdatetime = paramEndTime.ToString();
                    // 第二级审批时间
                    wfObject.GeneralManagerdatetime = DateTime.Now.ToString();
                    // 第三级审批时间
                    wfObject.Financingdatetime = DateTime.Now.ToString();
                }
                wfObject.BusinessID = cfrmWorkflow_BusinessID;
                wfObject.CompanyID = this._CompanyID;
                wfObject.NextPersion = paramNextPerson;
                wfObject.LoginID = cfrmWorkflow_LoginID;
                wfObject.WFSign = _NotFormObject.WFSign;
                wfObject.State = 0;
                // A FolwType that is not an integer throws here; an integer other than 0 to 3
                // starts no workflow, yet subscribers are still notified and the form closes.
                wfObject.WorkflowType = int.Parse(_NotFormObject.BusinessObject.FolwType);
                if (_NotFormObject.BusinessObject.FolwType == "0")
                {
                    // 初始化工作流参数
                    Type type = typeof(WFPurchaseApply);
                    // The instance must exist before the arguments, since they and the
                    // WorkflowObject take its InstanceId.
                    workflowinstance = workflowruntime.CreateWorkflow(type);
                    // 初始化工作流参数
                    WfPurchaseDocumentArgs purchaseArgs = new WfPurchaseDocumentArgs(workflowinstance.InstanceId);
                    wfObject.WorkflowID = workflowinstance.InstanceId;
                    purchaseArgs.CommonObject = wfObject;
                    // The instance is started before the submit call that passes it the filled-in
                    // object.
                    workflowinstance.Start();
                    purchaseArgs.WaitForIdle = true;
                    // 开始工作流
                    try
                    {
                        // Failures are logged and raised again with the purchase flow named in the
                        // message.
                        SubOfficeSubmit(null, purchaseArgs);
                    }
                    catch (Exception ex)
                    {
                        WFMonitoringLog log = new WFMonitoringLog { Methods = "启动采购流程时发生，函数名:StartFlow,类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + _NotFormObject.WFSign };
                        log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                        log.Field = ex.Source;
                        log.Save();
                        throw new Exception("启动五节点流程时出现错误: " + ex.Message);
                    }
                }
                else if (_NotFormObject.BusinessObject.FolwType == "1")
                {
                    // 初始化工作流参数
                    Type type = typeof(WFTellSecret);
                    workflowinstance = workflowruntime.CreateWorkflow(type);
                    // 初始化工作流参数
                    TellScretDocument tellArgs = new TellScretDocument(workflowinstance.InstanceId);
                    wfObject.WorkflowID = workflowinstance.InstanceId;
                    tellArgs.CommonObject = wfObject;
                    workflowinstance.Start();
                    tellArgs.WaitForIdle = true;
                    // 开始工作流
                    try
                    {
                        TellSubOfficeSubmit(null, tellArgs);
                    }
                    catch (Exception ex)
                    {
                        WFMonitoringLog log = new WFMonitoringLog { Methods = "启动两节点流程时发生，函数名:StartFlow,类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + _NotFormObject.WFSign };
                        log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                        log.Field = ex.Source;
                        log.Save();
                        throw new Exception("启动两节点流程时出现错误: " + ex.Message);
                    }
                }
                else if (_NotFormObject.BusinessObject.FolwType == "2")
                {
                    // 初始化工作流参数
                    Type type = typeof(CommonlyMode.WFCommonly);
                    workflowinstance = workflowruntime.CreateWorkflow(type);
                    // 初始化工作流参数
                    CommonlyMode.CommonlyDocument commonlyArgs = new CommonlyDocument(workflowinstance.InstanceId);
                    wfObject.WorkflowID = workflowinstance.InstanceId;
                    commonlyArgs.CommonObject = wfObject;
                    // For this type the second deadline becomes the overall end time, replacing
                    // the value set above.
                    wfObject.GeneralManagerdatetime = wfObject.Enddatetime;
                    workflowinstance.Start();
                    commonlyArgs.WaitForIdle = true;
                    // 开始工作流
                    try
                    {
                        CommSubOfficeSubmit(null, commonlyArgs);
                    }
                    catch (Exception ex)
                    {
                        WFMonitoringLog log = new WFMonitoringLog { Methods = "启动三节点流程时发生，函数名:StartFlow,类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + _NotFormObject.WFSign };
                        log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                        log.Field = ex.Source;
                        log.Save();
                        throw new Exception("启动三节点流程时出现错误: " + ex.Message);
                    }
                }
                else if (_NotFormObject.BusinessObject.FolwType == "3")
                {
                    // 初始化工作流参数
                    Type type = typeof(FourWorkFlow.WFFour);
                    workflowinstance = workflowruntime.CreateWorkflow(type);
                    // 初始化工作流参数
                    FourWorkFlow.FourDocument fourArgs = new FourDocument(workflowinstance.InstanceId);
                    wfObject.WorkflowID = workflowinstance.InstanceId;
                    fourArgs.CommonObject = wfObject;
                    workflowinstance.Start();
                    fourArgs.WaitForIdle = true;
                    // 开始工作流
                    try
                    {
                        _fourSubOfficeSubmit(null, fourArgs);
                    }
                    catch (Exception ex)
                    {
                        WFMonitoringLog log = new WFMonitoringLog { Methods = "启动四节点流程时发生，函数名:StartFlow,类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + _NotFormObject.WFSign };
                        log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                        log.Field = ex.Source;
                        log.Save();
                        throw new Exception("启动四节点流程时出现错误: " + ex.Message);
                    }
                }
                try
                {
                    // Notification runs only after the workflow has started; if it fails the error
                    // is raised but the started workflow remains.
                    SubscriberList subscribers = SubscriberList.GetSubscriberList(wfObject.BusinessID, wfObject.StartPerson, _CompanyID, wfObject.WFSign);
                    string notifyPersons = "";
                    // 发送短信通知所有管理自己
                    foreach (Subscriber subscriber in subscribers)
                    {
                        // Subscriber Jids come first, then admin JIDs, each followed by "$".
                        notifyPersons = notifyPersons + subscriber.Jid + "$";
                    }
                    foreach (Admins admin in _admins)
                    {
                        notifyPersons = notifyPersons + admin.JID + "$";
                    }

                    SendAdminInfo(notifyPersons, _startWorkName + "于" + wfObject.ApplyDatetime + "启动了一条编号为：" + wfObject.WFSign + "，名为：" + this.Text + "的流程");

                    // The monitor watches the end time for type 1 and the first stage deadline for
                    // every other type.
                    string endDatetime = wfObject.WorkflowType == 1 ? wfObject.Enddatetime : wfObject.ProductManagerdatetime;

                    if (IsMonitoring)
                    {
                        WorkflowMonitoringStatic.SetWorkflowList(wfObject.WorkflowID.ToString(), wfObject.CurrentlyPerson, endDatetime, false, notifyPersons);
                    }
                    // The form closes only after notification and monitoring succeed.
                    Close();
                }
                catch (Exception ex)
                {
                    WFMonitoringLog log = new WFMonitoringLog { Methods = "通知其他相关人时发生，函数名:StartFlow,类名：frmWorkflow,登录人:" + cfrmWorkflow_LoginID + "流程编号:" + _NotFormObject.WFSign };
                    log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                    log.Field = ex.Source;
                    log.Save();
                    throw new Exception("发送即时通讯时出现错误: " + ex.Message);
                }

                return "";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// On load, a stored init error disables the form's buttons and is shown to the user.
        /// </summary>
        private void frmWorkflow_Load(object sender, EventArgs e)
        {
            if (_WFInitExecption.Length > 0)
            {
                SetButtonEnabled(false);
                MessageBox.Show(_WFInitExecption, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
    }
}
