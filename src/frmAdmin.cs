/*
 * Shows workflow cases to a workflow administrator in a SourceGrid and lets them query, inspect
 * and act on those cases. The constructor builds the header row and starts SetDataSource on a
 * worker thread. The initData timer waits for that thread to end, then filters the loaded list
 * with SetRights and draws it with AddData. Each query handler replaces cfrmAdmin_WFList and
 * _serverTime, filters the list, groups it by remaining time with DataSourceSort (except the
 * history query), redraws, and stores its name in _signWork so the ten-minute timeRefresh tick can
 * repeat it through Refurbish. Context-menu actions find the selected case by matching the hidden
 * column 6 against cfrmAdmin_WFList; routing, abolish, time shifting and clearing send an XML
 * command through WorkflowObject.FlowAdmin and then update the monitoring store. Child windows are
 * kept to one instance each through entries in OnlyInstantiated._OnlyList.
 */
#region using

using System;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;
using DevAge.Drawing;
using SourceGrid;
using SourceGrid.Cells;
using Microsoft.VisualBasic;
using DevAge.Drawing.VisualElements;
using System.Drawing.Drawing2D;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;
using BoyuFTP;
using Cell = SourceGrid.Cells.Views.Cell;

#endregion

namespace Workflow
{
    /// <summary>
    /// 流程管理员界面
    /// </summary>
    public class frmAdmin : Form
    {
        #region .2.43
        /// <summary>
        /// 目标锁定界面双击事件...(打开对话框)
        /// </summary>
        public event Del_TwoParam OpenOrders;
        /// <summary>
        /// 树型选取改变委托...(刷新)
        /// </summary>
        public event Del_TwoParam UpdateOrders;
        /// <summary>
        /// 权限验证事件...(是否中止)
        /// </summary>
        public event Del_RefThreeParam ValidatedRights;
        /// <summary>
        /// 向主界面传送产品...(打印时使用)
        /// </summary>
        public event Del_OneParamReturnObj GetProductRighsts;
        /// <summary>
        /// 发送消息
        /// </summary>
        public Del_OneParam SendPhoneMessage;
        /// <summary>
        /// Invoked by MenuInstantMessaging_Click once for each matched selected case, with a
        /// composite string rather than a plain recipient. Because it is a public field and not an
        /// event, the host can add handlers or replace it outright. The constructor adds
        /// sendMessage, so the field is not null after construction even if the host adds nothing.
        /// </summary>
        public Del_OneParam SendInstantMessaging;
        /// <summary>
        /// Invoked by menuMessageBox_Click with the raw CurrentlyPerson of each matched case. The
        /// instant-messaging path, by contrast, builds a composite string first.
        /// </summary>
        public Del_OneParam SendMessageBox;
        /// <summary>
        /// Forwarded into every frmWorkflow opened by a double-click, so the case window reaches
        /// the same open-case list that the host provides to this form.
        /// </summary>
        public Del_ReturnOneParam OrdersList;//当前系统中打开的流程实例
        /// <summary>
        /// Login of the administrator using this form. It is passed to every list query and to the
        /// rights lookup, written as jid in each XML command, stored as Workperson in new marks,
        /// and embedded in the text of each logged error.
        /// </summary>
        private string cfrmAdmin_LoginID = "";//管理员工号//当前登录人id
        /// <summary>
        /// 当前流程集合
        /// </summary>
        private WorkflowObjectList cfrmAdmin_WFList;
        /// <summary>
        /// Worker thread that runs SetDataSource. initData_Tick treats the load as finished only
        /// once IsAlive is false. Refurbish's default branch replaces this field with a fresh
        /// thread and then restarts the timer.
        /// </summary>
        private System.Threading.Thread _thread;
        /// <summary>
        /// Read and written only by AddData while it walks a list. The value -1 leaves data rows in
        /// the default view, and AddData sets it back to -1 both before and after its loop.
        /// </summary>
        private int _group = -1;
        /// <summary>
        /// Name of the last query, which Refurbish reads to repeat that query. Query handlers set
        /// it only after their redraw succeeds, so a query that throws leaves the previous name in
        /// place. linkMore is the exception: it sets its name as soon as its window opens. Three
        /// values have no case in Refurbish and fall to its default reload: "init", "doubledate"
        /// and "MoreSearch".
        /// </summary>
        private string _signWork = "init";
        /// <summary>
        /// Reference clock for ResidualTime. It is copied from the ServerTime of each list that
        /// replaces cfrmAdmin_WFList, so remaining minutes are measured against the server's time
        /// rather than the local clock. Until SetDataSource sets it, it holds DateTime's default
        /// value.
        /// </summary>
        private DateTime _serverTime;//服务器时间

        /// <summary>
        /// Handed unchanged to each frmWorkflow opened from the grid.
        /// </summary>
        private FTPMain _Ftp;

        /// <summary>
        /// Rights rows loaded by SetDataSource. SetRights filters every list with them, and its
        /// WFColorList supplies the initial entries of _WFColor.
        /// </summary>
        private AdminsList _AdminsList; //管理列表

        /// <summary>
        /// Row highlight marks keyed by case ID text (Wfguid). It can also hold a "NotPayBill"
        /// entry, used for finished purchase cases that lack a payment bill. SetDataSource fills
        /// it, MenuItem_Sign adds to it, and AddData reads it while painting rows.
        /// </summary>
        private Hashtable _WFColor = new Hashtable();//流程颜色
        #endregion

        #region 控件
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnAll;
        private System.Windows.Forms.Button btnNow;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Polls for the end of the background load. InitializeComponent does not set its Interval,
        /// so it keeps the Timer default of 100 ms. initData_Tick stops it once the grid has been
        /// filled.
        /// </summary>
        private System.Windows.Forms.Timer initData;
        private System.Windows.Forms.Button btnToday;
        private System.Windows.Forms.Button btnErrand;
        private System.Windows.Forms.Button btn30Minute;
        private System.Windows.Forms.Button btn10Minute;
        private System.Windows.Forms.Button btnHistory;
        private System.Windows.Forms.LinkLabel linkXG;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateApply;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip menuOversight;
        private System.Windows.Forms.ToolStripMenuItem MenuPhoneMessage;
        private System.Windows.Forms.ToolStripMenuItem MenuInstantMessaging;
        private System.Windows.Forms.ToolStripMenuItem menuMessageBox;
        private System.Windows.Forms.LinkLabel linkType;
        private System.Windows.Forms.LinkLabel linkBusiness;
        private System.Windows.Forms.LinkLabel linkCompany;
        /// <summary>
        /// InitializeComponent sets this timer to 600000 ms, so every ten minutes timeRefresh_Tick
        /// repeats the last query through Refurbish.
        /// </summary>
        private System.Windows.Forms.Timer timeRefresh;
        private System.Windows.Forms.ToolStripMenuItem MenuRouting;
        private System.Windows.Forms.ToolStripMenuItem MenuAbolish;
        /// <summary>
        /// Row 0 is the header built by AddFromToDocumentList. Column 6 is hidden and holds the
        /// WorkflowID text, which every row action reads back to find its case in cfrmAdmin_WFList.
        /// </summary>
        private SourceGrid.Grid gridStockBillList;
        private System.Windows.Forms.LinkLabel linkMore;
        private System.Windows.Forms.ToolStripMenuItem MenuTime;
        private System.Windows.Forms.ToolStripMenuItem MenuStop;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Clear;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Sign;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_View;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Node;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造...(Ftp传送文件时使)
        /// </summary>
        public frmAdmin(string paramLoginid, FTPMain Ftp)
        {
            // The FTP object and login are stored before anything can throw, so the catch below
            // can still log the login. InitializeComponent must run before AddFromToDocumentList
            // because the grid is created there.
            try
            {
                this._Ftp = Ftp;
                cfrmAdmin_LoginID = paramLoginid;//管理员工号
                InitializeComponent();
                AddFromToDocumentList();
                // The initial load runs off the UI thread and does not touch the grid. The
                // initData timer started next picks up the result on the UI thread.
                this._thread = new System.Threading.Thread(new System.Threading.ThreadStart(SetDataSource));
                this._thread.Start();
                this.initData.Start();
                // The refresh timer starts immediately, but its first tick arrives only after a
                // full ten-minute interval.
                this.timeRefresh.Start();

                #region 注册消息委托
                // All three message delegates get the empty sendMessage handler. The menu handlers
                // can therefore invoke them without meeting a null delegate, even when the host
                // adds no handlers of its own.
                SendPhoneMessage += new Del_OneParam(sendMessage);
                SendInstantMessaging += new Del_OneParam(sendMessage);
                SendMessageBox += new Del_OneParam(sendMessage);
                #endregion
                // Single-row selection suits the row actions. The double-click handler rejects
                // more than one row, and routing, abolish, time, stop, clear and sign act only
                // when exactly one row is selected.
                this.gridStockBillList.Selection.EnableMultiSelection = false;
            }
            catch (Exception eq)
            {
                // The error is saved through WFMonitoringLog with its message cut to the first 950
                // characters, then shown in a message box; almost every handler in this class ends
                // with the same pattern. A failure here leaves the form built with whichever steps
                // had completed.
                new WFMonitoringLog()
                {
                    Methods = "函数名:frmAdmin(string paramLoginid, FTPMain Ftp),类名：frmAdmin,登陆人：" + 
                    cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region 创建DatagridView结构
        /// <summary>
        /// Resets the grid to a single header row of seven columns and sets the column widths and
        /// selection styling. The constructor calls it once, before any data row exists.
        /// </summary>
        public void AddFromToDocumentList()
        {
            try
            {

                // Redim to one row discards any rows already present, so only the header remains.
                // AddData later appends data rows below it.
                this.gridStockBillList.Redim(1, 7);

                // The header texts fix the meaning of each column, which AddData fills by index:
                // applicant, apply date, current operator, status, expiry, business name and the
                // hidden ID.
                this.gridStockBillList[0, 0] = new MyHeader("申请人");
                this.gridStockBillList[0, 1] = new MyHeader("申请日期");
                this.gridStockBillList[0, 2] = new MyHeader("当前操作人");
                this.gridStockBillList[0, 3] = new MyHeader("当前状态");
                this.gridStockBillList[0, 4] = new MyHeader("过期时间");
                this.gridStockBillList[0, 5] = new MyHeader("业务名称");
                this.gridStockBillList[0, 6] = new MyHeader("ID");


                this.gridStockBillList.Columns[0].Width = 100;
                this.gridStockBillList.Columns[1].Width = 150;
                this.gridStockBillList.Columns[2].Width = 100;
                this.gridStockBillList.Columns[3].Width = 120;
                this.gridStockBillList.Columns[4].Width = 143;
                this.gridStockBillList.Columns[5].Width = 100;

                // Column 6 carries the WorkflowID. Hiding it keeps the ID out of view, while row
                // actions still read it through gridStockBillList[row, 6].Value.
                this.gridStockBillList.Columns[6].Width = 1;
                this.gridStockBillList.Columns[6].Visible = false;

                // Selection and focus use the same tint with alpha 200, so a selected row shows
                // the same highlight whether or not the grid has focus.
                this.gridStockBillList.Selection.BackColor = System.Drawing.Color.FromArgb(200, 232, 197, 141);
                this.gridStockBillList.Selection.FocusBackColor = System.Drawing.Color.FromArgb(200, 232, 197, 141);
                // The border is copied out, recoloured and widened, and written back; a second
                // assignment then gives it a dashed style.
                RectangleBorder r = this.gridStockBillList.Selection.Border;
                r.SetColor(System.Drawing.Color.FromArgb(232, 197, 141));
                r.SetWidth(1);
                this.gridStockBillList.Selection.Border = r;
                this.gridStockBillList.Selection.Border = this.gridStockBillList.Selection.Border.SetDashStyle(System.Drawing.Drawing2D.DashStyle.Dash);
            }
            catch (Exception eW)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:AddFromToDocumentList(),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eW.Message.Length > 950 ? eW.Message.Substring(0, 950) : eW.Message,
                    Field = eW.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eW.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region 设置数据来源和绑定列表==SetDataSource
        /// <summary>
        /// Runs on _thread. It loads the administrator's rights, the initial "init" list and the
        /// highlight marks, then records the server time. initData_Tick does the drawing once this
        /// thread has ended.
        /// </summary>
        private void SetDataSource()
        {
            try
            {
                // Rights are loaded first because the colour marks below are read from this list,
                // and initData_Tick later filters the cases with it.
                this._AdminsList = AdminsList.GetAdminsList(this.cfrmAdmin_LoginID);

                // Both time arguments are the local current time formatted with the current
                // culture; in "init" mode the condition string is empty.
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "",//联动条件的开始时间
                    DateTime.Now + "",//查询范围结束时间
                    "init",//查询对象
                    "",//查询条件
                    this.cfrmAdmin_LoginID);//登陆人

                WorkflowColorList wfcolorlist = this._AdminsList.WFColorList;

                // Each mark is stored under its Wfguid, and a later entry with the same key
                // replaces an earlier one. Entries from a previous load are not removed when
                // Refurbish reloads.
                foreach (WorkflowColor item in wfcolorlist)
                {
                    _WFColor[item.Wfguid] = item;
                }
                // This is set last, and cfrmAdmin_WFList is already non-null by this point. That
                // is why initData_Tick also waits for the thread to end instead of testing the
                // list alone.
                this._serverTime = cfrmAdmin_WFList.ServerTime;
            }
            catch (Exception eS)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:SetDataSource(),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eS.Message.Length > 950 ? eS.Message.Substring(0, 950) : eS.Message,
                    Field = eS.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eS.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region 根据查询结果添加DataGridView的数据内容AddData
        /// <summary>
        /// Rebuilds every data row from paramWF in list order. Marker items with IDs 30sign, 10sign
        /// and gqsign become full-width group rows; every other item becomes seven cells. Cell
        /// styles are layered: the group colour first, then the NotPayBill colour, then the case's
        /// own mark, each replacing the view set before it. Every data cell gets the shared
        /// controller for double-click and right-click.
        /// </summary>
        private void AddData(WorkflowObjectList paramWF)
        {
            try
            {
                // Starts uncolored even when an earlier rebuild threw before its reset at the end.
                _group = -1;
                // Removing row 1 until only one row remains keeps the header at row 0 and clears
                // the previous result.
                while (this.gridStockBillList.Rows.Count > 1)
                {
                    this.gridStockBillList.Rows.Remove(1);
                }

                // One controller instance serves all data cells of this rebuild. Its DoubleClick
                // opens the case, and its MouseDown moves the selection on a right-click.
                CustomEvents ev = new CustomEvents();
                ev.DoubleClick += new EventHandler(clickEvent_DoubleClick);
                ev.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridStockBillList_MouseDown);

                foreach (WorkflowObject item in paramWF)
                {
                    // RowsCount before the insert is the index of the new row, so rows are
                    // appended below the header in list order.
                    int u = this.gridStockBillList.RowsCount;
                    this.gridStockBillList.Rows.Insert(u);
                    // Marker items from DataSourceSort carry only an ID. They get a styled caption
                    // spanning all seven columns and no case data, so row actions that match on
                    // column 6 find no case for them.
                    if (item.ID == "30sign")
                    {
                        Cell c = new Cell();
                        c.ForeColor = System.Drawing.Color.Orange;
                        c.BackColor = System.Drawing.Color.DodgerBlue;
                        c.Font = new System.Drawing.Font("新宋体", 10, FontStyle.Bold);
                        c.TextAlignment = DevAge.Drawing.ContentAlignment.TopCenter;
                        SourceGrid.Cells.Cell cell = new SourceGrid.Cells.Cell("30分钟之内即将过期");
                        cell.View = c;
                        this.gridStockBillList[u, 0] = cell;
                        this.gridStockBillList[u, 0].ColumnSpan = 7;
                        this.gridStockBillList.Rows[u].Height = 20;
                        // _group holds the last marker seen. Every later data row takes that marker's
                        // text color until the next marker appears: 1 for the thirty-minute group,
                        // 2 for the ten-minute group, 3 for the expired group.
                        _group = 1;
                    }
                    else if (item.ID == "10sign")
                    {
                        Cell c = new Cell();
                        c.ForeColor = System.Drawing.Color.FromArgb(191, 0, 0);
                        c.BackColor = System.Drawing.Color.FromArgb(223, 191, 225);
                        c.Font = new System.Drawing.Font("新宋体", 10, FontStyle.Bold);
                        c.TextAlignment = DevAge.Drawing.ContentAlignment.TopCenter;
                        SourceGrid.Cells.Cell cell = new SourceGrid.Cells.Cell("10分钟之内即将过期");
                        cell.View = c;
                        this.gridStockBillList[u, 0] = cell;
                        gridStockBillList[u, 0].ColumnSpan = 7;
                        this.gridStockBillList.Rows[u].Height = 20;
                        _group = 2;
                    }
                    else if (item.ID == "gqsign")
                    {
                        Cell c = new Cell();
                        c.ForeColor = System.Drawing.Color.FromArgb(0, 53, 106);
                        c.BackColor = System.Drawing.Color.FromArgb(255, 255, 206);
                        c.Font = new System.Drawing.Font("新宋体", 10, FontStyle.Bold);
                        c.TextAlignment = DevAge.Drawing.ContentAlignment.TopCenter;
                        SourceGrid.Cells.Cell cell = new SourceGrid.Cells.Cell("历史流程");
                        cell.View = c;
                        this.gridStockBillList[u, 0] = cell;
                        gridStockBillList[u, 0].ColumnSpan = 7;
                        this.gridStockBillList.Rows[u].Height = 20;
                        _group = 3;
                    }
                    else
                    {
                        // The applicant cell shows the StartPersonList entry for StartPerson,
                        // followed by its StartPersonName entry in parentheses. Any exception
                        // while building a row ends the whole loop in the catch, and the rows
                        // added so far stay in the grid.
                        this.gridStockBillList[u, 0] = new SourceGrid.Cells.Cell(item.StartPersonList[item.StartPerson].ToString()
                            + " (" + item.StartPersonList["StartPersonName"].ToString() + ")");
                        this.gridStockBillList[u, 1] = new SourceGrid.Cells.Cell(item.ApplyDatetime);
                        // These four type/state pairs are shown as finished with no current
                        // operator, and so is state 10 for any type. The four pairs are exactly
                        // the ones for which ResidualTime returns -1.
                        if (item.State == 7 && item.WorkflowType == 0)
                        {
                            this.gridStockBillList[u, 2] = new SourceGrid.Cells.Cell("无");
                            this.gridStockBillList[u, 3] = new SourceGrid.Cells.Cell("流程已结束");
                        }
                        else if (item.State == 1 && item.WorkflowType == 1)
                        {
                            this.gridStockBillList[u, 2] = new SourceGrid.Cells.Cell("无");
                            this.gridStockBillList[u, 3] = new SourceGrid.Cells.Cell("流程已结束");
                        }
                        else if (item.State == 3 && item.WorkflowType == 2)
                        {
                            this.gridStockBillList[u, 2] = new SourceGrid.Cells.Cell("无");
                            this.gridStockBillList[u, 3] = new SourceGrid.Cells.Cell("流程已结束");
                        }
                        else if (item.State == 5 && item.WorkflowType == 3)
                        {
                            this.gridStockBillList[u, 2] = new SourceGrid.Cells.Cell("无");
                            this.gridStockBillList[u, 3] = new SourceGrid.Cells.Cell("流程已结束");
                        }
                        else if (item.State == 10)
                        {
                            this.gridStockBillList[u, 2] = new SourceGrid.Cells.Cell("无");
                            this.gridStockBillList[u, 3] = new SourceGrid.Cells.Cell("流程已结束");
                        }
                        else
                        {
                            // For an open case, the status column shows either the expired text or
                            // the sender's name followed by the state text. clickEvent_DoubleClick
                            // checks for the expired text, so changing it changes how the case
                            // window is opened. Returned states get 100 from ResidualTime and
                            // therefore show the state text.
                            this.gridStockBillList[u, 2] = new SourceGrid.Cells.Cell(item.CurrentlyPersonList[item.CurrentlyPerson].ToString());
                            if (ResidualTime(item) <= 0)
                            {
                                this.gridStockBillList[u, 3] = new SourceGrid.Cells.Cell("流程已过期");
                            }
                            else
                            {
                                // FromPersonList is keyed by FromPerson, and StateList by the
                                // state number as text; for example, State 3 uses the key "3".
                                this.gridStockBillList[u, 3] = new SourceGrid.Cells.Cell(item.FromPersonList[item.FromPerson].ToString()
                                + item.StateList[item.State.ToString()]);
                            }
                        }

                        // The expiry column shows the deadline that ResidualTime measures:
                        // ProductManagerdatetime for state 0 of types 0, 2 and 3,
                        // GeneralManagerdatetime for state 1 of types 0 and 3, and
                        // Financingdatetime for state 3 of type 0. All other cases show
                        // Enddatetime.
                        if (item.State == 0 && (item.WorkflowType == 0 || item.WorkflowType == 2 || item.WorkflowType == 3))
                        {
                            this.gridStockBillList[u, 4] = new SourceGrid.Cells.Cell(item.ProductManagerdatetime);
                        }
                        else if (item.State == 1 && (item.WorkflowType == 0 || item.WorkflowType == 3))
                        {
                            this.gridStockBillList[u, 4] = new SourceGrid.Cells.Cell(item.GeneralManagerdatetime);
                        }
                        else if (item.State == 3 && item.WorkflowType == 0)
                        {
                            this.gridStockBillList[u, 4] = new SourceGrid.Cells.Cell(item.Financingdatetime);
                        }
                        else 
                        {
                            this.gridStockBillList[u, 4] = new SourceGrid.Cells.Cell(item.Enddatetime);                            
                        }
                        
                        // The business name is looked up in item.Business by BusinessID.
                        this.gridStockBillList[u, 5] = new SourceGrid.Cells.Cell(item.Business[item.BusinessID].ToString());
                        // Hidden key column. Every row action compares this text with
                        // WorkflowID.ToString() to find the case.
                        this.gridStockBillList[u, 6] = new SourceGrid.Cells.Cell(item.WorkflowID.ToString());

                        // Each group branch builds one view and shares it across the row's seven
                        // cells; a later branch below may replace it.
                        if (_group == 1)
                        {
                            Cell c = new Cell();
                            c.ForeColor = System.Drawing.Color.FromArgb(102, 102, 0);
                            this.gridStockBillList[u, 0].View = c;
                            this.gridStockBillList[u, 1].View = c;
                            this.gridStockBillList[u, 2].View = c;
                            this.gridStockBillList[u, 3].View = c;
                            this.gridStockBillList[u, 4].View = c;
                            this.gridStockBillList[u, 5].View = c;
                            this.gridStockBillList[u, 6].View = c;
                        }
                        if (_group == 2)
                        {
                            Cell c = new Cell();
                            c.ForeColor = System.Drawing.Color.FromArgb(255, 0, 255);
                            this.gridStockBillList[u, 0].View = c;
                            this.gridStockBillList[u, 1].View = c;
                            this.gridStockBillList[u, 2].View = c;
                            this.gridStockBillList[u, 3].View = c;
                            this.gridStockBillList[u, 4].View = c;
                            this.gridStockBillList[u, 5].View = c;
                            this.gridStockBillList[u, 6].View = c;
                        }
                        // The expired group also gets a grey background, whereas the two deadline
                        // groups change only the text colour.
                        if (_group == 3)
                        {
                            Cell c = new Cell();
                            c.ForeColor = System.Drawing.Color.FromArgb(103, 103, 103);
                            c.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
                            this.gridStockBillList[u, 0].View = c;
                            this.gridStockBillList[u, 1].View = c;
                            this.gridStockBillList[u, 2].View = c;
                            this.gridStockBillList[u, 3].View = c;
                            this.gridStockBillList[u, 4].View = c;
                            this.gridStockBillList[u, 5].View = c;
                            this.gridStockBillList[u, 6].View = c;
                        }

                        // Finished cases whose business TypeSign starts with "cgsq" are checked
                        // for an attachment mapped to BUS_PayBill, and NotBill turns true on the
                        // first one found. The row is recoloured with the NotPayBill mark's RGB
                        // only when no such attachment exists and that mark is configured.
                        if (item.BusinessObject.TypeSign.IndexOf("cgsq") == 0 && item.IsOver)
                        {
                            bool NotBill = false;
                            foreach (Accessories items in item.AccessoriesLists)
                            {
                                if (items.MappingTable == "BUS_PayBill")
                                {
                                    NotBill = true;
                                    break;
                                }
                            }
                            if (!NotBill && _WFColor["NotPayBill"] != null)
                            {
                                WorkflowColor wfc = (WorkflowColor)_WFColor["NotPayBill"];
                                Cell c = new Cell();
                                c.ForeColor = System.Drawing.Color.FromArgb(103, 103, 103);
                                c.BackColor = System.Drawing.Color.FromArgb(wfc.ColorRed, wfc.ColorGreen, wfc.ColorBlue);
                                this.gridStockBillList[u, 0].View = c;
                                this.gridStockBillList[u, 1].View = c;
                                this.gridStockBillList[u, 2].View = c;
                                this.gridStockBillList[u, 3].View = c;
                                this.gridStockBillList[u, 4].View = c;
                                this.gridStockBillList[u, 5].View = c;
                                this.gridStockBillList[u, 6].View = c;
                            }
                        }

                        // A mark saved for this case is applied last, so it overrides both the
                        // group colour and the NotPayBill colour. Each cell also gets a tooltip
                        // made of the mark's Remark and WorkPersonName.
                        if (_WFColor[item.WorkflowID.ToString()] != null)
                        {                            
                            WorkflowColor wfc = (WorkflowColor)_WFColor[item.WorkflowID.ToString()];
                            Cell c = new Cell();
                            c.ForeColor = System.Drawing.Color.FromArgb(103, 103, 103);
                            c.BackColor = System.Drawing.Color.FromArgb(wfc.ColorRed, wfc.ColorGreen, wfc.ColorBlue);

                            this.gridStockBillList[u, 0].View = c;
                            this.gridStockBillList[u, 1].View = c;
                            this.gridStockBillList[u, 2].View = c;
                            this.gridStockBillList[u, 3].View = c;
                            this.gridStockBillList[u, 4].View = c;
                            this.gridStockBillList[u, 5].View = c;
                            this.gridStockBillList[u, 6].View = c;
                                                        
                            this.gridStockBillList[u, 0].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
                            this.gridStockBillList[u, 1].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
                            this.gridStockBillList[u, 2].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
                            this.gridStockBillList[u, 3].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
                            this.gridStockBillList[u, 4].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
                            this.gridStockBillList[u, 5].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
                            this.gridStockBillList[u, 6].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);

                            gridStockBillList[u, 0].ToolTipText = wfc.Remark + "  (" + wfc.WorkPersonName + ")";
                            gridStockBillList[u, 1].ToolTipText = wfc.Remark + "  (" + wfc.WorkPersonName + ")";
                            gridStockBillList[u, 2].ToolTipText = wfc.Remark + "  (" + wfc.WorkPersonName + ")";
                            gridStockBillList[u, 3].ToolTipText = wfc.Remark + "  (" + wfc.WorkPersonName + ")";
                            gridStockBillList[u, 4].ToolTipText = wfc.Remark + "  (" + wfc.WorkPersonName + ")";
                            gridStockBillList[u, 5].ToolTipText = wfc.Remark + "  (" + wfc.WorkPersonName + ")";
                            gridStockBillList[u, 6].ToolTipText = wfc.Remark + "  (" + wfc.WorkPersonName + ")";

                        }

                        // The shared controller goes on every data cell, so a double-click or
                        // right-click works anywhere on the row. Marker rows and the header do not
                        // get it.
                        this.gridStockBillList[u, 1].AddController(ev);
                        this.gridStockBillList[u, 2].AddController(ev);
                        this.gridStockBillList[u, 3].AddController(ev);
                        this.gridStockBillList[u, 4].AddController(ev);
                        this.gridStockBillList[u, 0].AddController(ev);
                        this.gridStockBillList[u, 5].AddController(ev);
                        this.gridStockBillList[u, 6].AddController(ev);
                    }
                }
                _group = -1;
            }
            catch (Exception cS)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:AddData(WorkflowObjectList paramWF),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = cS.Message.Length > 950 ? cS.Message.Substring(0, 950) : cS.Message,
                    Field = cS.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(cS.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion 

        /// <summary>
        /// 打开双击流程
        /// </summary>
        private void clickEvent_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // A non-null "frmWorkflow" entry means a case window is already open, and the
                // double-click is then ignored without any message. This handler writes the entry
                // only after a new window has been shown.
                if (OnlyInstantiated._OnlyList["frmWorkflow"] != null)
                {
                    return;
                }
                // With multi-selection off this count is normally 0 or 1. The two checks below
                // still guard against both other cases.
                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount < 1)
                {
                    System.Windows.Forms.MessageBox.Show("为选中任何列!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (rowCount > 1)
                {
                    System.Windows.Forms.MessageBox.Show("不能打开多列!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Buttons are disabled before the search starts. The finally around a match
                // restores the cursor and buttons, and the cursor reset after the loop covers a
                // row whose ID matches no case.
                this.Cursor = Cursors.WaitCursor;
                this.StopButton(false);
                int i = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[0];

                foreach (WorkflowObject item in cfrmAdmin_WFList)
                {
                    // Cases are matched by comparing WorkflowID text with column 6. Appending ""
                    // turns a null cell value into an empty string.
                    if (item.WorkflowID.ToString() == this.gridStockBillList[i, 6].Value + "")
                    {
                        try
                        {
                            try
                            {
                                #region 流程类型
                                // Types 0, 2 and 3 map to the purchase, sales and finance flow
                                // types; type 1 and any other value keep the daily-request
                                // default.
                                PurchaseApplyObject.FlowType thisFlowType = FlowType.日常申请;//流程类型..(默认日常流程)
                                if (item.WorkflowType == 0)
                                {
                                    thisFlowType = FlowType.采购流程;
                                }
                                if (item.WorkflowType == 2)
                                {
                                    thisFlowType = FlowType.销售流程;
                                }
                                if (item.WorkflowType == 3)
                                {
                                    thisFlowType = FlowType.财务流程;
                                }
                                #endregion
                                string loginid = cfrmAdmin_LoginID;
                                // When AddData marked the row as expired, the login passed to
                                // frmWorkflow gets the prefix "过期&", so the window receives "过期&"
                                // followed by the login instead of the plain ID.
                                if (this.gridStockBillList[i, 3].Value.ToString() == "流程已过期")
                                {
                                    loginid = "过期&" + cfrmAdmin_LoginID;
                                }
                                // The case window opens in the administrator role with the matched
                                // case object and the FTP helper.
                                frmWorkflow wf = new frmWorkflow(thisFlowType,
                                    PurchaseApplyObject.Role.管理员,
                                    item,//wflist
                                    loginid, this._Ftp);

                                #region 注册各种委托
                                // The host's handlers are passed through, so the case window
                                // raises the same open, update, open-list, rights and product
                                // callbacks as this form. The two Host notifications are attached
                                // as well.
                                wf.OpenOrders += OpenOrders;
                                wf.UpdateOrders += UpdateOrders;
                                wf.OrdersList += this.OrdersList;
                                wf.ValidatedRights += ValidatedRights;
                                wf.GetProductRighsts += GetProductRighsts;
                                wf.SendAdminInfo += Host.SendAdminInfo;
                                wf.SendInfo += Host.Refurbish;
                                #endregion
                                wf.Show();

                                // The window is marked open only after Show returns. If
                                // construction or Show throws, the message is shown and no entry
                                // is written, so another double-click can try again.
                                OnlyInstantiated._OnlyList["frmWorkflow"] = "true";
                            }
                            catch (Exception eq)
                            {
                                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            // Leaves the loop after the first matching case; the finally below
                            // still runs first.
                            break;
                        }
                        finally
                        {
                            this.Cursor = Cursors.Default;
                            this.StopButton(true);
                        }
                    }
                }
                this.Cursor = Cursors.Default;
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:clickEvent_DoubleClick(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                this.Cursor = Cursors.Default;
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        ///<summary>
        ///初始化
        ///</summary>
        private void initData_Tick(object sender, EventArgs e)
        {
            try
            {               
                // Both conditions are needed, because the worker may set the list before it has
                // filled the colours and server time. If the load fails before the list is ever
                // set, the condition stays false and the timer keeps ticking.
                if (!this._thread.IsAlive && this.cfrmAdmin_WFList != null)
                {
                    // The initial view is filtered but not passed through DataSourceSort, so it
                    // has no group rows or group colours; marks still apply.
                    WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList, this._AdminsList);
                    this.AddData(temp);
                    this.pictureBox1.Visible = false;
                    this.label1.Visible = false;

                    // Stopping the timer here makes each load draw once. Refurbish restarts the
                    // timer when it reloads.
                    this.initData.Stop();
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:initData_Tick(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                // The cursor is reset even though this handler never sets it busy, so a tick that
                // fails still leaves a normal cursor.
                this.Cursor = Cursors.Default;
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #region 查询事件
        private void btnAll_Click(object sender, EventArgs e)
        {
            try 
            {
                bool isOK = false;
                // Of all the queries, only this one is guarded by a right check. The handler sets
                // isOK through ref; it starts as false, so the method returns unless a handler
                // sets it to true. The check runs again on each timed refresh that repeats this
                // query.
                ValidatedRights("workflow_manage.AllFlow", ref isOK, true);
                if (!isOK)
                {
                    return;
                }
                
                // Cursor and buttons are set to busy before the server call. The finally below
                // undoes both even when the check fails, the call throws or the redraw throws.
                this.Cursor = Cursors.WaitCursor; 
                this.StopButton(false);

                // Mode "all", with both time arguments set to now and no condition. The returned
                // list replaces the one that the row actions search.
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "all", "", this.cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                // Rights are filtered before grouping. DataSourceSort inserts marker items, and
                // running it after SetRights keeps those markers out of the filter.
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);
                // Recorded only after the redraw, so the refresh timer repeats this query from now
                // on.
                this._signWork = "all";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btnAll_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }

        private void btnHistory_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor; 
                this.StopButton(false);

                // Mode "history". The result is filtered but not grouped, so history rows appear
                // in server order without group rows.
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "",
                    DateTime.Now + "",
                    "history",
                    "",
                    this.cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                this.AddData(temp);
                this._signWork = "history";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btnHistory_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }
        /// <summary>
        /// 活动-初始化:显示(所有的开始处理时间小于当前时间且完全处理的时间大于当前时间的流程)
        /// </summary>
        private void btnNow_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor; 
                this.StopButton(false);

                // Mode "now". After grouping, the grid shows the far, thirty-minute, ten-minute
                // and expired groups in that order, and each group appears only when it has rows.
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "now", "", this.cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);
                this._signWork = "now";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btnNow_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }
        /// <summary>
        /// 当日申请..(申请日为当天日期的流程)
        /// </summary>
        private void btnToday_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor; 
                this.StopButton(false);

                //按类型搜索
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "todayapply", "", this.cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);
                // Stored as "today" although the server mode is "todayapply"; Refurbish matches on
                // the stored name.
                this._signWork = "today";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btnToday_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }
        /// <summary>
        /// 今日任务
        /// </summary>
        private void btnErrand_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor; 
                this.StopButton(false);

                //按类型搜索
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "todayerrand", "", this.cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);
                // Stored as "errand" for server mode "todayerrand"; a timed refresh calls this
                // handler again.
                this._signWork = "errand";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btnErrand_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }
        /// <summary>
        ///10分钟内过期..(当前操作人即将越快时间的任务单)
        /// </summary>
        private void btn10Minute_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor; 
                this.StopButton(false);

                //按类型搜索
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "minute10", "", this.cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);
                // Stored as "10minute" for server mode "minute10"; Refurbish calls this handler
                // again with the same arguments.
                this._signWork = "10minute";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btn10Minute_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }

        private void btn30Minute_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor; 
                this.StopButton(false);

                // Mode "minute30". DataSourceSort still regroups the result locally by
                // ResidualTime against the new server time.
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "minute30", "", this.cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);
                this._signWork = "30minute";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:btn30Minute_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }
        /// <summary>
        /// 申请日期...选择某天的某个流程
        /// </summary>
        private void dateApply_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor; 
                this.StopButton(false);

                // Mode "datetime", with the picker's value, formatted in the current culture, as
                // the condition. The event fires whenever the date changes, and Refurbish calls
                // this handler directly with the current picker value.
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "datetime", this.dateApply.Value + "", this.cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);
                this._signWork = "applydate";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:dateApply_ValueChanged(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }

        /// <summary>
        /// 搜索敏感处理者
        /// </summary>
        private void linkXG_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Only one person picker can be open at a time. The routing action uses the same
                // "frmQueryPersion" key, so an open routing picker also blocks this search.
                if (OnlyInstantiated._OnlyList["frmQueryPersion"] != null)
                {
                    return;
                }
                frmQueryPersion wf = new frmQueryPersion("admin");
                // The picker's result goes to SetPersionName, which runs the query.
                wf.GetInfo += new Del_OneParam(SetPersionName);
                wf.Show();

                OnlyInstantiated._OnlyList["frmQueryPersion"] = "true";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:linkXG_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        private void SetPersionName(object o)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.StopButton(false);
                
                // o is the picker's DataTable. Columns 0 and 4 form a person key joined by "_",
                // and column 3 is a case ID.
                DataTable d = (DataTable)o;
                string id = "";
                string workFlowID = "";

                // With several rows, each part ends with "<!>": rows (a,…,…,w1,x) and (b,…,…,w2,y)
                // give id "a_x<!>b_y<!>" and workFlowID "w1<!>w2<!>". One row gives "a_x" and "w1"
                // with no separator, and an empty table leaves both strings empty.
                if (d.Rows.Count > 1)
                {
                    for (int i = 0; i < d.Rows.Count; i++)
                    {
                        id += d.Rows[i][0] + "_" + d.Rows[i][4] + "<!>";
                        workFlowID += d.Rows[i][3] + "<!>";
                    }
                }
                else if (d.Rows.Count == 1)
                {
                    id += d.Rows[0][0] + "_" + d.Rows[0][4];
                    workFlowID += d.Rows[0][3].ToString();
                }
                // Mode "persion". The case IDs go in the first argument, which other modes use for
                // the start time, and the person keys go in the condition.
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(workFlowID
                ,DateTime.Now + ""
                ,"persion"
                ,id
                ,cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);
                // When Refurbish repeats "person", it opens the picker again instead of reusing
                // these rows.
                this._signWork = "person";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:SetPersionName(object o),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }            
        }

        /// <summary>
        /// 打开DateTimeBounds窗口
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Only one date-range window can be open; its result arrives in setdoubletime.
                if (OnlyInstantiated._OnlyList["frmDateBound"] != null)
                {
                    return;
                }
                frmDateBound datetime = new frmDateBound();
                datetime.getinfo += new Del_TwoParam(setdoubletime);
                datetime.Show();
                OnlyInstantiated._OnlyList["frmDateBound"] = "true";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }            
        }

        private void setdoubletime(object starttime, object endtime)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor; 
                this.StopButton(false);

                // Mode "doubletime" is the only mode that passes a chosen start and end, each
                // turned into text with + "". Its stored name "doubledate" has no case in
                // Refurbish, so the next timed refresh falls back to the initial load.
                this.cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(starttime + "", endtime + "", "doubletime", "", this.cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);

                this._signWork = "doubledate";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:setdoubletime(object starttime, object endtime),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }

        /// <summary>
        /// 按类型搜索
        /// </summary>
        private void linkType_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The company search uses the same "frmQueryMerchandise" key, so only one of these
                // two pickers can be open at a time.
                if (OnlyInstantiated._OnlyList["frmQueryMerchandise"] != null)
                {
                    return;
                }
                // The category rows shown in the picker come from WorkflowObject.InitData for this
                // login.
                DataTable dt = WorkflowObject.InitData(this.cfrmAdmin_LoginID).InitDataList;
                //按类别搜索
                frmQueryMerchandise fqm = new frmQueryMerchandise(dt, "流程类别");
                // The callback runs the "type" query with the picker's first value as the
                // condition. It has a finally but no catch, so an error reaches whatever raised
                // GetInfo, after the cursor and buttons have been restored.
                fqm.GetInfo += new Del_TwoParam(delegate(object o1, object o2)
                {
                    try
                    {
                        this.Cursor = Cursors.WaitCursor; 
                        this.StopButton(false);

                        //按类型搜索
                        cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "type", o1.ToString(), cfrmAdmin_LoginID);
                        this._serverTime = cfrmAdmin_WFList.ServerTime;
                        
                        WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                        WorkflowObjectList temp2 = this.DataSourceSort(temp);
                        this.AddData(temp2);

                        this._signWork = "type";
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                        this.StopButton(true);
                    }
                });
                fqm.Show();

                OnlyInstantiated._OnlyList["frmQueryMerchandise"] = "true";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:linkType_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 按业务检索
        /// </summary>       
        private void linkBusiness_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Unlike the other pickers, this one is modal, so the query runs only when the
                // dialog returns OK. Cancel still reaches the finally, which re-enables the
                // buttons.
                frmFlowType ff = new frmFlowType(this.cfrmAdmin_LoginID);
                if (ff.ShowDialog() == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor; 
                    this.StopButton(false);
                    BusinessInfo bi = ff.WorkflowType;

                    // Mode "business", with the chosen BusinessInfo's ID as the condition.
                    cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "business", bi.ID, this.cfrmAdmin_LoginID);
                    this._serverTime = cfrmAdmin_WFList.ServerTime;

                    WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                    WorkflowObjectList temp2 = this.DataSourceSort(temp);
                    this.AddData(temp2);

                    this._signWork = "business";
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:linkBusiness_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }

        /// <summary>
        /// 按公司检索
        /// </summary>       
        private void linkCompany_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (OnlyInstantiated._OnlyList["frmQueryMerchandise"] != null)
                {
                    return;
                }
                // The company rows come from Common.GetCompany() and are shown in the same picker
                // type, with the same title, as the category search.
                DataTable dt =Common.GetCompany().Companys;
                
                frmQueryMerchandise fqm = new frmQueryMerchandise(dt, "流程类别");
                fqm.GetInfo += new Del_TwoParam(CompanyGetInfo);
                fqm.Show();

                OnlyInstantiated._OnlyList["frmQueryMerchandise"] = "true";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:linkCompany_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Picker callback for the company search. Like the type callback, it restores the cursor
        /// and buttons in a finally and lets errors reach the picker that raised it.
        /// </summary>
        private void CompanyGetInfo(object o1, object o2)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.StopButton(false);

                // Mode "company", with the picker's first value as the condition; o2 is not used.
                cfrmAdmin_WFList = WorkflowObjectList.GetAllWFList(DateTime.Now + "", DateTime.Now + "", "company", o1.ToString(), cfrmAdmin_LoginID);
                this._serverTime = cfrmAdmin_WFList.ServerTime;
                
                WorkflowObjectList temp = this.SetRights(this.cfrmAdmin_WFList,this._AdminsList);
                WorkflowObjectList temp2 = this.DataSourceSort(temp);
                this.AddData(temp2);

                this._signWork = "company";
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.StopButton(true);
            }
        }

        /// <summary>
        /// 多重查询
        /// </summary>
        private void linkMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Only one multi-criteria window can be open; its results are handled by the
                // callback below.
                if (OnlyInstantiated._OnlyList["frmMoreSearch"] != null)
                {
                    return;
                }
                frmMoreSearch fqm = new frmMoreSearch(this.cfrmAdmin_LoginID);
                // The callback only disables input and shows the loading indicator on the UI
                // thread. AddMoreSearchData runs the query on a new thread and undoes these
                // changes through BeginInvoke.
                fqm.GetInfo += new Del_OneParam(delegate(object o)
                {
                    this.Cursor = Cursors.WaitCursor;
                    this.StopButton(false);

                    this.gridStockBillList.Enabled = false;
                    this.pictureBox1.Visible = true;
                    this.label1.Visible = true;
                    this.StopButton(false);
                    this.dateApply.Enabled = false;

                    System.Threading.Thread Thread = new System.Threading.Thread(AddMoreSearchData);
                    Thread.Start(o);
                });
                
                fqm.Show();

                OnlyInstantiated._OnlyList["frmMoreSearch"] = "true";
                // Set when the window opens, not when a search finishes. Refurbish has no
                // "MoreSearch" case, so the next timed refresh reloads the initial list.
                this._signWork = "MoreSearch";
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:linkMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        #endregion

        /// <summary>
        ///分类管理员显示的流程
        /// </summary>
        private WorkflowObjectList DataSourceSort(WorkflowObjectList paramwf)
        {
            // Splits paramwf into four buckets by ResidualTime and joins them in the order far,
            // thirty-minute, ten-minute, expired. Each non-empty bucket except the far one is
            // preceded by a marker item, which AddData draws as a group row. Within a bucket, the
            // order follows paramwf.
            WorkflowObjectList farList = new WorkflowObjectList();//存储时间大于30分钟的
            WorkflowObjectList tenMinuteList = new WorkflowObjectList();//存储时间小于10分钟的
            WorkflowObjectList thirtyMinuteList = new WorkflowObjectList();//存储时间大于10小于30分钟的
            WorkflowObjectList expiredList = new WorkflowObjectList();//存储时间小于0分钟的
            WorkflowObjectList sortedList = new WorkflowObjectList();
            try
            {
                for (int i = 0; i < paramwf.Count; i++)
                {
                    double minutesLeft = this.ResidualTime(paramwf[i]);
                    // Boundaries: 0 or less is expired; above 0 up to 11 is the ten-minute group;
                    // above 11 up to 31 is the thirty-minute group; above 31 is far. For example,
                    // 5.5 goes to the ten-minute group, 31.0 to the thirty-minute group and 31.2
                    // to far. Returned cases (100) land in far, and unlisted states (0) land in
                    // expired.
                    if (minutesLeft <= 0)
                    {
                        expiredList.Add(paramwf[i]);
                    }
                    else if ((minutesLeft > 0) && (minutesLeft <= 11))
                    {
                        tenMinuteList.Add(paramwf[i]);
                    }
                    else if ((minutesLeft > 11) && (minutesLeft <= 31))
                    {
                        thirtyMinuteList.Add(paramwf[i]);
                    }
                    else if (minutesLeft > 31)
                    {
                        farList.Add(paramwf[i]);
                    }
                }
                for (int i = 0; i < farList.Count; i++)
                {
                    sortedList.Add(farList[i]);
                }
                // Markers are bare WorkflowObject instances with only ID set. The far group gets
                // no marker and simply comes first.
                if (thirtyMinuteList.Count > 0)
                {
                    WorkflowObject wf30 = new WorkflowObject();
                    wf30.ID = "30sign";
                    sortedList.Add(wf30);
                }
                for (int i = 0; i < thirtyMinuteList.Count; i++)
                {
                    sortedList.Add(thirtyMinuteList[i]);
                }
                if (tenMinuteList.Count > 0)
                {
                    WorkflowObject wf10 = new WorkflowObject();
                    wf10.ID = "10sign";
                    sortedList.Add(wf10);
                }
                for (int i = 0; i < tenMinuteList.Count; i++)
                {
                    sortedList.Add(tenMinuteList[i]);
                }
                if (expiredList.Count > 0)
                {
                    WorkflowObject wfgq = new WorkflowObject();
                    wfgq.ID = "gqsign";
                    sortedList.Add(wfgq);
                }
                for (int i = 0; i < expiredList.Count; i++)
                {
                    sortedList.Add(expiredList[i]);
                }
            }
            catch (Exception eq)
            {
                // The buckets are filled before sortedList, so an error while measuring times
                // returns an empty list and AddData clears the grid.
                new WFMonitoringLog()
                {
                    Methods = "函数名:DataSourceSort(WorkflowObjectList paramwf),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                this.Cursor = Cursors.Default;
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return sortedList;
        }

        #region 计算所在流程状态剩余时间
        /// <summary>
        /// 计算所在流程状态剩余时间
        /// </summary>
        /// <returns>剩余分钟数，退回状态返回100，已结束返回-1</returns>
        public double ResidualTime(WorkflowObject paramwf)
        {
            // Returns the minutes from _serverTime to the deadline of the case's current step,
            // with fixed answers otherwise: 100 for returned states, -1 for finished ones and 0
            // for any type/state pair not listed. For example, type 0, state 1, with
            // GeneralManagerdatetime 10:45 and server time 10:30 gives 15, which DataSourceSort
            // puts in the thirty-minute group.
            if (paramwf.WorkflowType == 0)
            {
                if (paramwf.State == 2 || paramwf.State == 4 || paramwf.State == 6)
                {
                    return 100;
                }
                else if (paramwf.State == 7)
                {
                    return -1;
                }
                else if (paramwf.State == 0)
                {
                    // DateTime.Parse uses the current culture, and a deadline it cannot parse
                    // throws FormatException to the caller.
                    TimeSpan ts = DateTime.Parse(paramwf.ProductManagerdatetime) - this._serverTime;
                    return ts.TotalMinutes;
                }
                else if (paramwf.State == 1)
                {
                    TimeSpan ts = DateTime.Parse(paramwf.GeneralManagerdatetime) - this._serverTime;
                    return ts.TotalMinutes;
                }
                else if (paramwf.State == 3)
                {
                    TimeSpan ts = DateTime.Parse(paramwf.Financingdatetime) - this._serverTime;
                    return ts.TotalMinutes;
                }
                else if (paramwf.State == 5)
                {
                    TimeSpan ts = DateTime.Parse(paramwf.Enddatetime) - this._serverTime;
                    return ts.TotalMinutes;
                }
            }
            else if (paramwf.WorkflowType == 1)
            {
                // Type 1 has a single timed state: state 0 counts down to Enddatetime, state 1 is
                // finished and state 2 is returned.
                if (paramwf.State == 1)
                {
                    return -1;
                }
                else if (paramwf.State == 0)
                {
                    TimeSpan ts = DateTime.Parse(paramwf.Enddatetime) - this._serverTime;
                    return ts.TotalMinutes;
                }
                else if (paramwf.State == 2)
                {
                    return 100;
                }
            }
            else if (paramwf.WorkflowType == 2)
            {
                // Type 2 times state 0 against ProductManagerdatetime and state 1 against
                // Enddatetime; state 3 is finished.
                if (paramwf.State == 2 || paramwf.State == 4)
                {
                    return 100;
                }
                else if (paramwf.State == 0)
                {
                    TimeSpan ts = DateTime.Parse(paramwf.ProductManagerdatetime) - this._serverTime;
                    return ts.TotalMinutes;
                }
                else if (paramwf.State == 1)
                {
                    TimeSpan ts = DateTime.Parse(paramwf.Enddatetime) - this._serverTime;
                    return ts.TotalMinutes;
                }
                else if (paramwf.State == 3)
                {
                    return -1;
                }
            }
            else if (paramwf.WorkflowType == 3)
            {
                // Type 3 times states 0, 1 and 3 against the product manager, general manager and
                // end deadlines respectively; state 5 is finished.
                if (paramwf.State == 2 || paramwf.State == 4)
                {
                    return 100;
                }
                else if (paramwf.State == 0)
                {
                    TimeSpan ts = DateTime.Parse(paramwf.ProductManagerdatetime) - this._serverTime;

                    return ts.TotalMinutes;
                }
                else if (paramwf.State == 1)
                {
                    TimeSpan ts = DateTime.Parse(paramwf.GeneralManagerdatetime) - this._serverTime;
                    return ts.TotalMinutes;
                }
                else if (paramwf.State == 3)
                {
                    return (DateTime.Parse(paramwf.Enddatetime) - this._serverTime).TotalMinutes;
                }
                else if (paramwf.State == 5)
                {
                    return -1;
                }
            }
            // Reached by unknown types and unlisted states, such as type 0 with state 8.
            // DataSourceSort and AddData both treat 0 as expired.
            return 0;
        }
        #endregion

        /// <summary>
        /// 手机消息..发送
        /// </summary>
        private void MenuPhoneMessage_Click(object sender, EventArgs e)
        {
            try
            {
                bool isOK = false;                
                // Requires workflow_manage.PhoneMessage. Each selected row's case is passed to
                // SendPhoneMessage with its CurrentlyPerson, and rows whose column 6 matches no
                // case are skipped silently.
                ValidatedRights("workflow_manage.PhoneMessage", ref isOK, true);
                if (!isOK)
                {
                    return;
                }
                
                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount < 1)
                {
                    System.Windows.Forms.MessageBox.Show("请选择一列！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The loading indicator is reused with a sending text while the loop runs, then
                // hidden again once every selected row has been handled.
                this.pictureBox1.Visible = true;
                this.label1.Text = "数据正在发送中,请稍候……";
                this.label1.Visible = true;

                for (int i = 0; i < this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length; i++)
                {
                    // The selection region is read again on each pass; with single-row selection,
                    // the loop normally runs once.
                    int rowsIndex = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[i];

                    foreach (WorkflowObject item in this.cfrmAdmin_WFList)
                    {
                        if (item.WorkflowID.ToString() == this.gridStockBillList[rowsIndex, 6].Value + "")
                        {
                            SendPhoneMessage(item.CurrentlyPerson);
                            break;
                        }
                    }
                }
                this.pictureBox1.Visible = false;
                this.label1.Visible = false;
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:MenuPhoneMessage_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        private void sendMessage(object o)
        {

        }

        private void MenuInstantMessaging_Click(object sender, EventArgs e)
        {
            try
            {
                bool isOK = false;
                // Requires workflow_manage.InstantMessaging. Each matched case is sent the
                // composite string built below, not the raw CurrentlyPerson.
                ValidatedRights("workflow_manage.InstantMessaging", ref isOK, true);
                if (!isOK)
                {
                    return;
                }

                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount < 1)
                {
                    System.Windows.Forms.MessageBox.Show("为选中任何列!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                this.pictureBox1.Visible = true;
                this.label1.Text = "数据正在发送中,请稍候……";
                this.label1.Visible = true;

                for (int i = 0; i < this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length; i++)
                {
                    int rowsIndex = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[i];
                    foreach (WorkflowObject item in this.cfrmAdmin_WFList)
                    {
                        if (item.WorkflowID.ToString() == this.gridStockBillList[rowsIndex, 6].Value + "")
                        {
                            string currPerson = item.CurrentlyPerson;

                            // Recipients tagged "<@Many>" are IDs each followed by "$". Every ID
                            // listed in IsMoreWork is removed together with its "$". For example,
                            // CurrentlyPerson "<@Many>a$b$c$" with IsMoreWork "<@Many>a$b$"
                            // becomes "<@Many>c$".
                            if (currPerson.IndexOf("<@Many>") >= 0)
                            {//直接压入解析的字符串，到即时通讯里解析
                                string IspersonWork = item.IsMoreWork.Replace("<@Many>", "");

                                string[] IspersonWorkList = IspersonWork.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);

                                foreach (string Issperson in IspersonWorkList)
                                {
                                    currPerson = currPerson.Replace(Issperson + "$", "");
                                }
                                // When a single "$" remains, the last ID is unwrapped, so
                                // "<@Many>c$" becomes "c". With two or more IDs left, the tagged
                                // list is sent as it is.
                                if (CharCount(currPerson, "$") == 1)
                                {
                                    currPerson = currPerson.Replace("<@Many>", "");
                                    currPerson = currPerson.Replace("$", "");
                                }
                            }

                            // A fixed prefix, the WorkflowID, the literal Null, the recipients and
                            // FromPerson are joined, each followed by "::".
                            currPerson = "boyuPurchaseApply::" + item.WorkflowID.ToString()
                                + "::Null::"
                                + currPerson + "::" + item.FromPerson + "::";

                            SendInstantMessaging(currPerson);
                            break;
                        }
                    }
                }
                this.pictureBox1.Visible = false;
                this.label1.Visible = false;
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:MenuInstantMessaging_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void menuMessageBox_Click(object sender, EventArgs e)
        {
            try
            {
                bool isOK = false;                
                // Requires workflow_manage.MessageBox. Like the phone action, it passes each
                // matched case's raw CurrentlyPerson.
                ValidatedRights("workflow_manage.MessageBox", ref isOK, true);
                if (!isOK)
                {
                    return;
                }
                
                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount < 1)
                {
                    System.Windows.Forms.MessageBox.Show("为选中任何列!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                this.pictureBox1.Visible = true;
                this.label1.Text = "数据正在发送中,请稍候……";
                this.label1.Visible = true;

                for (int i = 0; i < this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length; i++)
                {
                    int rowsIndex = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[i];

                    foreach (WorkflowObject item in this.cfrmAdmin_WFList)
                    {
                        if (item.WorkflowID.ToString() == this.gridStockBillList[rowsIndex, 6].Value + "")
                        {
                            SendMessageBox(item.CurrentlyPerson);
                            break;
                        }
                    }
                }
                this.pictureBox1.Visible = false;
                this.label1.Visible = false;
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:menuMessageBox_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 路由节点..选中流程
        /// </summary>
        private void MenuRouting_Click(object sender, EventArgs e)
        {
            try
            {
                bool isOK = false;
                // Requires workflow_manage.Routing. The action returns quietly while a person
                // picker is open, because the person search uses the same singleton key.
                this.ValidatedRights("workflow_manage.Routing", ref isOK, true);
                if (!isOK)
                {
                    return;
                }
                if (OnlyInstantiated._OnlyList["frmQueryPersion"] != null)
                {
                    return;
                }

                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                // Acts only when exactly one row below the header is selected; any other selection
                // does nothing.
                if (rowCount == 1)
                {
                    int rowsIndex = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[0];
                    if (rowsIndex > 0)
                    {
                        foreach (WorkflowObject item in this.cfrmAdmin_WFList)
                        {
                            if (gridStockBillList[rowsIndex, 6].Value + "" == item.WorkflowID.ToString())
                            {
                                // Multi-recipient cases and cases in returned states 2, 4, 6 and 8
                                // are refused before the confirmation. When no case matches,
                                // neither check applies and the action goes on to the
                                // confirmation.
                                if (item.CurrentlyPerson.IndexOf("<@Many>") >= 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("多送达人时，不能使用此功能", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                                if (item.State == 2 || item.State == 4 || item.State == 6 || item.State == 8)
                                {
                                    System.Windows.Forms.MessageBox.Show("退回状态，不能使用此功能", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                        }

                        if (System.Windows.Forms.MessageBox.Show("是否确定路由选中的流程？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == DialogResult.No)
                        {
                            return;
                        }

                        // The case is read now: a refresh or query while the picker is open
                        // rebuilds the grid, and the row index then names another row.
                        System.Guid workflowId = new Guid(gridStockBillList[rowsIndex, 6].Value + "");
                        frmQueryPersion frm = new frmQueryPersion("admin");
                        // The picker's rows become the new recipients. One row gives "col0_col4";
                        // several give "<@Many>" followed by "col0_col4$" for each row, for
                        // example "<@Many>a_x$b_y$". An empty table gives an empty string.
                        frm.GetInfo += new Del_OneParam(delegate(object o)
                        {
                            try
                            {
                                DataTable d = (DataTable)o;
                                string currPerson = "";

                                if (d.Rows.Count == 1)
                                {
                                    currPerson = d.Rows[0][0] + "_" + d.Rows[0][4];
                                }
                                if (d.Rows.Count > 1)
                                {
                                    currPerson = "<@Many>";
                                    foreach (DataRow dr in d.Rows)
                                    {

                                        currPerson += dr[0] + "_" + dr[4] + "$";
                                    }
                                }
                                string xs;
                                xs = "<?xml version=\"1.0\" encoding=\"gb2312\" ?>"
                                + "<data>"
                                + "    <type type=\"luyou\" />"
                                + "    <param wfid=\"" + workflowId.ToString() + "\" jid=\"" + this.cfrmAdmin_LoginID + "\" remark=\"\" sourceType=\"计算机ERP程序\" curr=\"" + currPerson + "\" />"
                                + "</data>";
                                // The routing command is sent first, and then the monitoring store
                                // gets the same recipients. Inside this anonymous method, this
                                // refers to the admin form, so a successful routing closes the
                                // form before the success message appears.
                                WorkflowObject.FlowAdmin("luyou", xs);
                                WorkflowMonitoringStatic.SetFlowPerson(workflowId.ToString(), currPerson);//设置监控流程的当前操作人

                                this.Close();
                                System.Windows.Forms.MessageBox.Show("节点路由成功！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            catch (Exception ex)
                            {
                                // Errors here are shown but not logged, and the admin form stays
                                // open.
                                System.Windows.Forms.MessageBox.Show(ex.Message);
                            }
                            
                        });
                        frm.Show();
                        OnlyInstantiated._OnlyList["frmQueryPersion"] = "true";
                    }
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:MenuRouting_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 废除流程 
        /// </summary>
        private void MenuAbolish_Click(object sender, EventArgs e)
        {
            // Requires workflow_manage.Abolish, one selected data row and a reason from
            // frmReviewIdea. For a purchase case ("cgsq") the admin may also reject its purchase
            // orders, which needs the cgsqd.Reject right. The case is then rejected, monitoring is
            // cleared and the row is removed from the grid.
            try
            {
                bool isOK = false;
                this.ValidatedRights("workflow_manage.Abolish", ref isOK, true);
                if (!isOK)
                {
                    return;
                }
                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount == 1)
                {
                    int rowsIndex = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[0];
                    // Row 0 is the header, so rowsIndex > 0 limits the action to rows below it.
                    if (rowsIndex > 0)
                    {
                        if (System.Windows.Forms.MessageBox.Show("流程一旦废除将无法显示,是否确定废除流程!", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == DialogResult.No)
                        {
                            return;
                        }

                        // fri.Idea supplies the reason, which is escaped and placed in the remark
                        // attribute of the reject command below.
                        frmReviewIdea fri = new frmReviewIdea();
                        if (fri.ShowDialog() != DialogResult.OK) return;
                        foreach (WorkflowObject item in this.cfrmAdmin_WFList)
                        {
                            // Cases are matched on the hidden ID as elsewhere. Only purchase
                            // cases, whose business TypeSign starts with "cgsq", are offered the
                            // option of rejecting their orders too.
                            if (item.WorkflowID.ToString() == this.gridStockBillList[rowsIndex, 6].Value+"")
                            {
                                if (item.BusinessObject.TypeSign.IndexOf("cgsq") == 0)
                                {
                                    if (System.Windows.Forms.MessageBox.Show("是否确定同时废除采购单!", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                                    != DialogResult.Yes)
                                    {
                                        // Answering No only skips the purchase orders. The case
                                        // itself is still abolished below.
                                        break;
                                    }
                                    // Rejecting the orders needs a second right. Without
                                    // cgsqd.Reject the method returns, so the case itself is not
                                    // abolished either.
                                    isOK = false;
                                    this.ValidatedRights("cgsqd.Reject", ref isOK, true);
                                    if (!isOK)
                                    {
                                        return;
                                    }
                                    // Every attachment mapped to BUS_PurchaseOrders is rejected by
                                    // its Foreignkey, with one call for each.
                                    foreach (Accessories items in item.AccessoriesLists)
                                    {
                                        if (items.MappingTable == "BUS_PurchaseOrders")
                                        {
                                            // Orders are rejected after the reason dialog, so
                                            // cancelling it leaves them untouched.
                                            PurchaseApplyObject.PurchaseApply.RejectFlow(items.Foreignkey,cfrmAdmin_LoginID);
                                        }
                                    }
                                }
                                break;
                            }
                        }
                        {
                            // This block runs whether or not a case matched. The reject command
                            // uses the ID from column 6 directly; monitoring for that ID is then
                            // cleared and the row is removed. cfrmAdmin_WFList still holds the
                            // case until the next query replaces it.
                            string xs;
                            xs = "<?xml version=\"1.0\" encoding=\"gb2312\" ?>"
                               + "<data>"
                               + "    <type type=\"reject\" />"
                               + "    <param wfid=\"" + this.gridStockBillList[rowsIndex, 6].Value + "\" jid=\"" + cfrmAdmin_LoginID + "\" remark=\"" + System.Security.SecurityElement.Escape(fri.Idea) + "\" sourceType=\"计算机ERP程序\" />"
                               + "</data>";
                            WorkflowObject.FlowAdmin("reject", xs);
                            WorkflowMonitoringStatic.SetWorkflowList(this.gridStockBillList[rowsIndex, 6].Value + "", "", "", true, "");//设置监控流程的当前操作人
                            this.gridStockBillList.Rows.Remove(rowsIndex);
                        }
                    }
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:MenuAbolish_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 流程挫时
        /// </summary>
        private void MenuTime_Click(object sender, EventArgs e)
        {
            try
            {
                bool isOK = false;
                // Requires workflow_manage.Time. Cases in returned states 2, 4, 6 and 8 are
                // refused before any minutes are asked for.
                this.ValidatedRights("workflow_manage.Time", ref isOK, true);
                if (!isOK)
                {
                    return;
                }
                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount == 1)
                {
                    int rowsIndex = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[0];
                    if (rowsIndex > 0)
                    {
                        foreach (WorkflowObject item in this.cfrmAdmin_WFList)
                        {
                            if (item.WorkflowID.ToString() == this.gridStockBillList[rowsIndex, 6].Value +"")
                            {
                                if (item.State == 2 || item.State == 4 || item.State == 6 || item.State == 8)
                                {
                                    System.Windows.Forms.MessageBox.Show("被退回的流程不用变更时间!", "系统提示");
                                    return;
                                }
                            }
                        }
                        
                        string time = null;
                        int times = 0;
                        bool parsed = false;
                        // Minutes are signed, following the prompt: 30 adds thirty minutes and -15
                        // removes fifteen.
                        time = Microsoft.VisualBasic.Interaction.InputBox("增加时间输入正数，减少时间输入负数：", "请输入时长(分钟)", "", 300, 300);

                        // An empty reply ends the action; InputBox also returns an empty string
                        // when the user cancels.
                        if (time.Length < 1)
                            return;

                        try
                        {
                            // int.Parse rejects text such as "1.5" or "abc", and those replies
                            // lead to the integer message.
                            times = int.Parse(time);
                            parsed = true;
                            frmReviewIdea fri = new frmReviewIdea();
                            if (fri.ShowDialog() == DialogResult.OK)
                            {
                                string xs;
                                xs = "<?xml version=\"1.0\" encoding=\"gb2312\" ?>"
                                   + "<data>"
                                   + "    <type type=\"flowtime\" />"
                                   + "    <param wfid=\"" + this.gridStockBillList[rowsIndex, 6].Value + "\" jid=\"" + this.cfrmAdmin_LoginID + "\" remark=\"" + System.Security.SecurityElement.Escape(fri.Idea) + "\" sourceType=\"计算机ERP程序\" vtime=\"" + times + "\" />"
                                   + "</data>";
                                // The server replies with the case, whose Enddatetime is the new
                                // deadline. That value goes to the monitoring store, and Refurbish
                                // then repeats the last query so the grid shows the shifted times.
                                string endtime = WorkflowObject.FlowAdmin("flowtime", xs).Enddatetime;
                                WorkflowMonitoringStatic.SetFlowEndTime(this.gridStockBillList[rowsIndex, 6].Value + "", endtime);//得到修改时间后的流程结束时间.记录到监控数据库表
                                this.Refurbish(sender, e);
                            }
                        }
                        // Only a failed parse means the input is no integer; a later failure goes
                        // on to the handler below, which logs and shows it.
                        catch when (!parsed)
                        {
                            System.Windows.Forms.MessageBox.Show("输入的不是整数!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:MenuTime_Click(object sender, EventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void MenuStop_Click(object sender, EventArgs e)
        {
            try
            {
                bool isOK = false;
                // Requires workflow_manage.Stop. The action clears the case's monitoring entry
                // with the same call the abolish action uses, but changes neither the case nor the
                // grid.
                this.ValidatedRights("workflow_manage.Stop", ref isOK, true);
                if (!isOK)
                {
                    return;
                }
                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount == 1)
                {
                    int rowsIndex = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[0];
                    if (rowsIndex > 0)
                    {
                        if (System.Windows.Forms.MessageBox.Show("是否对选中的流程停止监控?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                                             == DialogResult.No)
                        {
                            return;
                        }
                        WorkflowMonitoringStatic.SetWorkflowList(this.gridStockBillList[rowsIndex, 6].Value + "", "", "", true, "");//设置监控流程的当前操作人
                        System.Windows.Forms.MessageBox.Show("停止成功！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:MenuStop_Click(object sender, PaintEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ToolStripMenuItem_Clear_Click(object sender, EventArgs e)
        {
            try
            {
                bool isOK = false;
                // Requires workflow_manage.Clear. A row that matches no case leaves the loop
                // without doing anything.
                this.ValidatedRights("workflow_manage.Clear", ref isOK, true);
                if (!isOK)
                {
                    return;
                }
                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount == 1)
                {
                    int rowsIndex = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[0];
                    if (rowsIndex > 0)
                    {
                        foreach (WorkflowObject item in this.cfrmAdmin_WFList)
                        {
                            if (this.gridStockBillList[rowsIndex, 6].Value + "" == item.WorkflowID.ToString())
                            {

                                // This is the reverse of the routing check: only cases whose
                                // CurrentlyPerson carries "<@Many>" can be cleared.
                                if (item.CurrentlyPerson.IndexOf("<@Many>") < 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("此功能只适合多送达人", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                                if (item.State == 2 || item.State == 4 || item.State == 6 || item.State == 8)
                                {
                                    System.Windows.Forms.MessageBox.Show("退回状态，不能使用此功能", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                                if (System.Windows.Forms.MessageBox.Show("是否清空当前送达人?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                                                     == DialogResult.No)
                                {
                                    return;
                                }
                                // The reason is escaped and placed in the remark of the clearflow
                                // command. Cancelling the dialog sends nothing, but the loop still
                                // ends.
                                frmReviewIdea fri = new frmReviewIdea();
                                if (fri.ShowDialog() == DialogResult.OK)
                                {
                                    string xs;
                                    xs = "<?xml version=\"1.0\" encoding=\"gb2312\" ?>"
                                   + "<data>"
                                   + "    <type type=\"clearflow\" />"
                                   + "    <param wfid=\"" + this.gridStockBillList[rowsIndex, 6].Value + "\" jid=\"" + cfrmAdmin_LoginID + "\" remark=\"" + System.Security.SecurityElement.Escape(fri.Idea) + "\" sourceType=\"计算机ERP程序\" />"
                                   + "</data>";
                                    // Sends the clearflow command, then writes the CurrentlyPerson
                                    // held in the local list to the monitoring store; that value
                                    // was read before the command. The last query is then
                                    // refreshed.
                                    WorkflowObject.FlowAdmin("clearflow", xs);
                                    WorkflowMonitoringStatic.SetFlowPerson(this.gridStockBillList[rowsIndex, 6].Value + "", item.CurrentlyPerson);//设置监控流程的当前操作人
                                    this.Refurbish(sender, e);
                                    System.Windows.Forms.MessageBox.Show("操作成功!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:ToolStripMenuItem_Clear_Click(object sender, PaintEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #region MenuItem_Sign

        /// <summary>
        /// 插入标记
        /// </summary>
        private void MenuItem_Sign_Click(object sender, EventArgs e)
        {
            try
            {
                // No right check guards this action. It saves a coloured mark with a remark for
                // the selected case and paints the row immediately.
                int rowCount = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount == 1)
                {
                    int rowsIndex = this.gridStockBillList.Selection.GetSelectionRegion().GetRowsIndex()[0];

                    if (rowsIndex > 0)
                    {
                        string remark = Microsoft.VisualBasic.Interaction.InputBox("50个字之内:"
                            , "请输入标记内容:", "", 100, 100);

                        // The limit is checked by length: 49 characters pass and 50 are refused.
                        // An empty reply, such as the one returned on Cancel, passes and leads on
                        // to the colour dialog.
                        if (remark.Length >= 50)
                        {
                            System.Windows.Forms.MessageBox.Show("内容请控制在50个字之内", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        // A cancelled colour dialog ends the action before anything is saved.
                        ColorDialog dig = new ColorDialog();
                        DialogResult dr = dig.ShowDialog();
                        if (dr != DialogResult.OK)
                            return;

                        // The mark stores the chosen RGB, the case ID from column 6, the
                        // administrator's login and the remark, and Save persists it.
                        WorkflowColor wfc = new WorkflowColor();
                        wfc.ColorRed = Convert.ToInt32(dig.Color.R);
                        wfc.ColorBlue = Convert.ToInt32(dig.Color.B);
                        wfc.ColorGreen = Convert.ToInt32(dig.Color.G);

                        wfc.Wfguid = this.gridStockBillList[rowsIndex, 6].Value + "";
                        wfc.Workperson = cfrmAdmin_LoginID;
                        wfc.Remark = remark;
                        wfc.Save();

                        Cell c = new Cell();
                        c.ForeColor = System.Drawing.Color.FromArgb(103, 103, 103);
                        c.BackColor = dig.Color;

                        // The row is painted directly here, with the remark alone as its tooltip.
                        // The next AddData repaints it from _WFColor with both the remark and
                        // WorkPersonName.
                        for (int i = 0; i < this.gridStockBillList.Columns.Count; i++)
                        {
                            this.gridStockBillList[rowsIndex, i].View = c;
                            this.gridStockBillList[rowsIndex, i].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
                            gridStockBillList[rowsIndex, i].ToolTipText = remark;
                        }
                        // Stored under the case ID so later rebuilds keep the mark without a
                        // reload; any earlier mark for the same case is replaced.
                        _WFColor[wfc.Wfguid] = wfc;
                    }
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:MenuItem_Sign_Click(object sender, PaintEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        private void MenuItem_View_Click(object sender, EventArgs e)
        {
            // Paints every row that the monitoring store knows in red and lists its recipients in
            // the tooltip. The lookup uses the value in column 6, which is "ID" in the header row
            // and empty in a group row.
            Hashtable all = PurchaseApplyObject.WorkflowMonitoringStatic.GetWorkflowList().WorkflowList;

            for (int i = 0; i < this.gridStockBillList.Rows.Count; i++)
            {
                // ?. guards against a missing cell, and appending "" turns a null value into an
                // empty-string key.
                if (all[this.gridStockBillList[i, 6]?.Value + ""] != null)
                {
                    MonitoringParams ms = (MonitoringParams)(all[this.gridStockBillList[i, 6].Value + ""]);

                    string str = "接受消息的人是：";

                    // Recipients tagged "<@Many>" are split on "$", and each name is placed on its
                    // own line. A single recipient's name follows the prefix on the same line.
                    if (ms.WorkPerson.IndexOf("<@Many>") >= 0)
                    {
                        string[] strs = ms.WorkPerson.Replace("<@Many>", "").Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string s in strs)
                        {
                            str += "\n" + Common.GetJidName(s).JidName;
                        }
                    }
                    else
                    {
                        str += Common.GetJidName(ms.WorkPerson).JidName;
                    }

                    Cell c = new SourceGrid.Cells.Views.Cell();
                    c.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
                    c.BackColor = System.Drawing.Color.FromArgb(255, 0, 0);
                    // Every column, including the hidden ID, gets the red view and the recipient
                    // tooltip.
                    for (int j = 0; j < this.gridStockBillList.Columns.Count; j++)
                    {
                        this.gridStockBillList[i, j].View = c;
                        this.gridStockBillList[i, j].AddController(ToolTipText.Default);
                        gridStockBillList[i, j].ToolTipText = str;
                    }
                }
            }
            // Refresh repaints the grid immediately, because views and tooltips were swapped on
            // cells that already exist.
            this.gridStockBillList.Refresh();
        }

        private void ToolStripMenuItem_Node_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 字符串在另一个字符串中出现的次数
        /// </summary>
        /// <param name="str"></param>
        /// <param name="ch"></param>
        /// <returns></returns>
        public static int CharCount(string str, string ch)
        {
            // Counts non-overlapping occurrences by recursing on the text after each match:
            // CharCount("a$b$", "$") is 1 + CharCount("b$") = 1 + 1 + CharCount("") = 2. ch must
            // not be empty, because an empty string is found at index 0 and the remaining text
            // would never shrink.
            int i = 0;
            if (str.IndexOf(ch) >= 0)
            {
                i++;
                i += CharCount(str.Substring(str.IndexOf(ch) + ch.Length), ch);
            }
            return i;
        }

        #region 设置权限
        private WorkflowObjectList SetRights(WorkflowObjectList source, AdminsList adm)
        {
            try
            {
                // Keeps the cases that any admin row grants. An admin row with Companyid "all" and
                // Businessrights "-1" grants everything, and the source list is returned as it is.
                // Otherwise a case is kept when its business matches under company "all", its
                // company matches under business "-1", or both company and business match.
                WorkflowObjectList newwoblist = new WorkflowObjectList();

                Hashtable ht = new Hashtable();
                // Admin rows drive the outer loop, so kept cases appear grouped by the first row
                // that grants them. For example, rows (C1, -1) then (all, B2) over cases x(C1,B1),
                // y(C2,B2), z(C1,B2) give x, z, y.
                foreach (Admins a in adm)
                {
                    foreach (WorkflowObject o in source)
                    {
                        // The full-access check sits inside the case loop, so with an empty source
                        // it is never reached and an empty new list is returned, which also shows
                        // no cases.
                        if (a.Companyid == "all" && a.Businessrights == "-1")
                        {
                            //a.Companyid == "all" && a.Businessrights == "-1"：全部公司，全部类型
                            return source;
                        }
                        if (a.Companyid == "all" && o.BusinessID == a.Businessrights)
                        {//a.Companyid == "all" && o.BusinessID == a.Businessrights 无公司权限，有某项流程的权限
                            // ht removes duplicates by case ID; only its null test matters, not
                            // the value stored.
                            if (ht[o.ID] == null)
                            {
                                newwoblist.Add(o);
                                ht[o.ID] = o.WorkflowID;
                            }
                        }
                        else if (a.Businessrights == "-1" && o.CompanyID == a.Companyid)
                        {//a.Businessrights == "-1" && o.CompanyID == a.Companyid 无业务权限，有某个公司的权限
                            if (ht[o.ID] == null)
                            {
                                newwoblist.Add(o);
                                ht[o.ID] = o.ID;
                            }
                        }
                        else if (o.CompanyID == a.Companyid && o.BusinessID == a.Businessrights)
                        {//o.CompanyID == a.Companyid && o.BusinessID == a.Businessrights有业务权限和公司权限
                            if (ht[o.ID] == null)
                            {
                                newwoblist.Add(o);
                                ht[o.ID] = o.ID;
                            }
                        }
                    }
                }
                // An empty AdminsList yields an empty list, so the grid shows only its header.
                return newwoblist;
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:SetRights(WorkflowObjectList source,AdminsList adm),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // After a logged error the result is also an empty list, and the next redraw empties
            // the grid.
            return new WorkflowObjectList();
        }
        #endregion

        #region 复杂查询
        private void AddMoreSearchData(object o)
        {
            try
            {
                // Runs on the worker thread started by the multi-search callback; only the server
                // call happens on this thread.
                MoreSearchParam ms = (MoreSearchParam)o;
                WorkflowObjectList temp = null;
                try
                {
                    temp = WorkflowObjectList.GetMoreSearch(ms);
                }
                finally
                {
                    // All grid and field updates stay inside this delegate so they run on the UI
                    // thread. It also runs when the query throws (temp stays null), so the
                    // controls come back; the catch below reports the error.
                    this.BeginInvoke(new Del_NotParam(delegate()
                    {
                        // A non-empty result replaces the list and is filtered, grouped and drawn.
                        // An empty result only shows "未找到相关流程" and leaves the previous list and
                        // grid in place. _signWork is not changed here.
                        if (temp != null && temp.Count > 0)
                        {
                            this.cfrmAdmin_WFList = temp;
                            this._serverTime = temp.ServerTime;
                            WorkflowObjectList temp2 = this.SetRights(this.cfrmAdmin_WFList, this._AdminsList);
                            WorkflowObjectList temp3 = this.DataSourceSort(temp2);
                            this.AddData(temp3);
                        }
                        else if (temp != null)
                        {
                            System.Windows.Forms.MessageBox.Show("未找到相关流程");
                        }
                        this.Cursor = Cursors.Default;
                        this.gridStockBillList.Enabled = true;
                        this.pictureBox1.Visible = false;
                        this.label1.Visible = false;
                        this.StopButton(true);
                        this.dateApply.Enabled = true;
                    }));
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:AddMoreSearchData(object o ),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region 刷新
        private void timeRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                // Runs Refurbish on each tick of the ten-minute timer. Errors that reach this
                // handler are logged and shown.
                this.Refurbish(sender, e);
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:timeRefresh_Tick(object sender, EventArgs e)),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void Refurbish(object sender, EventArgs e)
        {
            // Repeats the query named by _signWork. The company, business, type and person cases
            // reopen their pickers instead of reusing the last choice, and the business picker is
            // modal. The "all" case checks the right again.
            switch (this._signWork)
            {
                case "company":
                    this.linkCompany_LinkClicked(sender, new LinkLabelLinkClickedEventArgs(new LinkLabel.Link()));
                    break;
                case "business":
                    this.linkBusiness_LinkClicked(sender, new LinkLabelLinkClickedEventArgs(new LinkLabel.Link()));
                    break;
                case "type":
                    this.linkType_LinkClicked(sender, new LinkLabelLinkClickedEventArgs(new LinkLabel.Link()));
                    break;
                case "person":
                    this.linkXG_LinkClicked(sender, new LinkLabelLinkClickedEventArgs(new LinkLabel.Link()));
                    break;
                case "applydate":
                    this.dateApply_ValueChanged(sender, e);
                    break;
                case "30minute":
                    this.btn30Minute_Click(sender, e);
                    break;
                case "10minute":
                    this.btn10Minute_Click(sender, e);
                    break;
                case "errand":
                    this.btnErrand_Click(sender, e);
                    break;
                case "today":
                    this.btnToday_Click(sender, e);
                    break;
                case "now":
                    this.btnNow_Click(sender, e);
                    break;
                case "history":
                    this.btnHistory_Click(sender, e);
                    break;
                case "all":
                    this.btnAll_Click(sender, e);
                    break;
                default:
                    // The default branch covers "init", "doubledate", "MoreSearch" and any other
                    // value. It starts a new load thread and restarts initData, which redraws the
                    // ungrouped initial list once the thread ends.
                    this._thread = new System.Threading.Thread(new System.Threading.ThreadStart(SetDataSource));
                    this._thread.Start();
                    this.initData.Start();
                    break;
            }

        }
        #endregion
        /// <summary>
        /// 冻结按扭
        /// </summary>

        private void StopButton(bool isEnabled)
        {
            try
            {
                // Only direct children of the form whose exact type is Button or LinkLabel are
                // toggled. The grid, labels and picture box are left alone, and dateApply is set
                // separately below.
                foreach (System.Windows.Forms.Control cnt in this.Controls)
                {
                    if (cnt.GetType().ToString() == "System.Windows.Forms.Button")
                    {
                        cnt.Enabled = isEnabled;
                    }
                    if (cnt.GetType().ToString() == "System.Windows.Forms.LinkLabel")
                    {
                        cnt.Enabled = isEnabled;
                    }
                }
                this.dateApply.Enabled = isEnabled;
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:StopButton(bool isEnabled),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void gridStockBillList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // A right-click replaces the selection with the row under the pointer before the
                // context menu acts on it. sender is a CellContext because AddData attaches this
                // handler through the CustomEvents controller.
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    SourceGrid.CellContext context = (SourceGrid.CellContext)sender;
                    this.gridStockBillList.Selection.ResetSelection(false);
                    this.gridStockBillList.Selection.SelectRow(context.Position.Row, true);
                }
            }
            catch (Exception eq)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:gridStockBillList_MouseDown(object sender, MouseEventArgs e),类名：frmAdmin,登陆人：" + cfrmAdmin_LoginID + ")。",
                    Exceptions = eq.Message.Length > 950 ? eq.Message.Substring(0, 950) : eq.Message,
                    Field = eq.Source
                }.Save();
                System.Windows.Forms.MessageBox.Show(eq.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        ///<summary>
        ///资源回收
        ///</summary>
        private void frmAdmin_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Removes the form's singleton entry so the form can be opened again; any failure
                // here is ignored.
                OnlyInstantiated._OnlyList.Remove("frmAdmin");
            }
            catch (Exception)
            { }
        }

        #region 窗体设计器生成的代码
        /// <summary>
        /// Disposes the designer container, which holds the context menu, the tooltip and both
        /// timers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the context-menu items are wired to their handlers and attached to the
        /// grid, query buttons sit in a row under the grid with search links below them, and
        /// timeRefresh is set to 600000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdmin));
            this.menuOversight = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuPhoneMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuInstantMessaging = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMessageBox = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuRouting = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuAbolish = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuTime = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuStop = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Sign = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAll = new System.Windows.Forms.Button();
            this.btnNow = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.initData = new System.Windows.Forms.Timer(this.components);
            this.btnToday = new System.Windows.Forms.Button();
            this.btnErrand = new System.Windows.Forms.Button();
            this.btn30Minute = new System.Windows.Forms.Button();
            this.btn10Minute = new System.Windows.Forms.Button();
            this.btnHistory = new System.Windows.Forms.Button();
            this.linkXG = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.dateApply = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.linkType = new System.Windows.Forms.LinkLabel();
            this.linkBusiness = new System.Windows.Forms.LinkLabel();
            this.linkCompany = new System.Windows.Forms.LinkLabel();
            this.timeRefresh = new System.Windows.Forms.Timer(this.components);
            this.gridStockBillList = new SourceGrid.Grid();
            this.linkMore = new System.Windows.Forms.LinkLabel();
            this.ToolStripMenuItem_Node = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOversight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuOversight
            // 
            this.menuOversight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuPhoneMessage,
            this.MenuInstantMessaging,
            this.menuMessageBox,
            this.MenuRouting,
            this.MenuAbolish,
            this.MenuTime,
            this.MenuStop,
            this.ToolStripMenuItem_Clear,
            this.MenuItem_Sign,
            this.MenuItem_View,
            this.ToolStripMenuItem_Node});
            this.menuOversight.Name = "menuOversight";
            this.menuOversight.Size = new System.Drawing.Size(185, 268);
            // 
            // MenuPhoneMessage
            // 
            this.MenuPhoneMessage.Image = ((System.Drawing.Image)(resources.GetObject("MenuPhoneMessage.Image")));
            this.MenuPhoneMessage.Name = "MenuPhoneMessage";
            this.MenuPhoneMessage.Size = new System.Drawing.Size(184, 22);
            this.MenuPhoneMessage.Text = "发送手机短信提醒(&T)";
            this.MenuPhoneMessage.Click += new System.EventHandler(this.MenuPhoneMessage_Click);
            // 
            // MenuInstantMessaging
            // 
            this.MenuInstantMessaging.Image = ((System.Drawing.Image)(resources.GetObject("MenuInstantMessaging.Image")));
            this.MenuInstantMessaging.Name = "MenuInstantMessaging";
            this.MenuInstantMessaging.Size = new System.Drawing.Size(184, 22);
            this.MenuInstantMessaging.Text = "发送即时通讯提醒(&X)";
            this.MenuInstantMessaging.Click += new System.EventHandler(this.MenuInstantMessaging_Click);
            // 
            // menuMessageBox
            // 
            this.menuMessageBox.Image = ((System.Drawing.Image)(resources.GetObject("menuMessageBox.Image")));
            this.menuMessageBox.Name = "menuMessageBox";
            this.menuMessageBox.Size = new System.Drawing.Size(184, 22);
            this.menuMessageBox.Text = "弹出对话框提醒(&M)";
            this.menuMessageBox.Click += new System.EventHandler(this.menuMessageBox_Click);
            // 
            // MenuRouting
            // 
            this.MenuRouting.Image = ((System.Drawing.Image)(resources.GetObject("MenuRouting.Image")));
            this.MenuRouting.Name = "MenuRouting";
            this.MenuRouting.Size = new System.Drawing.Size(184, 22);
            this.MenuRouting.Text = "节点路由(&N)";
            this.MenuRouting.Click += new System.EventHandler(this.MenuRouting_Click);
            // 
            // MenuAbolish
            // 
            this.MenuAbolish.Image = ((System.Drawing.Image)(resources.GetObject("MenuAbolish.Image")));
            this.MenuAbolish.Name = "MenuAbolish";
            this.MenuAbolish.Size = new System.Drawing.Size(184, 22);
            this.MenuAbolish.Text = "废除流程(&A)";
            this.MenuAbolish.Click += new System.EventHandler(this.MenuAbolish_Click);
            // 
            // MenuTime
            // 
            this.MenuTime.Image = ((System.Drawing.Image)(resources.GetObject("MenuTime.Image")));
            this.MenuTime.Name = "MenuTime";
            this.MenuTime.Size = new System.Drawing.Size(184, 22);
            this.MenuTime.Text = "流程挫时(&C)";
            this.MenuTime.Click += new System.EventHandler(this.MenuTime_Click);
            // 
            // MenuStop
            // 
            this.MenuStop.Image = ((System.Drawing.Image)(resources.GetObject("MenuStop.Image")));
            this.MenuStop.Name = "MenuStop";
            this.MenuStop.Size = new System.Drawing.Size(184, 22);
            this.MenuStop.Text = "停止监控(&S)";
            this.MenuStop.Click += new System.EventHandler(this.MenuStop_Click);
            // 
            // ToolStripMenuItem_Clear
            // 
            this.ToolStripMenuItem_Clear.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItem_Clear.Image")));
            this.ToolStripMenuItem_Clear.Name = "ToolStripMenuItem_Clear";
            this.ToolStripMenuItem_Clear.Size = new System.Drawing.Size(184, 22);
            this.ToolStripMenuItem_Clear.Text = "清空送达人(&Q)";
            this.ToolStripMenuItem_Clear.Click += new System.EventHandler(this.ToolStripMenuItem_Clear_Click);
            // 
            // MenuItem_Sign
            // 
            this.MenuItem_Sign.Image = ((System.Drawing.Image)(resources.GetObject("MenuItem_Sign.Image")));
            this.MenuItem_Sign.Name = "MenuItem_Sign";
            this.MenuItem_Sign.Size = new System.Drawing.Size(184, 22);
            this.MenuItem_Sign.Text = "插入标记(&N)";
            this.MenuItem_Sign.Click += new System.EventHandler(this.MenuItem_Sign_Click);
            // 
            // MenuItem_View
            // 
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Size = new System.Drawing.Size(184, 22);
            this.MenuItem_View.Text = "显示受监控流程";
            this.MenuItem_View.Click += new System.EventHandler(this.MenuItem_View_Click);
            // 
            // btnAll
            // 
            this.btnAll.Location = new System.Drawing.Point(3, 259);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new System.Drawing.Size(76, 23);
            this.btnAll.TabIndex = 2;
            this.btnAll.Text = "全部流程";
            this.btnAll.UseVisualStyleBackColor = true;
            this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
            // 
            // btnNow
            // 
            this.btnNow.Location = new System.Drawing.Point(165, 259);
            this.btnNow.Name = "btnNow";
            this.btnNow.Size = new System.Drawing.Size(76, 23);
            this.btnNow.TabIndex = 4;
            this.btnNow.Text = "活动流程";
            this.btnNow.UseVisualStyleBackColor = true;
            this.btnNow.Click += new System.EventHandler(this.btnNow_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 295);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 297);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 13;
            this.label1.Text = "数据正在加载中…";
            // 
            // initData
            // 
            this.initData.Tick += new System.EventHandler(this.initData_Tick);
            // 
            // btnToday
            // 
            this.btnToday.Location = new System.Drawing.Point(246, 259);
            this.btnToday.Name = "btnToday";
            this.btnToday.Size = new System.Drawing.Size(76, 23);
            this.btnToday.TabIndex = 14;
            this.btnToday.Text = "今日申请";
            this.btnToday.UseVisualStyleBackColor = true;
            this.btnToday.Click += new System.EventHandler(this.btnToday_Click);
            // 
            // btnErrand
            // 
            this.btnErrand.Location = new System.Drawing.Point(327, 259);
            this.btnErrand.Name = "btnErrand";
            this.btnErrand.Size = new System.Drawing.Size(76, 23);
            this.btnErrand.TabIndex = 14;
            this.btnErrand.Text = "今日任务";
            this.btnErrand.UseVisualStyleBackColor = true;
            this.btnErrand.Click += new System.EventHandler(this.btnErrand_Click);
            // 
            // btn30Minute
            // 
            this.btn30Minute.Location = new System.Drawing.Point(504, 259);
            this.btn30Minute.Name = "btn30Minute";
            this.btn30Minute.Size = new System.Drawing.Size(88, 23);
            this.btn30Minute.TabIndex = 17;
            this.btn30Minute.Text = "30分钟内过期";
            this.btn30Minute.UseVisualStyleBackColor = true;
            this.btn30Minute.Click += new System.EventHandler(this.btn30Minute_Click);
            // 
            // btn10Minute
            // 
            this.btn10Minute.Location = new System.Drawing.Point(408, 259);
            this.btn10Minute.Name = "btn10Minute";
            this.btn10Minute.Size = new System.Drawing.Size(91, 23);
            this.btn10Minute.TabIndex = 16;
            this.btn10Minute.Text = "10分钟内过期";
            this.btn10Minute.UseVisualStyleBackColor = true;
            this.btn10Minute.Click += new System.EventHandler(this.btn10Minute_Click);
            // 
            // btnHistory
            // 
            this.btnHistory.Location = new System.Drawing.Point(84, 259);
            this.btnHistory.Name = "btnHistory";
            this.btnHistory.Size = new System.Drawing.Size(76, 23);
            this.btnHistory.TabIndex = 3;
            this.btnHistory.Text = "历史流程";
            this.btnHistory.UseVisualStyleBackColor = true;
            this.btnHistory.Click += new System.EventHandler(this.btnHistory_Click);
            // 
            // linkXG
            // 
            this.linkXG.AutoSize = true;
            this.linkXG.Location = new System.Drawing.Point(273, 301);
            this.linkXG.Name = "linkXG";
            this.linkXG.Size = new System.Drawing.Size(101, 12);
            this.linkXG.TabIndex = 11;
            this.linkXG.TabStop = true;
            this.linkXG.Text = "搜索某人相关流程";
            this.linkXG.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkXG_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(598, 264);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 18;
            this.label2.Text = "查看";
            // 
            // dateApply
            // 
            this.dateApply.CalendarTitleBackColor = System.Drawing.SystemColors.HotTrack;
            this.dateApply.CustomFormat = "yy\'.\'MM\'.\'dd";
            this.dateApply.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateApply.Location = new System.Drawing.Point(627, 259);
            this.dateApply.Name = "dateApply";
            this.dateApply.Size = new System.Drawing.Size(76, 21);
            this.dateApply.TabIndex = 19;
            this.dateApply.ValueChanged += new System.EventHandler(this.dateApply_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(704, 264);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 20;
            this.label3.Text = "流程";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(441, 300);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(77, 12);
            this.linkLabel1.TabIndex = 21;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "选择日期范围";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "系统提示";
            // 
            // linkType
            // 
            this.linkType.AutoSize = true;
            this.linkType.Location = new System.Drawing.Point(521, 300);
            this.linkType.Name = "linkType";
            this.linkType.Size = new System.Drawing.Size(65, 12);
            this.linkType.TabIndex = 23;
            this.linkType.TabStop = true;
            this.linkType.Text = "按类别检索";
            this.linkType.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkType_LinkClicked);
            // 
            // linkBusiness
            // 
            this.linkBusiness.AutoSize = true;
            this.linkBusiness.Location = new System.Drawing.Point(587, 300);
            this.linkBusiness.Name = "linkBusiness";
            this.linkBusiness.Size = new System.Drawing.Size(65, 12);
            this.linkBusiness.TabIndex = 24;
            this.linkBusiness.TabStop = true;
            this.linkBusiness.Text = "按业务检索";
            this.linkBusiness.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBusiness_LinkClicked);
            // 
            // linkCompany
            // 
            this.linkCompany.AutoSize = true;
            this.linkCompany.Location = new System.Drawing.Point(374, 300);
            this.linkCompany.Name = "linkCompany";
            this.linkCompany.Size = new System.Drawing.Size(65, 12);
            this.linkCompany.TabIndex = 25;
            this.linkCompany.TabStop = true;
            this.linkCompany.Text = "按公司检索";
            this.linkCompany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCompany_LinkClicked);
            // 
            // timeRefresh
            // 
            this.timeRefresh.Interval = 600000;
            this.timeRefresh.Tick += new System.EventHandler(this.timeRefresh_Tick);
            // 
            // gridStockBillList
            // 
            this.gridStockBillList.ContextMenuStrip = this.menuOversight;
            this.gridStockBillList.Location = new System.Drawing.Point(2, 2);
            this.gridStockBillList.Name = "gridStockBillList";
            this.gridStockBillList.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.gridStockBillList.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.gridStockBillList.Size = new System.Drawing.Size(730, 241);
            this.gridStockBillList.TabIndex = 1;
            this.gridStockBillList.TabStop = true;
            this.gridStockBillList.ToolTipText = "";
            // 
            // linkMore
            // 
            this.linkMore.AutoSize = true;
            this.linkMore.Location = new System.Drawing.Point(655, 300);
            this.linkMore.Name = "linkMore";
            this.linkMore.Size = new System.Drawing.Size(77, 12);
            this.linkMore.TabIndex = 26;
            this.linkMore.TabStop = true;
            this.linkMore.Text = "多重条件检索";
            this.linkMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMore_LinkClicked);
            // 
            // ToolStripMenuItem_Node
            // 
            this.ToolStripMenuItem_Node.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItem_Node.Image")));
            this.ToolStripMenuItem_Node.Name = "ToolStripMenuItem_Node";
            this.ToolStripMenuItem_Node.Size = new System.Drawing.Size(184, 22);
            this.ToolStripMenuItem_Node.Text = "节点匹配(&N)";
            this.ToolStripMenuItem_Node.Click += new System.EventHandler(this.ToolStripMenuItem_Node_Click);
            // 
            // frmAdmin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(736, 323);
            this.Controls.Add(this.linkMore);
            this.Controls.Add(this.btnHistory);
            this.Controls.Add(this.btn10Minute);
            this.Controls.Add(this.linkCompany);
            this.Controls.Add(this.btn30Minute);
            this.Controls.Add(this.linkBusiness);
            this.Controls.Add(this.btnErrand);
            this.Controls.Add(this.linkType);
            this.Controls.Add(this.btnAll);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnToday);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.gridStockBillList);
            this.Controls.Add(this.dateApply);
            this.Controls.Add(this.btnNow);
            this.Controls.Add(this.linkXG);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmAdmin";
            this.Text = "管理流程";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAdmin_FormClosed);
            this.menuOversight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Column header cell with its own view: bold OrangeRed text, centred and trimmed by word,
        /// over a raised, pressed background in fixed RGB colours.
        /// </summary>
        private class MyHeader : SourceGrid.Cells.ColumnHeader
        {
            public MyHeader(object value)
                : base(value)
            {
                SourceGrid.Cells.Views.ColumnHeader header = new SourceGrid.Cells.Views.ColumnHeader();
                header.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8F, System.Drawing.FontStyle.Bold);
                header.ForeColor = System.Drawing.Color.OrangeRed;
                header.TrimmingMode = SourceGrid.TrimmingMode.Word;
                header.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                DevAge.Drawing.VisualElements.ColumnHeader backHeader = new DevAge.Drawing.VisualElements.ColumnHeader();
                backHeader.BackColor = System.Drawing.Color.FromArgb(191, 173, 161);
                backHeader.Border = DevAge.Drawing.RectangleBorder.CreateRaisedBorder(1, System.Drawing.Color.FromArgb(191, 173, 161), System.Drawing.Color.FromArgb(141, 122, 107));
                backHeader.Style = DevAge.Drawing.ControlDrawStyle.Pressed;
                header.Background = backHeader;
                this.View = header;

                // Clicking a header does not sort, so the group order built by DataSourceSort
                // stays as drawn.
                AutomaticSortEnabled = false;
            }
        }
    }
}
