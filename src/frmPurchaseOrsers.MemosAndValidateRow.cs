/*
 * Drives the memo, order-query, start-up and row-check parts of the purchase order form, all
 * through shared form state. `_PurchaseApply.Memos` holds the loaded memos, and `_NowRow` is the
 * index of the memo shown in `textMemo`; the next, back and add handlers move it and refresh the
 * page label. The memo and query windows are opened modelessly and send data back through
 * delegates that update that state or fill `cmbProductsList`. A key in
 * `OnlyInstantiated._OnlyList` is set once each child window is shown, and blocks opening another
 * while it is set. Every handler catches its own exceptions, saves a `WFMonitoringLog` record and
 * shows the message, and `validateRow` also returns false then.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Workflow.Runtime;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.Activities.Rules;
using PurchaseApply;
using FourWorkFlow;
namespace Workflow
{
	/// <summary>
    /// 采购订单
	/// </summary>
    public partial class frmPurchaseOrsers : System.Windows.Forms.Form
	{
		//下一条备忘录
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			try
			{
                // `_NowRow + 1` must stay below the memo count: with 3 memos and `_NowRow` at 2, 3
                // < 3 fails and nothing changes. A null `_PurchaseApply` means no memos are held,
                // so the click does nothing.
                if (_PurchaseApply != null && _NowRow + 1 < _PurchaseApply.Memos.Count)
                {
                    _NowRow++;
                    // The memo text is the remark, a few spaces, then the writer's person and
                    // company names in parentheses; the back handler builds the same text.
                    textMemo.Text = _PurchaseApply.Memos[_NowRow].Remark + "     (" + _PurchaseApply.Memos[_NowRow].PersonName + "  " + _PurchaseApply.Memos[_NowRow].CompanyName + ")";
                    // The label gives the total and a 1-based position, so `_NowRow` 0 shows as
                    // item 1 of the count.
                    lblPage.Text = "共" + _PurchaseApply.Memos.Count + "条,当前第" + (_NowRow + 1) + "条";
                }
			}
			catch (System.Exception err)
			{
                // The log record names the method, the login and the order number in the box, so a
                // failure can be traced to one user and order. The message is cut to its first 950
                // characters: a 1200-character message keeps 950.
                PurchaseApplyObject.WFMonitoringLog st = new PurchaseApplyObject.WFMonitoringLog();
                st.Methods = "函数名: btnNext_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
				st.Exceptions = err.Message.Length>950?err.Message.Substring(0,950):err.Message;
				st.Field = err.Source;
				st.Save();
				MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		//上一条备忘录
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			try
			{
                // Moving back stops at index 0, so the first memo stays shown on further clicks.
                if (_PurchaseApply != null && _NowRow != 0)
                {
                    _NowRow--;
                    textMemo.Text = _PurchaseApply.Memos[_NowRow].Remark + "     (" + _PurchaseApply.Memos[_NowRow].PersonName + "  " + _PurchaseApply.Memos[_NowRow].CompanyName + ")";
                    lblPage.Text = "共" + _PurchaseApply.Memos.Count + "条,当前第" + (_NowRow + 1) + "条";
                }
			}
			catch (System.Exception err)
			{
                // Same logging as the next-memo handler, with this method's name.
                PurchaseApplyObject.WFMonitoringLog st = new PurchaseApplyObject.WFMonitoringLog();
                st.Methods = "函数名: btnBack_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
				st.Exceptions = err.Message.Length>950?err.Message.Substring(0,950):err.Message;
				st.Field = err.Source;
				st.Save();
				MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		//添加备忘录
		private void linkAddMemo_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// A non-null entry means a memo window was already opened from here, and the click
				// returns without a message. The entry is set only after `Show` succeeds, so a
				// failure while building the window leaves the guard open.
				if(OnlyInstantiated._OnlyList["frmMemo"]!=null)
				{
					return;
				}
                frmMemo frmMemo = new frmMemo("备忘录",true,_LoginJID,textPurchaseNo.Text);
                // The callback runs when the memo window hands back the memo it saved. The object
                // is cast to `Memo`, so any other type throws inside the memo window's call.
                frmMemo.Getinfo += delegate(object o)
                                {
                                    PurchaseApplyObject.Memo _Memo = (PurchaseApplyObject.Memo)o;
                                    // Only the remark is shown here, without the names that the
                                    // paging handlers append.
                                    textMemo.Text = _Memo.Remark;	//备忘录赋值
                                    if (_PurchaseApply == null)
									{
                                        // With no order loaded, an empty `PurchaseApply` is made
                                        // so the new memo can still be held and paged locally.
                                        _PurchaseApply = new PurchaseApplyObject.PurchaseApply();
									}

                                    _PurchaseApply.Memos.Add(_Memo);
                                    // The cursor moves to the new memo: adding a third memo sets
                                    // `_NowRow` to 2 and the label to item 3 of 3.
                                    _NowRow = _PurchaseApply.Memos.Count - 1;
                                    lblPage.Text = "共" + _PurchaseApply.Memos.Count + "条,当前第" + _PurchaseApply.Memos.Count + "条";
                                };
				frmMemo.Show();
				OnlyInstantiated._OnlyList["frmMemo"]="true";
			}
			catch (System.Exception err)
			{
                // Same logging as above, naming this handler.
                PurchaseApplyObject.WFMonitoringLog st = new PurchaseApplyObject.WFMonitoringLog();
                st.Methods = "函数名: linkAddMemo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
				st.Exceptions = err.Message.Length>950?err.Message.Substring(0,950):err.Message;
				st.Field = err.Source;
				st.Save();
				MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		//浏览备忘录
		private void linkMemoList_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
                if (OnlyInstantiated._OnlyList["frmMemo"]!= null)
                {
                    return;
                }
                // The list is read again through the data layer for this login and order number,
                // not taken from the local `Memos` list.
                PurchaseApplyObject.MemoList _Memos = PurchaseApplyObject.MemoList.GetBUS_MemoList(_LoginJID, textPurchaseNo.Text);
                // An empty result shows a notice instead of opening the window, and the guard
                // entry is not set.
                if (_Memos.Count > 0)
				{
                    // This constructor also receives the loaded list, so the window opens on the
                    // existing memos.
                    frmMemo frmMemo = new frmMemo("备忘录",true,_LoginJID,textPurchaseNo.Text,_Memos);
                    frmMemo.Getinfo += delegate(object o)
									{
                                        PurchaseApplyObject.Memo _Memo = (PurchaseApplyObject.Memo)o;
										// The edited memo is matched to the local list by Id, and
										// only its Remark is copied back. The memo box is
										// rewritten only when that memo is the one on display.
										// With no order loaded there is no local list to update.
										for (int i=0;_PurchaseApply != null && i<_PurchaseApply.Memos.Count;i++)
										{
											if(_Memo.Id == _PurchaseApply.Memos[i].Id)
											{
												if(_NowRow == i)
												{
                                                    textMemo.Text = _Memo.Remark + "    (" + _Memo.PersonName + "  " + _Memo.CompanyName + ")";
												}
                                                _PurchaseApply.Memos[i].Remark = _Memo.Remark;
												break;
											}
										}
									};
					frmMemo.Show();
					// The guard is set only on the branch that opened a window.
					OnlyInstantiated._OnlyList["frmMemo"]="true";
				}
				else
				{
					MessageBox.Show("对不起，你没有对该单输入备忘信息！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (System.Exception err)
			{
                // Same logging as above, naming this handler.
                PurchaseApplyObject.WFMonitoringLog st = new PurchaseApplyObject.WFMonitoringLog();
                st.Methods = "函数名: linkMemoList_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
				st.Exceptions = err.Message.Length>950?err.Message.Substring(0,950):err.Message;
				st.Field = err.Source;
				st.Save();
				MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		//浏览单据
		private void btnQueryList_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// The same single-window guard, keyed on the query window.
				if(OnlyInstantiated._OnlyList["frmQueryPurchaseOrders"]!= null)
				{
					return ;
				}
                // The current order number is kept in `_ProductsNO` before the query window opens.
                _ProductsNO = textPurchaseNo.Text;  //产品编号
				// The wait cursor and the disabled button last only while the window is built and
				// shown, because the window is modeless; they are restored right after `Show`.
				this.Cursor = Cursors.WaitCursor;
				btnQueryList.Enabled = false;
				frmQueryPurchaseOrders frmQueryPurchaseOrders = new frmQueryPurchaseOrders();
				// The callback runs later, when the query window returns its filter, so it needs
				// its own try/catch; the outer one has finished by then.
				frmQueryPurchaseOrders.GetInfo += delegate(object o)
								{
									try
									{
                                        PurchaseApplyObject.QueryPurchase _QueryPurchase = (PurchaseApplyObject.QueryPurchase)o;
                                       
                                        // Only for that one company code, and only when the branch
                                        // combo shows non-empty text and has a selected value, is
                                        // the query marked `IsBSC` and limited to the selected
                                        // `lib_idcode`. A blank display text skips this branch
                                        // filter.
                                        if (this._CompanyID == "0001102" && comboBox_GuFen.Text != null && comboBox_GuFen.Text.Length > 0 && comboBox_GuFen.SelectedValue != null)
                                        {
                                            _QueryPurchase.IsBSC = true;
                                            _QueryPurchase.Lib_idcode = comboBox_GuFen.SelectedValue.ToString();
                                        }
                                        // Login and company are always set from the form,
                                        // overwriting whatever the query window put in them.
                                        _QueryPurchase.LoginJID = this._LoginJID;
                                            _QueryPurchase.CompanyID = this._CompanyID;  //金蝶id

                                        // The result is kept in `_PAL`, and its `ComboBox` table
                                        // supplies one product-list entry per row.
                                        _PAL = PurchaseApplyObject.PurchaseApplyList.GetPurductList(_QueryPurchase); //返回结果
                                       
                                        System.Data.DataTable _DT = new System.Data.DataTable();   //新建datatable
                                        _DT.Columns.Add("key");
                                        _DT.Columns.Add("value");
                                      
                                        // One array is reused for every row.
                                        // `DataRowCollection.Add` copies the values into a new
                                        // row, so later writes to `s` do not change rows already
                                        // added.
                                        string []s = new string[2];
										// Key "-1" marks the leading "new" entry, so the keys that
										// follow never clash with it.
										s[0] = "-1";
                                        s[1] = "     -----------新增-----------    ";

                                        _DT.Rows.Add(s);

										for (int i = 0; i < _PAL.ComboBox.Rows.Count; i++)
										{
											// The key is the row's index in `_PAL.ComboBox` as
											// text, so key "0" refers back to its first row.
											s[0]=i+"";
                                            // Column 4 is cast to `DateTime`, and a row holding
                                            // anything else throws into the callback's catch. The
                                            // text reads date, column 1, then quantity (column 2)
                                            // and unit price (column 3), for example "<date>
                                            // <name> 数量:5 单价:12".
                                            s[1]=((DateTime)_PAL.ComboBox.Rows[i][4]).ToShortDateString()+" "+_PAL.ComboBox.Rows[i][1]+" 数量:"+_PAL.ComboBox.Rows[i][2]+" 单价:"+_PAL.ComboBox.Rows[i][3];
                                            _DT.Rows.Add(s);
										}
                                        cmbProductsList.Enabled = true;
                                        // The list is enabled and bound to the table's default
                                        // view, replacing any earlier result.
                                        cmbProductsList.DataSource = _DT.DefaultView;
                                       
									}
                                    catch (System.Exception err)    //错误
									{
                                        // Logged like the handlers, but under the callback's name.
                                        new PurchaseApplyObject.WFMonitoringLog { Methods = "函数名: GetInfo(object o),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text,
                                            Exceptions = err.Message.Length>950?err.Message.Substring(0,950):err.Message, Field = err.Source }.Save();
										MessageBox.Show(err.Message,"系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
									}
								};
				// The guard is set after `Show`, as with the memo window.
				frmQueryPurchaseOrders.Show();
				OnlyInstantiated._OnlyList["frmQueryPurchaseOrders"]="true";
				this.Cursor = Cursors.Default;
				btnQueryList.Enabled = true;
			}
			catch (System.Exception err)
			{
				// The cursor is reset here as well, since the normal reset is skipped once an
				// exception is thrown.
				this.Cursor = Cursors.Default;
                PurchaseApplyObject.WFMonitoringLog st = new PurchaseApplyObject.WFMonitoringLog();
                st.Methods = "函数名: btnQueryList_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
				st.Exceptions = err.Message.Length>950?err.Message.Substring(0,950):err.Message;
				st.Field = err.Source;
				st.Save();
				MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		//获取单据编号
		private void timeInit_Tick(object sender, System.EventArgs e)
		{
			try
			{
                // The timer keeps polling until _IsInitialized is set. It then stops, so the order number and
                // branch list are filled once only.
                if (_IsInitialized)
				{
					// Fills the order number from `Init.Ordersid` once initialization reports
					// done.
					this.textPurchaseNo.Text = Init.Ordersid;
					// Stopping first means no later tick repeats the combo setup, even if that
					// setup fails.
					this.timeInit.Stop();	
					this.ToolStripMenuItem_DataSelect.Enabled = true;
					this.MenuWork.Enabled = true;
                    try
                    {
                        // A row of positional values is added to `_Gufen`, and after binding,
                        // setting `SelectedValue` to "-1" selects the row whose `lib_idcode` is
                        // "-1". A failure here only shows its message and is not logged, unlike
                        // the outer catch.
                        _Gufen.Rows.Add(new string[]{"-1", "", "-1"});
                        this.comboBox_GuFen.DataSource = _Gufen;
                        this.comboBox_GuFen.DisplayMember = "fname";
                        this.comboBox_GuFen.ValueMember = "lib_idcode";
                        this.comboBox_GuFen.SelectedValue = "-1";
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
				}
			}
			catch (System.Exception err)
			{
                PurchaseApplyObject.WFMonitoringLog st = new PurchaseApplyObject.WFMonitoringLog();
                st.Methods = "函数名: timeInit_Tick(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
				st.Exceptions = err.Message.Length>950?err.Message.Substring(0,950):err.Message;
				st.Field = err.Source;
				st.Save();
				MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		//propertygrid 属性验证
		private bool validateRow(int row)
		{
			// `validateRow` checks one grid row column by column and stops at the first problem:
			// it shows a message, usually moves focus to the cell, and returns false. Yes/No
			// prompts let the user accept large or unusual amounts and carry on. Blank optional
			// cells are filled with "" or "0" along the way, so the row changes even when it
			// fails. Any exception, such as `double.Parse` on text like "abc", is logged and also
			// returns false.
			try
			{
				// Messages report the row as `row - 1`, so grid row 5 appears as row 4.
				string NO = "(错误行:" + (row - 1) + ")";
				//1
				if (this.gridMercantileBill[row, 1].Value.ToString().Length < 1)
				{
					MessageBox.Show("请输入产品名称！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}

				// Columns 2 to 4 are only turned from null into empty text and get no other check.
				if (this.gridMercantileBill[row, 2].Value == null)
				{
					this.gridMercantileBill[row, 2].Value = "";
				}
				if (this.gridMercantileBill[row, 3].Value == null)
				{
					this.gridMercantileBill[row, 3].Value = "";
				}
				if (this.gridMercantileBill[row, 4].Value == null)
				{
					this.gridMercantileBill[row, 4].Value = "";
				}
				//5
				if (this.gridMercantileBill[row, 5].Value == null || this.gridMercantileBill[row, 5].Value.ToString().Length <= 0)
				{
					MessageBox.Show("请输入供应商名称！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				//6
				if (this.gridMercantileBill[row, 6].Value != null && this.gridMercantileBill[row, 6].Value.ToString().Length > 499)
				{
					MessageBox.Show("相关说明不能超过500字！" +NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				//7
				if ((this.gridMercantileBill[row, 7].Value == null || this.gridMercantileBill[row, 7].Value.ToString() == "") )
				{
					// A blank stock value becomes "0", which then parses without error.
					this.gridMercantileBill[row, 7].Value = "0";
				}
                // Every value that is not empty is parsed as a number. A failed parse moves focus
                // to the stock cell before the message is shown.
                if (this.gridMercantileBill[row, 7].Value != null && this.gridMercantileBill[row, 7].Value.ToString().Length >0)
				{

					try
					{
						// The parse only checks the format, and its result is discarded; it uses
						// the current culture's number format.
						double.Parse(this.gridMercantileBill[row, 7].Value.ToString());
					}
					catch
					{
						this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 7), true);
						MessageBox.Show("库存输入不正确！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return false;
					}
				}
				//8
				if (this.gridMercantileBill[row, 8].Value == null || this.gridMercantileBill[row, 8].Value.ToString().Length <= 0)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 8), true);
					MessageBox.Show("请输入采购数量！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
				}
				// Quantity text of up to 19 characters passes and 20 fails; the value itself is
				// not parsed here.
				if(this.gridMercantileBill[row,8].Value.ToString().Length > 19)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 8), true);
					MessageBox.Show("采购数量长度不能超过20！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return false;
				}
				//9
				if (this.gridMercantileBill[row, 9].Value == null || this.gridMercantileBill[row, 9].Value.ToString().Length < 1)
				{
					// Columns 9 and 10 get "0" when blank, before their length checks.
					this.gridMercantileBill[row, 9].Value = "0";
				}
				//10
				if (this.gridMercantileBill[row, 10].Value == null || this.gridMercantileBill[row, 10].Value.ToString().Length < 1)
				{
					this.gridMercantileBill[row, 10].Value = "0";
				}
				if (this.gridMercantileBill[row, 9].Value.ToString().Length > 19)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 9), true);
					MessageBox.Show("一票价格长度不能超过20！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return false;
				}
                if (this.gridMercantileBill[row, 10].Value.ToString().Length > 19)
                {
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 10), true);
					MessageBox.Show("两票价格长度不能超过20！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return false;
				}
                
                    // Because of those defaults, only the exact text "0" counts as missing here:
                    // "0.00" in column 9 counts as entered and passes.
                    if (
                        (
                            (this.gridMercantileBill[row, 9].Value == null || this.gridMercantileBill[row, 9].Value.ToString().Length < 1) ||
                            this.gridMercantileBill[row, 9].Value.ToString() == "0")
                        &&
                        (
                            (this.gridMercantileBill[row, 10].Value == null || this.gridMercantileBill[row, 10].Value.ToString().Length < 1) ||
                            this.gridMercantileBill[row, 10].Value.ToString() == "0")
                        )
					{
						MessageBox.Show("一票或两票价格，请至少输入一个！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return false;
					}
				
				//11
				if (this.gridMercantileBill[row, 11].Value == null || this.gridMercantileBill[row, 11].Value.ToString().Length < 1)
				{
					// A blank freight value becomes "0", which the freight checks below compare
					// against.
					this.gridMercantileBill[row, 11].Value = "0";
				}

				//12
				if (this.gridMercantileBill[row, 12].Value == null || this.gridMercantileBill[row, 12].Value.ToString() == "")
				{
					// A blank total becomes "0" and is then rejected as missing.
					this.gridMercantileBill[row, 12].Value = "0";
				}	
				if (this.gridMercantileBill[row, 12].Value.ToString() == "0")
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 12), true);
					MessageBox.Show("请输入总金额！ "+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
                else
                {
                    // Only totals above 1,000,000 prompt: exactly 1,000,000 passes silently.
                    // Answering Yes lets the check go on.
                    if (double.Parse(this.gridMercantileBill[row, 12].Value.ToString()) > 1000000)
                    {
                        if (DialogResult.No == MessageBox.Show("输入的总金额太大，请确保各项数据填写正确!\n是否确认数据已正确?" + NO, "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 12), true);
                            return false;
                        }
                    }
                }
				//13
				
                if(this.gridMercantileBill[row, 13].Value==null||this.gridMercantileBill[row, 13].Value.ToString().Length<=0)
                {
                    // A blank loan amount becomes "0" so the parse below succeeds.
                    this.gridMercantileBill[row, 13].Value = "0";
                }
                if (double.Parse(this.gridMercantileBill[row, 13].Value.ToString()) > 1000000)
                {
                    if (DialogResult.No == MessageBox.Show("输入的借款金额太大，请确保各项数据填写正确!\n是否确认数据已正确?" + NO, "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 13), true);
                        return false;
                    }
                }

				// The freight and one-ticket price are compared as text, so "0.0" freight counts
				// as non-zero: with column 9 at "120" and freight "5", the row is rejected.
				if(this.gridMercantileBill[row,11].Value.ToString() != "0" && this.gridMercantileBill[row,9].Value.ToString() != "0")
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 11), true);
					MessageBox.Show("输入一票价格就不应该再输入运费了！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}

				// No freight with a two-ticket price asks for confirmation and does not reject
				// outright.
				if (this.gridMercantileBill[row,11].Value.ToString() == "0" && this.gridMercantileBill[row,10].Value.ToString() != "0")
				{
					if (DialogResult.No == MessageBox.Show("是否确定没有运费！"+NO, "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 11), true);
						return false;
					}
				}

				//14
				if (this.gridMercantileBill[row, 14].Value == null || this.gridMercantileBill[row, 14].Value.ToString().Length <= 0)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 14), true);
					MessageBox.Show("请输入付款方式！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				// The entered text must be a key whose lookup in `PaymentHT` gives a non-null
				// value.
				if (this.PaymentHT[this.gridMercantileBill[row, 14].Value.ToString()] == null)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 14), true);
					MessageBox.Show("请输入正确的付款方式！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				//15
				if (this.gridMercantileBill[row, 15].Value == null || this.gridMercantileBill[row, 15].Value.ToString().Length <= 0)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 15), true);
					MessageBox.Show("请输入税费！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				//16
				if (this.gridMercantileBill[row, 16].Value == null || this.gridMercantileBill[row, 16].Value.ToString().Length <= 0)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 16), true);
					MessageBox.Show("请输入运输方式！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				// Transport text is checked against `TransportHT` the same way.
				if (this.TransportHT[this.gridMercantileBill[row, 16].Value.ToString()] == null)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 16), true);
					MessageBox.Show("请输入正确的运输方式！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				//17
				if (this.gridMercantileBill[row, 17].Value == null || this.gridMercantileBill[row, 17].Value.ToString().Length <= 0)
				{
					// Only presence is checked; the date text is not parsed.
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 17), true);
					MessageBox.Show("请输入到货日期！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				//18
				if (this.gridMercantileBill[row, 18].Value == null || this.gridMercantileBill[row, 18].Value.ToString().Length <= 0)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 18), true);
					MessageBox.Show("请输入结算方式！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				// Settlement text is checked against `PayWayHT` the same way.
				if (this.PayWayHT[this.gridMercantileBill[row,18].Value.ToString()]==null)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 18), true);
                    MessageBox.Show("请输入正确的结算方式！" + NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				//19
				if (this.gridMercantileBill[row, 19].Value == null || this.gridMercantileBill[row, 19].Value.ToString().Length <= 0)
				{
					// A blank payment becomes "0", and a null column 20 becomes "", so the later
					// parse and length check do not meet null.
					this.gridMercantileBill[row, 19].Value ="0";
				}
				//20
				if (this.gridMercantileBill[row, 20].Value == null)
				{
					this.gridMercantileBill[row, 20].Value ="";
				}
                if (double.Parse(this.gridMercantileBill[row, 19].Value.ToString()) > 1000000)
                {
                    if (DialogResult.No == MessageBox.Show("输入的付款金额太大，请确保各项数据填写正确!\n是否确认数据已正确?" + NO, "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 19), true);
                        return false;
                    }
                }
				// Compared as numbers: a payment of 1500 against a total of 1200 asks for
				// confirmation.
				if(double.Parse(this.gridMercantileBill[row,19].Value.ToString()) > double.Parse(this.gridMercantileBill[row,12].Value.ToString()))
				{
					if (DialogResult.No == MessageBox.Show("是否确定付款金额大于总金额?"+NO, "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 19), true);
						return false;
					}
				}
				// The loan amount is compared with the total the same way.
				if (double.Parse(this.gridMercantileBill[row,13].Value.ToString()) > double.Parse(this.gridMercantileBill[row,12].Value.ToString()))
				{
					if (DialogResult.No == MessageBox.Show("是否确定借款金额大于总金额?"+NO, "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 13), true);
						return false;
					}
				}

				// Up to 25 characters pass; 26 fail.
				if (this.gridMercantileBill[row, 20].Value.ToString().Length > 25)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 20), true);
					MessageBox.Show("到货地点不能大于25个字！"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}

				//25
                if (this.gridMercantileBill[row, 25].Value == null || this.gridMercantileBill[row, 25].Value.ToString().Length < 1)
                {
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 25), true);
					MessageBox.Show("请输入采购动机!"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return false;
				}
				// The motive must be a key whose lookup in `MotiveHT` gives a non-null value.
				if (MotiveHT[this.gridMercantileBill[row, 25].Value.ToString()] == null)
				{
					this.gridMercantileBill.Selection.Focus(new SourceGrid.Position(row, 25), true);
					MessageBox.Show("请正确输入采购动机!"+NO, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}
			catch (System.Exception err)
			{
                PurchaseApplyObject.WFMonitoringLog st = new PurchaseApplyObject.WFMonitoringLog();
                st.Methods = "函数名: validateRow(int row),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
				st.Exceptions = err.Message.Length>950?err.Message.Substring(0,950):err.Message;
				st.Field = err.Source;
				st.Save();
				MessageBox.Show(err.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				// Any exception counts as a failed row after it has been logged and shown.
				return false;
			}
			// Reached only when every check passed or every prompt was answered Yes.
			return true;
		}
	}
}
