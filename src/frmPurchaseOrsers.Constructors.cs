/*
 * Builds the purchase order form in one of three ways and turns its contents back into a
 * PurchaseApply object. The parameterless constructor sizes and places controls against the
 * screen's working area. The other two constructors chain to it, record the login, the company
 * and, when editing, the order number. They then queue a background loader that starts when the
 * form's Load event fires. GetData reads the header text boxes and every grid row from index 2 on,
 * turning displayed names into IDs through lookup hashtables that must already hold every name
 * shown. Each method logs failures to WFMonitoringLog and shows the message instead of rethrowing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using CommonControl;
using PurchaseApplyObject;
using Csla.Data;
using System.Threading;
using System.Workflow.Runtime;
using System.Workflow.Activities;
using DevAge.ComponentModel.Converter;
using Workflow.UIClass;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells;
using SourceGrid;
using SourceGrid.Cells.DataModels;
using SourceGrid.Cells.Controllers;
using PurchaseApplyObject.Implementation;
using PurchaseApplyObject.DataProvidersImplementation;
namespace Workflow
{
    public partial class frmPurchaseOrsers : Form
    {
        /// <summary>
        /// Sizes the form to the current screen. With a 1366-pixel working area, the form becomes
        /// 1346 wide and the grid 1336, and the paging and memo controls sit at fixed offsets from
        /// the right edge.
        /// </summary>
        public frmPurchaseOrsers()
        {
            try
            {
                // InitializeComponent must run first, since every following line reads controls it
                // creates.
                InitializeComponent();
                //表格标题头
                TableTitle();
                Size size = Screen.GetWorkingArea(this).Size;
                this.Width = size.Width - 20;
                gridMercantileBill.Width = size.Width - 30;

                textRemark.Width = size.Width - 100;
                picRemark.Width = size.Width - 100;

                textMemo.Width = size.Width - 460;
                picMemo.Width = size.Width - 460;


                // Only X changes, while Y, width and height are kept from the designer layout. At
                // width 1366 the back button lands at 961, next at 971 and the page label at 981.
                btnBack.SetBounds(size.Width - 405, btnBack.Location.Y, btnBack.Width, btnBack.Height);
                btnNext.SetBounds(size.Width - 395, btnNext.Location.Y, btnNext.Width, btnNext.Height);
                lblPage.SetBounds(size.Width - 385, lblPage.Location.Y, lblPage.Width, lblPage.Height);
                linkMemoList.SetBounds(size.Width - 255, linkMemoList.Location.Y, linkMemoList.Width, linkMemoList.Height);
                linkAddMemo.SetBounds(size.Width - 185, linkAddMemo.Location.Y, linkAddMemo.Width, linkAddMemo.Height);
                // Right-aligns the submit button so its right edge sits 50 pixels inside the
                // working-area width.
                btnSubmit.Location = new Point(size.Width - 50 - btnSubmit.Width, btnSubmit.Location.Y);
                this.Location = new Point(5, 50);
            }
            catch (Exception err)
            {
                // Failures are logged and shown, not rethrown, so the form object is still created
                // when layout fails.
                new WFMonitoringLog()
                {

                    // The exception text is cut to its first 950 characters, so a 1200-character
                    // message is stored as 950. _LoginJID is still empty at this point, because
                    // only the other constructors set it.
                    Methods = "函数名:frmPurchaseOrsers()," +
                    "类名：frmPurchaseOrsers," +
                    "登录人:" + _LoginJID + "," +
                    "单据编号:" + textPurchaseNo.Text,
                    Exceptions = err.Message.Length > 950 ? err.Message.Substring(0, 950) : err.Message,
                    Field = err.Source
                }.Save();

                MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        public frmPurchaseOrsers(string JID, string LoginName, string companyid,string companyName)
            : this()
        {
            try
            {

                // When the JID contains 过期, only the part after the first & is kept, so "x过期&abc"
                // becomes "abc". Without an &, IndexOf gives -1, the start index becomes 0 and the
                // whole string is kept.
                _LoginJID = JID.IndexOf("过期") >= 0 ? JID.Substring(JID.IndexOf("&") + 1) : JID;

                _CompanyID = companyid;
                // One assignment sets both _IsGuFen and the combo's Enabled flag, and both are
                // true only for company id 0001102.
                comboBox_GuFen.Enabled = _IsGuFen =_CompanyID == "0001102" ? true : false;

                lblState.Text = "登陆人:" + LoginName+"  "+companyName+"";
                // Lookup data is loaded on a separate thread so the form can open without waiting
                // for it. It starts when the form loads: by then the opener has handed in the
                // rights delegates it calls, and the window its BeginInvoke needs exists.
                _Th = new Thread(new ThreadStart(InitData));
                this.Load += delegate { _Th.Start(); };
                // timeInit is started only in this new-order constructor; the edit constructor
                // does not start it.
                timeInit.Start();
            }
            catch (Exception err)
            {
                new WFMonitoringLog()
                {

                    Methods = "函数名:frmPurchaseOrsers(string JID, string LoginName, string companyid, string companyName)," +
                    "类名：frmPurchaseOrsers," +
                    "登录人:" + _LoginJID + "," +
                    "单据编号:" + textPurchaseNo.Text,
                    Exceptions = err.Message.Length > 950 ? err.Message.Substring(0, 950) : err.Message,
                    Field = err.Source
                }.Save();
                MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// 修改时用到此构造函数
        /// </summary>
        /// <param name="JID">登陆人</param>
        /// <param name="CompanyID">公司编号</param>
        /// <param name="ordersid">要修改的单据编号</param>
        /// <param name="isUpdate">1修改  0审核</param>
        public frmPurchaseOrsers(string JID, string CompanyID, string ordersid, bool isUpdate)
            : this()
        {
            try
            {
                _LoginJID = JID.IndexOf("过期") >= 0 ? JID.Substring(JID.IndexOf("&") + 1) : JID;
               
                _Ordersid = ordersid;
                _IsUpdate = isUpdate;
                _CompanyID = CompanyID;
                comboBox_GuFen.Enabled = _IsGuFen =_CompanyID == "0001102" ? true : false;
               
                // Edit mode loads through AddOFromData instead of InitData, still deferred to the
                // Load event, and the query-list button is then disabled.
                _Th = new Thread(new ThreadStart(AddOFromData));
                this.Load += delegate { _Th.Start(); };
                //读取单据

                btnQueryList.Enabled = false;
            }
            catch (Exception err)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名:frmPurchaseOrsers(string JID,string CompanyID,string ordersid,bool isUpdate):this()," +
                    "类名：frmPurchaseOrsers," +
                    "登录人:" + _LoginJID + "," +
                    "单据编号:" + textPurchaseNo.Text,
                    Exceptions = err.Message.Length > 950 ? err.Message.Substring(0, 950) : err.Message,
                    Field = err.Source
                }.Save();
                MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }
        /// <summary>
        /// 合成数据
        /// </summary>
        private PurchaseApplyObject.PurchaseApply GetData()
        {
            try
            {
                // A new PurchaseApply is built on each call, and Startdatet is always set to the
                // current time.
                PurchaseApplyObject.PurchaseApply app = new PurchaseApplyObject.PurchaseApply();
                app.Ordersid = textPurchaseNo.Text;               //原始单据号
                // double.Parse uses the current culture. An empty or non-numeric total throws, and
                // GetData then returns null after the catch block reports it.
                app.MonyCount = double.Parse(textMoneyCount.Text);
                app.Balance = double.Parse(textBalance.Text);
                app.Amount = double.Parse(textAmount.Text);
                app.PayCount = double.Parse(textPayCount.Text);
                app.Startdatet = DateTime.Now;                              //起草日期
                app.Startperson = _LoginJID;
                app.Companyid = _CompanyID;
                app.Remark = textRemark.Text;
                app.State = _State;
                // Grid rows 0 and 1 are skipped, and each row from index 2 becomes one Products
                // entry in ProductsDetails.
                for (int i = 2; i < gridMercantileBill.Rows.Count; i++)
                {
                    Products products = new Products();
                    products.Ordersid = textPurchaseNo.Text;
                    // Column 27 is both the _ProductIDs lookup key and the value stored in Sign1.
                    // A key missing from any lookup hashtable yields null, whose ToString throws,
                    // so one unmapped name fails the whole call.
                    products.Productid = _ProductIDs[gridMercantileBill[i, 27].Value.ToString()].ToString();
                    products.ProductName = gridMercantileBill[i, 1].Value.ToString();
                    products.Material = gridMercantileBill[i, 2].Value.ToString();
                    products.Normse = gridMercantileBill[i, 3].Value.ToString();
                    products.Origin = gridMercantileBill[i, 4].Value.ToString();
                    products.Supplierid =int.Parse(_purveyIDs[gridMercantileBill[i, 5].Value.ToString()].ToString());
                    products.SupplierName = gridMercantileBill[i, 5].Value.ToString();
                    products.Remark = gridMercantileBill[i, 6].Value.ToString();
                    products.Stock = double.Parse(gridMercantileBill[i, 7].Value.ToString());
                    products.Purchasecount = gridMercantileBill[i, 8].Value.ToString();
                    products.Oneprice = gridMercantileBill[i, 9].Value.ToString();
                    products.Twoprice = gridMercantileBill[i, 10].Value.ToString();
                    products.Fare = double.Parse(gridMercantileBill[i, 11].Value.ToString());
                    products.Summoney = double.Parse(gridMercantileBill[i, 12].Value.ToString());
                    products.Amount = double.Parse(gridMercantileBill[i, 13].Value.ToString());
                    // PaymentHT, TransportHT, PayWayHT and MotiveHT turn the displayed names in
                    // columns 14, 16, 18 and 25 into IDs, and the name itself is stored alongside
                    // each ID.
                    products.Paymentid = PaymentHT[gridMercantileBill[i, 14].Value.ToString()].ToString();//付款期限
                    products.PaymentName = gridMercantileBill[i, 14].Value.ToString();
                    products.Taxrate = double.Parse(gridMercantileBill[i, 15].Value.ToString());
                    products.Transportid = int.Parse(TransportHT[gridMercantileBill[i, 16].Value.ToString()].ToString()); //运输方式
                    products.TransportName = gridMercantileBill[i, 16].Value.ToString();
                    products.Arrivatime =DateTime.Parse(gridMercantileBill[i, 17].Value.ToString());
                    products.Paywayid = int.Parse(PayWayHT[gridMercantileBill[i, 18].Value.ToString()].ToString()); //付款方式
                    products.PayWayName = gridMercantileBill[i, 18].Value.ToString();
                    products.Prepaid = double.Parse(gridMercantileBill[i, 19].Value.ToString());
                    products.Place = gridMercantileBill[i, 20].Value.ToString();
                    products.ArrivalCount = gridMercantileBill[i, 21].Value.ToString();
                    products.ArrivalPrice = gridMercantileBill[i, 22].Value.ToString();
                    products.PandianCount = gridMercantileBill[i, 23].Value.ToString();
                    products.YiFuMoney = gridMercantileBill[i, 24].Value.ToString();
                    products.Motiveid = int.Parse(MotiveHT[gridMercantileBill[i, 25].Value.ToString()].ToString());  //事由
                    products.MotiveName = gridMercantileBill[i, 25].Value.ToString();
                    // Column 26 must hold a bool, or the cast throws. A checked row gives 1 if the
                    // new object's State already equals 1 and 2 otherwise, while an unchecked row
                    // gives 0.
                    products.State = (bool)gridMercantileBill[i, 26].Value == true ? products.State == 1 ? 1:2 : 0;
                    products.Sign1 = gridMercantileBill[i, 27].Value.ToString();

                    app.ProductsDetails.Add(products);
                }

                // Sign1 becomes "1" only when every detail has State 1. A grid with no data rows
                // also leaves isue false, so an empty order gets Sign1 "1" as well.
                bool isue = false;
                foreach (Products products in app.ProductsDetails)
                {
                    if (products.State != 1)
                    {
                        isue = true;
                    
                        break;
                    
                    }
                }
                if (!isue)
                {
                    app.Sign1 = "1";
                }
                app.Sign2 = comboBox_GuFen.Text;
                // When nothing is selected in the combo, Lib_Idcode is the empty string rather
                // than null.
                app.Lib_Idcode = comboBox_GuFen.SelectedValue == null ? "" : comboBox_GuFen.SelectedValue.ToString();

                return app;
            }
            catch (Exception ex)
            {

                new WFMonitoringLog()
                {

                    Methods = "函数名:PurchaseApplyObject.PurchaseApply GetData()," +
                    "类名：frmPurchaseOrsers," +
                    "登录人:" + _LoginJID + "," +
                    "单据编号:" + textPurchaseNo.Text,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // This line is reached only after an exception, so callers must handle a null result.
            return null;
        }

        #region ======== 自定义委托 ========
        //验证权限根据验证结果来改变按钮状态
        public event PurchaseApplyObject.Del_RefThreeParam ValidatedRights
        {
            // Handlers are combined into the _validatedRights delegate. Adding the same handler
            // twice makes it run twice, and each remove takes off one instance.
            add { _validatedRights += value; }
            remove { _validatedRights -= value; }
        }
        public event PurchaseApplyObject.Del_OneParamReturnObj GetProductRighsts
        {
            // Follows the same pattern as ValidatedRights, backed by _getProductRighsts.
            add { _getProductRighsts += value; }
            remove { _getProductRighsts -= value; }
        }

        #endregion

        #region ========= 自定义字段变量  ===============
        Hashtable _ProductIDs = new Hashtable(); //键为物品名键值为ID  在修改时用到用于连接产品表
        Hashtable _purveyIDs = new Hashtable();//键为供应商名键值为Id 在修改时用到用于连接供应商表
        string _LoginJID = "";   //登陆人员
        string _CompanyID = ""; //公司
        string _Ordersid = "";
        string _loginName = "";
        string _ProductsNO = "";
        Hashtable _BreedList = new Hashtable();
        Hashtable _NotDoubleClick = new Hashtable();

        #endregion
    }
}
