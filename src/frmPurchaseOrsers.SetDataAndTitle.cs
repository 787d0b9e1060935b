/*
 * Loads a purchase order into this form and builds the two-row, 28-column header of the grid that
 * holds its product lines. TableTitle clears the grid back to its header rows, sets captions,
 * spans, widths and hidden columns, creates the typed cell editors and blanks the summary text
 * boxes. SetData fills the summary fields, the company combo box and the read-only state. It then
 * appends one grid row per product detail, wiring editors and event controllers, and shows the
 * first memo and the workflow remarks. SetData writes to fixed column indexes, so they must match
 * the layout TableTitle builds, and both methods log any exception through WFMonitoringLog before
 * showing its message.
 */
#region using System;
using System;
using Microsoft.VisualBasic;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using PurchaseApplyObject;
using SourceGrid.Cells.Views;
using System.Drawing.Imaging;
using TellSecret;
using CommonlyMode;
using BelretraFTP;
using Csla.Core;
using Csla;
using SourceGrid.AddEditEx;
using System.Net.NetworkInformation;
#endregion

namespace Workflow
{
    public partial class frmPurchaseOrsers : System.Windows.Forms.Form
    { 
        #region 设置采购单信息
        /// <summary>
        /// Takes the order as object and casts it, so an argument of another type raises
        /// InvalidCastException, which the catch below logs and shows like any other load failure.
        /// </summary>
        private void SetData(object purchaseApply)
        {
            try
            {
                PurchaseApplyObject.PurchaseApply p_PurchaseApply = (PurchaseApplyObject.PurchaseApply)purchaseApply;
                if (p_PurchaseApply != null)
                {
                    // An empty Ordersid marks a deleted record; the method returns before any
                    // control is touched, so the form keeps whatever it showed before.
                    if (p_PurchaseApply.Ordersid.Length < 1)
                    {
                        MessageBox.Show("该张单据已被人工删除!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                #region 加载数据

                // Assigning rather than appending resets the status label on each load; the maker
                // name, company and creation time are appended further down.
                lblState.Text = "登陆人：" + this._loginName + "   ";
                this.textPurchaseNo.Text = p_PurchaseApply.Ordersid;
                this.textMoneyCount.Text = p_PurchaseApply.MonyCount + "";
                this.textBalance.Text = p_PurchaseApply.Balance+"";
                this.textAmount.Text = p_PurchaseApply.Amount+"";
                this.textPayCount.Text = p_PurchaseApply.PayCount + "";
                this.textRemark.Text = p_PurchaseApply.Remark;
                // Keeps the order state in the form's field as well as using it below to choose
                // between the locked and editable layouts.
                this._State = p_PurchaseApply.State;

                this.comboBox_GuFen.DataSource = p_PurchaseApply.GuFenList;
                this.comboBox_GuFen.DisplayMember = "fname";
                this.comboBox_GuFen.ValueMember = "lib_idcode";
                // When Lib_Idcode matches no lib_idcode in GuFenList, SelectedValue picks nothing
                // and Text stays empty, which triggers the fallback below.
                this.comboBox_GuFen.SelectedValue = p_PurchaseApply.Lib_Idcode;
                if (this.comboBox_GuFen.Text.Length < 1)
                {
                    // The binding is removed first because a data-bound ComboBox does not allow
                    // its Items collection to be changed; the combo then shows only Sign2 as its
                    // single item.
                    this.comboBox_GuFen.DataSource = null;
                    this.comboBox_GuFen.Items.Clear();
                    this.comboBox_GuFen.Items.Add(p_PurchaseApply.Sign2);
                    this.comboBox_GuFen.SelectedIndex = 0;
                }
                this.lblState.Text += "制单人：" + p_PurchaseApply.StartPersonName + "(" + p_PurchaseApply.CompanyName + ")  制单时间:" + p_PurchaseApply.Startdatet+"";
                //状态处理
                if (p_PurchaseApply.State == 1 || !this._IsUpdate)
                {
                    // State 1 or a form not opened for update locks the five summary boxes,
                    // disables the row insert and delete menus and hides the submit button.
                    this.textAmount.ReadOnly = true;
                    this.textBalance.ReadOnly = true;
                    this.textMoneyCount.ReadOnly = true;
                    this.textPayCount.ReadOnly = true;
                    this.textRemark.ReadOnly = true;
                    this.MenuAllDelete.Enabled = false;
                    this.MenuDelete.Enabled = false;
                    this.MenuInsert.Enabled = false;
                    this.btnSubmit.Visible = false;
                }
                else
                {
                    // Any other state in update mode reverses every setting of the locked branch,
                    // so reloading an order resets controls left over from a previous one.
                    this.textAmount.ReadOnly = false;
                    this.textBalance.ReadOnly = false;
                    this.textMoneyCount.ReadOnly = false;
                    this.textPayCount.ReadOnly = false;
                    this.textRemark.ReadOnly = false;
                    this.MenuAllDelete.Enabled = true;
                    this.MenuDelete.Enabled = true;
                    this.MenuInsert.Enabled = true;
                    this.btnSubmit.Visible = true;
                }
                if (p_PurchaseApply.State==1)
                {
                    // The approver name is shown only for state 1 and only when ApplyName is
                    // non-empty; otherwise the label stays blank.
                    this.StateApply.Text = p_PurchaseApply.ApplyName.Length > 0 ? "  审批人:" + p_PurchaseApply.ApplyName : "";
                    this.picApply.Visible = true;
                }
                else
                {
                    this.StateApply.Text = "";
                    this.picApply.Visible = false;
                }
                //表格处理
                for (int I = 0; I < p_PurchaseApply.ProductsDetails.Count; I++)
                {
                    // Rows are appended after whatever rows the grid already holds; only
                    // TableTitle clears it back to the two header rows, so the first detail lands
                    // at row 2.
                    int rowCount = this.gridMercantileBill.RowsCount;
                    this.gridMercantileBill.Rows.Insert(rowCount);
                    // Column 0 holds the 1-based line number, e.g. the third detail gets "3";
                    // TableTitle hides this column.
                    this.gridMercantileBill[rowCount, 0] = new MyCell(I + 1 + "");
                    this.gridMercantileBill[rowCount, 0].ToolTipText = (I + 1).ToString();
                    this.gridMercantileBill[rowCount, 1] = new MyCell(p_PurchaseApply.ProductsDetails[I].ProductName);
                    // Columns 1 to 4 all carry the product id as their tooltip rather than their
                    // own text.
                    this.gridMercantileBill[rowCount, 1].ToolTipText = p_PurchaseApply.ProductsDetails[I].Productid;
                    this.gridMercantileBill[rowCount, 2] = new MyCell(p_PurchaseApply.ProductsDetails[I].Material);
                    this.gridMercantileBill[rowCount, 2].ToolTipText = p_PurchaseApply.ProductsDetails[I].Productid;
                    this.gridMercantileBill[rowCount, 3] = new MyCell(p_PurchaseApply.ProductsDetails[I].Normse);
                    this.gridMercantileBill[rowCount, 3].ToolTipText = p_PurchaseApply.ProductsDetails[I].Productid;
                    this.gridMercantileBill[rowCount, 4] = new MyCell(p_PurchaseApply.ProductsDetails[I].Origin);
                    this.gridMercantileBill[rowCount, 4].ToolTipText = p_PurchaseApply.ProductsDetails[I].Productid;
                    this.gridMercantileBill[rowCount, 5] = new MyCell(p_PurchaseApply.ProductsDetails[I].SupplierName);         
                    this.gridMercantileBill[rowCount, 5].ToolTipText = p_PurchaseApply.ProductsDetails[I].SupplierName;
                    this.gridMercantileBill[rowCount, 6] = new MyCell(p_PurchaseApply.ProductsDetails[I].Remark);
                    // A null remark would give a null tooltip, so it is replaced by an empty
                    // string; the same guard is applied to the quantity and price tooltips below.
                    this.gridMercantileBill[rowCount, 6].ToolTipText = p_PurchaseApply.ProductsDetails[I].Remark==null ? "" : p_PurchaseApply.ProductsDetails[I].Remark;
                    this.gridMercantileBill[rowCount, 7] = new MyCell(p_PurchaseApply.ProductsDetails[I].Stock);
                    this.gridMercantileBill[rowCount, 7].ToolTipText =p_PurchaseApply.ProductsDetails[I].Stock+"";
                    this.gridMercantileBill[rowCount, 8] = new MyCell(p_PurchaseApply.ProductsDetails[I].Purchasecount);
                    this.gridMercantileBill[rowCount, 8].ToolTipText =p_PurchaseApply.ProductsDetails[I].Purchasecount==null?"": p_PurchaseApply.ProductsDetails[I].Purchasecount;
                    this.gridMercantileBill[rowCount, 9] = new MyCell(p_PurchaseApply.ProductsDetails[I].Oneprice);
                    this.gridMercantileBill[rowCount, 9].ToolTipText = p_PurchaseApply.ProductsDetails[I].Oneprice == null ? "" : p_PurchaseApply.ProductsDetails[I].Oneprice;
                    this.gridMercantileBill[rowCount, 10] = new MyCell(p_PurchaseApply.ProductsDetails[I].Twoprice);
                    this.gridMercantileBill[rowCount, 10].ToolTipText = p_PurchaseApply.ProductsDetails[I].Twoprice == null ? "" : p_PurchaseApply.ProductsDetails[I].Twoprice;
                    this.gridMercantileBill[rowCount, 11] = new MyCell(p_PurchaseApply.ProductsDetails[I].Fare);
                    this.gridMercantileBill[rowCount, 11].ToolTipText =p_PurchaseApply.ProductsDetails[I].Fare+"";
                    // A total of exactly 0 is shown as an empty cell instead of "0", and the
                    // tooltip follows the cell text.
                    string p_Summoney = p_PurchaseApply.ProductsDetails[I].Summoney == 0 ? "" : p_PurchaseApply.ProductsDetails[I].Summoney + "";
                    this.gridMercantileBill[rowCount, 12] = new MyCell(p_Summoney);
                    this.gridMercantileBill[rowCount, 12].ToolTipText = p_Summoney;
                    this.gridMercantileBill[rowCount, 13] = new MyCell(p_PurchaseApply.ProductsDetails[I].Amount);
                    this.gridMercantileBill[rowCount, 13].ToolTipText = p_PurchaseApply.ProductsDetails[I].Amount+"";
                    this.gridMercantileBill[rowCount, 14] = new MyCell(p_PurchaseApply.ProductsDetails[I].PaymentName);
                    this.gridMercantileBill[rowCount, 14].ToolTipText =p_PurchaseApply.ProductsDetails[I].PaymentName;
                    this.gridMercantileBill[rowCount, 15] = new MyCell(p_PurchaseApply.ProductsDetails[I].Taxrate);
                    this.gridMercantileBill[rowCount, 15].ToolTipText =p_PurchaseApply.ProductsDetails[I].Taxrate+"";
                    this.gridMercantileBill[rowCount, 16] = new MyCell(p_PurchaseApply.ProductsDetails[I].TransportName);
                    this.gridMercantileBill[rowCount, 16].ToolTipText =p_PurchaseApply.ProductsDetails[I].TransportName ;
                    // The cell shows only the date part of the expected arrival time, while the
                    // tooltip keeps the full date and time.
                    this.gridMercantileBill[rowCount, 17] = new MyCell(p_PurchaseApply.ProductsDetails[I].Arrivatime.ToShortDateString());
                    this.gridMercantileBill[rowCount, 17].ToolTipText =p_PurchaseApply.ProductsDetails[I].Arrivatime+"";
                    this.gridMercantileBill[rowCount, 18] = new MyCell(p_PurchaseApply.ProductsDetails[I].PayWayName);
                    this.gridMercantileBill[rowCount, 18].ToolTipText =p_PurchaseApply.ProductsDetails[I].PayWayName;
                    this.gridMercantileBill[rowCount, 19] = new MyCell(p_PurchaseApply.ProductsDetails[I].Prepaid);
                    this.gridMercantileBill[rowCount, 19].ToolTipText =p_PurchaseApply.ProductsDetails[I].Prepaid+"";
                    this.gridMercantileBill[rowCount, 20] = new MyCell(p_PurchaseApply.ProductsDetails[I].Place);
                    this.gridMercantileBill[rowCount, 20].ToolTipText =p_PurchaseApply.ProductsDetails[I].Place;
                    this.gridMercantileBill[rowCount, 21] = new MyCell(p_PurchaseApply.ProductsDetails[I].ArrivalCount);
                    this.gridMercantileBill[rowCount, 21].ToolTipText =p_PurchaseApply.ProductsDetails[I].ArrivalCount;
                    this.gridMercantileBill[rowCount, 22] = new MyCell(p_PurchaseApply.ProductsDetails[I].ArrivalPrice);
                    this.gridMercantileBill[rowCount, 22].ToolTipText =p_PurchaseApply.ProductsDetails[I].ArrivalPrice;
                    this.gridMercantileBill[rowCount, 23] = new MyCell(p_PurchaseApply.ProductsDetails[I].PandianCount);
                    this.gridMercantileBill[rowCount, 23].ToolTipText = p_PurchaseApply.ProductsDetails[I].PandianCount;
                    this.gridMercantileBill[rowCount, 24] = new MyCell(p_PurchaseApply.ProductsDetails[I].YiFuMoney);
                    this.gridMercantileBill[rowCount, 24].ToolTipText = p_PurchaseApply.ProductsDetails[I].YiFuMoney;
                    this.gridMercantileBill[rowCount, 25] = new MyCell(p_PurchaseApply.ProductsDetails[I].MotiveName);
                    this.gridMercantileBill[rowCount, 25].ToolTipText =p_PurchaseApply.ProductsDetails[I].MotiveName;
                    // Any nonzero detail State ticks the "closed" checkbox; only 0 leaves it
                    // unchecked.
                    bool checkValue=p_PurchaseApply.ProductsDetails[I].State==0?false:true; 
                    SourceGrid.Cells.CheckBox chb = new SourceGrid.Cells.CheckBox("", checkValue);
                    this.gridMercantileBill[rowCount, 26] = chb;
                    // Column 27 holds Sign1 in a column TableTitle hides with width 1.
                    this.gridMercantileBill[rowCount, 27] = new MyCell(p_PurchaseApply.ProductsDetails[I].Sign1);

                    // Number-like columns share the nullable Double editor built in TableTitle, so
                    // an emptied cell is accepted instead of rejected.
                    this.gridMercantileBill[rowCount, 7].Editor = this.Editor_double;
                    this.gridMercantileBill[rowCount, 8].Editor =  this.Editor_double;
                    this.gridMercantileBill[rowCount, 9].Editor = this.Editor_double;
                    this.gridMercantileBill[rowCount, 10].Editor =  this.Editor_double;
                    this.gridMercantileBill[rowCount, 11].Editor = this.Editor_double;
                    this.gridMercantileBill[rowCount, 12].Editor = this.Editor_double;
                    this.gridMercantileBill[rowCount, 13].Editor = this.Editor_double;
                    // Payment method, transport method, settlement method and purchase motive are
                    // edited through combo box editors; columns 0 to 6 and 21 to 24 get no editor
                    // in this loop.
                    this.gridMercantileBill[rowCount, 14].Editor =  this.Combobox_Payment;                  
                    this.gridMercantileBill[rowCount, 15].Editor =  this.Editor_double;
                    this.gridMercantileBill[rowCount, 16].Editor =  this.Combobox_Transport;
                    // Column 17 uses the date editor, which TableTitle configures to open on a
                    // single click.
                    this.gridMercantileBill[rowCount, 17].Editor =  this.Editor_datetime;                  
                    this.gridMercantileBill[rowCount, 18].Editor =  this.Combobox_PayWay;                 
                    this.gridMercantileBill[rowCount, 19].Editor =  this.Editor_double;                    
                    this.gridMercantileBill[rowCount, 20].Editor =   this.Editor_string;                    
                    this.gridMercantileBill[rowCount, 25].Editor =  this.Combobox_Motive;
                    //添加事件
                    SourceGrid.Cells.Controllers.CustomEvents ce = new SourceGrid.Cells.Controllers.CustomEvents();
                    // One controller is created per row and shared by every cell in it, so value
                    // changes, double clicks and clicks in any column reach the same three
                    // handlers.
                    ce.ValueChanged += new EventHandler(this.editEnd);
                    ce.DoubleClick += new EventHandler(this.DoubleClick);
                    ce.Click += new EventHandler(this.EditEndedEvent_Click);

                    // Every column of the new row, hidden ones included, gets the tooltip
                    // controller and the row's event controller.
                    foreach (SourceGrid.Grid.GridColumn col in gridMercantileBill.Columns)
                    {
                        try
                        {
                            // An exception while adding controllers to one cell is swallowed, so
                            // the remaining columns of the row still get theirs.
                            gridMercantileBill[rowCount, col.Index].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
                            gridMercantileBill[rowCount, col.Index].AddController(ce);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }//for

                //备忘信息记录
                if (p_PurchaseApply.Memos.Count > 0)
                {
                    // Only the first memo is shown, with its author and company in parentheses;
                    // the label records the total, e.g. three memos give "共3条,当前第1条".
                    this.textMemo.Text = p_PurchaseApply.Memos[0].Remark + "    (" + p_PurchaseApply.Memos[0].PersonName + "   " + p_PurchaseApply.Memos[0].CompanyName + ")";
                    this.lblPage.Text = "共" + p_PurchaseApply.Memos.Count + "条,当前第1条";
                }
                else
                {
                    this.textMemo.Text = "";
                    this.lblPage.Text = "无备忘";
                }
                // The data-select and workflow menus are enabled once loading reaches this point,
                // whatever the order state.
                this.ToolStripMenuItem_DataSelect.Enabled = true;
                this.MenuWork.Enabled = true;//工作流
                {
                    //判断采购人是否修改工作流描述
                    string workRemark = "";
                    // Collects the work remarks of workflow entries whose role is CHZ, compared
                    // case-insensitively through ToUpper, and whose Sign1 is "1".
                    foreach (PurchaseOrdersApplyList item in p_PurchaseApply.PurchaseOrdersApplyList)
                    {
                        if (item.Rolevalue.ToUpper() == "CHZ" && item.Sign1 == "1")
                        {
                            // Each matching remark is followed by "$", so remarks "a" and "b" give
                            // "a$b$", and no match gives an empty string.
                            workRemark += item.Workremark + "$";
                        }
                    }
                    // The joined remarks are passed to SetCHZApplyUpdate even when empty, so it is
                    // called on every successful load.
                    this.SetCHZApplyUpdate(workRemark);
                }
                #endregion//加载数据
            }
            catch (Exception ex)
            {
                // A failure while loading is logged and shown, since the grid can stay partly
                // filled, holding the rows added before the exception.
                new WFMonitoringLog()
                {
                    // The log records method, login and order number; messages over 950 characters
                    // are cut to their first 950, e.g. a 1200-character message keeps characters 0
                    // to 949.
                    Methods = "函数名:SetData(object purchaseApply),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + this.textPurchaseNo.Text,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        #region 重设表头
        /// <summary>
        /// Resets the grid to an empty two-row header and rebuilds the editors that SetData assigns
        /// to cells.
        /// </summary>
        private void TableTitle()
        {
            try
            {
                // Clearing the rows before Redim drops every product row; Redim(2, 28) then leaves
                // header rows 0 and 1 and columns 0 to 27, the indexes SetData writes to.
                this.gridMercantileBill.Rows.Clear();
                this.gridMercantileBill.Redim(2, 28);
                this.gridMercantileBill.Rows[0].Height = 25;
                this.gridMercantileBill.Rows[1].Height = 25;
                this.gridMercantileBill[0, 0] = new MyHeader("行号");
                this.gridMercantileBill[0, 0].RowSpan = 2;
                // The line-number column is hidden and narrowed to 1, but still carries the header
                // image and double-click handler set below.
                this.gridMercantileBill.Columns[0].Visible = false;
                this.gridMercantileBill.Columns[0].Width = 1;
                this.gridMercantileBill[0, 0].Image = this.imglComboBoxItem.Images[3];//设置列头图标
                SourceGrid.Cells.Controllers.CustomEvents ce = new SourceGrid.Cells.Controllers.CustomEvents();
                // Only this header cell gets the Column_DoubleClick controller; the other headers
                // have none.
                ce.DoubleClick += new EventHandler(this.Column_DoubleClick);
                this.gridMercantileBill[0, 0].AddController(ce);
                this.gridMercantileBill[0, 1] = new MyHeader("品 名");
                this.gridMercantileBill[0, 1].RowSpan = 2;
                this.gridMercantileBill.Columns[1].Width = 50;
             
                this.gridMercantileBill[0, 2] = new MyHeader("材 质");
                this.gridMercantileBill[0, 2].RowSpan = 2; 
                this.gridMercantileBill.Columns[2].Width = 50;

                this.gridMercantileBill[0, 3] = new MyHeader("规 格");
                this.gridMercantileBill[0, 3].RowSpan = 2;
                this.gridMercantileBill.Columns[3].Width = 50;

                this.gridMercantileBill[0, 4] = new MyHeader("产 地");
                this.gridMercantileBill[0, 4].RowSpan = 2; 
                this.gridMercantileBill.Columns[4].Width = 50;

                this.gridMercantileBill[0, 5] = new MyHeader("供应商(全称)");
                this.gridMercantileBill[0, 5].RowSpan = 2;
                this.gridMercantileBill.Columns[5].Width = 120;
                this.gridMercantileBill[0, 6] = new MyHeader("相关说明");
                this.gridMercantileBill[0, 6].RowSpan = 2;
                this.gridMercantileBill.Columns[6].Width = 100;
                this.gridMercantileBill[0, 7] = new MyHeader("采购数量(公斤)");
                // Columns 7 and 8 share one top caption spanning two columns, and row 1 carries
                // their own captions, stock and purchase quantity.
                this.gridMercantileBill[0, 7].ColumnSpan = 2;
                this.gridMercantileBill.Columns[7].Width = 50;
                this.gridMercantileBill[1, 7] = new MyHeader("库存");
                

                this.gridMercantileBill[1, 8] = new MyHeader("采购数量");
                
                this.gridMercantileBill.Columns[8].Width = 60;

                // Columns 9 to 11 share the price caption the same way, with one-ticket price,
                // two-ticket price and freight beneath it.
                this.gridMercantileBill[0, 9] = new MyHeader("价格相关");
                this.gridMercantileBill[0, 9].ColumnSpan = 3;
                this.gridMercantileBill[1, 9] = new MyHeader("一票");
               
                this.gridMercantileBill.Columns[9].Width = 50;
                this.gridMercantileBill[1, 10] = new MyHeader("两票");
                
                this.gridMercantileBill.Columns[10].Width = 50;
                                  
                this.gridMercantileBill[1, 11] = new MyHeader("运费");
                this.gridMercantileBill.Columns[11].Width = 50;
                // Every other column's header spans both rows with RowSpan 2, so it has no
                // separate row-1 cell.
                this.gridMercantileBill[0, 12] = new MyHeader("采购总金额（元）");              
                this.gridMercantileBill[0, 12].RowSpan = 2;
                this.gridMercantileBill.Columns[12].Width = 50;
                this.gridMercantileBill[0, 13] = new MyHeader("办款金额");
                this.gridMercantileBill.Columns[13].Width = 50;
                this.gridMercantileBill[0, 13].RowSpan = 2;
                this.gridMercantileBill[0, 14] = new MyHeader("付款方式");
                
                this.gridMercantileBill[0, 14].RowSpan = 2;
                this.gridMercantileBill.Columns[14].Width = 60;
                this.gridMercantileBill[0, 15] = new MyHeader("税率");
                this.gridMercantileBill[0, 15].RowSpan = 2;
                this.gridMercantileBill.Columns[15].Width = 40;
                this.gridMercantileBill[0, 16] = new MyHeader("运输方式");
                this.gridMercantileBill[0, 16].RowSpan = 2;
                this.gridMercantileBill.Columns[16].Width = 60;
                this.gridMercantileBill[0, 17] = new MyHeader("预计到期");
                this.gridMercantileBill[0, 17].RowSpan = 2;
                this.gridMercantileBill.Columns[17].Width = 65;
                this.gridMercantileBill[0, 18] = new MyHeader("结算方式");
                this.gridMercantileBill.Columns[18].Width = 60;
                this.gridMercantileBill[0, 18].RowSpan = 2;
                this.gridMercantileBill[0, 19] = new MyHeader("付款金额");
                this.gridMercantileBill.Columns[19].Width = 60;
                this.gridMercantileBill[0, 19].RowSpan = 2;

                this.gridMercantileBill[0, 20] = new MyHeader("到货地点");
                this.gridMercantileBill.Columns[20].Width = 60;
                this.gridMercantileBill[0, 20].RowSpan = 2;
                this.gridMercantileBill[0, 21] = new MyHeader("到货数量");
                this.gridMercantileBill.Columns[21].Width = 60;
                this.gridMercantileBill[0, 21].RowSpan = 2;
                this.gridMercantileBill[0, 22] = new MyHeader("到货金额");
                this.gridMercantileBill.Columns[22].Width = 60;
                this.gridMercantileBill[0, 22].RowSpan = 2;
                this.gridMercantileBill[0, 23] = new MyHeader("盘点数量");
                this.gridMercantileBill.Columns[23].Width = 60;
                this.gridMercantileBill[0, 23].RowSpan = 2;
                this.gridMercantileBill[0, 24] = new MyHeader("已付金额");
                this.gridMercantileBill.Columns[24].Width = 60;
                this.gridMercantileBill[0, 24].RowSpan = 2;
                this.gridMercantileBill[0, 25] = new MyHeader("采购动机");
                this.gridMercantileBill.Columns[25].Width = 70;
                this.gridMercantileBill[0, 25].RowSpan = 2;
                this.gridMercantileBill[0, 26] = new MyHeader("是否关闭");
                this.gridMercantileBill.Columns[26].Width = 40;
                this.gridMercantileBill[0, 26].RowSpan = 2;



                // Column 27, which SetData fills with Sign1, is hidden like column 0.
                this.gridMercantileBill[0, 27] = new MyHeader("产生主键");
                this.gridMercantileBill.Columns[27].Width = 1;
                this.gridMercantileBill[0, 27].RowSpan = 2;
                this.gridMercantileBill.Columns[27].Visible = false;
                // The arrival quantity, arrival amount, stocktake quantity and paid amount columns
                // are hidden, although SetData still fills them.
                this.gridMercantileBill.Columns[21].Visible = false;
                this.gridMercantileBill.Columns[22].Visible = false;
                this.gridMercantileBill.Columns[23].Visible = false;
                this.gridMercantileBill.Columns[24].Visible = false;
                this.MenuDaoHuo.Text = "查看到货情况(&S)";
                //单元格赋值
                this.Editor_int = Factory.Create(typeof(Int32));
                // The int, double and date editors allow null so that a cell can be cleared; the
                // string editor does not set AllowNull.
                this.Editor_int.AllowNull = true;
                this.Editor_int.EditableMode = EditableMode.Focus | EditableMode.DoubleClick | EditableMode.AnyKey | EditableMode.F2Key;
                this.Editor_double = Factory.Create(typeof(Double));
                this.Editor_double.AllowNull = true;
                this.Editor_double.EditableMode = EditableMode.Focus | EditableMode.DoubleClick | EditableMode.AnyKey | EditableMode.F2Key;
                this.Editor_datetime = Factory.Create(typeof(DateTime));
                this.Editor_datetime.AllowNull = true;
                // Unlike the other editors, the date editor opens on a single click and does not
                // respond to double click or F2.
                this.Editor_datetime.EditableMode = EditableMode.Focus | EditableMode.SingleClick | EditableMode.AnyKey;
                this.Editor_string = Factory.Create(typeof(string));
                this.Editor_string.EditableMode = EditableMode.Focus | EditableMode.DoubleClick | EditableMode.AnyKey | EditableMode.F2Key;
                // The five summary boxes are emptied here, and SetData fills them again from the
                // loaded order.
                this.textAmount.Text = "";
                this.textBalance.Text = "";
                this.textMoneyCount.Text = "";
                this.textPayCount.Text = "";
                this.textRemark.Text = "";
            }
            catch (Exception e)
            {
                // Failures are logged with the same fields and 950-character limit as in SetData;
                // the order number is whatever the text box currently holds.
                new WFMonitoringLog()
                {
                    Methods = "函数名:TableTitle(),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + this.textPurchaseNo.Text,
                    Exceptions = e.Message.Length > 950 ? e.Message.Substring(0, 950) : e.Message,
                    Field = e.Source
                }.Save();
                MessageBox.Show(e.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion
    }
}
