/*
 * Helper methods for the workflow form: they manage the attachment grid (dataAccessories), the
 * picker for the next handler, and the check for whether a flow has ended. Rows in the grid follow
 * one ten-column layout: ID, WFID, type, name, business ID, time, ftp id, mapping table, IsUpload
 * flag and info. Every row this code adds uses it, and every handler reads cells by those
 * positions. Files picked by the user are staged in _AccessoriesInfo and copied into the grid on
 * submit. UploadFile later pushes not-yet-uploaded files through the shared cfrmWorkflow_FTP
 * object. Pay bills made in ShowPayBill are kept in _PayBillList until saved, so a double-click
 * can reopen them from memory. The OnlyInstantiated._OnlyList keys stop a second copy of a child
 * form from opening.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using BoyuFTP;
using System.Data;
using System.Diagnostics;
using PurchaseApplyObject;
using System.Security.Cryptography;
using rkcl = PurchaseApplyObject.ReflectionClass;
using PurchaseApply;
using TellSecret;
using FourWorkFlow;
using CommonlyMode;
namespace Workflow
{
    public partial class frmWorkflow : System.Windows.Forms.Form,IWfCommunication ,TellCommunication,CommonlyCommunication,FourInterface
    {
        /// <summary>
        /// 得到指据表中数据
        /// </summary>
        /// <returns></returns>
        private AccessoriesList ShowPayBill()
        {
            // Cleared by the frmCheque callback; the wait loop after ShowDialog spins on it until
            // the callback has added the new row.
            bool Load_Ling = true;
            // Collects only the accessories created in this call. It is returned empty when the
            // grid already holds every pay bill.
            AccessoriesList ac = new AccessoriesList();
            try
            {
                bool result = false;
                // _validatedRights sets result to false when the user lacks the "cgsqd.Audit" right, and the
                // method then returns null without touching the grid.
                _validatedRights("cgsqd.Audit", ref result, true);
                if (!result)
                    return null;
                // Keys are the business IDs (cell 4) of pay-bill rows already in the grid, so pay
                // bills already listed are not created again.
                Hashtable hash = new Hashtable();
                //取附件列表中的支据
                for (int i = 0; i < dataAccessories.Rows.Count; i++)
                {
                    if (dataAccessories[7, i].Value.ToString() == "BUS_PayBill")
                        hash[dataAccessories[4, i].Value.ToString()] = "true";//存储支据ID
                }
                // Builds one params element per purchase-order row. For orders O1 and O2 this
                // gives <data><type type="1" /><params ordersid="O1"  /><params ordersid="O2"
                // /></data> after the XML header.
                string sParams = "<?xml version=\"1.0\" encoding=\"gb2312\" ?>";
                sParams += "<data>";
                sParams += "<type type=\"1\" />";
                for (int i = 0; i < dataAccessories.Rows.Count; i++)
                {                    
                    // Cell 7 is the mapping table and cell 4 the business ID, which here is the
                    // order ID.
                    if (dataAccessories.Rows[i].Cells[7].Value.ToString() == "BUS_PurchaseOrders")//订单
                        sParams += "<params ordersid=\"" + dataAccessories.Rows[i].Cells[4].Value.ToString() + "\"  />";                    
                }
                sParams += "</data>";
                // Each returned Products item stands for one pay bill owed by those orders;
                // PayBillID, Sign1 (the order ID), Amount and Paymentid are read from it below.
                ProductsList plist = ProductsList.GetProductsAllPurchase(sParams);//得到所有订单产生的支据
                // Equal counts mean every expected pay bill is already attached, so an empty list
                // goes back and no dialog opens.
                if (hash.Count == plist.Count)//支据数相等
                    return ac;
                // More listed than expected is treated as an inconsistency: null stops the caller.
                if (hash.Count > plist.Count)//支据数大于实际支据数
                {
                    MessageBox.Show("列表中的支据数大于实际的支据数!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return null;
                }
                foreach (Products p in plist)//循环支据数
                {
                    // Only pay bills whose ID is not among the grid's keys get a new entry form.
                    if (hash[p.PayBillID] == null)//是否是新支据
                    {                        
                        // The mapping ties the new pay bill to the purchase order it came from
                        // (table BUS_PurchaseOrders, column OrdersID, key Sign1).
                        PayBillMappingList pbl = new PayBillMappingList();
                        Paybillmapping mapping = new Paybillmapping();
                        mapping.Fktablename = "BUS_PurchaseOrders";
                        mapping.Fkcolumnname = "OrdersID";
                        mapping.FKID = p.Sign1;
                        pbl.Add(mapping);
                        // The dialog is prefilled with the starting person and company (ID plus
                        // display name from the workflow object's lookups), the amount and the
                        // payment ID.
                        frmCheque frms=new frmCheque(cfrmWorkflow_WorkflowObject.StartPerson ,cfrmWorkflow_WorkflowObject.StartPersonList[cfrmWorkflow_WorkflowObject.StartPerson].ToString() ,
                            cfrmWorkflow_WorkflowObject.CompanyID ,cfrmWorkflow_WorkflowObject.CompanyName[cfrmWorkflow_WorkflowObject.CompanyID].ToString() ,
                            p.Amount.ToString(),pbl ,p.Paymentid);//模拟产生支据
                        // Runs when the dialog hands back its PayBill. The handler fills in
                        // display names, adds a grid row and an accessory, and keeps the bill in
                        // _PayBillList.
                        frms.Getinfo += new Del_OneParam(delegate(object o)//等待返回值
                        {
                            PayBill payBill = (PayBill)o;//得到返回值
                            // StartName and CompanyName are keyed by the bill's own IDs but take
                            // their display text from the workflow object's lookups.
                            payBill.StartName[payBill.StartPersion] = cfrmWorkflow_WorkflowObject.StartPersonList[cfrmWorkflow_WorkflowObject.StartPerson].ToString();//当前申请人
                            payBill.CompanyName[payBill.CompanyID] = cfrmWorkflow_WorkflowObject.CompanyName[cfrmWorkflow_WorkflowObject.CompanyID].ToString();//申请人公司
                            Accessories accessory=new Accessories();
                            accessory.Wfgudi=cfrmWorkflow_WorkflowObject.WorkflowID;
                            accessory.Type = "业务单据";
                            accessory.Name = "借款单";
                            accessory.Foreignkey = payBill.Signid.ToString();
                            accessory.Worktime = DateTime.Now;
                            accessory.Ftpid = 0;
                            accessory.MappingTable = payBill.TableName;
                            accessory.IsUpload="1";
                            // Row in grid layout: ftp "0" and IsUpload "0" mark it as not yet
                            // stored, which is how the double-click handler later finds it in
                            // _PayBillList by Signid (cell 4).
                            string[] IsP = { "0", accessory.Wfgudi.ToString(), "业务单据", "借款单", payBill.Signid.ToString(), DateTime.Now.ToString(), "0", payBill.TableName,"0","无"};
                            dataAccessories.Rows.Add(IsP);
                            Load_Ling = false;
                            ac.Add(accessory);
                            _PayBillList.Add(payBill);
                        });                        
                        // Modal, so one dialog per missing pay bill, in the order the list
                        // returned them.
                        DialogResult d = frms.ShowDialog();//显示支据录入窗口
                        // Yes means the bill was entered; any other result cancels the whole
                        // method with null, and rows already added by earlier callbacks stay in
                        // the grid.
                        if (d == DialogResult.Yes)//添加
                            while (Load_Ling)
                            {
                                System.Threading.Thread.Sleep(10);
                            }
                        else//退出所有操作
                        {
                            return null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the error is logged and shown, and null stops the caller as a
                // cancel does. Messages are cut to 950 characters before saving.
                new WFMonitoringLog
                {Field = ex.Source,
                    Methods = "函数名:ShowPayBill(PayBillMappingList pbl),类名：frmWorkflow,登录人:" + this.cfrmWorkflow_LoginID + "流程编号:" + this.cfrmWorkflow_WorkflowID.ToString(),
                    Exceptions = (ex.Message.Length <= 950) ? ex.Message : ex.Message.Substring(0, 950)
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            // Reached after every missing pay bill has been entered; holds one accessory per
            // dialog answered with Yes.
            return ac;
        }
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <returns></returns>
        private AccessoriesList UploadFile(PurchaseApplyObject.AccessoriesList list)
        {
            // The list is changed in place: each uploaded file gets its server ID in Ftpid, and
            // the same list object is returned in every case.
            try
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Only user-picked files (type 文件) still marked IsUpload "0" are sent. Pay
                    // bills and rows already stored are skipped.
                    if (list[i].IsUpload == "0" && list[i].Type == "文件")
                    {
                        int IDfile = 0;
                        try
                        {
                            // Name holds the full local path, as staged by linkFile_LinkClicked.
                            IDfile = cfrmWorkflow_FTP.Upload(list[i].Name, "WORKFLOW", "0");
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            // Stops at the first failing file; files before it keep their new
                            // Ftpid, later ones stay at their old value.
                            return list;
                        }
                        // A positive result is the server's file ID. Zero, or any negative other
                        // than -1 and -2, leaves Ftpid unchanged and the loop goes on.
                        if (IDfile > 0)
                        {
                            list[i].Ftpid = IDfile;
                        }
                        else if (IDfile == -1)
                        {
                            MessageBox.Show("上传失败", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return list;
                        }
                        else if (IDfile == -2)
                        {
                            MessageBox.Show("上传中断", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return list;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the upload call are logged but not shown, and the list is still
                // returned as it stands.
                new WFMonitoringLog
                {Field = ex.Source,
                    Methods = "函数名:UploadFile(AccessoriesList list),类名：frmWorkflow,登录人:" + this.cfrmWorkflow_LoginID + "流程编号:" + this.cfrmWorkflow_WorkflowID.ToString(),
                    Exceptions = (ex.Message.Length <= 950) ? ex.Message : ex.Message.Substring(0, 950)
                }.Save();                
            }
            return list;
        }        
        /// <summary>
        /// 得到字符串在原字符串中出现的次数
        /// </summary>
        /// <param name="str"></param>
        /// <param name="ch"></param>
        /// <returns></returns>
        private int CharCount(string str, string ch)
        {
            // Counts non-overlapping matches by recursing on the text after each hit. For example,
            // "a$b$c$" with "$" gives 3, and "aaa" with "aa" gives 1.
            int Count = 0;
            if (str.IndexOf(ch) >= 0)
            {
                Count++;
                Count += CharCount(str.Substring(str.IndexOf(ch) + ch.Length), ch);
            }
            return Count;
        }       
        /// <summary>
        /// 从后台加载数据填充到下拉框
        /// </summary>
        /// <param name="ha">列表</param>
        private void SetComboBoxPersion(SortedList ha)
        {
            // Stacks one LinkLabel per key down the panel; the display name is the key and the
            // value goes into the control's Name.
            int i = 0;
            LinkLabel[] llPerson = new LinkLabel[ha.Count];
            // SortedList keys come out in sorted order, so the links are listed in that order.
            foreach (string name in ha.Keys)
            {
                llPerson[i] = new LinkLabel();
                llPerson[i].Text = name;
                this.palComboBox.Controls.Add(llPerson[i]);
                llPerson[i].Parent = this.palComboBox;
                // Each label sits one default label height below the previous one, 3 pixels from
                // the top and 20 from the left. AutoSize is only set afterwards, so spacing uses
                // the height before resizing.
                llPerson[i].SetBounds(20, llPerson[i].Height * i + 3, llPerson[i].Width, llPerson[i].Height);
                // The value, such as a user ID, is kept in Name so the click handler can read it
                // back without a separate lookup.
                llPerson[i].Name = ha[name].ToString();
                llPerson[i].LinkClicked += new LinkLabelLinkClickedEventHandler(ComboBox_LinkClicked);
                llPerson[i].AutoSize = true;
                i++;
            }
        }        
        /// <summary>
        /// 鼠标点击事件,代表下一流程处理人,并根据本单位规定,看这个人是否为暂授权人.
        /// 如果是暂授权人,那么流程直接转向授权了的人
        /// 把textBox控件显示的内容传递给文本类cfrmWorkflow_CurrentlyPerson
        /// </summary>
        /// <param name="sender">控件本身</param>
        /// <param name="e"></param>
        private void ComboBox_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // sender is one of the LinkLabels built in SetComboBoxPersion, whose Name is the
            // person's ID.
            LinkLabel ll = (LinkLabel)sender;
            // Picking the logged-in user as the next handler is refused.
            if (ll.Name == cfrmWorkflow_LoginID)
            {
                MessageBox.Show("对不起，不能选择自己!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            textGivePersion.Text = ll.Text;
            cfrmWorkflow_CurrentlyPerson = ll.Name;
            // SourcePerson always keeps the person actually clicked, even when CurrentlyPerson is
            // redirected below.
            cfrmWorkflow_SourcePerson = ll.Name;
            string result = SetOneClient.GetIsLive(ll.Name).Client1;//判断用户是否在线
            try
            {
                // A plain true/false answer (bool.Parse ignores case and surrounding spaces)
                // leaves the clicked person as next handler; cc is not used.
                bool cc = bool.Parse(result);
            }
            catch
            {
                // Any other text cannot be parsed and is taken as the person the flow is
                // redirected to, per the summary's temporary-authorization rule.
                cfrmWorkflow_CurrentlyPerson = result;
            }
            this.palComboBox.Visible = false;
        }
        /// <summary>
        /// 加载授权人
        /// </summary>
        private void SetAdmins()
        {
            try
            {
                string companyId = "";
                string businessId = "";
                // Before a workflow object exists the IDs come from the form's own fields;
                // afterwards from the object.
                if (cfrmWorkflow_WorkflowObject == null)
                {
                    businessId = cfrmWorkflow_BusinessID;
                    companyId = this._CompanyID;
                }
                else
                {
                    businessId = cfrmWorkflow_WorkflowObject.BusinessID;
                    companyId = cfrmWorkflow_WorkflowObject.CompanyID;
                }
                _admins = AdminsList.GetAdminsList(companyId, businessId);
            }
            catch (Exception ex)
            {                
                // Only the message is kept, so callers see a plain Exception without the original
                // type or stack.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 判断流程是否完成并取得最终时间
        /// </summary>
        /// <param name="wf"></param>
        /// <returns></returns>
        private bool GetFlowEnd(WorkflowObject wf, out string endTime)
        {
            // Defaults: not ended, and the end time from Enddatetime. The switch may swap in
            // another timestamp even when result stays false.
            bool result = false;
            endTime = wf.Enddatetime;
            switch (wf.State)
            {
                // Closing and DesignatoryPayments count as ended for every workflow type.
                case (int)WorkflowState.Closing:
                    result = true;
                    break;
                // In Generate, a formal memo is finished; a formal outlay keeps Enddatetime; any
                // other type uses GeneralManagerdatetime as its time but is still reported as not
                // ended.
                case (int)WorkflowState.Generate:
                    if (wf.WorkflowType == (int)WorkflowCategory.FormalMemo)
                    {
                        result = true;
                    }
                    else
                    {
                        if (wf.WorkflowType == (int)WorkflowCategory.FormalOutlay)
                        {
                        }
                        else
                        {
                            endTime = wf.GeneralManagerdatetime;
                        }
                    }
                    break;
                // In SupervisorAudit, an outlay is finished, while a payment application only
                // switches its time to Financingdatetime.
                case (int)WorkflowState.SupervisorAudit:
                    if (wf.WorkflowType == (int)WorkflowCategory.FormalOutlay)
                        result = true;
                    else if (wf.WorkflowType == (int)WorkflowCategory.FormalPaymentApplication)
                    {
                        endTime = wf.Financingdatetime;
                    }
                    break;
                // Factory ends the flow only for outbound-storage workflows.
                case (int)WorkflowState.Factory:
                    if (wf.WorkflowType == (int)WorkflowCategory.FormalOutStorage)
                        result = true;
                    break;
                // Purchase, SecondPurchase, Upload and StatementIng never end the flow here.
                case (int)WorkflowState.Purchase:
                    break;
                case (int)WorkflowState.SecondPurchase:
                    break;
                case (int)WorkflowState.Upload:
                    break;
                case (int)WorkflowState.StatementIng:
                    break;
                case (int)WorkflowState.DesignatoryPayments:
                    result = true;
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// 得到下一流程处理人是否有多条审批流现象
        /// </summary>
        /// <param name="wf">单据表单</param>
        /// <returns>有则返回经处理了的下一流程处理人,无则返回原有的数据</returns>
        private string GetCurrperson(WorkflowObject wf)
        {
            // Entries in CurrentlyPerson and IsMoreWork are "$"-terminated after a "<@Many>"
            // marker. Entries listed in IsMoreWork are removed from the handler list.
            string CurrPerson = wf.CurrentlyPerson;
            // Both strings must carry the marker; otherwise CurrentlyPerson is returned unchanged.
            if (CurrPerson.IndexOf("<@Many>") >= 0 && wf.IsMoreWork.IndexOf("<@Many>") >= 0)
            {
                // For IsMoreWork "<@Many>B$", the entry list is ["B"]. A CurrPerson of
                // "<@Many>A$B$C$" then loses "$B$" and becomes "<@Many>A$C$".
                string[] moreResult = wf.IsMoreWork.Replace("<@Many>", "").Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in moreResult)
                {
                    // Whole entries only: each one follows the marker's ">" or the "$" before it.
                    CurrPerson = CurrPerson.Replace(">" + s + "$", ">").Replace("$" + s + "$", "$");
                }
            }
            return CurrPerson;
        }
        /// <summary>
        /// 设置窗体上的按钮是否可用
        /// </summary>
        /// <param name="b"></param>
        private void SetButtonEnabled(bool b)
        {
            // Only the form's direct children are visited, so buttons inside panels are not
            // touched.
            foreach (Control c in this.Controls)
            {
                // The exact type name is compared, so controls of classes derived from Button are
                // not matched.
                if (c.GetType().ToString() == "System.Windows.Forms.Button")
                {
                    c.Enabled = b;
                }
            }
        }
        /// <summary>
        /// 得到附件列表中所有单据的类型
        /// </summary>
        public void GetOrsersType()
        {
            try
            {
                // Appends each row's mapping table plus "$" to _OrdesTypeList without clearing it
                // first, so each call adds to what is already there. Two rows BUS_PayBill and
                // BUS_PurchaseOrders add "BUS_PayBill$BUS_PurchaseOrders$".
                for (int i = 0; i < dataAccessories.Rows.Count; i++)
                {
                    _OrdesTypeList += dataAccessories.Rows[i].Cells[7].Value.ToString() + "$";
                }
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {Field = ex.Source,
                    Methods = "函数名:GetOrsersType,类名：FlowCirculationJKMoney)。",
                    Exceptions = (ex.Message.Length <= 950) ? ex.Message : ex.Message.Substring(0, 950)
                }.Save();
                // The error is logged first; the rethrow keeps only the message.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 单据的后处理（批准时 "next"，退回时 "back"），交给宿主的 FiveParamDelegate。
        /// </summary>
        private void DocumentProcessing(string wfid, string typeSign, string direction, string roleValue, string ids)
        {
            // If the host never set the delegate, nothing happens.
            if (_fiveParamDelegate != null) _fiveParamDelegate(wfid, typeSign, direction, roleValue, ids);
        }
        private void pictureBox6_MouseEnter(object sender, EventArgs e)
        {
            // The tooltip text is set again on every mouse enter; ShowAlways lets it show even
            // when the form is not active.
            toolInfo.SetToolTip(this.pictureBox6, "1、用户必须规定流程结束时间，否则流程将立即过期" +
                                           "\n\r2、支持用户自定义设置每个节点的操作时间，如果当" +
                                           "\n\r   前节点的操作人，在规定时间内并未进行相关操作，" +
                                           "\n\r   流程将会过期。" +
                                           "\n\r3、设置相邻两个节点的操作时间必须大于3分钟。" +
                                           "\n\r4、流程总时间必须大于10分钟。" +
                                           "\n\r5、如果用户并未设置每个节点的具体过期时间，系统" +
                                           "\n\r   将启动平均分配模式。" +
                                           "\n\r6、当某节点操作人，逾时并未操作，系统将启动流程管" +
                                           "\n\r   理模式。");
            toolInfo.ShowAlways = true;
        }
        /// <summary>
        /// Cleans up when the form closes: deletes local copies of uploaded attachments and frees
        /// the single-instance slot.
        /// </summary>
        private void frmWorkflow_FormClosing(object sender, FormClosingEventArgs e)
        {
            //当用户关闭窗体，把附件中下载的文件删除掉
            for (int i = 0; i < dataAccessories.Rows.Count; i++)
            {
                // Only uploaded files (IsUpload not "0") have a local copy under the startup
                // folder; files not yet uploaded are the user's originals and are left alone.
                if (dataAccessories.Rows[i].Cells[2].Value.ToString() == "文件" && dataAccessories.Rows[i].Cells[8].Value.ToString() != "0")
                {
                    try
                    {
                        // Failures are swallowed, including a missing file and a path rejected by
                        // GetLocalAttachmentPath.
                        File.Delete(GetLocalAttachmentPath(dataAccessories.Rows[i].Cells[3].Value.ToString()));
                    }
                    catch
                    {
                    }
                }
            }
            try
            {
                // Removing the key lets a new frmWorkflow be opened later.
                OnlyInstantiated._OnlyList.Remove("frmWorkflow");
            }
            catch
            {
            }
        }
        /// <summary>
        /// 得到附件在程序目录下的本地路径
        /// </summary>
        private static string GetLocalAttachmentPath(string name)
        {
            string baseDir = Path.GetFullPath(Application.StartupPath.TrimEnd('\\') + "\\"); // mono 把 "\\" 换成 "/" 时两边一致
            // Joins the name to the startup folder and normalizes it. A name like "..\x.txt"
            // resolves outside the folder.
            string fullPath = Path.GetFullPath(Application.StartupPath + "\\" + name);
            // The base ends with a separator, so a sibling folder such as "App2" beside "App" does
            // not pass. Case is ignored, as on Windows paths.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException();
            return fullPath;
        }
        /// <summary>
        /// Opens whatever the clicked row stands for: a local or downloaded file, a purchase order,
        /// a pay bill held in memory or in the database, or another business document through
        /// _openOrders.
        /// </summary>
        private void dataAccessories_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header row.
            if (e.RowIndex > -1)
            {
                if (this.dataAccessories.Rows[e.RowIndex].Cells[2].Value.ToString() == "文件")
                {
                    // IsUpload "0": cell 3 is still the user's own local path, so the shell opens
                    // it directly.
                    if (this.dataAccessories.Rows[e.RowIndex].Cells[8].Value.ToString() == "0")
                    {
                        Process myProcess = new Process();
                        myProcess.StartInfo = new ProcessStartInfo(this.dataAccessories.Rows[e.RowIndex].Cells[3].Value.ToString());
                        try
                        {
                            myProcess.Start();
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                            MessageBox.Show("未能找到打开此文件的相应软件，请确定此文件是否可打开！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    if (this.dataAccessories.Rows[e.RowIndex].Cells[8].Value.ToString() == "1")//此文件为上传的文件 
                    {
                        //当此文件为回收站里已经下载的文件
                        try
                        {
                            // Uploaded files are cached in the startup folder under their name
                            // (cell 3) and opened from there when already present.
                            string localPath = GetLocalAttachmentPath(dataAccessories.Rows[e.RowIndex].Cells[3].Value.ToString());
                            if (File.Exists(localPath))
                            {
                                Process myProcess = new Process();
                                myProcess.StartInfo = new ProcessStartInfo(localPath);
                                try
                                {
                                    myProcess.Start();
                                }
                                catch (System.ComponentModel.Win32Exception)
                                {
                                    MessageBox.Show("未能找到打开此文件的相应软件，请确定此文件是否可打开！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                            else//此文件不是回收站里已经下载的文件
                            {
                                // The FTPMain is shared, so the handler takes only this download's
                                // end (its path) and then removes itself.
                                BoyuFTP.MyObjectHandler2 open = null;
                                // Starts the download by ftp id (cell 6) into the cache path;
                                // OpenFile runs once the handler sees this path finish.
                                cfrmWorkflow_FTP.DownloadSuccess += open = new BoyuFTP.MyObjectHandler2((bool b, string ss) =>
                                    { if (ss != localPath) return; cfrmWorkflow_FTP.DownloadSuccess -= open; OpenFile(b, ss); });
                                cfrmWorkflow_FTP.Download(int.Parse(this.dataAccessories.Rows[e.RowIndex].Cells[6].Value.ToString()), localPath);
                            }
                        }
                        catch
                        {
                            // Any error here, including a rejected path or a non-numeric ftp id,
                            // ends in the same download-failed message.
                            MessageBox.Show("下载失败，不能打开!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }
                if (this.dataAccessories.Rows[e.RowIndex].Cells[7].Value.ToString() == "BUS_PurchaseOrders")
                {
                    try
                    {
                        // An open purchase-order window blocks another; its key is set after Show
                        // so the guard applies next time.
                        if (OnlyInstantiated._OnlyList["frmPurchaseOrsers"] != null)
                            return;

                        // The order ID comes from the first selected row's cell 4; the trailing
                        // false is passed through to the form.
                        frmPurchaseOrsers frm = new frmPurchaseOrsers(cfrmWorkflow_LoginID, this._CompanyID, this.dataAccessories.SelectedRows[0].Cells[4].Value.ToString(), false);
                        frm.ValidatedRights += _validatedRights;//通过另外的方式传入权限检查和权限验证，以适应不同业务类型                        
                        frm.GetProductRighsts += _getProductRighsts;
                        frm.Show();

                        OnlyInstantiated._OnlyList["frmPurchaseOrsers"] = "true";
                    }
                    catch (Exception ex)
                    {
                        new WFMonitoringLog
                         {Field = ex.Source,
                             Methods = "打开采购单时发生，函数名:dataAccessories_CellDoubleClick(object sender, DataGridViewCellEventArgs e),类名：frmWorkflow,登录人:" + this.cfrmWorkflow_LoginID + "流程编号:" + this.cfrmWorkflow_WorkflowID.ToString(),
                             Exceptions = (ex.Message.Length <= 950) ? ex.Message : ex.Message.Substring(0, 950)
                         }.Save();
                        MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else if (this.dataAccessories.Rows[e.RowIndex].Cells[7].Value.ToString() == "BUS_PayBill")
                {
                    // A pay bill not yet saved (IsUpload "0") exists only in _PayBillList and is
                    // found by matching its Signid with the row's business ID.
                    if (this.dataAccessories.Rows[e.RowIndex].Cells[8].Value.ToString() == "0")
                    {
                        try
                        {
                            for (int i = 0; i < _PayBillList.Count; i++)
                            {
                                if (dataAccessories.Rows[e.RowIndex].Cells[4].Value.ToString() == _PayBillList[i].Signid.ToString())//当内存里同业务ID相等时
                                {
                                    if (OnlyInstantiated._OnlyList["frmCheque"] != null)
                                        return;
                                    // The first matching bill is shown and the loop ends; with no
                                    // match nothing opens.
                                    frmCheque frms = new frmCheque(_PayBillList[i], false,cfrmWorkflow_LoginID);//对前台所显示的单据进行输出
                                    frms.ValidatedRights += _validatedRights;//通过另外的方式传入权限检查和权限验证，以适应不同业务类型
                                    frms.GetProductRighsts += _getProductRighsts;
                                    frms.Show();

                                    OnlyInstantiated._OnlyList["frmCheque"] = "true";
                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            new WFMonitoringLog
                            {Field = ex.Source,
                                Methods = "打开没添加到数据库中的支据时发生，函数名:dataAccessories_CellDoubleClick(object sender, DataGridViewCellEventArgs e),类名：frmWorkflow,登录人:" + this.cfrmWorkflow_LoginID + "流程编号:" + this.cfrmWorkflow_WorkflowID.ToString(),
                                Exceptions = (ex.Message.Length <= 950) ? ex.Message : ex.Message.Substring(0, 950)
                            }.Save();
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    // A saved pay bill is loaded again from the database by the GUID in cell 4.
                    if (this.dataAccessories.Rows[e.RowIndex].Cells[8].Value.ToString() == "1")
                    {
                        try
                        {

                            if (OnlyInstantiated._OnlyList["frmCheque"] != null)
                                return;
                            PayBill pb = PayBill.GetPayBill(new Guid(this.dataAccessories.Rows[e.RowIndex].Cells[4].Value.ToString()));
                            // An OrderID of length 0 or 1 is treated as the bill having been
                            // deleted, and the form is not opened.
                            if (pb.OrderID.Length <= 1)
                            {
                                MessageBox.Show("对不起，该单已被人工删除，请联系ERP部！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);//不能打开该单据
                                return;
                            }
                            frmCheque frm = new frmCheque(pb, false, cfrmWorkflow_LoginID);//对数据库中内容进行重新输出
                            frm.GetProductRighsts += _getProductRighsts;
                            frm.ValidatedRights += _validatedRights;
                            frm.Show();

                            OnlyInstantiated._OnlyList["frmCheque"] = "true";
                        }
                        catch (Exception ex)
                        {
                            new WFMonitoringLog
                            { Field = ex.Source,
                                Methods = "打开添加到数据库中的支据时发生，函数名:dataAccessories_CellDoubleClick(object sender, DataGridViewCellEventArgs e),类名：frmWorkflow,登录人:" + this.cfrmWorkflow_LoginID + "流程编号:" + this.cfrmWorkflow_WorkflowID.ToString(),
                                Exceptions = (ex.Message.Length <= 950) ? ex.Message : ex.Message.Substring(0, 950)
                            }.Save();
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Every other mapping table is passed with its business ID to _openOrders to open.
                        _openOrders(this.dataAccessories.Rows[e.RowIndex].Cells[7].Value.ToString(), this.dataAccessories.Rows[e.RowIndex].Cells[4].Value.ToString());
                    }
                    catch (Exception ex)
                    {
                        new WFMonitoringLog
                         {Field = ex.Source,
                             Methods = "打开出库单时发生，函数名:dataAccessories_CellDoubleClick(object sender, DataGridViewCellEventArgs e),类名：frmWorkflow,登录人:" + this.cfrmWorkflow_LoginID + "流程编号:" + this.cfrmWorkflow_WorkflowID.ToString(),
                             Exceptions = (ex.Message.Length <= 950) ? ex.Message : ex.Message.Substring(0, 950)
                         }.Save();
                    }
                }
            }
        }
        private void linkFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog's result is kept so a cancel can be told apart from a real choice.
            DialogResult picked = openFile.ShowDialog();
            // A fresh staging table each time; its ten columns match the grid layout, and each is
            // string-typed by default.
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
            // A cancelled dialog gives no files (FileNames would still hold the last choice), so
            // the table stays empty and picRight stays hidden.
            string[] fileList = picked == DialogResult.OK ? openFile.FileNames : new string[0];//选择多个文件
            if (fileList.Length > 0)
            {
                for (int i = 0; i < fileList.Length; i++)
                {
                    // Staged file rows: ID "0", no WFID or business ID yet, the full path as name,
                    // ftp "0", mapping "nothing", IsUpload "0".
                    string[] IsF = { "0", "", "文件", fileList[i], "", DateTime.Now.ToString(), "0", "nothing","0","无"};
                    _AccessoriesInfo.Rows.Add(IsF);
                }
                // Shows the picRight indicator that files are waiting to be submitted.
                picRight.Visible = true;
            }
        }
        private void btnAccessoriesSubmit_Click(object sender, EventArgs e)
        {
            // With no staged rows this only resets the panel.
            if (_AccessoriesInfo != null && _AccessoriesInfo.Rows.Count > 0)
            {
                for (int i = 0; i < _AccessoriesInfo.Rows.Count; i++)
                {
                    // The string casts rely on the staging columns being string-typed; column 5
                    // goes through ToString.
                    string[] data = { (string)_AccessoriesInfo.Rows[i][0],
                                      (string)_AccessoriesInfo.Rows[i][1],
                                      (string)_AccessoriesInfo.Rows[i][2],
                                      (string)_AccessoriesInfo.Rows[i][3],
                                      (string)_AccessoriesInfo.Rows[i][4],
                                      _AccessoriesInfo.Rows[i][5].ToString(),
                                      (string)_AccessoriesInfo.Rows[i][6],
                                      (string)_AccessoriesInfo.Rows[i][7],
                                      (string)_AccessoriesInfo.Rows[i][8],
                                      (string)_AccessoriesInfo.Rows[i][9]
                    };
                    // Staged files become grid rows with IsUpload "0", so UploadFile will send
                    // them later.
                    dataAccessories.Rows.Add(data);
                }
            }
            // The staging table is dropped so the same files cannot be added twice.
            _AccessoriesInfo = null;
            picRight.Visible = false;
            picRight2.Visible = false;
            this.panel1.Visible = false;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Discards staged files without touching the grid.
            _AccessoriesInfo = null;
            picRight.Visible = false;
            picRight2.Visible = false;
            this.panel1.Visible = false;
        }
        /// <summary>
        /// 当下载文件成功时才执行
        /// </summary>
        private void OpenFile(bool b, string s)
        {
            // b is the download result; s is the local path it was saved to.
            if (b)
            {
                Process myProcess = new Process();
                myProcess.StartInfo = new ProcessStartInfo(s);
                try
                {
                    myProcess.Start();
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    MessageBox.Show("未能找到打开此文件的相应软件，请确定此文件是否可打开！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                MessageBox.Show("下载失败，不能打开！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Places the menu just right of linkSelectBuss, with its top one pixel above the link's
        /// bottom. Form, panel and link offsets are added up to get screen position.
        /// </summary>
        private void linkSelectBuss_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.MenuBusiness.Show();
            this.MenuBusiness.Left = this.Location.X + this.panel1.Location.X + this.linkSelectBuss.Location.X + linkSelectBuss.Width + 2;
            this.MenuBusiness.Top = this.Location.Y + this.panel1.Location.Y + this.linkSelectBuss.Location.Y + linkSelectBuss.Height - 1;

        }
        private void DoloadMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dataAccessories.SelectedRows.Count > 0)
            {
                int index = this.dataAccessories.SelectedRows[0].Index;
                if (index >= 0)
                {
                    // Only uploaded files have a server copy to download.
                    if ((this.dataAccessories.Rows[index].Cells[8].Value.ToString() == "1")
                        && (this.dataAccessories.Rows[index].Cells[2].Value.ToString() == "文件"))
                    {
                        SaveFileDialog saveFile = new SaveFileDialog();
                        saveFile.FileName = this.dataAccessories.Rows[index].Cells[3].Value.ToString();
                        saveFile.Filter = "所有文件(*.*)|*.*";
                        // A cancelled save dialog stops here, before any handler is attached.
                        if (saveFile.ShowDialog() != DialogResult.OK)
                            return;
                        BoyuFTP.MyObjectHandler2 done = null; // 只处理这次下载（按路径），处理后移除
                        // The handler ignores downloads for other paths, removes itself, then
                        // reports success or failure for this one.
                        cfrmWorkflow_FTP.DownloadSuccess += done = new BoyuFTP.MyObjectHandler2((bool b, string ss) =>
                            { if (ss != saveFile.FileName) return; cfrmWorkflow_FTP.DownloadSuccess -= done; MessageBox.Show(b ? "下载完成！" : "下载失败！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
                            );
                        cfrmWorkflow_FTP.Download(int.Parse(this.dataAccessories.Rows[index].Cells[6].Value.ToString()), saveFile.FileName);
                    }
                }
            }
        }
        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dataAccessories.SelectedRows.Count > 0)
            {
                int index = this.dataAccessories.SelectedRows[0].Index;
                if (index >= 0)
                {
                    // The row of the first selected cell is passed on; the column index 0 does not
                    // matter to the double-click handler.
                    int i = dataAccessories.SelectedCells[0].RowIndex;
                    dataAccessories_CellDoubleClick(sender, new DataGridViewCellEventArgs(0, i));
                }
            }
        }
        private void DeleteMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dataAccessories.SelectedRows.Count > 0)
            {
                int index = this.dataAccessories.SelectedRows[0].Index;
                if (index >= 0)
                {
                    // Answering No keeps the row; Yes removes only the grid row, and nothing here
                    // calls the server.
                    if (MessageBox.Show("是否确定删除该附件?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                    int i = dataAccessories.SelectedCells[0].RowIndex;
                    this.dataAccessories.Rows.RemoveAt(i);
                }
            }
        }
    }
}
