/*
 * Shows one of four record lists in a read-only grid, picked by a view-type string: pay-bill logs,
 * a pay-bill list, purchase-apply operation logs, or the countersign state of a workflow. The
 * constructor starts a worker thread running GetData, which loads a business object into
 * _CommonObject and then sets _IsAddEnd. The one-second timer polls that flag and animates the
 * title while waiting; once the flag is set, it calls AddData on the UI thread to build the grid.
 * Double-click and the context menu then read the loaded object back to open a cheque form, pass a
 * bill to Getinfo, or delete a bill after a rights check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using PurchaseApplyObject;
using System.Collections;
using Csla;

namespace Workflow
{
    /// <summary>
    /// 记录汇总
    /// </summary>
    public partial class frmCommonLog : Form
    {
        private String _JID;
        /// <summary>
        /// Worker thread started by the constructor; it only runs GetData, and nothing here joins
        /// or stops it.
        /// </summary>
        private Thread _Th;
        /// <summary>
        /// Written by the worker in GetData and read on the UI thread by AddData, the double-click
        /// handler and the "查看" item, so it is only valid after _IsAddEnd is true.
        /// </summary>
        private object _CommonObject;
        /// <summary>
        /// Set by GetData as its last step and polled by timer_Wait_Tick; it is the only handoff
        /// between the worker and the UI thread.
        /// </summary>
        private bool _IsAddEnd = false;
        private DataTable _datasource;
        /// <summary>
        /// Picks the loader in GetData, the layout in AddData and the actions on double-click and
        /// delete; only "PurchasePayBillLog", "PayBillList", "PurchaseApplyLog" and "WorkState" are
        /// acted on.
        /// </summary>
        private String _ViewType = "";
        private string _Lib_idcode = "";     //支付单ID
        private string _ID = "";
        /// <summary>
        /// Title shown once loading ends; until then the title is the animated loading text.
        /// </summary>
        private String _ThisText = "";
        /// <summary>
        /// Receives the chosen PayBill on double-click in the PayBillList view, just before the
        /// form closes.
        /// </summary>
        public Del_OneParam Getinfo;
        /// <summary>
        /// Filled only for WorkState; maps the user keys found in the workflow strings to values
        /// whose text is shown as the user's name.
        /// </summary>
        Hashtable _AllUser = new Hashtable();
        private frmCommonLog()
        {
            this.InitializeComponent();
            // A no-op default lets the double-click handler call Getinfo even when the caller
            // never assigned one.
            this.Getinfo = (p) => { };
        }

        /// <summary>
        /// The fourth argument picks the view; PayBillList loads by lib_idcode, and the other three
        /// views load by paramID.
        /// </summary>
        public frmCommonLog(String Text, String paramJID, string lib_idcode, String ViewType,string paramID):this()
        {

            try
            {
                this._ThisText = Text;
                this._ViewType = ViewType;
                this._JID = paramJID;
                this._Lib_idcode = lib_idcode;
                this._ID = paramID;
                // The wait cursor is restored in timer_Wait_Tick once the data has been added.
                this.Cursor = Cursors.WaitCursor;

                // For a view type outside these four, no thread starts, so _IsAddEnd stays false
                // and the timer keeps animating the title.
                if (this._ViewType == "PurchasePayBillLog" || this._ViewType == "PurchaseApplyLog"||this._ViewType=="WorkState")
                {
                    this._Th = new Thread(this.GetData);
                    this._Th.Start(paramID);
                }
                if(this._ViewType=="PayBillList")
                {
                    this._Th = new Thread(this.GetData);
                    this._Th.Start(lib_idcode);
                }
                // Started after the thread, so the first tick may already find the data loaded.
                this.timer_Wait.Start();
            }
            catch (Exception ex)
            {
                WFMonitoringLog _WFMonitoringLog = new WFMonitoringLog();
                _WFMonitoringLog.Methods = "函数名:frmCommonLog(string Text,DataTable datasource),类名：frmCommonLog)。";
                // The exception message is cut to its first 950 characters before it is saved to
                // the log.
                _WFMonitoringLog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                _WFMonitoringLog.Field = ex.Source;
                _WFMonitoringLog = _WFMonitoringLog.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Runs on the worker thread; o is the ID passed to Thread.Start, and it is turned into a
        /// string for each loader.
        /// </summary>
        private void GetData(Object o)
        {
            try
            {
            if (this._ViewType == "PurchasePayBillLog")
            {
                this._CommonObject = PaybillList.GetPayBillListOrsersid(Convert.ToString(o));
            }
            if(this._ViewType=="PayBillList")
            {
                this._CommonObject = PaybillList.GetPayBillList(Convert.ToString(o));
            }
            if (this._ViewType == "PurchaseApplyLog")
            {
                this._CommonObject = PurchaseOrdersApplyListList.GetPurchaseOrdersApplyListList(o.ToString());
            }
          
            if (this._ViewType == "WorkState")
            {
                // WorkState expects o to be a GUID string; any other text makes the Guid
                // constructor throw, and the catch below handles it.
                this._CommonObject = WorkflowObject.GetWorkflowObject(new Guid(o.ToString()));
                _AllUser = SetOneClient.GetAllUser().AllUser;
            }
          
            
            // Set only after _CommonObject (and _AllUser) are assigned, so the timer never reads a
            // half-filled result.
            this._IsAddEnd = true;
            }
            catch (Exception ex)
            {
                // A failed load is logged and shown here, on the worker thread: left unhandled it
                // would end the program. _IsAddEnd stays false, so nothing half-loaded is shown.
                new WFMonitoringLog { Methods = "函数名:GetData(Object o),类名：frmCommonLog,登录人:" + this._JID + " )。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message, Field = ex.Source }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Called once from the timer on the UI thread, with the object GetData loaded; each view
        /// builds its own columns, so the grid layout depends entirely on _ViewType.
        /// </summary>
        private void AddData(Object o)
        {
            if (this._ViewType == "PurchasePayBillLog")
            {
                PaybillList _pbl = (PaybillList)o;
                this._datasource = new DataTable();
                this._datasource.Columns.Add("ID");
                this._datasource.Columns.Add("单据编号");
                this._datasource.Columns.Add("制单公司");
                this._datasource.Columns.Add("制单日期");
                this._datasource.Columns.Add("制单人");
                this._datasource.Columns.Add("金额");
                // Only this view and PayBillList get the menu, so Delete is reachable only from
                // these two.
                this.dataAccessories.ContextMenuStrip = this.Menu_Right;//右键菜单
                foreach (PayBill pbl in _pbl)
                {
                    // The first value is Signid, which is later hidden and used as the key for
                    // double-click and delete.
                    String[] row = new String[] {
                        pbl.Signid.ToString(),
                        pbl.OrderID,
                        Convert.ToString(pbl.CompanyName[pbl.CompanyID]),
                        pbl.StartTime.ToString(),Convert.ToString(pbl.StartName[pbl.StartPersion]),
                        pbl.MoneyCount.ToString()
                    };
                    this._datasource.Rows.Add(row);
                }
                this.dataAccessories.DataSource = this._datasource;
                // Must follow the DataSource assignment, because the bound columns exist only
                // after it.
                this.dataAccessories.Columns[0].Visible = false;
            }
            if (this._ViewType == "PayBillList")
            {
                PaybillList _pbl = (PaybillList)o;
                this._datasource = new DataTable();
                this._datasource.Columns.Add("单据编号");
                this._datasource.Columns.Add("物品名称");
                this._datasource.Columns.Add("制单日期");
                this._datasource.Columns.Add("制单人");
                foreach (PayBill pbl in _pbl)
                {
                    // The date is built from its parts without padding, so a single-digit month or
                    // day shows as one digit.
                    String[] row = new String[] {
                        pbl.OrderID,
                        pbl.ProductName,
                        pbl.StartTime.Year+"-"+pbl.StartTime.Month+"-"+pbl.StartTime.Day,
                        pbl.StartName[pbl.StartPersion].ToString()
                    };
                    this._datasource.Rows.Add(row);
                }
                this.dataAccessories.DataSource = this._datasource;
                //打开菜单
                ToolStripMenuItem menuOpen = new ToolStripMenuItem("查看");
                // Handler for the "查看" item; like double-click, it matches the selected row's
                // first column (OrderID) against the loaded bills.
                menuOpen.Click += (sender, e) =>
                    {
                        try
                        {
                            // Opens nothing while an entry for frmCheque is set in the shared
                            // list; the entry is set below after a cheque form is shown.
                            if (OnlyInstantiated._OnlyList["frmCheque"] != null) return;
                            if (this.dataAccessories.SelectedRows.Count == 0)
                            {
                                MessageBox.Show("请选择一列!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            if (this.dataAccessories.SelectedRows.Count > 1)
                            {
                                MessageBox.Show("不能选择多列!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            int rowIndex = this.dataAccessories.SelectedRows[0].Index;
                            if (rowIndex >= 0)
                            {
                                PaybillList _bills = (PaybillList)_CommonObject;
                                foreach (PayBill pbl in _bills)
                                {
                                    // Only the first bill whose OrderID matches opens, because the
                                    // loop breaks after it.
                                    if (pbl.OrderID == this.dataAccessories.SelectedRows[0].Cells[0].Value.ToString())//有两个的时候判断更准确些，而且数据绑定
                                    {
                                        frmCheque frm = new frmCheque(pbl, false, this._JID);
                                        // Adds the handlers combined on this form at this moment;
                                        // handlers subscribed to this form later do not reach a
                                        // cheque form that is already open.
                                        frm.GetProductRighsts += this._getProductRighsts;
                                        frm.ValidatedRights += this._validatedRights;
                                        frm.Show();
                                        OnlyInstantiated._OnlyList["frmCheque"] = "true";
                                        break;
                                    }
                                }
                            }
                        }


                        catch (Exception ex)
                        {
                            WFMonitoringLog _WFMonitoringLog = new WFMonitoringLog();
                            _WFMonitoringLog.Methods = "函数名:打开OToolStripMenuItem_Click(object sender, EventArgs e),类名：frmPayBillList,登录人:" + this._JID + " )。";
                            _WFMonitoringLog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                            _WFMonitoringLog.Field = ex.Source;
                            _WFMonitoringLog = _WFMonitoringLog.Save();
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    };
                this.Menu_Right.Items.Add(menuOpen);
                this.dataAccessories.ContextMenuStrip = this.Menu_Right;//右键菜单
            }
            if (this._ViewType == "PurchaseApplyLog")
            {
                PurchaseOrdersApplyListList _lists = (PurchaseOrdersApplyListList)o;
                this._datasource = new DataTable();
                this._datasource.Columns.Add("单据ID");
                this._datasource.Columns.Add("操作人");
                this._datasource.Columns.Add("操作时间");
                this._datasource.Columns.Add("操作角色");
                this._datasource.Columns.Add("操作目标");
                this._datasource.Columns.Add("操作类别");
                foreach (PurchaseOrdersApplyList pal in _lists)
                {
                    // Sign1 "1" maps to 批准 and "-1" to 退回; any other value leaves the category
                    // empty.
                    String category = "";
                    if (pal.Sign1 == "1") category = "批准";
                    if (pal.Sign1 == "-1") category = "退回";
                    String[] row = new String[] {
                        pal.Ordersid,
                        pal.WorkPersonName,
                        pal.Workdatetime.ToString(),
                        pal.RoleName,
                        pal.Pinming,
                        category

                    };
                    this._datasource.Rows.Add(row);
                }
                this.dataAccessories.DataSource = this._datasource;
            }
            if (this._ViewType == "WorkState")
            {
                WorkflowObject _wfo = (WorkflowObject)_CommonObject;
                // Countersign strings look like "<@Many>key1$key2$": the marker is stripped and
                // the rest is split on "$", with empty parts dropped.
                if (_wfo.CurrentlyPerson.IndexOf("<@Many>") >=0)//会签的情况
                {
                  
                    string _StrCurrentlyPerson = _wfo.CurrentlyPerson;
                    _StrCurrentlyPerson = _StrCurrentlyPerson.Replace("<@Many>", "");
                    string[] _arrCurrentlyPerson = _StrCurrentlyPerson.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < _arrCurrentlyPerson.Length; i++)
                    {
                        this.dataAccessories.Rows.Add();
                        // Cell 0 is the starter's name, cell 1 the raw user key for now, cell 2
                        // the approval state and cell 3 the approver, filled in below.
                        this.dataAccessories.Rows[i].Cells[0].Value = _wfo.StartPersonList[_wfo.StartPerson].ToString();
                        this.dataAccessories.Rows[i].Cells[1].Value = _arrCurrentlyPerson[i];

                        // A person counts as approved when their key appears anywhere in
                        // IsMoreWork.
                        if (_wfo.IsMoreWork.IndexOf(_arrCurrentlyPerson[i]) >= 0)
                        {
                            this.dataAccessories.Rows[i].Cells[2].Value = "已批准";
                        }
                        else
                        {
                            this.dataAccessories.Rows[i].Cells[2].Value = "未批准";
                        }
                        this.dataAccessories.Rows[i].Cells[3].Value = "";
                    }
                    //检查会签的审批状态，修改为已审批的人的名字
                    string IsMoreWork = _wfo.IsMoreWork.Replace("<@Many>", "");
                    string[] _arrIsMoreWork = IsMoreWork.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                    // The entries in MoreWorkMapptingMoreCurrent, split on "#", pair by position
                    // with the approved keys in IsMoreWork: entry i names who approved for key i.
                    string[] _arrMappingOa = _wfo.MoreWorkMapptingMoreCurrent.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < _arrIsMoreWork.Length; i++)
                    {
                        for (int j = 0; j < this.dataAccessories.Rows.Count; j++)
                        {
                            // Matches on the raw key in cell 1, which is why the keys are swapped
                            // for names only after this loop.
                            if (this.dataAccessories.Rows[j].Cells[1].Value.ToString() == _arrIsMoreWork[i])
                            {
                                // When the approval was itself made by several people, the cell
                                // shows 多人… and the tooltip lists each approver's name on its own
                                // line.
                                if (_arrMappingOa[i].IndexOf("<@Many>") >= 0)
                                {
                                    this.dataAccessories.Rows[j].Cells[3].Value = "多人…";
                                    string _YetApproval = _arrMappingOa[i].Replace("<@Many>", "");
                                    string[] _arrYetApproval = _YetApproval.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string x in _arrYetApproval)
                                    {
                                        this.dataAccessories.Rows[j].Cells[3].ToolTipText += _AllUser[x].ToString() + "\n";
                                    }
                                }
                                else
                                {
                                    // A single approver is shown by looking up their key in
                                    // _AllUser.
                                    this.dataAccessories.Rows[j].Cells[3].Value = _AllUser[_arrMappingOa[i]];
                                }

                            }
                        }
                    }
                   
                    // Runs last, replacing each key in cell 1 with its user name. Example:
                    // CurrentlyPerson "<@Many>a$b$", IsMoreWork "<@Many>a$" and mapping "c#" give
                    // row a 已批准 with approver _AllUser["c"], and row b 未批准.
                    for (int i = 0; i < this.dataAccessories.Rows.Count; i++)
                    {
                        this.dataAccessories.Rows[i].Cells[1].Value = _AllUser[this.dataAccessories.Rows[i].Cells[1].Value].ToString();
                    }
                    
                  
                }
            }
        }

        /// <summary>
        /// A row index of -1 is the header, so header clicks are ignored.
        /// </summary>
        private void dataAccessories_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (this._ViewType == "PurchasePayBillLog")
                {
                    PaybillList _pbl = (PaybillList)this._CommonObject;
                    foreach (PayBill pbl in _pbl)
                    {
                        // Matches Signid against the hidden first column and opens a cheque form
                        // for that bill.
                        if (pbl.Signid.ToString() == this.dataAccessories[0, e.RowIndex].Value.ToString())
                        {
                            frmCheque frm = new frmCheque(pbl, false, this._JID);
                            frm.GetProductRighsts += this._getProductRighsts;
                            frm.ValidatedRights += this._validatedRights;
                            frm.Show();
                            break;
                        }
                    }

                }
                if (this._ViewType == "PayBillList")
                {
                    PaybillList _pbl = (PaybillList)this._CommonObject;
                    foreach (PayBill pbl in _pbl)
                    {
                        // This view has no hidden ID, so the match is on OrderID in the selected
                        // row's first column.
                        if (pbl.OrderID == this.dataAccessories.SelectedRows[0].Cells[0].Value.ToString())//有两个的时候判断更准确些，而且数据绑定
                        {
                            // Hands the chosen bill to the caller and closes the form; the form's
                            // closed handler then clears its own entry in the shared list.
                            this.Getinfo(pbl);
                            this.Close();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Backing delegate for ValidatedRights; MenuItem_Delete_Click invokes it directly, and
        /// cheque forms opened here subscribe to it.
        /// </summary>
        Del_RefThreeParam _validatedRights;
        public event Del_RefThreeParam ValidatedRights
        {
            add
            {
                Del_RefThreeParam _old;
                Del_RefThreeParam _new;
                // Reads the current delegate, combines it with the new handler, and swaps it in
                // only if no other thread changed the field in between; otherwise it retries.
                // Remove below works the same way.
                do
                {
                    _old = _validatedRights;
                    _new = (Del_RefThreeParam)Delegate.Combine(_old, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _validatedRights, _new, _old) != _old);
            }
            remove
            {
                Del_RefThreeParam _old;
                Del_RefThreeParam _new;
                do
                {
                    _old = _validatedRights;
                    _new = (Del_RefThreeParam)Delegate.Remove(_old, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _validatedRights, _new, _old) != _old);
            }
        }

        /// <summary>
        /// Backing delegate for GetProductRighsts; it is only forwarded to the cheque forms opened
        /// from this form.
        /// </summary>
        Del_OneParamReturnObj _getProductRighsts;
        public event Del_OneParamReturnObj GetProductRighsts
        {
            add
            {
                Del_OneParamReturnObj _old;
                Del_OneParamReturnObj _new;
                do
                {
                    _old = _getProductRighsts;
                    _new = (Del_OneParamReturnObj)Delegate.Combine(_old, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _getProductRighsts, _new, _old) != _old);
            }
            remove
            {
                Del_OneParamReturnObj _old;
                Del_OneParamReturnObj _new;
                do
                {
                    _old = _getProductRighsts;
                    _new = (Del_OneParamReturnObj)Delegate.Remove(_old, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _getProductRighsts, _new, _old) != _old);
            }
        }

        /// <summary>
        /// Removes this form's entry from the shared list; any exception from the removal is
        /// ignored.
        /// </summary>
        private void frmCommonLog_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                OnlyInstantiated._OnlyList.Remove("frmCommonLog");
            }
            catch
            {

            }
        }

        /// <summary>
        /// While loading, each tick adds "··" to the title; the five-character loading text grows
        /// to 21 characters over eight ticks, and the next tick resets it.
        /// </summary>
        private void timer_Wait_Tick(object sender, EventArgs e)
        {
            if (this._IsAddEnd == true)
            {
                try
                {
                    // The timer is stopped before AddData, so a throw in AddData cannot make it
                    // run again on the next tick.
                    this.timer_Wait.Stop();
                    this.Text = this._ThisText;
                    this.AddData(this._CommonObject);

                }
                finally
                {
                    // In finally so the wait cursor is cleared even when AddData throws.
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                if (this.Text.Length >= 20)
                {
                    this.Text = "数据加载中";
                }
                else
                {
                    this.Text += "··";
                }
            }

        }

        /// <summary>
        /// Only the PurchasePayBillLog view deletes; in the PayBillList view this item does
        /// nothing.
        /// </summary>
        private void MenuItem_Delete_Click(object sender, EventArgs e)
        {
            if (this._ViewType == "PurchasePayBillLog")
            {
                bool canDelete = false;
                // Rights are checked before anything else; the callback sets canDelete through ref, and
                // without the right nothing happens.
                this._validatedRights("PayBill.Delete", ref canDelete, true);
                if (!canDelete) return;
                // Exactly one row must be selected; the MultiSelect setting on the grid normally
                // ensures this.
                if (this.dataAccessories.SelectedRows.Count != 1)
                {
                    MessageBox.Show("只能删除选择一行.", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (DialogResult.No == MessageBox.Show("是否确定删除该支据?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    return;
                }
                try
                {
                    // The hidden first column holds Signid, which is parsed as the GUID of the
                    // bill to remove, together with _JID.
                    PayBill.Remove(new Guid(Convert.ToString(this.dataAccessories.SelectedRows[0].Cells[0].Value)), this._JID);
                    // The grid row is removed only after Remove returns; if it throws, the row
                    // stays and the error is shown.
                    this.dataAccessories.Rows.Remove(this.dataAccessories.SelectedRows[0]);
                    MessageBox.Show("删除成功");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("删除失败!  " + ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
    }
}
