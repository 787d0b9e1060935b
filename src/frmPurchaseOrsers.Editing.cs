/*
 * Runs the data side of a purchase application form: it loads choice lists and user rights, adds
 * product rows to a SourceGrid, recalculates totals as cells change, opens picker dialogs on
 * double-click and saves the application. InitData takes its lists from PurchaseApply.Init().
 * AddOFromData loads an existing application and passes it to SetAttribute, which builds the same
 * lists and then queues SetData. The shared flag _IsInitialized is set only after the editors
 * exist, and Column_DoubleClick refuses to add rows until it is true. Every method catches its own
 * exceptions, writes a WFMonitoringLog entry and shows the message in a box instead of rethrowing.
 */
using System;
using System.Collections;
using PurchaseApplyObject;
using CommonControl;
using Csla;
using Csla.Security;
using System.Data.SqlClient;
using System.Data;

namespace Workflow
{
	/// <summary>
	/// 采购申请编辑表
	/// </summary>
	public partial class frmPurchaseOrsers : System.Windows.Forms.Form
	{
		/// <summary>
		/// 初始化表头数据
		/// </summary>
		private void InitData()
		{
			// Each of the four lists is handled the same way: the whole list is kept in its *HT
			// field, and its keys are copied into a string array that becomes the item list of a
			// grid combo editor.
			try
			{
				Init = PurchaseApplyObject.PurchaseApply.Init();

				// The array is sized from Count before the loop, so it has exactly one slot per
				// entry, filled in the list's enumeration order.
				string[] transport = new string[Init.TransportList.Count];
				TransportHT = Init.TransportList;
				int i = 0;
				foreach(DictionaryEntry entry in Init.TransportList)
				{
					transport[i] = entry.Key.ToString();
					i = i + 1;
				}
				
				// The counter is shared between the loops and must go back to zero here; otherwise
				// the next loop would start at the old count and write past the end of its new
				// array.
				i = 0;
				string[] payment = new string[Init.PaymentList.Count];
				PaymentHT = Init.PaymentList;
				foreach(DictionaryEntry entry in Init.PaymentList)
				{
					payment[i] = entry.Key.ToString();
					i = i + 1;
				}

				i = 0;
				string[] payway = new string[Init.PayWayList.Count];
				PayWayHT = Init.PayWayList;
				foreach(DictionaryEntry entry in Init.PayWayList)
				{
					payway[i] = entry.Key.ToString();
					i = i + 1;
				}

				i = 0;
				string[] motive = new string[Init.MotiveList.Count];
				MotiveHT = Init.MotiveList;
				foreach(DictionaryEntry entry in Init.MotiveList)
				{
					motive[i] = entry.Key.ToString();
					i = i + 1;
				}

				this._Gufen = Init.GuFenList;

				// DoubleClick later shows this data source in the product picker for columns 1 to
				// 4.
				this._MerchandiseDataSource = Init.MerchandiseDataSource;

				// The EditableMode flags let editing start when the cell gets focus, on a single
				// click, or on any key press.
				this.Combobox_Transport = new SourceGrid.Cells.Editors.ComboBox(typeof(string), transport, false);
				this.Combobox_Transport.EditableMode  = SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.AnyKey;
				this.Combobox_Payment = new SourceGrid.Cells.Editors.ComboBox(typeof(string), payment, false);
				this.Combobox_Payment.EditableMode  = SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.AnyKey;
				this.Combobox_PayWay = new SourceGrid.Cells.Editors.ComboBox(typeof(string), payway, false);
				this.Combobox_PayWay.EditableMode  = SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.AnyKey;
				this.Combobox_Motive = new SourceGrid.Cells.Editors.ComboBox(typeof(string), motive, false);
				this.Combobox_Motive.EditableMode  = SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.AnyKey;

				// The DataTable is read as pairs: column 0 of each row is the key and column 1 the
				// value in _BreedList. A repeated key overwrites the earlier value instead of
				// failing.
				System.Data.DataTable dt_Breed = (System.Data.DataTable) _getProductRighsts(_LoginJID+"$");
				foreach(System.Data.DataRow dr in 	dt_Breed.Rows)
				{
					this._BreedList[dr[0].ToString()] = dr[1].ToString();
				}
				// These three calls fill the flags by ref; btnSubmit_Click later reads all three
				// to decide whether an approved application may still be edited.
				_validatedRights("cgsqd.Apply",ref this._IsApplyRight,false);
				_validatedRights("cgsqd.Audit",ref this._IsAuditingRight,false);
				_validatedRights("cgsqd.CwApply",ref this._IsCwApply,false);

				// Set last, so an exception above leaves _IsInitialized false and row adding stays blocked.
				this._IsInitialized = true;
			}
			catch(Exception Err)
			{
				// The log keeps at most 950 characters of the message; a 1200-character message is
				// stored as its first 950. The same logging block appears in every handler below.
				PurchaseApplyObject.WFMonitoringLog Loginfo = new PurchaseApplyObject.WFMonitoringLog();
				Loginfo.Methods = "函数名: InitData()," + "类名：frmPurchaseOrsers,"+"登录人:" + this._LoginJID + ",单据编号:" + this.textPurchaseNo.Text;
				Loginfo.Exceptions = Err.Message.Length > 950 ? Err.Message.Substring(0,950):Err.Message;
				Loginfo.Field = Err.Source;
				Loginfo.Save();
				System.Windows.Forms.MessageBox.Show(Err.Message,"系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Loads the stored application by _Ordersid and _LoginJID, refreshes the breed list and
		/// rights, then calls SetAttribute. If loading throws, SetAttribute is skipped and the rows
		/// stay blocked.
		/// </summary>
		private void AddOFromData()
		{
			try
			{
				this._PurchaseApply = PurchaseApplyObject.PurchaseApply.GetPurchaseApply(this._Ordersid,this._LoginJID);

				System.Data.DataTable dt_Breed = (System.Data.DataTable) _getProductRighsts(_LoginJID+"$");
				foreach(System.Data.DataRow dr in 	dt_Breed.Rows)
				{
					this._BreedList[dr[0].ToString()] = dr[1].ToString();
				}
				_validatedRights("cgsqd.Apply",ref this._IsApplyRight,false);
				_validatedRights("cgsqd.Audit",ref this._IsAuditingRight,false);
				_validatedRights("cgsqd.CwApply",ref this._IsCwApply,false);

				SetAttribute();
			}
			catch(Exception Err)
			{
				PurchaseApplyObject.WFMonitoringLog Loginfo = new PurchaseApplyObject.WFMonitoringLog();
				Loginfo.Methods = "函数名: AddOFromData()," + "类名：frmPurchaseOrsers,"+"登录人:" + this._LoginJID + ",单据编号:" + this.textPurchaseNo.Text;
				Loginfo.Exceptions = Err.Message.Length > 950 ? Err.Message.Substring(0,950):Err.Message;
				Loginfo.Field = Err.Source;
				Loginfo.Save();
				System.Windows.Forms.MessageBox.Show(Err.Message,"系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Works like InitData, but takes the lists from the loaded application and also seeds the
		/// product and supplier lookups from its stored detail rows before queuing the grid fill.
		/// </summary>
		private void SetAttribute()
		{
			try
			{
				string[] transport = new string[this._PurchaseApply.TransportList.Count];
				TransportHT = this._PurchaseApply.TransportList;
				int i = 0;
				foreach(DictionaryEntry entry in this._PurchaseApply.TransportList)
				{
					transport[i] = entry.Key.ToString();
					i = i + 1;
				}
				
				i = 0;
				string[] payment = new string[this._PurchaseApply.PaymentList.Count];
				PaymentHT = this._PurchaseApply.PaymentList;
				foreach(DictionaryEntry entry in this._PurchaseApply.PaymentList)
				{
					payment[i] = entry.Key.ToString();
					i = i + 1;
				}

				i = 0;
				string[] payway = new string[this._PurchaseApply.PayWayList.Count];
				PayWayHT = this._PurchaseApply.PayWayList;
				foreach(DictionaryEntry entry in this._PurchaseApply.PayWayList)
				{
					payway[i] = entry.Key.ToString();
					i = i + 1;
				}

				i = 0;
				string[] motive = new string[this._PurchaseApply.MotiveList.Count];
				MotiveHT = this._PurchaseApply.MotiveList;
				foreach(DictionaryEntry entry in this._PurchaseApply.MotiveList)
				{
					motive[i] = entry.Key.ToString();
					i = i + 1;
				}

				this._MerchandiseDataSource = this._PurchaseApply.MerchandiseDataSource;
				// editEnd and DoubleClick look up _ProductIDs by a row's column-27 value, so a
				// loaded row finds its product id only if column 27 holds that product's Sign1.
				foreach(Products product in this._PurchaseApply.ProductsDetails)
				{
					this._ProductIDs[product.Sign1] = product.Productid;
					// This has the same name-to-id shape that DoubleClick writes for column 5.
					// When two details share a supplier name, the last one wins.
					this._purveyIDs[product.SupplierName] = product.Supplierid;
				}
				this._loginName = this._PurchaseApply.LoginName;
				this.Combobox_Transport = new SourceGrid.Cells.Editors.ComboBox(typeof(string), transport, false);
				this.Combobox_Transport.EditableMode  = SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.AnyKey;
				this.Combobox_Payment = new SourceGrid.Cells.Editors.ComboBox(typeof(string), payment, false);
				this.Combobox_Payment.EditableMode  = SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.AnyKey;
				this.Combobox_PayWay = new SourceGrid.Cells.Editors.ComboBox(typeof(string), payway, false);
				this.Combobox_PayWay.EditableMode  = SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.AnyKey;
				this.Combobox_Motive = new SourceGrid.Cells.Editors.ComboBox(typeof(string), motive, false);
				this.Combobox_Motive.EditableMode  = SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.AnyKey;
				// _IsInitialized turns true only once every choice list and editor has been built.
				// Column_DoubleClick refuses to add rows until then.
				this._IsInitialized = true;
				// BeginInvoke queues SetData on the form's message loop, so it runs after this
				// method returns and after the flag is set. An exception inside SetData is not
				// caught by the catch below.
				this.BeginInvoke(new Del_OneParam(SetData),new object[]{this._PurchaseApply});
			}
			catch(Exception e)
			{
				PurchaseApplyObject.WFMonitoringLog Loginfo = new PurchaseApplyObject.WFMonitoringLog();
				Loginfo.Methods = "函数名: SetAttribute()," + "类名：frmPurchaseOrsers,"+"登录人:" + this._LoginJID + ",单据编号:" + this.textPurchaseNo.Text;
				Loginfo.Exceptions = e.Message.Length > 950 ? e.Message.Substring(0,950):e.Message;
				Loginfo.Field = e.Source;
				Loginfo.Save();
				System.Windows.Forms.MessageBox.Show(e.Message,"系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
			}
		}

		#region 编辑器事件
		/// <summary>
		/// Appends one empty product row at index RowsCount. Rows 0 and 1 are skipped by every
		/// total loop in editEnd. When RowsCount is 2 there is no data row yet, so validation is
		/// skipped. Otherwise the last row (RowsCount - 1) must pass validateRow before a new one
		/// is added.
		/// </summary>
		private void Column_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				if(!this._IsInitialized)
				{
					System.Windows.Forms.MessageBox.Show("页面数据正在初始化，请稍候……","系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
					return;
				}
				int row = this.gridMercantileBill.RowsCount;
				if(row != 2)
				{
					if(!this.validateRow(row - 1))
					{
						return;
					}
				}
				// One CustomEvents controller is shared by every cell of the new row. Value
				// changes go to editEnd, double-clicks to DoubleClick and clicks to
				// EditEndedEvent_Click.
				SourceGrid.Cells.Controllers.CustomEvents customEvents = new SourceGrid.Cells.Controllers.CustomEvents();
				customEvents.ValueChanged+=new EventHandler(editEnd);
				customEvents.DoubleClick+=new EventHandler(DoubleClick);
				customEvents.Click +=new EventHandler(EditEndedEvent_Click);
				this.gridMercantileBill.Rows.Insert(row);

				// Column 0 shows a one-based sequence number: with RowsCount 2 the row goes in at
				// index 2 and shows "1".
				this.gridMercantileBill[row, 0] = new MyCell((row - 1).ToString());

				this.gridMercantileBill[row, 1] = new MyCell("");
				this.gridMercantileBill[row, 2] = new MyCell("");
				this.gridMercantileBill[row, 3] = new MyCell("");

				this.gridMercantileBill[row, 4] = new MyCell("");
				this.gridMercantileBill[row, 5] = new MyCell("");
				this.gridMercantileBill[row, 6] = new MyCell("");
				this.gridMercantileBill[row, 7] = new MyCell("", this.Editor_double);
				this.gridMercantileBill[row, 8] = new MyCell("", this.Editor_double);
				this.gridMercantileBill[row, 9] = new MyCell("", this.Editor_double);
				this.gridMercantileBill[row, 10] = new MyCell("", this.Editor_double);
				this.gridMercantileBill[row, 11] = new MyCell("", this.Editor_double);
				this.gridMercantileBill[row, 12] = new MyCell("", this.Editor_double);
				this.gridMercantileBill[row, 13] = new MyCell("", this.Editor_double);

				this.gridMercantileBill[row, 14] = new MyCell("", this.Combobox_Payment);
				// Column 15 starts at "0.17" with the numeric editor, so a new row carries this
				// default unless the user changes it.
				this.gridMercantileBill[row, 15] = new MyCell("0.17", this.Editor_double);
				this.gridMercantileBill[row, 16] = new MyCell("", this.Combobox_Transport);

				// The date column starts at today's date, not empty like the other columns.
				this.gridMercantileBill[row, 17] = new MyCell(DateTime.Today, this.Editor_datetime);
				this.gridMercantileBill[row, 18] = new MyCell("", this.Combobox_PayWay);
				this.gridMercantileBill[row, 19] = new MyCell("",this.Editor_double);
				this.gridMercantileBill[row, 20] = new MyCell("", this.Editor_string);

                this.gridMercantileBill[row, 21] = new MyCell("0");
				this.gridMercantileBill[row, 22] = new MyCell("0");
				this.gridMercantileBill[row, 23] = new MyCell("0");
				this.gridMercantileBill[row, 24] = new MyCell("0");
                this.gridMercantileBill[row, 25] = new MyCell("", Combobox_Motive);
				// Column 26 is a checkbox that starts unchecked; EditEndedEvent_Click undoes
				// changes to it for users without the close-row right.
				this.gridMercantileBill[row, 26] = new SourceGrid.Cells.CheckBox("", false);
				// A fresh GUID in column 27 gives each new row its own key in _ProductIDs before
				// any product is picked.
				this.gridMercantileBill[row, 27] = new MyCell(Guid.NewGuid().ToString());
				// Tooltip and event controllers go on every column's cell. This depends on every
				// column index having a cell assigned above, which holds while the grid has
				// columns 0 to 27.
				foreach(SourceGrid.Grid.GridColumn c in this.gridMercantileBill.Columns)
				{
					this.gridMercantileBill[row, c.Index].AddController(SourceGrid.Cells.Controllers.ToolTipText.Default);
					this.gridMercantileBill[row, c.Index].AddController(customEvents);
				}
			}
			catch(Exception Err)
			{
				PurchaseApplyObject.WFMonitoringLog Loginfo = new PurchaseApplyObject.WFMonitoringLog();
				Loginfo.Methods = "函数名: Column_DoubleClick(object sender, EventArgs e)," + "类名：frmPurchaseOrsers,"+"登录人:" + this._LoginJID + ",单据编号:" + this.textPurchaseNo.Text;
				Loginfo.Exceptions = Err.Message.Length > 950 ? Err.Message.Substring(0,950):Err.Message;
				Loginfo.Field = Err.Source;
				Loginfo.Save();
				System.Windows.Forms.MessageBox.Show(Err.Message,"系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
			}
		}
		#region 单元行关闭
		/// <summary>
		/// Clicking column 26 checks the cgsqd.CloseRow right. Without that right, the cell's value
		/// is flipped back, which cancels the toggle the click made. A null Value fails the bool
		/// cast and ends in the catch.
		/// </summary>
		private void EditEndedEvent_Click(object sender, System.EventArgs e)
		{
			try
			{
				
				SourceGrid.CellContext cellContext = (SourceGrid.CellContext)sender;
				if(cellContext.Position.Column == 26)
				{
					bool isCloseRow = false;
					//权限判断
					_validatedRights("cgsqd.CloseRow",ref isCloseRow,true);
					if(!isCloseRow)
					{
						this.gridMercantileBill[cellContext.Position.Row , 26].Value = !(bool)this.gridMercantileBill[cellContext.Position.Row , 26].Value;
					}
				}
			}
			catch(Exception Err)
			{
				PurchaseApplyObject.WFMonitoringLog Loginfo = new PurchaseApplyObject.WFMonitoringLog();
				Loginfo.Methods = "函数名: EditEndedEvent_Click(object sender, EventArgs e)," + "类名：frmPurchaseOrsers,"+"登录人:" + this._LoginJID + ",单据编号:" + this.textPurchaseNo.Text;
				Loginfo.Exceptions = Err.Message.Length > 950 ? Err.Message.Substring(0,950):Err.Message;
				Loginfo.Field = Err.Source;
				Loginfo.Save();
				System.Windows.Forms.MessageBox.Show(Err.Message,"系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
			}
		}
		#endregion

		/// <summary>
		/// On each value change, the cell's tooltip is updated. Then, depending on the column, the
		/// form totals or the row's total price are recomputed.
		/// </summary>
		private void editEnd(object sender, System.EventArgs e)
		{
			try
			{
				SourceGrid.CellContext cellContext = (SourceGrid.CellContext)sender;
                if (this.gridMercantileBill[cellContext.Position.Row, cellContext.Position.Column].Value != null)
                {
                    //判断是否选中产品
                    if (cellContext.Position.Column == 1 || cellContext.Position.Column == 2 || cellContext.Position.Column == 3 || cellContext.Position.Column == 4)
                    {
                        // For the product columns 1 to 4, the tooltip shows the product id stored
                        // under the row's column-27 key, not the cell's own text.
                        this.gridMercantileBill[cellContext.Position.Row, cellContext.Position.Column].ToolTipText = this._ProductIDs[this.gridMercantileBill[cellContext.Position.Row, 27].Value.ToString()].ToString();
                    }
                    else
                    {
                        this.gridMercantileBill[cellContext.Position.Row, cellContext.Position.Column].ToolTipText = this.gridMercantileBill[cellContext.Position.Row, cellContext.Position.Column].Value.ToString();
                    }
                }

				// The column-13 total adds up every data row from index 2. Null or empty cells
				// count as 0, so 100, empty and 50.5 give 150.5. A non-numeric value makes
				// double.Parse throw, which stops the whole sum and goes to the outer catch.
				if(cellContext.Position.Column == 13)
				{
					double _Amount = 0;
					for(int i=2;i<this.gridMercantileBill.Rows.Count;i++)
					{
						_Amount +=(this.gridMercantileBill[i,13].Value == null) ? 0 : (this.gridMercantileBill[i,13].Value.ToString().Length > 0) ? double.Parse(this.gridMercantileBill[i,13].Value.ToString()) : 0;
					}
					this.textAmount.Text = _Amount.ToString();
				}
					//计算预算总价
				else if(cellContext.Position.Column == 12)
				{
					// Unlike the other totals, each cell is parsed inside its own empty catch, so
					// null or non-numeric cells are skipped and the rest still add up. A total of
					// 0 is shown as an empty box.
					double _MoneyCount = 0;
					for(int i = 2;i<this.gridMercantileBill.Rows.Count;i++)
					{
						try
						{
							_MoneyCount +=double.Parse(this.gridMercantileBill[i,12].Value.ToString());
						}
						catch
						{
						
						}
					}
					this.textMoneyCount.Text = _MoneyCount == 0 ? "" : _MoneyCount.ToString();
				}
					//计算总价
				else if ( cellContext.Position.Column == 9 || cellContext.Position.Column == 10 )
				{
					// Only one of the two prices, column 9 or column 10, may be set and nonzero.
					// If both are, the cell just edited is cleared and a message explains why.
					if ( (this.gridMercantileBill[cellContext.Position.Row, 9].Value != null)&&(this.gridMercantileBill[cellContext.Position.Row, 9].Value.ToString().Length > 0 )
						&& (this.gridMercantileBill[cellContext.Position.Row, 10].Value != null)&&(this.gridMercantileBill[cellContext.Position.Row, 10].Value.ToString().Length > 0 )
						&& (this.gridMercantileBill[cellContext.Position.Row, 9].Value.ToString() != "0" )
						&& (this.gridMercantileBill[cellContext.Position.Row, 10].Value.ToString() != "0" )  ) 
					{
						if ( cellContext.Position.Column == 9 )
						{
							this.gridMercantileBill[cellContext.Position.Row, 9].Value = "";
						}
						else
						{
							this.gridMercantileBill[cellContext.Position.Row, 10].Value = "";
						}
						System.Windows.Forms.MessageBox.Show("一票、两票价格只能输入一个！","系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
					}
					// The row total in column 12 is price × quantity (column 8), taken from column
					// 10 when it is set and nonzero, otherwise from column 9. For example, column
					// 10 "3" and column 8 "4" give "12". If a parse fails, for example because the
					// quantity is empty, column 12 is cleared.
					if ((this.gridMercantileBill[cellContext.Position.Row, 10].Value != null)
						&& (this.gridMercantileBill[cellContext.Position.Row, 10].Value.ToString().Length > 0)
						&& (this.gridMercantileBill[cellContext.Position.Row, 10].Value.ToString() != "0")  ) 
					{
						try
						{
							double price = double.Parse(this.gridMercantileBill[cellContext.Position.Row, 10].Value.ToString()); 
							double quantity = double.Parse(this.gridMercantileBill[cellContext.Position.Row, 8].Value.ToString());
							this.gridMercantileBill[cellContext.Position.Row, 12].Value = (price * quantity).ToString();
						}
						catch
						{
							this.gridMercantileBill[cellContext.Position.Row, 12].Value = "";
						}
					}
					else
					{
						try
						{
							double price = double.Parse(this.gridMercantileBill[cellContext.Position.Row, 9].Value.ToString()); 
							double quantity = double.Parse(this.gridMercantileBill[cellContext.Position.Row, 8].Value.ToString());
							this.gridMercantileBill[cellContext.Position.Row, 12].Value = (price * quantity).ToString();
						}
						catch
						{
							this.gridMercantileBill[cellContext.Position.Row, 12].Value = "";
						}
					}
				}
					//数量
				else if ( cellContext.Position.Column == 8 )
				{
					// A quantity change reprices the row with the same preference for column 10
					// over column 9. If neither price is set, column 12 is left as it was.
					if ((this.gridMercantileBill[cellContext.Position.Row, 10].Value != null)
						&& (this.gridMercantileBill[cellContext.Position.Row, 10].Value.ToString().Length > 0)
						&& (this.gridMercantileBill[cellContext.Position.Row, 10].Value.ToString() != "0")  ) 
					{
						try
						{
							double price = double.Parse(this.gridMercantileBill[cellContext.Position.Row, 10].Value.ToString()); 
							double quantity = double.Parse(this.gridMercantileBill[cellContext.Position.Row, 8].Value.ToString());
							this.gridMercantileBill[cellContext.Position.Row, 12].Value = (price * quantity).ToString();
						}
						catch
						{
							this.gridMercantileBill[cellContext.Position.Row, 12].Value = "";
						}
					}
					else if ( (this.gridMercantileBill[cellContext.Position.Row, 9].Value != null)
						&&(this.gridMercantileBill[cellContext.Position.Row, 9].Value.ToString().Length > 0 )
						&& (this.gridMercantileBill[cellContext.Position.Row, 9].Value.ToString() != "0")  ) 
					{
						try
						{
							double price = double.Parse(this.gridMercantileBill[cellContext.Position.Row, 9].Value.ToString()); 
							double quantity = double.Parse(this.gridMercantileBill[cellContext.Position.Row, 8].Value.ToString());
							this.gridMercantileBill[cellContext.Position.Row, 12].Value = (price * quantity).ToString();
						}
						catch
						{
							this.gridMercantileBill[cellContext.Position.Row, 12].Value = "";
						}
					}
				}
					//计算付款总额
				else if ( cellContext.Position.Column == 19 )
				{
					// The payment total in column 19 follows the same rules as the column-13
					// total: empty cells count as 0 and a non-numeric cell aborts the sum.
					double _PayCount = 0;
					for(int i=2;i<this.gridMercantileBill.Rows.Count;i++)
					{
						_PayCount +=(this.gridMercantileBill[i,19].Value == null) ? 0 : (this.gridMercantileBill[i,19].Value.ToString().Length > 0) ? double.Parse(this.gridMercantileBill[i,19].Value.ToString()) : 0;
					}
					this.textPayCount.Text = _PayCount.ToString();
				}
			}
			catch(Exception Err)
			{
				PurchaseApplyObject.WFMonitoringLog Loginfo = new PurchaseApplyObject.WFMonitoringLog();
				Loginfo.Methods = "函数名: editEnd(object sender, EventArgs e)," + "类名：frmPurchaseOrsers,"+"登录人:" + this._LoginJID + ",单据编号:" + this.textPurchaseNo.Text;
				Loginfo.Exceptions = Err.Message.Length > 950 ? Err.Message.Substring(0,950):Err.Message;
				Loginfo.Field = Err.Source;
				Loginfo.Save();
				System.Windows.Forms.MessageBox.Show(Err.Message,"系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
			}
		}

		#region 双击事件
		/// <summary>
		/// A row whose index, as a string, has an entry in _NotDoubleClick ignores double-clicks.
		/// Otherwise, columns 1 to 4 open the product picker, column 5 the supplier query and
		/// column 6 a free-text editor. Any other column does nothing.
		/// </summary>
		private void DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				SourceGrid.CellContext cellContext = (SourceGrid.CellContext)sender;
				if(this._NotDoubleClick[cellContext.Position.Row.ToString()] != null)
				{
					return;
				}
				if(cellContext.Position.Column == 1 || cellContext.Position.Column == 2 || cellContext.Position.Column == 3 || cellContext.Position.Column == 4)
				{
					frmMultiColumnComboBox frmProductInfo = new frmMultiColumnComboBox(this._MerchandiseDataSource,"产品编号","pinming");
					frmProductInfo.Width = 450;
					frmProductInfo.multiColumnComboBox1.Width = 430;
					// The five widths match the five picker columns read below: ItemArray[0] is
					// the product id and items 1 to 4 fill grid columns 1 to 4.
					frmProductInfo.multiColumnComboBox1.ColumnWidths = "40;100;100;100;40";
					if(frmProductInfo.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						System.Data.DataRowView row = frmProductInfo.RowData;
						// The product id is stored under the row's column-27 key, which is the
						// same key editEnd uses for the tooltip of columns 1 to 4.
						this._ProductIDs[this.gridMercantileBill[cellContext.Position.Row,27].Value.ToString()] = row.Row.ItemArray[0].ToString();
						this.gridMercantileBill[cellContext.Position.Row,1].Value = row.Row.ItemArray[1].ToString();
						this.gridMercantileBill[cellContext.Position.Row,2].Value = row.Row.ItemArray[2].ToString();
						this.gridMercantileBill[cellContext.Position.Row,3].Value = row.Row.ItemArray[3].ToString();
						this.gridMercantileBill[cellContext.Position.Row,4].Value = row.Row.ItemArray[4].ToString();
					}
				}
				else if(cellContext.Position.Column == 5)
				{
					frmQuery frmfrmQuery = new frmQuery(_CompanyID);
					if (frmfrmQuery.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Element 1 of the returned row is the supplier name shown in the cell.
						// Element 0 is saved as that name's id in _purveyIDs.
						this.gridMercantileBill[cellContext.Position.Row,cellContext.Position.Column].Value = frmfrmQuery.GetDataRow[1];
						this._purveyIDs[frmfrmQuery.GetDataRow[1]] = frmfrmQuery.GetDataRow[0];
					}
				}
				else if(cellContext.Position.Column == 6)
				{
					// The editor opens with the cell's current text, or with an empty string when
					// the cell is null or empty.
					string Content = "";
					if(this.gridMercantileBill[cellContext.Position.Row,cellContext.Position.Column].Value != null && this.gridMercantileBill[cellContext.Position.Row,cellContext.Position.Column].Value.ToString().Length > 0)
					{
						Content = this.gridMercantileBill[cellContext.Position.Row,cellContext.Position.Column].Value.ToString();
					}
					frmReviewIdea frmM = new frmReviewIdea("相关说明","内容:",Content);
					if(frmM.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						this.gridMercantileBill[cellContext.Position.Row,cellContext.Position.Column].Value = frmM.Idea;
					}
				}
			}
			catch(Exception Err)
			{
				PurchaseApplyObject.WFMonitoringLog Loginfo = new PurchaseApplyObject.WFMonitoringLog();
				Loginfo.Methods = "函数名: DoubleClick(object sender, EventArgs e)," + "类名：frmPurchaseOrsers,"+"登录人:" + this._LoginJID + ",单据编号:" + this.textPurchaseNo.Text;
				Loginfo.Exceptions = Err.Message.Length > 950 ? Err.Message.Substring(0,950):Err.Message;
				Loginfo.Field = Err.Source;
				Loginfo.Save();
				System.Windows.Forms.MessageBox.Show(Err.Message,"系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
			}
		}
		#endregion

		#region 保存
		/// <summary>
		/// Saving needs the cgsqd.btnSubmit right and a passing validateAll. The method then either
		/// updates the loaded application or adds a new one.
		/// </summary>
		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			try
			{
				bool isSave = false;
				//权限判断
				_validatedRights("cgsqd.btnSubmit",ref isSave,true);
				if(!isSave)
				{
					return;
				}

				if(this.validateAll())
				{
					if(_IsUpdate)
					{
						//修改
						//验证修改数据

						if(!_IsForceUpdate)
						{
							// Unless _IsForceUpdate is set, any approval entry whose Rolevalue is
							// "CHZ" in any letter case and whose Sign1 is "1" blocks the update.
							// It is blocked only for users who hold none of the three rights read
							// at load time.
							foreach(PurchaseOrdersApplyList applyItem in this._PurchaseApply.PurchaseOrdersApplyList)
							{
								if(applyItem.Rolevalue.ToUpper() == "CHZ" && applyItem.Sign1 == "1" && !this._IsApplyRight && !this._IsAuditingRight && !this._IsCwApply)
								{	System.Windows.Forms.MessageBox.Show("该单已被批准，没有权限修改","系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
									return;
								}
							}
						}
						PurchaseApplyObject.PurchaseApply pa = this.GetData();
						//是否修改借款金额
						for(int i=0; i <pa.ProductsDetails.Count; i++)
						{
							if(i < this._PurchaseApply.ProductsDetails.Count)
							{
								if(pa.ProductsDetails[i].Amount != this._PurchaseApply.ProductsDetails[i].Amount)
								{
									System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("你修改了第"+ (i + 1) +"行的借款金额，是否同时修改借款单?","系统提示",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question);
									if(result == System.Windows.Forms.DialogResult.Yes)
									{
										pa.ProductsDetails[i].IsUpdatePayBill = true;
									}
									else
									{
										pa.ProductsDetails[i].IsUpdatePayBill = false;
									}
								}
								if(pa.ProductsDetails[i].State == 2 && this._PurchaseApply.ProductsDetails[i].State != 2)
								{
									bool isClose = false;
									_validatedRights("<@Close>$" + pa.Companyid,ref isClose,false);
								}
							}
							else
							{
								// Rows beyond the old detail count are new and are always marked
								// to update the pay bill, without asking.
								pa.ProductsDetails[i].IsUpdatePayBill = true;

								if(pa.ProductsDetails[i].State == 0 && this._State == 1)
								{
									bool isClose = false;
									_validatedRights("<@Close>$" + pa.Companyid,ref isClose,false);
								}
							}
						
						}

						// The wait cursor and the disabled button guard against a second submit
						// while saving. If Save throws, the catch puts both back.
						this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
						this.btnSubmit.Enabled = false;
						pa.UpdatePerson = this._LoginJID;
                        pa.UpdateCompanyid = this._CompanyID;
                        // Update stamps the editing user and company, then calls Save(true); the
                        // add branch below calls Save() without arguments.
                        pa.Save(true);
                        
						this.Cursor = System.Windows.Forms.Cursors.Default;
						this.btnSubmit.Enabled = true;
						// The form closes before the success message is shown.
						this.Close();
						System.Windows.Forms.MessageBox.Show("修改成功!","系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
					}
					else
					{
                        //判断是否股份公司，但没选择步骤
                        if (this._IsGuFen && comboBox_GuFen.Text.Length < 1)
                        {
                            System.Windows.Forms.MessageBox.Show("在股份公司下，请选择你所在的公司!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            return;
                        }
                        //添加
                        PurchaseApplyObject.PurchaseApply pa = this.GetData();
						this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
						this.btnSubmit.Enabled = false;
						pa.Save();
						this.Cursor = System.Windows.Forms.Cursors.Default;
						this.btnSubmit.Enabled = true;
						this.Close();
						System.Windows.Forms.MessageBox.Show("添加成功!","系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
					}
				}
			}
			catch(Exception Err)
			{
				PurchaseApplyObject.WFMonitoringLog Loginfo = new PurchaseApplyObject.WFMonitoringLog();
				Loginfo.Methods = "函数名: btnSubmit_Click(object sender, EventArgs e)," + "类名：frmPurchaseOrsers,"+"登录人:" + this._LoginJID + ",单据编号:" + this.textPurchaseNo.Text;
				Loginfo.Exceptions = Err.Message.Length > 950 ? Err.Message.Substring(0,950):Err.Message;
				Loginfo.Field = Err.Source;
				Loginfo.Save();
				this.Cursor = System.Windows.Forms.Cursors.Default;
				this.btnSubmit.Enabled = true;
				System.Windows.Forms.MessageBox.Show(Err.Message,"系统提示",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
			}
		}
		#endregion
		#endregion
	}
}
