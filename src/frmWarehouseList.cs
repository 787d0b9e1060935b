/*
 * Loads a list of purchase products on a worker thread and shows it in a read-only grid, so the
 * form stays responsive while the query runs. Each constructor and the filter button build a
 * QueryPurchase request and start GetData on a new thread. GetData stores the result in
 * _DataSource and then raises _Isend. The 800 ms timer_Wait polls that flag, animates the title
 * while it is false, then fills the grid and re-enables the controls. Grid rows are tied back to
 * their Products objects through the hidden ninth column, which holds Sign1. Submit hands the
 * matching objects to GetInfo subscribers, and the context menu opens one order in
 * frmPurchaseOrsers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    public partial class frmWarehouseList : Form
    {
        /// <summary>
        /// Raised by btnSubmit_Click with the products behind the selected rows. Each constructor
        /// attaches an empty handler, so raising it never fails for lack of subscribers.
        /// </summary>
        public event PurchaseApplyObject.Del_OneParam GetInfo;
        /// <summary>
        /// Not raised here. MenuSelect_Click passes it to the order form it opens, first attaching
        /// an empty handler if nobody has subscribed.
        /// </summary>
        public event PurchaseApplyObject.Del_RefThreeParam ValidatedRights;
        /// <summary>
        /// Passed on to the order form like ValidatedRights. When it has no subscriber, a handler
        /// returning an empty DataTable is attached first.
        /// </summary>
        public event PurchaseApplyObject.Del_OneParamReturnObj GetProductRighsts;
        /// <summary>
        /// The latest worker thread. A new filter replaces the reference, and FormClosed aborts
        /// whichever thread it holds.
        /// </summary>
        private Thread _Th;
        /// <summary>
        /// Written by the worker thread and read on the UI thread only after _Isend is true, both
        /// in timer_Wait_Tick and in the row lookups.
        /// </summary>
        private PurchaseApplyObject.ProductsList _DataSource;
        private string _JID;
        /// <summary>
        /// Completion flag shared between GetData, which sets it, and timer_Wait_Tick, which polls
        /// it. It must be false before a query starts, or the timer would redraw stale data on its
        /// first tick.
        /// </summary>
        private bool _Isend;

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public frmWarehouseList()
        {
            // Every other constructor chains here through this(), so the grid, timer and buttons
            // exist before those constructors touch them.
            InitializeComponent();
        }

        private string _CompanyID = "";

        /// <summary>
        /// Stays -1 unless the three-argument constructor sets it. Only the value 0 selects the
        /// arrived-goods filter and hides the submit button.
        /// </summary>
        private int _Type = -1;

        /// <summary>
        /// 已批准和已发布获取物品清单
        /// </summary>
        /// <param name="Companyid"></param>
        /// <param name="jid"></param>
        public frmWarehouseList(string Companyid, string jid)
            : this()
        {
            try
            {
                _CompanyID = Companyid;
                _JID = jid;
                this.Text = "数据加载中";
                this.Cursor = Cursors.WaitCursor;
                // Query type "0" for the company, with IsApply forced to 1. The same 1 is kept in
                // _IsApply for later filters.
                PurchaseApplyObject.QueryPurchase mode = new PurchaseApplyObject.QueryPurchase();
                mode.Type = "0";
                mode.CompanyID = Companyid;
                _IsApply = mode.IsApply = 1;
                // The thread is started before the timer, and the timer only reads results once
                // GetData has raised _Isend.
                this._Th = new Thread(this.GetData);
                this._Th.Start(mode);
                this.timer_Wait.Start();
                this.GetInfo += delegate { return; };
            }
            catch (System.Exception ex)
            {
                // Failures are logged with the message cut to at most 950 characters, then shown
                // to the user. The form still opens.
                new WFMonitoringLog
                {
                    Methods = "函数名:frmWarehouseList(string Companyid, string jid),类名：frmWarehouseList,登录人:" + _JID,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
        }

        /// <summary>
        /// 获取明细
        /// </summary>
        /// <param name="Companyid"></param>
        /// <param name="jid"></param>
        /// <param name="isApply"></param>
        public frmWarehouseList(string Companyid, string jid, bool isApply)
            : this()
        {
            try
            {
                _CompanyID = Companyid;
                _JID = jid;
                PurchaseApplyObject.QueryPurchase mode = new PurchaseApplyObject.QueryPurchase();
                mode.Type = "2";
                mode.CompanyID = Companyid;
                // The bool is stored as 1 or 0, both in the request and in _IsApply, so
                // btnScreening_Click sends the same value again.
                mode.IsApply = _IsApply = isApply ? 1 : 0;
                mode.Type2 = 1;
                this.Cursor = Cursors.WaitCursor;
                this._Th = new Thread(this.GetData);
                this._Th.Start(mode);
                this.timer_Wait.Start();
                this.Text = "数据加载中";
                this.GetInfo += delegate { return; };
                if (isApply)
                {
                    // In apply mode several rows can be picked, and btnSubmit_Click then returns
                    // all of them. The context menu still needs exactly one row.
                    dataAccessories.MultiSelect = true;
                }
            }
            catch (System.Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:frmWarehouseList(string Companyid, string jid,bool isApply),类名：frmWarehouseList,登录人:" + _JID,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 获取采购订单
        /// </summary>
        /// <param name="pJid"></param>
        /// <param name="pLib_idcode"></param>
        /// <param name="pType"></param>
        public frmWarehouseList(string pJid, string pLib_idcode, int pType)
            : this()
        {
            this.Cursor = Cursors.WaitCursor;
            _JID = pJid;
            _Type = pType;
            _CompanyID = pLib_idcode;
            // Orders are queried by login JID with Type "3" and Type2 3. The CompanyID field is
            // left unset here, although pLib_idcode is kept in _CompanyID.
            PurchaseApplyObject.QueryPurchase mode = new PurchaseApplyObject.QueryPurchase();
            //已发布
            mode.LoginJID = _JID;
            mode.Type = "3";
            mode.Type2 = 3;
            _Isend = false;
            this._Th = new Thread(this.GetData);
            this._Th.Start(mode);
            this.timer_Wait.Start();
            this.Text = "数据加载中";
            this.GetInfo += delegate { return; };
        }
        #endregion

        private int _IsShort = 0;

        /// <summary>
        /// 是否缺货
        /// </summary>
        public int IsShort
        {
            get { return _IsShort; }
            set { _IsShort = value; }
        }

        /// <summary>
        /// The IsApply value from the constructors (1 or 0), resent with each date filter.
        /// </summary>
        private int _IsApply = 0;

        /// <summary>
        /// 选中获取物品清单数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {

                int count = dataAccessories.SelectedRows.Count;
                if (count > 0)
                {
                    PurchaseApplyObject.ProductsList lists = new PurchaseApplyObject.ProductsList();
                    for (int i = 0; i < count; i++)
                    {
                        // Grid rows are matched to data by Sign1 in column 8 (the hidden guid
                        // column), not by position. Sorting the grid therefore cannot pair a row
                        // with the wrong product.
                        int Index = dataAccessories.SelectedRows[i].Index;
                        foreach (PurchaseApplyObject.Products item in _DataSource)
                        {
                            // Linear search that stops at the first match. If two products share a
                            // Sign1, only the first is returned, and a row with no match adds
                            // nothing.
                            if (item.Sign1 == this.dataAccessories[8, Index].Value.ToString())
                            {
                                lists.Add(item);
                                break;
                            }
                        }
                    }
                    // Subscribers get the list before the form closes. With nothing selected, the
                    // branch below only shows a message and the form stays open.
                    GetInfo(lists);
                    this.Close();
                }
                else
                {
                    MessageBox.Show("请选择一行！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:btnSubmit_Click(object sender, EventArgs e),类名：frmWarehouseList,登录人:" + _JID,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="o"></param>
        private void GetData(object o)
        {
            try
            {
                PurchaseApplyObject.QueryPurchase mod = (PurchaseApplyObject.QueryPurchase)o;
                // Runs off the UI thread. The flag is raised only after the list has been
                // assigned, so the timer never sees a half-finished result.
                this._DataSource = PurchaseApplyObject.ProductsList.GetProductsList(mod);
                this._Isend = true;
            }
            catch (ThreadAbortException)
            {
                // The form is closing (FormClosed aborts this thread): nothing to report.
            }
            catch (Exception ex)
            {
                // The flag is raised on failure too, so the wait timer stops and the controls are
                // re-enabled. The list is emptied, so a failed filter shows no earlier results.
                this._DataSource = new PurchaseApplyObject.ProductsList();
                _Isend = true;
                new WFMonitoringLog
                {
                    Methods = "函数名:GetData(object o),类名：frmWarehouseList,登录人:" + _JID,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 查看采购申请单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuSelect_Click(object sender, EventArgs e)
        {
            try
            {
                int count = dataAccessories.SelectedRows.Count;
                // Exactly one row must be selected. In multi-select mode, picking two rows shows
                // the same prompt as picking none.
                if (count == 1)
                {
                    int index = dataAccessories.SelectedRows[0].Index;
                    foreach (PurchaseApplyObject.Products item in _DataSource)
                    {
                        if (item.Sign1 == this.dataAccessories[8, index].Value.ToString())
                        {
                            // The order form gets the login JID, the company and the product's
                            // Ordersid. The last argument is false.
                            frmPurchaseOrsers frm = new frmPurchaseOrsers(this._JID, this._CompanyID, item.Ordersid, false);
                            if (this.GetProductRighsts == null)
                            {
                                this.GetProductRighsts += delegate { return new DataTable(); };
                            }
                            if (this.ValidatedRights == null)
                            {
                                this.ValidatedRights += delegate(string s, ref bool b1, bool b2) { };
                            }
                            // Handlers are attached to the child form after the null checks above,
                            // so the child always receives at least a no-op.
                            frm.GetProductRighsts += this.GetProductRighsts;
                            frm.ValidatedRights += this.ValidatedRights;
                            frm.Show();
                            break;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("请选择一行！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:MenuSelect_Click(object sender, EventArgs e),类名：frmWarehouseList,登录人:" + _JID,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void dataAccessories_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        private void dataAccessories_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// 筛选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScreening_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Controls stay disabled while the query runs. The finally block of
                // timer_Wait_Tick turns them back on, so a second filter cannot start on top of a
                // running one.
                btnScreening.Enabled = false;
                btnSubmit.Enabled = false;
                dateBegin.Enabled = false;
                dateEnd.Enabled = false;
                PurchaseApplyObject.QueryPurchase mode = new PurchaseApplyObject.QueryPurchase();
                if (_Type == 0)
                {
                    //已到货
                    mode.LoginJID = _JID;
                    mode.Type = "3";
                    mode.Type2 = 4;
                    // Begin is midnight at the start of the chosen first day. Time-of-day left in
                    // the picker is dropped.
                    mode.Begin = DateTime.Parse(dateBegin.Value.Year + "-" + dateBegin.Value.Month + "-" + dateBegin.Value.Day + " 00:00:00");
                    // End is midnight after the chosen last day, so the range covers that whole
                    // day. An end day of the 5th gives midnight of the 6th.
                    mode.End = DateTime.Parse(dateEnd.Value.Year + "-" + dateEnd.Value.Month + "-" + dateEnd.Value.Day + " 00:00:00").AddDays(1);
                    _Isend = false;
                }
                else
                {
                    //按查询条件查询
                    mode.LoginJID = _JID;
                    // The general filter sends company, date range, the stored IsApply and IsShort
                    // (as Type2), with IsDate switched on.
                    mode.CompanyID = _CompanyID;
                    mode.Type = "1";
                    mode.IsDate = true;
                    mode.Begin = DateTime.Parse(dateBegin.Value.Year + "-" + dateBegin.Value.Month + "-" + dateBegin.Value.Day + " 00:00:00");
                    mode.End = DateTime.Parse(dateEnd.Value.Year + "-" + dateEnd.Value.Month + "-" + dateEnd.Value.Day + " 00:00:00").AddDays(1);
                    mode.IsApply = _IsApply;
                    mode.Type2 = IsShort;
                    _Isend = false;
                }
                // A fresh thread is used for every filter, and _Th now refers to it.
                this._Th = new Thread(this.GetData);
                this._Th.Start(mode);
                this.timer_Wait.Start();
                this.Text = "数据加载中";
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:btnScreening_Click(object sender, EventArgs e),类名：frmWarehouseList,登录人:" + _JID,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmWarehouseList_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The timer is stopped first, so no tick fills the grid of a closing form.
            timer_Wait.Stop();
            if (_Th != null)
            {
                // Abort raises ThreadAbortException in GetData, which that method catches without
                // logging.
                _Th.Abort();
            }
            try
            {
                // Removes this form's key from OnlyInstantiated._OnlyList. Any exception from the
                // removal is swallowed so closing always completes.
                OnlyInstantiated._OnlyList.Remove("frmWarehouseList");
            }
            catch
            { }
        }

        /// <summary>
        /// 窗体加色滚动条，查询出结构
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Wait_Tick(object sender, EventArgs e)
        {
            // Each 800 ms tick either renders the finished result once or advances the loading
            // title.
            if (this._Isend)
            {
                try
                {
                    // Stopped before the grid is filled, so a slow fill cannot be re-entered by a
                    // later tick.
                    this.timer_Wait.Stop();
                    this.dataAccessories.Rows.Clear();
                    string[] s;
                    double d;
                    foreach (PurchaseApplyObject.Products item in this._DataSource)
                    {
                        // The array order follows the grid columns: order number, product number,
                        // name, quantity, price, date, office, arrived count, Sign1. A null
                        // arrived count is shown as an empty cell.
                        s = new string[] { item.Ordersid, item.Productid, item.ProductName, item.Purchasecount, "", item.StartDate.ToString(), 
                                     item.BscName, item.ArrivalCount??"",item.Sign1 };
                        try
                        {
                            // Uses Oneprice when it parses to a positive number, otherwise
                            // Twoprice. "12.5" stays 12.5, and "0", a negative value or an
                            // unparsable string falls back to Twoprice.
                            d = double.Parse(item.Oneprice);
                            s[4] = d > 0 ? item.Oneprice : item.Twoprice;
                        }
                        catch
                        {
                            s[4] = item.Twoprice;
                        }
                        this.dataAccessories.Rows.Add(s);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Runs even if filling the grid throws, so the cursor, title and controls are
                    // always restored.
                    this.btnScreening.Enabled = true;
                    if (_Type == 0)
                    {
                        // In the arrived-goods view (_Type 0) the submit button is hidden instead
                        // of enabled. The double-click handler checks the same Visible flag.
                        btnSubmit.Visible = false;
                    }
                    else
                    {
                        this.btnSubmit.Enabled = true;
                    }
                    this.dateBegin.Enabled = true;
                    dateEnd.Enabled = true;
                    this.Cursor = Cursors.Default;
                    this.Text = "采购申请单列表";
                }
            }
            else
            {
                // The loading title is five characters and grows by two per tick: 5, 7, … 19, 21.
                // At 21 it resets, so it cycles about every 7 seconds at 800 ms per tick.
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
        /// 双击查询采购申请单明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataAccessories_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A double-click on a data row submits it. The header row has index -1 and is ignored,
            // and so is the order-list variant, whose submit button is hidden.
            if (e.RowIndex > -1 && btnSubmit.Visible)
            {
                // Reuses the submit path, so the whole current selection is returned and the form
                // closes, not only the clicked row.
                btnSubmit_Click(sender, e);
            }
        }
    }
}
