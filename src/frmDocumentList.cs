/*
 * Loads the login's workflow list on a worker thread, splits it into current and overdue entries,
 * and draws them into a SourceGrid whose link row shows or hides the overdue part. The
 * constructors start that load together with three timers: initData polls until the load is done
 * and then fills the grid, timeRefurbish reloads it every 300000 ms (five minutes), and
 * serverdatetime advances a local copy of the server clock. The filter links and the date controls
 * fetch another list and rebuild the grid through the same RemoveOverdue and AddFromToDocumentList
 * pair. Double-clicking a row opens a frmWorkflow wired to this form's delegates, and its
 * callbacks remove the finished row through beginthread and Refurbish. Keys in
 * OnlyInstantiated._OnlyList act as single-instance flags, and on load the form closes other
 * visible windows that carry its default title.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SourceGrid.Selection;
using System.Drawing;
using PurchaseApplyObject;
using BoyuFTP;
using System.Threading;
using System.Runtime.InteropServices;

namespace Workflow
{
    public partial class frmDocumentList : Workflow.frmList
    {
        //关闭窗口
        private const int WM_CLOSE = 0x10;
        #region 私有仿法
        /// <summary>
        /// Login ID used for every list query and in every log entry; it stays empty until the
        /// public constructor sets it, so errors logged by the private constructor show no login.
        /// </summary>
        private string cfrmDocumentList_LoginID = "";
        /// <summary>
        /// Lets Report skip hidden top-level windows, so only visible windows with a matching title
        /// are closed.
        /// </summary>
        [DllImport("user32", EntryPoint = "IsWindowVisible")]
        public static extern bool IsWindowVisible(IntPtr hWnd);
        /// <summary>
        /// EnumWindows calls the callback once per top-level window and stops early only if the
        /// callback returns false; Report always returns true, so every window is visited.
        /// </summary>
        [DllImport("user32", EntryPoint = "EnumWindows")]
        public static extern int EnumWindows(CallBack lpEnumFunc, int lParam);
        // 声明其中的SendMessage方法。
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);
        /// <summary>
        /// Copies at most length characters of a window's title into the StringBuilder; Report
        /// passes the builder's capacity of 200.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowText")]
        private static extern int GetWindowText(IntPtr hwnd, System.Text.StringBuilder sb, int length);
        /// <summary>
        /// Builds the controls and starts the clock timer; it is private and runs through the
        /// public constructor's this() chain. On failure the error is logged and shown, and
        /// construction still completes.
        /// </summary>
        private frmDocumentList()
        {
            try
            {
                InitializeComponent();
                // From here _serverTime gains 2 seconds every 2000 ms tick; until SetDataSource
                // replaces it, it counts from the local time at construction.
                serverdatetime.Start();
            }
            catch (Exception ex)
            {
                // Every log entry in this class cuts the message to 950 characters, so a
                // 1200-character message is stored as its first 950; the exception's Source goes
                // into Field.
                new WFMonitoringLog
                {
                    Methods = "函数名:frmDocumentList()," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                // The user is told as well as the log written, here and in every handler that
                // logs.
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// this() runs first, so the timers and grid exist before the worker thread and the polling
        /// timer are started below.
        /// </summary>
        public frmDocumentList(string ParamUserID, FTPMain Ftp)
            : this()
        {
            try
            {
                // Kept and passed to each frmWorkflow opened from this list.
                _Ftp = Ftp;
                // Must be set before the thread starts, because SetDataSource reads it to choose
                // whose list to load.
                cfrmDocumentList_LoginID = ParamUserID;
                // SetDataSource runs on this worker thread and assigns cfrmDocumentList_WFList;
                // initData_Tick waits for that field before drawing.
                _thread = new System.Threading.Thread(new System.Threading.ThreadStart(SetDataSource));
                _thread.Start();
                // initData keeps the WinForms default interval of 100 ms and polls until the load
                // has finished.
                initData.Start();
                // Every 300000 ms (five minutes) timeRefurbish reloads the default list on the UI
                // thread, replacing any filtered view.
                timeRefurbish.Start();
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:frmDocumentList(string ParamUserID, FTPMain Ftp)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        #endregion
        #region 控件
        /// <summary>
        /// Header cell with bold 8pt orange-red text that is trimmed by character, centred, on a
        /// raised coloured background. Automatic sorting is off, so rows keep the order
        /// AddFromToDocumentList inserts: current entries, the link row, then overdue entries.
        /// </summary>
        class MyHeader : SourceGrid.Cells.ColumnHeader
        {
            public MyHeader(object value)
                : base(value)
            {
                SourceGrid.Cells.Views.ColumnHeader hview = new SourceGrid.Cells.Views.ColumnHeader();
                hview.Font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold);
                hview.ForeColor = Color.OrangeRed;
                hview.TrimmingMode = SourceGrid.TrimmingMode.Char;
                hview.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                //设置背景颜色。
                DevAge.Drawing.VisualElements.ColumnHeader back = new DevAge.Drawing.VisualElements.ColumnHeader();
                back.BackColor = System.Drawing.Color.FromArgb(191, 173, 161);
                back.Border = DevAge.Drawing.RectangleBorder.CreateRaisedBorder(1, System.Drawing.Color.FromArgb(191, 173, 161), System.Drawing.Color.FromArgb(141, 122, 107));
                back.Style = DevAge.Drawing.ControlDrawStyle.Disabled;
                //设置同风格控制颜色。
                hview.Background = back;
                this.View = hview;
                //禁止自动排序。
                this.AutomaticSortEnabled = false;
            }
        }
        /// <summary>
        /// Data cell that gives each cell its own view with a 9pt regular font.
        /// </summary>
        class MyCell : SourceGrid.Cells.Cell
        {
            public MyCell(object value)
                : base(value)
            {
                SourceGrid.Cells.Views.Cell view = new SourceGrid.Cells.Views.Cell();
                view.Font = new Font(new FontFamily("新宋体"), 9f, FontStyle.Regular);
                this.View = view;
            }
            /// <summary>
            /// Same as the one-argument constructor but passes an editor to the base cell.
            /// </summary>
            public MyCell(object value, EditorBase eb)
                : base(value, eb)
            {
                SourceGrid.Cells.Views.Cell view = new SourceGrid.Cells.Views.Cell();
                view.Font = new Font(new FontFamily("新宋体"), 9f, FontStyle.Regular);
                this.View = view;
            }
        }
        #endregion
        #region 事件及方法
        /// <summary>
        /// The events and delegate fields below are not raised by this form; clickEvent_DoubleClick
        /// hands each of them on to every frmWorkflow it opens.
        /// </summary>
        public event PurchaseApplyObject.Del_TwoParam OpenOrders;
        public event PurchaseApplyObject.Del_TwoParam UpdateOrders;
        public event PurchaseApplyObject.Del_OneParam OnTheWay;
        /// <summary>
        /// DRefurbish, AdminSendInfo and OrdersList are plain public fields, so outside code may
        /// assign them directly instead of only subscribing.
        /// </summary>
        public PurchaseApplyObject.Del_OneParam DRefurbish;
        public PurchaseApplyObject.Del_TwoParam AdminSendInfo;
        public PurchaseApplyObject.Del_ReturnOneParam OrdersList;
        /// <summary>
        /// 事件:验证人员角色，著名人员是否具有访问权限
        /// </summary>
        public event PurchaseApplyObject.Del_RefThreeParam ValidatedRights;
        /// <summary>
        /// 事件:产品经理范围
        /// </summary>
        public event PurchaseApplyObject.Del_OneParamReturnObj GetProductRighsts;
        /// <summary>
        /// Also handed on unchanged to each opened frmWorkflow.
        /// </summary>
        public event PurchaseApplyObject.Del_FourParam FourParamDelegate;
        public event PurchaseApplyObject.Del_FiveParam FiveParamDelegate;
        /// <summary>
        /// Estimate of the server clock that RemoveOverdue compares against deadlines;
        /// SetDataSource sets it from the fetched list and serverdatetime_Tick moves it forward.
        /// </summary>
        private System.DateTime _serverTime = System.DateTime.Now;
        /// <summary>
        /// Time of the last manual refresh; it starts at construction, so the refresh link refuses
        /// clicks during the first four minutes.
        /// </summary>
        private System.DateTime RefurbishTime = System.DateTime.Now;
        /// <summary>
        /// The list the grid shows; it is null while a manual refresh is loading and, once drawn,
        /// holds the reordered list from RemoveOverdue including the link-row marker.
        /// </summary>
        WorkflowObjectList cfrmDocumentList_WFList;
        /// <summary>
        /// Worker thread running SetDataSource; initData_Tick checks its state before drawing.
        /// </summary>
        Thread _thread;
        BoyuFTP.FTPMain _Ftp;
        /// <summary>
        /// Whether the overdue entries after the link row are shown; the link row flips it and
        /// redraws.
        /// </summary>
        bool _isopenList = false;
        /// <summary>
        /// Rebuilds the grid from the given list. Redim(1, 6) cuts the grid back to the header row,
        /// so earlier rows are dropped on every call. Column 4 is hidden and holds WorkflowID,
        /// which both double-click and Refurbish use to match rows. Example: list [A, B, marker, C]
        /// collapsed gives header, A, B, link; expanded gives header, A, B, link, C.
        /// </summary>
        public void AddFromToDocumentList(WorkflowObjectList paramwWOL)
        {
            try
            {
                gridStockBillList.Redim(1, 6);
                gridStockBillList[0, 0] = new MyHeader("流程编号");
                gridStockBillList[0, 1] = new MyHeader("申请人");
                gridStockBillList[0, 2] = new MyHeader("申请日期");
                gridStockBillList[0, 3] = new MyHeader("当前状态");
                gridStockBillList[0, 4] = new MyHeader("流程ID");
                gridStockBillList[0, 5] = new MyHeader("流程名称");
                gridStockBillList.Columns[0].Width = 110;
                gridStockBillList.Columns[1].Width = 95;
                gridStockBillList.Columns[2].Width = 150;
                gridStockBillList.Columns[3].Width = 110;
                // Kept narrow and hidden; it only carries the ID for lookups.
                gridStockBillList.Columns[4].Width = 10;
                gridStockBillList.Columns[4].Visible = false;
                gridStockBillList.Columns[5].Width = 110;
                // One controller object is shared by every data cell, so a double-click on any
                // cell of a row opens that row's workflow.
                SourceGrid.Cells.Controllers.CustomEvents ctrlCustomEvents = new SourceGrid.Cells.Controllers.CustomEvents();
                ctrlCustomEvents.DoubleClick += new System.EventHandler(clickEvent_DoubleClick);
                foreach (WorkflowObject wo in paramwWOL)
                {
                    // New rows always go after the last existing row, so rows follow the list's
                    // order.
                    int index = gridStockBillList.RowsCount;
                    gridStockBillList.Rows.Insert(index);
                    // The marker entry that RemoveOverdue places between current and overdue
                    // entries becomes a clickable link row instead of data.
                    if (wo.ID == "更多")
                    {
                        SourceGrid.Cells.Link link = new SourceGrid.Cells.Link("");
                        if (_isopenList)
                        {
                            link.Value = "折叠列表……";
                        }
                        else
                        {
                            link.Value = "查看已结束或过期流程……";
                        }
                        SourceGrid.Cells.Controllers.Button ctrlToggleList = new SourceGrid.Cells.Controllers.Button();
                        // The handler captures paramwWOL from this call, so the toggle redraws
                        // that same list even if cfrmDocumentList_WFList has been replaced since.
                        ctrlToggleList.Executed += delegate(object sender, EventArgs ea)
                        {
                            _isopenList = !_isopenList;
                            AddFromToDocumentList(paramwWOL);
                            this.gridStockBillList.Cursor = Cursors.Default;
                        };
                        SourceGrid.Cells.Views.Link view = new SourceGrid.Cells.Views.Link();
                        view.Font = new Font(new FontFamily("新宋体"), 9f, FontStyle.Regular);
                        view.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                        link.View = view;
                        gridStockBillList[index, 0] = link;
                        // The link spans all six columns, so the row has no separate cell in
                        // column 4.
                        gridStockBillList[index, 0].ColumnSpan = 6;
                        gridStockBillList.Rows[index].Height = 20;
                        gridStockBillList[index, 0].AddController(ctrlToggleList);
                        // When collapsed the loop stops at the link row, which hides every overdue
                        // entry that follows it.
                        if (_isopenList == false)
                        {
                            break;
                        }
                    }
                    else
                    {
                        gridStockBillList[index, 0] = new MyCell(wo.WFSign);
                        gridStockBillList[index, 0].ToolTipText = wo.WFSign;
                        // The display names come from lookup collections keyed by the item's
                        // codes; the same lookup supplies the tooltip.
                        gridStockBillList[index, 1] = new MyCell(wo.StartPersonList[wo.StartPerson].ToString());
                        gridStockBillList[index, 1].ToolTipText = wo.StartPersonList[wo.StartPerson].ToString();
                        gridStockBillList[index, 2] = new MyCell(wo.ApplyDatetime);
                        gridStockBillList[index, 2].ToolTipText = wo.ApplyDatetime;
                        // Column 3 shows the state's name, but its tooltip shows the FromPerson
                        // name instead.
                        gridStockBillList[index, 3] = new MyCell(Convert.ToString(wo.StateList[wo.State.ToString()]));
                        gridStockBillList[index, 3].ToolTipText = wo.FromPersonList[wo.FromPerson].ToString();
                        gridStockBillList[index, 4] = new MyCell(wo.WorkflowID.ToString());
                        gridStockBillList[index, 5] = new MyCell(wo.Business[wo.BusinessID].ToString());
                        gridStockBillList[index, 5].ToolTipText = wo.Business[wo.BusinessID].ToString();
                        // All six columns get the tooltip controller and the shared double-click
                        // controller, the hidden ID column included.
                        foreach (SourceGrid.Grid.GridColumn gc in gridStockBillList.Columns)
                        {
                            gridStockBillList[index, gc.Index].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
                            gridStockBillList[index, gc.Index].AddController(ctrlCustomEvents);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:AddFromToDocumentList(WorkflowObjectList paramwWOL)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Opens the selected workflow in a frmWorkflow; it serves both grid double-clicks and the
        /// confirm button. Nothing happens while the "frmWorkflow" flag is non-null, so only one
        /// such window is opened from here at a time.
        /// </summary>
        private void clickEvent_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (OnlyInstantiated._OnlyList["frmWorkflow"] != null)
                {
                    return;
                }
                // Exactly one selected row is required; none or several show a warning and stop.
                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount < 1)
                {
                    MessageBox.Show("未选中任何列!", "系统提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                if (rowCount > 1)
                {
                    MessageBox.Show("不能打开多列!", "系统提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // Index of the single selected row, used to read its hidden ID in column 4.
                int row = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[0];
                
                foreach (WorkflowObject wo in this.cfrmDocumentList_WFList)
                {

                    // The row is matched to its workflow through the hidden ID in column 4. The
                    // link row has no cell in column 4, so it matches no workflow.
                    if (wo.WorkflowID.ToString() == Convert.ToString(gridStockBillList[row, 4]?.Value))
                    {
                        // Maps WorkflowType to a flow type: 0 is CapitalExpenditure, 2
                        // FacilityEstablished, 3 Expense; any other value, 1 included, stays
                        // Merchandise.
                        FlowType ft = FlowType.Merchandise;
                        if (wo.WorkflowType == 0)
                        {
                            ft = FlowType.CapitalExpenditure;
                        }
                        if (wo.WorkflowType == 2)
                        {
                            ft = FlowType.FacilityEstablished;
                        }
                        if(wo.WorkflowType == 3)
                        {
                            ft = FlowType.Expense;
                        }
                        // Maps State to the role the window opens as: 0 product manager, 1 general
                        // manager, 3 finance, 5 purchasing manager, 10 bid review; 2, 4 and any
                        // other state keep Normal.
                        Role rl = Role.Normal;
                        switch (wo.State)
                        {
                            case 0:
                                rl = Role.ProductManager;
                                break;
                            case 1:
                                rl = Role.GeneralManager;
                                break;
                            case 3:
                                rl = Role.Finance;
                                break;
                            case 5:
                                rl = Role.PurchasingManager;
                                break;
                            case 10:
                                rl = Role.BidReview;
                                break;
                            case 2:
                                break;
                            case 4:
                                break;
                        }

                        // The workflow object is passed from the in-memory list, not fetched
                        // again.
                        frmWorkflow fm = new frmWorkflow(
                            ft,
                            rl,
                            wo,
                            cfrmDocumentList_LoginID,
                            this._Ftp);
                        // Both SendInfo and RefurbishList lead to beginthread, so the opened form
                        // can ask for its workflow row to be removed from this list. beginthread
                        // goes on the form's own SendInfo, so each opened form calls it once.
                        fm.SendInfo += this.DRefurbish;
                        fm.SendInfo += new PurchaseApplyObject.Del_OneParam(beginthread);
                        // These subscriptions pass on this form's delegates; if one is null, +=
                        // leaves the event as it was.
                        fm.SendAdminInfo += this.AdminSendInfo;
                        fm.OrdersList += this.OrdersList;
                        fm.OpenOrders += this.OpenOrders;
                        fm.UpdateOrders += this.UpdateOrders;
                        fm.OnTheWay += this.OnTheWay;
                        fm.ValidatedRights += this.ValidatedRights;
                        fm.GetProductRighsts += this.GetProductRighsts;
                        fm.RefurbishList += new PurchaseApplyObject.Del_OneParam(beginthread);
                        fm.FourParamDelegate += this.FourParamDelegate;
                        fm.FiveParamDelegate += this.FiveParamDelegate;
                        fm.Show();
                        // Set only after Show succeeds, so the next double-click returns at the
                        // flag check.
                        OnlyInstantiated._OnlyList["frmWorkflow"] = "true";
                        // Stops at the first list item with a matching ID.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:clickEvent_DoubleClick(object sender, EventArgs e)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Same path as a double-click; the button's sender and args are passed through.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            clickEvent_DoubleClick(sender,e);
        }
        /// <summary>
        /// Removes one workflow, by ID, from the grid and from the list; called on the UI thread
        /// through beginthread. With only the header row left there is nothing to remove.
        /// </summary>
        public void Refurbish(Object paramWFID)
        {
            try
            {
                if (gridStockBillList.Rows.Count <= 1)
                {
                    return;
                }
                // The loop starts at row 0, the header. Its column 4 text is the header caption,
                // which does not match a numeric ID. Rows without a column 4 cell, such as the
                // link row, match nothing.
                for (int i = 0; i < gridStockBillList.Rows.Count; i++)
                {
                    if (Convert.ToString(gridStockBillList[i, 4]?.Value) == paramWFID.ToString())
                    {
                        // Removes the first matching row only; a later row with the same ID stays.
                        gridStockBillList.Rows.Remove(i);
                        break;
                    }
                }
                // The list copy is removed as well, so a later double-click or redraw of the list
                // no longer shows it.
                for (int i = 0; i < this.cfrmDocumentList_WFList.Count; i++)
                {
                    if (this.cfrmDocumentList_WFList[i].WorkflowID.ToString() == paramWFID.ToString())
                    {
                        this.cfrmDocumentList_WFList.RemoveAt(i);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception whose message contains this text ends the method without a log
                // entry or message box.
                if (ex.Message.IndexOf("Invalid for root objects - use Delete instead") >= 0)
                {
                    return;
                }
                new WFMonitoringLog
                {
                    Methods = "函数名:Refurbish(object paramWFID)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Expects a string whose second "::"-separated part is the workflow ID. Example: "x::123"
        /// splits to ["x", "123"] and queues Refurbish("123"); "::123" gives only ["123"], so
        /// parts[1] throws and the catch ignores it.
        /// </summary>
        private void beginthread(object param)
        {
            try
            {
                string[] parts = param.ToString().Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                // BeginInvoke runs Refurbish on the UI thread that owns the grid and returns
                // without waiting for it.
                BeginInvoke(new Del_OneParam(Refurbish), new object[] { parts[1] });
            }
            catch (Exception)
            {}
        }
        /// <summary>
        /// 除去过期的流程
        /// </summary>
        private WorkflowObjectList RemoveOverdue()
        {
            // Builds a new list and leaves cfrmDocumentList_WFList unchanged; callers assign the
            // result back. An entry is current only while _serverTime is strictly before its stage
            // deadline: with a deadline of 10:00 it is current at 09:59 and overdue at exactly
            // 10:00. Deadlines are parsed with DateTime.Parse in the current culture.
            try
            {
                WorkflowObjectList current = new WorkflowObjectList();
                WorkflowObjectList overdue = new WorkflowObjectList();
                foreach (WorkflowObject wo in cfrmDocumentList_WFList)
                {
                    // State 0 uses the product manager deadline whatever the workflow type.
                    if (wo.State == 0)
                    {
                        if (_serverTime < System.DateTime.Parse(wo.ProductManagerdatetime))
                        {
                            current.Add(wo);
                        }
                        else
                        {
                            overdue.Add(wo);
                        }
                    }
                    else if (wo.State == 1)
                    {
                        // In state 1, types 0 and 3 use the general manager deadline and type 2
                        // the end deadline; any other type, 1 included, is overdue.
                        if (wo.WorkflowType == 0 && _serverTime < System.DateTime.Parse(wo.GeneralManagerdatetime))
                        {
                            current.Add(wo);
                        }
                        else if (wo.WorkflowType == 2 && _serverTime < System.DateTime.Parse(wo.Enddatetime))
                        {
                            current.Add(wo);
                        }
                        else if (wo.WorkflowType == 3 && _serverTime < System.DateTime.Parse(wo.GeneralManagerdatetime))
                        {
                            current.Add(wo);
                        }
                        else
                        {
                            overdue.Add(wo);
                        }
                    }
                    else if (wo.State == 3)
                    {
                        // In state 3, type 0 uses the financing deadline and type 3 the end
                        // deadline; all other types are overdue.
                        if (wo.WorkflowType == 0 && _serverTime < System.DateTime.Parse(wo.Financingdatetime))
                        {
                            current.Add(wo);
                        }
                        else if (wo.WorkflowType == 3 && _serverTime < System.DateTime.Parse(wo.Enddatetime))
                        {
                            current.Add(wo);
                        }
                        else
                        {
                            overdue.Add(wo);
                        }
                    }
                    else if (wo.State == 5)
                    {
                        // In state 5 only type 0 can be current, and only before its end deadline.
                        if (wo.WorkflowType == 0 && _serverTime < System.DateTime.Parse(wo.Enddatetime))
                        {
                            current.Add(wo);
                        }
                        else
                        {
                            overdue.Add(wo);
                        }
                    }
                    else if (wo.State == 7)
                    {
                        // States 7 and 10 are always overdue.
                        overdue.Add(wo);
                    }
                    else if (wo.State == 10)
                    {
                        overdue.Add(wo);
                    }
                    else if (wo.State == 2 || wo.State == 4 || wo.State == 6 || wo.State == 8)
                    {
                        // States 2, 4, 6 and 8 are always current; any state not tested here lands
                        // in neither list and is dropped.
                        current.Add(wo);
                    }
                }
                // The marker is added even when nothing is overdue, so the link row always appears
                // after the current entries.
                WorkflowObject marker = new WorkflowObject();
                marker.ID = "更多";
                current.Add(marker);
                //转入数据。
                foreach (WorkflowObject wo in overdue)
                {
                    current.Add(wo);
                }
                //返回。
                return current;
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:RemoveOverdue() " +
                        ",类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // On failure the error is logged and null is returned in place of a list.
                return null;
            }
        }
        /// <summary>
        /// Adds 2 seconds per tick to match the 2000 ms interval; WinForms ticks run on the UI
        /// thread and can be late, so this only approximates the server clock.
        /// </summary>
        private void serverdatetime_Tick(object sender, EventArgs e)
        {
            _serverTime = _serverTime.AddSeconds(2);
        }

        /// <summary>
        /// Fetches the login's default list and takes its server time. It runs on the worker thread
        /// from the constructor and the refresh link, and on the UI thread from timeRefurbish_Tick.
        /// </summary>
        private void SetDataSource()
        {
            try
            {
                cfrmDocumentList_WFList = WorkflowObjectList.GetWFList(cfrmDocumentList_LoginID);
                _serverTime = cfrmDocumentList_WFList.ServerTime;
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:SetDataSource()," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
        }
        /// <summary>
        /// Draws the list once the worker thread is no longer running and the list is non-null. If
        /// the load failed the list stays null, so the timer keeps polling and the loading
        /// indicator stays up.
        /// </summary>
        private void initData_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_thread.ThreadState != ThreadState.Running && this.cfrmDocumentList_WFList != null)
                {
                    cfrmDocumentList_WFList = RemoveOverdue();
                    // The reordered list is stored back before drawing, so the field and the grid
                    // match.
                    AddFromToDocumentList(cfrmDocumentList_WFList);
                    pictureBox1.Visible = false;
                    label1.Visible = false;
                    linkRefurbish.Visible = true;
                    linkType.Visible = true;
                    linkBusiness.Visible = true;
                    linkCompany.Visible = true;
                    label2.Visible = true;
                    dateApply.Visible = true;
                    label3.Visible = true;
                    linkLabel_date.Visible = true;
                    // Polling stops only after the first successful draw; the refresh link starts
                    // it again.
                    initData.Stop();
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:initData_Tick(object sender, EventArgs e)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Reloads on the UI thread every five minutes. Rows.Clear removes the header too, which is
        /// safe because AddFromToDocumentList redims and rewrites the header row.
        /// </summary>
        private void timeRefurbish_Tick(object sender, EventArgs e)
        {
            try
            {
                SetDataSource();
                this.gridStockBillList.Rows.Clear();
                cfrmDocumentList_WFList = RemoveOverdue();
                AddFromToDocumentList(cfrmDocumentList_WFList);
            }
            catch (Exception ex) 
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:timeRefurbish_Tick(object sender, EventArgs e)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Opens the category picker, unless it or the company picker is already open, since both
        /// share the "frmQueryMerchandise" flag.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (OnlyInstantiated._OnlyList["frmQueryMerchandise"] != null)
                {
                    return;
                }
                System.Data.DataTable dt = WorkflowObject.InitData(cfrmDocumentList_LoginID).InitDataList; ;
                frmQueryMerchandise frmQueryMerchandise = new frmQueryMerchandise(dt, "流程类别");
                // Runs when the picker raises GetInfo, after this handler has returned. o1 is the
                // chosen value, queried in "type" mode with the current time as both date bounds.
                frmQueryMerchandise.GetInfo += new PurchaseApplyObject.Del_TwoParam(
                    delegate(object o1, object o2)
                    {
                            this.Cursor = Cursors.WaitCursor;
                            this.cfrmDocumentList_WFList =
                            WorkflowObjectList.GetWFList(DateTime.Now.ToString(),
                                                         DateTime.Now.ToString(),
                                                         "type",
                                                         o1.ToString(),
                                                         cfrmDocumentList_LoginID);
                            this.cfrmDocumentList_WFList = RemoveOverdue();
                            this.AddFromToDocumentList(this.cfrmDocumentList_WFList);
                            // Resets the title to the default one that Report matches.
                            this.Text = "流程列表&";
                            this.Cursor = Cursors.Default;
                    }
                    );
                frmQueryMerchandise.Show();
                OnlyInstantiated._OnlyList["frmQueryMerchandise"] = "true";
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally 
            { 
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Starts a background reload, throttled by RefurbishTime. Example: last refresh at 10:00,
        /// a click at 10:03 is 3 minutes (≤ 4) and is refused, while a click at 10:05 goes ahead.
        /// </summary>
        private void linkRefurbish_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if ((DateTime.Now - RefurbishTime).TotalMinutes <= 4)
                {
                    MessageBox.Show("由于数据量较大,为减轻服务器压力，请最多每5分钟刷新一次列表",
                        "系统提示",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return;
                }
                RefurbishTime = System.DateTime.Now;
                this.Cursor = Cursors.WaitCursor;
                pictureBox1.Visible = true;
                label1.Visible = true;
                linkRefurbish.Visible = false;
                linkType.Visible = false;
                // Clearing the list makes initData_Tick wait for the new load instead of drawing
                // the old list at once.
                cfrmDocumentList_WFList = null;
                _thread = new System.Threading.Thread(new System.Threading.ThreadStart(SetDataSource));
                _thread.Start();
                // initData_Tick shows all the links again, including the two hidden above, once
                // the new list is drawn.
                initData.Start();
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                new WFMonitoringLog
                {
                    Methods = "函数名:linkRefurbish_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
        }

        /// <summary>
        /// Asks for a business in a modal dialog and, on OK, reloads in "business" mode with that
        /// business's ID.
        /// </summary>
        private void linkBusiness_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                frmFlowType ft = new frmFlowType(cfrmDocumentList_LoginID);
                if (ft.ShowDialog() == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    BusinessInfo bi = ft.WorkflowType as BusinessInfo;
                    cfrmDocumentList_WFList =
                        WorkflowObjectList.GetWFList(DateTime.Now.ToString(),
                                                     DateTime.Now.ToString(),
                                                     "business",
                                                     bi.ID,
                                                     cfrmDocumentList_LoginID);
                    cfrmDocumentList_WFList = RemoveOverdue();
                    AddFromToDocumentList(cfrmDocumentList_WFList);
                    // The title becomes the business name plus a suffix, so Report in a newly
                    // loaded list form no longer matches this window and leaves it open.
                    this.Text = bi.BusinessName + "的列表";
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:linkBusiness_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same as the category picker but lists companies and queries in "company" mode; it uses
        /// the same single-instance flag.
        /// </summary>
        private void linkCompany_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (OnlyInstantiated._OnlyList["frmQueryMerchandise"] != null)
                {
                    return;
                }
                System.Data.DataTable dt = Common.GetCompany().Companys;
                frmQueryMerchandise frmQueryMerchandise = new frmQueryMerchandise(dt, "流程类别");
                frmQueryMerchandise.GetInfo += new PurchaseApplyObject.Del_TwoParam(
                    delegate(object o1, object o2)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        this.cfrmDocumentList_WFList =
                        WorkflowObjectList.GetWFList(DateTime.Now.ToString(),
                                                     DateTime.Now.ToString(),
                                                     "company",
                                                     o1.ToString(),
                                                     cfrmDocumentList_LoginID);
                        this.cfrmDocumentList_WFList = RemoveOverdue();
                        this.AddFromToDocumentList(this.cfrmDocumentList_WFList);
                        this.Text = "流程列表&";
                        this.Cursor = Cursors.Default;
                    }
                    );
                frmQueryMerchandise.Show();
                OnlyInstantiated._OnlyList["frmQueryMerchandise"] = "true";
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:linkCompany_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)," +
                        "类名：frmDocumentList," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs on every change of the date picker and loads one day: both bounds are the picked
        /// date as a short date string, queried in "Date" mode with an empty value.
        /// </summary>
        private void dateApply_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.cfrmDocumentList_WFList =
                WorkflowObjectList.GetWFList(dateApply.Value.ToShortDateString(),
                                             dateApply.Value.ToShortDateString(),
                                             "Date",
                                             "",
                                             cfrmDocumentList_LoginID);
                this.cfrmDocumentList_WFList = RemoveOverdue();
                this.AddFromToDocumentList(this.cfrmDocumentList_WFList);
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)," +
                        "类名：frmAdmin," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally 
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the date range picker once; its getinfo callback passes the start and end strings
        /// as o1 and o2 to a "Date" query. The wait cursor set before the flag check is reset by
        /// finally even when the method returns early.
        /// </summary>
        private void linkLabel_date_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (OnlyInstantiated._OnlyList["frmDateBound"] != null)
                {
                    return;
                }
                frmDateBound frmDateBound = new frmDateBound();
                frmDateBound.getinfo += new PurchaseApplyObject.Del_TwoParam(
                    delegate(object o1, object o2)
                    {
                        this.cfrmDocumentList_WFList =
                        WorkflowObjectList.GetWFList(o1.ToString(),
                                                     o2.ToString(),
                                                     "Date",
                                                     "",
                                                     cfrmDocumentList_LoginID);
                        this.cfrmDocumentList_WFList = RemoveOverdue();
                        this.AddFromToDocumentList(this.cfrmDocumentList_WFList);
                    }
                    );
                frmDateBound.Show();
                OnlyInstantiated._OnlyList["frmDateBound"] = "true";
            }
            catch (Exception ex)
            {
                new WFMonitoringLog
                {
                    Methods = "函数名:linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)," +
                        "类名：frmAdmin," +
                        "登陆人：" + cfrmDocumentList_LoginID + ")。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source,
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally 
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Sets DialogResult to No and removes the "frmDocumentList" flag; an exception from the
        /// removal is ignored.
        /// </summary>
        private void frmDocumentList_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.DialogResult = DialogResult.No;
            try
            {
                OnlyInstantiated._OnlyList.Remove("frmDocumentList");
            }
            catch{}
        }
        #endregion
        /// <summary>
        /// Loads the context-menu view for the picker's date in "bjfa" mode. It has no try/catch,
        /// so an exception leaves this Click handler.
        /// </summary>
        private void MenuItem_Select_Click(object sender, EventArgs e)
        {
            cfrmDocumentList_WFList =
                WorkflowObjectList.GetWFList(dateApply.Value.ToShortDateString(),
                                             dateApply.Value.ToShortDateString(),
                                             "bjfa",
                                             "",
                                             cfrmDocumentList_LoginID);
            cfrmDocumentList_WFList = RemoveOverdue();
            AddFromToDocumentList(cfrmDocumentList_WFList);
        }

        /// <summary>
        /// Starts the flag-clearing timer, then closes other visible windows that carry the default
        /// title; the enumeration runs only on Windows NT platforms.
        /// </summary>
        private void frmDocumentList_Load(object sender, EventArgs e)
        {
            timerUn.Start();
            //遍历窗口
                frmDocumentList.CallBack d = new frmDocumentList.CallBack(Report);
                // The delegate is only needed for the length of this synchronous EnumWindows call
                // (user32 exists only on Windows).
                if (Environment.OSVersion.Platform == PlatformID.Win32NT) EnumWindows(d, 0);
        }
        //遍历窗口
        // 委托 CallBack
        public delegate bool CallBack(IntPtr hwnd, int lParam);
        //回调 Report
        public bool Report(IntPtr hwnd, int lParam)
        {
            // Hidden windows are skipped, so only visible windows are read and possibly closed.
            if (IsWindowVisible(hwnd))
            {
                try
                {
                    // Titles longer than the 200-character capacity are cut, so they cannot equal
                    // the title being compared.
                    StringBuilder lpString = new StringBuilder(200);
                    // 得到窗口的标题
                    GetWindowText(hwnd, lpString, lpString.Capacity);

                    // The handle check keeps this form from closing itself, since at load it has
                    // the same default title. A window renamed by the business filter does not
                    // match and stays open.
                    if ((hwnd != this.Handle) && (lpString.ToString(0, lpString.Length) == "流程列表&"))
                    {
                        // 关闭窗口
                        SendMessage(hwnd.ToInt32(), WM_CLOSE, 0, 0);

                    }
                }
                catch { }
            }
            // Returning true keeps EnumWindows going through every remaining window.
            return true;
        }

        /// <summary>
        /// Runs at the default interval and, once the "frmDocumentList" flag is non-null, removes
        /// it and stops; until then it keeps checking.
        /// </summary>
        private void timerUn_Tick(object sender, EventArgs e)
        {
            try
            {
                if (OnlyInstantiated._OnlyList["frmDocumentList"] != null)
                {
                    OnlyInstantiated._OnlyList.Remove("frmDocumentList");
                    timerUn.Stop();
                }
            }
            catch { }
        }

    }
}
