/*
 * Validation, grid shortcuts, context-menu actions and focus highlighting for the purchase order
 * form, all sharing the grid gridMercantileBill, the document number in textPurchaseNo and the
 * login and company IDs. Save paths call validateAll, which checks every item row through
 * validateRow and the remark and amount fields before anything is written. Workflow actions (close
 * rows, void, approve, reverse approve, force edit) first ask _validatedRights for permission
 * through its ref flag, then ask for confirmation, then call the static PurchaseApply methods and
 * close the form. Unexpected exceptions are written to WFMonitoringLog and shown to the user.
 * Child log windows are kept to one open copy each through keys in OnlyInstantiated._OnlyList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;
using SourceGrid.Conditions;
using SourceGrid.Virtual;
using PurchaseApplyObject;

namespace Workflow
{
    public partial class frmPurchaseOrsers : System.Windows.Forms.Form
    {
        //验证是否符合要求
        private bool validateAll()
        {
            try
            {
                // The first two grid rows are not item rows: the row loop below starts at 2, so a
                // count of exactly 2 means no item has been added.
                if (gridMercantileBill.RowsCount == 2)
                {
                    MessageBox.Show("请至少添加一个品种!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                //验证表格内部信息
                for (int i = 2; i < gridMercantileBill.RowsCount; i++)
                {
                    // Validation stops at the first bad row; validateRow is expected to show its
                    // own message, because nothing is shown here.
                    if (!validateRow(i))
                    {
                        return false;
                    }
                }

                // A length above 1000 is rejected, as the message says.
                if (textRemark.Text.Length > 1000)
                {
                    textRemark.Focus();
                    MessageBox.Show("备注最多只能输入1000字", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // An empty amount field is written back as "0", so blank fields pass the parse
                // checks below. This changes the text box even when a later check fails and the
                // method returns false.
                if (textBalance.Text == null || textBalance.Text.Length < 1)
                {
                    textBalance.Text = "0";
                }

                if (textAmount.Text == null || textAmount.Text.Length < 1)
                {
                    textAmount.Text = "0";
                }
                if (textMoneyCount.Text == null || textMoneyCount.Text.Length < 1)
                {
                    textMoneyCount.Text = "0";
                }
                if (textPayCount.Text == null || textPayCount.Text.Length < 1)
                {
                    textPayCount.Text = "0";
                }

                // Each field is parsed only as a check and the result is discarded. A parse
                // failure moves focus to that field before its message is shown, and the fields
                // are checked in a fixed order, so only the first bad one is reported.
                try
                {
                    double.Parse(textBalance.Text);
                }
                catch
                {
                    textBalance.Focus();
                    MessageBox.Show("账面余额输入不正确!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                try
                {
                    double.Parse(textAmount.Text);
                }
                catch
                {
                    textAmount.Focus();
                    MessageBox.Show("借款余额输入不正确!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                try
                {
                    double.Parse(textMoneyCount.Text);
                }
                catch
                {
                    textMoneyCount.Focus();
                    MessageBox.Show("总余额输入不正确!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                try
                {
                    double.Parse(textPayCount.Text);
                }
                catch
                {
                    textPayCount.Focus();
                    MessageBox.Show("付款余额输入不正确!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The same logging pattern recurs in every handler here. The exception text is cut
                // to 950 characters, so a 1200-character message keeps its first 950, and the
                // method name, login ID and document number are stored with it.
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: validateAll(),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void gridMercantileBill_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                // The keys act only while all three grid menu items are enabled, so whatever
                // disables those menus also disables the keyboard shortcuts.
                if (MenuDelete.Enabled && MenuInsert.Enabled && MenuAllDelete.Enabled)
                {
                    // KeyData carries the modifier keys and KeyCode does not, so requiring both
                    // strings to be exactly "Delete" rejects combinations: Shift+Delete gives a
                    // KeyData of "Delete, Shift" and does nothing.
                    if (e.KeyCode.ToString().Equals("Delete") && e.KeyData.ToString().Equals("Delete"))
                    {
                        MenuDelete_Click(sender, e);
                    }
                    else if (e.KeyCode.ToString().Equals("Insert") && e.KeyData.ToString().Equals("Insert"))
                    {
                        // Insert opens the same item entry path as a double-click on a column and
                        // the Insert menu item.
                        Column_DoubleClick(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: gridMercantileBill_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #region 日志方法
        /// <summary>
        /// 记录审批日志
        /// </summary>
        /// <param name="paramWorkType">工作类型</param>
        /// <returns></returns>
        private PurchaseApplyLog GetPurchaseApplyLog(string paramWorkType, string paramColumns, string paramOldvalue, string paramNewValue, string paramRemark)
        {
            // Only fills in a log record, stamped with the current time and this form's document,
            // company and login. Nothing is saved here, so the caller must add the record to a
            // list and persist it.
            PurchaseApplyLog log = new PurchaseApplyLog();
            log.Ordersid = textPurchaseNo.Text;
            log.Workcompany = _CompanyID;
            log.Workperson = _LoginJID;
            log.Worktime = System.DateTime.Now;
            log.Worktype = paramWorkType;
            log.Workcolumns = paramColumns;
            log.Oldvalue = paramOldvalue;
            log.Newvalue = paramNewValue;
            log.Remark = paramRemark;
            return log;
        }
        #endregion

        #region 右键菜单
        private void MenuInsert_Click(object sender, System.EventArgs e)
        {
            // Shares the Insert key path, so the menu and the key behave the same way.
            Column_DoubleClick(sender, e);
        }

        private void MenuDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Count here is the number of selected ranges, not rows; zero means nothing is
                // selected at all.
                if (gridMercantileBill.Selection.GetSelectionRegion().Count == 0)
                {
                    MessageBox.Show("请至少选中一行才能删除!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (MessageBox.Show("是否确定删除选中行!", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    == DialogResult.No)
                {
                    return;
                }

                // The rows are first collected as RowInfo objects and only then removed, so each
                // removal asks the row for its current Index. Removing one row shifts the indices
                // of the rows below it, so the indices read from the selection would no longer
                // match after the first removal.
                int[] r = gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex();
                RowInfo[] list = new RowInfo[r.Length];

                for (int i = 0; i < list.Length; i++)
                {
                    list[i] = gridMercantileBill.Rows[r[i]];
                }

                foreach (RowInfo rowInfo in list)
                {
                    gridMercantileBill.Rows.Remove(rowInfo.Index);
                }
                // Focus goes back to row 2, the first item row, only if any items are left,
                // because the two rows above it are not item rows.
                if (gridMercantileBill.RowsCount > 2)
                {
                    gridMercantileBill.Selection.FocusRow(2);
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: MenuDelete_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        private void MenuAllDelete_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("是否确定全部删除？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Clearing is left to TableTitle, the same call the document switch in
                // cmbProductsList_SelectedIndexChanged uses to reset the grid.
                TableTitle();
            }
        }

        private void MenuDaoHuo_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The menu text doubles as the toggle state, so the exact caption string decides
                // the branch; any other text, including a changed caption, leads to the hide
                // branch.
                if ("查看到货情况(&S)" == MenuDaoHuo.Text)
                {
                    // The show branch makes columns 21, 23 and 24 visible at a width of 60 each;
                    // the hide branch covers columns 21 through 24.
                    gridMercantileBill.Columns[21].Visible = true;
                    gridMercantileBill.Columns[23].Visible = true;
                    gridMercantileBill.Columns[24].Visible = true;
                    gridMercantileBill.Columns[21].Width = 60;
                    gridMercantileBill.Columns[23].Width = 60;
                    gridMercantileBill.Columns[24].Width = 60;
                    // Swapping the caption here is what makes the next click take the other
                    // branch.
                    MenuDaoHuo.Text = "隐藏到货情况(&Y)";
                }
                else
                {
                    gridMercantileBill.Columns[21].Visible = false;
                    gridMercantileBill.Columns[22].Visible = false;
                    gridMercantileBill.Columns[23].Visible = false;
                    gridMercantileBill.Columns[24].Visible = false;
                    MenuDaoHuo.Text = "查看到货情况(&S)";
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: MenuDaoHuo_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        #region 文本框背景色变红
        private void textBox_Enter(object sender, System.EventArgs e)
        {
            try
            {
                // The sender is cast to TextBox, so attaching this handler to any other control
                // type throws and ends in the logging catch below. A name not in the list changes
                // nothing.
                string tempName = ((System.Windows.Forms.TextBox)sender).Name;
                // Each text box has a paired picture box drawn as its underline; entering the box
                // turns that line red, and textBox_Leave turns it black again.
                if (tempName.Equals("textBalance"))
                {
                    picBlacLine4.BackColor = System.Drawing.Color.Red;
                }
                if (tempName.Equals("textPurchaseNo"))
                {
                    picBlacLine.BackColor = System.Drawing.Color.Red;
                }
                if (tempName.Equals("textAmount"))
                {
                    picBlacLine5.BackColor = System.Drawing.Color.Red;
                }
                if (tempName.Equals("textMoneyCount"))
                {
                    pictureBox2.BackColor = System.Drawing.Color.Red;
                }
                if (tempName.Equals("textPayCount"))
                {
                    pictureBox3.BackColor = System.Drawing.Color.Red;
                }
                if (tempName.Equals("textRemark"))
                {
                    picRemark.BackColor = System.Drawing.Color.Red;
                }
                if (tempName.Equals("textMemo"))
                {
                    picMemo.BackColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: textBox_Enter(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void textBox_Leave(object sender, System.EventArgs e)
        {
            try
            {
                // Mirrors textBox_Enter with the same name-to-picture-box pairs, so a new field
                // needs an entry in both handlers.
                string tempName = ((System.Windows.Forms.TextBox)sender).Name;
                if (tempName.Equals("textBalance"))
                {
                    picBlacLine4.BackColor = System.Drawing.Color.Black;
                }
                if (tempName.Equals("textPurchaseNo"))
                {
                    picBlacLine.BackColor = System.Drawing.Color.Black;
                }
                if (tempName.Equals("textAmount"))
                {
                    picBlacLine5.BackColor = System.Drawing.Color.Black;
                }
                if (tempName.Equals("textMoneyCount"))
                {
                    pictureBox2.BackColor = System.Drawing.Color.Black;
                }
                if (tempName.Equals("textPayCount"))
                {
                    pictureBox3.BackColor = System.Drawing.Color.Black;
                }
                if (tempName.Equals("textRemark"))
                {
                    picRemark.BackColor = System.Drawing.Color.Black;
                }
                if (tempName.Equals("textMemo"))
                {
                    picMemo.BackColor = System.Drawing.Color.Black;
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: textBox_Leave(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        //新建，产品切换事件
        private void cmbProductsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index 0 stands for a new document and every later index n loads _PAL[n - 1], so
                // choosing index 3 loads _PAL[2]. The grid is reset with TableTitle before
                // _PurchaseApply is replaced and SetAttribute runs.
                if (cmbProductsList.SelectedIndex != 0)
                {
                    _IsUpdate = true;
                    TableTitle();
                    _PurchaseApply = _PAL[cmbProductsList.SelectedIndex - 1];
                    SetAttribute();
                }
                else
                {
                    _IsUpdate = false;
                    // The new-document branch restores the preassigned number held in _ProductsNO,
                    // clears the memo and current document, and hides picApply before resetting
                    // the grid.
                    this.textPurchaseNo.Text = _ProductsNO;//更改采购单编号 _ProductsNO为分配的采购单编号
                    this.textMemo.Text = "";
                    _PurchaseApply = null;
                    this.picApply.Visible = false;
                    TableTitle();
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: cmbProductsList_SelectedIndexChanged(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        //右键菜单 删除流程单
        private void MenuDeleteDocument_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("是否确认删除本张单据?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        // Failures of the removal are reported by the inner catch without writing
                        // a monitoring log; only errors outside it reach the logging catch.
                        PurchaseApplyObject.PurchaseApply.RemovePurchase(this.textPurchaseNo.Text, _LoginJID);
                        // The form is closed before the success message appears, so the message
                        // shows after the window has gone.
                        this.Close();
                        MessageBox.Show("删除成功!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("删除失败!" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: MenuDeleteDocument_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        //右键菜单 关闭流程单某行
        private void MenuCloseRow_Click(object sender, EventArgs e)
        {
            try
            {
                string tmpEvent = "";
                // The permission checked depends on whether picApply is shown, choosing between
                // the CloseRowApply and CloseRow rights.
                if (this.picApply.Visible)
                {
                    tmpEvent = "cgsqd.CloseRowApply";
                }
                else
                {
                    tmpEvent = "cgsqd.CloseRow";
                }
                bool tmpHandled = false;
                // _validatedRights reports permission through the ref flag; if it leaves the flag
                // false the action stops here without any further message from this method.
                this._validatedRights(tmpEvent, ref tmpHandled, true);
                if (tmpHandled == false)
                {
                    return;
                }


                // The selected row count is read here, before the confirmation prompt, and reused
                // for the loop below. It counts rows, not selected ranges: one range may span
                // several rows, and several cells of one row are several ranges.
                int rowCount = gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex().Length;
                if (rowCount == 0)
                {
                    MessageBox.Show("请至少选择一行!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (MessageBox.Show("是否确认关闭选中行?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    string tempCloseRowID = "";
                    for (int i = 0; i < rowCount; i++)
                    {
                        // The selection region is queried again on each pass, in the same order as
                        // the count taken above. The item ID comes from column 27; a null cell
                        // there throws and is caught by the outer logging handler.
                        int index = gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex()[i];
                        // Each ID is followed by "$", so rows with IDs 15 and 18 give "15$18$".
                        tempCloseRowID += gridMercantileBill[index, 27].Value.ToString() + "$";
                    }
                    // The length check skips the call when no ID text was gathered.
                    if (tempCloseRowID.Length > 1)
                    {
                        try
                        {
                            // The document state picks the close mode: state 1 sends mode "2" and
                            // then passes a "<@Close>$" message with the company ID to
                            // _validatedRights with the last argument false; any other state sends
                            // mode "1" and nothing more.
                            if (_PurchaseApply.State == 1)
                            {
                                PurchaseApplyObject.PurchaseApply.CloseRow(tempCloseRowID, _LoginJID, "2");

                                tmpEvent = "<@Close>$" + _PurchaseApply.Companyid;
                                tmpHandled = false;
                                this._validatedRights(tmpEvent, ref tmpHandled, false);
                            }
                            else
                            {
                                PurchaseApplyObject.PurchaseApply.CloseRow(tempCloseRowID, _LoginJID, "1");
                            }


                            this.Close();
                            MessageBox.Show("关闭成功!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        catch
                        {
                            // Any failure of the close call, or of the follow-up message, shows
                            // only a short failure text and writes no monitoring log.
                            MessageBox.Show("关闭失败!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: MenuCloseRow_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        //右键菜单 作废流程单
        private void MenuRejectDocument_Click(object sender, EventArgs e)
        {
            try
            {
                bool tmpHandled = false;
                // Voiding needs the cgsqd.Reject right; without it the method returns before any
                // prompt.
                this._validatedRights("cgsqd.Reject", ref tmpHandled, true);
                if (tmpHandled == false)
                {
                    return;
                }

                if (MessageBox.Show("是否确认作废本张单据?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        // RejectFlow takes the document number from the text box and the login ID;
                        // on success the form closes before the message is shown.
                        PurchaseApplyObject.PurchaseApply.RejectFlow(this.textPurchaseNo.Text, _LoginJID);
                        this.Close();
                        MessageBox.Show("作废成功!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("作废失败!");
                    }
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: MenuRejectDocument_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        //右键菜单 批准流程单
        private void MenuApplyDocument_Click(object sender, EventArgs e)
        {
            try
            {
                bool tmpHandled = false;
                // Approval needs the cgsqd.Audit right, checked before the confirmation prompt.
                this._validatedRights("cgsqd.Audit", ref tmpHandled, true);
                if (tmpHandled == false)
                {
                    return;
                }

                if (MessageBox.Show("是否确认批准本张单据?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    PurchaseApplyLogList logs = new PurchaseApplyLogList();
                    PurchaseApplyLog log = new PurchaseApplyLog();
                    log.Ordersid = textPurchaseNo.Text;
                    log.Workperson = _LoginJID;
                    log.Workcompany = _CompanyID;
                    log.Worktime = System.DateTime.Now;
                    log.Worktype = "批准";
                    logs.Add(log);
                    // The approval request is an XML string built by concatenation, with type 1
                    // and the document number, login ID and company ID as attributes of params;
                    // MenuAgainstApply sends the same shape with type 0.
                    string signConfirm = "<?xml version=\"1.0\" encoding=\"gb2312\" ?>";
                    signConfirm += "<data>";
                    signConfirm += "<type type=\"1\" />";
                    signConfirm += "<params ordersid=\"" + textPurchaseNo.Text
                        + "\" jid=\"" + _LoginJID
                        + "\" companyid=\"" + _CompanyID
                        + "\" />";
                    signConfirm += "</data>";
                    // This call has no inner catch, unlike the close, void and reverse actions, so
                    // an approval failure goes to the logging handler and the form stays open.
                    PurchaseApplyObject.PurchaseApply.ApplyFlow(signConfirm);

                    bool handled = false;
                    // After approving, the same XML is passed to _validatedRights behind a
                    // "<@Apply>$" prefix, with the last argument false.
                    _validatedRights("<@Apply>$" + signConfirm, ref handled, false);
                    this.Close();
                    MessageBox.Show("批准成功!", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: MenuApplyDocument_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        //右键菜单 反批准
        private void MenuAgainstApply_Click(object sender, EventArgs e)
        {
            try
            {
                bool tmpHandled = false;
                // Reversing an approval needs the cgsqd.OppositionApply right.
                this._validatedRights("cgsqd.OppositionApply", ref tmpHandled, true);
                if (tmpHandled == false)
                {
                    return;
                }

                if (MessageBox.Show("是否确认反批准本张单据?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        //反批准流程
                        string signOppositionConfirm = "<?xml version=\"1.0\" encoding=\"gb2312\" ?>";
                        signOppositionConfirm += "<data>";
                        // Type 0 in the same message shape used by MenuApplyDocument_Click selects
                        // the reverse path of ApplyFlow.
                        signOppositionConfirm += "<type type=\"0\" />";
                        signOppositionConfirm += "<params ordersid=\"" + textPurchaseNo.Text
                            + "\" jid=\"" + _LoginJID
                            + "\" companyid=\"" + _CompanyID
                            + "\" />";
                        signOppositionConfirm += "</data>";
                        // Only ApplyFlow is called here; no follow-up message goes to
                        // _validatedRights.
                        PurchaseApplyObject.PurchaseApply.ApplyFlow(signOppositionConfirm);


                        this.Close();
                        MessageBox.Show("反批准成功!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("反批准失败!");
                    }
                }
            }
            catch (Exception ex)
            {
                WFMonitoringLog log = new WFMonitoringLog();
                log.Methods = "函数名: MenuAgainstApply_Click(object sender, EventArgs e),类名：frmPurchaseOrsers,登录人:" + _LoginJID + ",单据编号:" + textPurchaseNo.Text;
                log.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                log.Field = ex.Source;
                log.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        //右键菜单 修改
        private void MenuApplyModify_Click(object sender, EventArgs e)
        {
            // This handler has no try/catch, so exceptions from the rights check or from
            // SetForceUpdate reach the caller instead of being logged here.
            bool tmpHandled = false;
            this._validatedRights("cgsqd.ForceModify", ref tmpHandled, true);
            if (tmpHandled == false)
            {
                return;
            }

            // Answering No also clears any earlier force-edit state: the submit button is hidden
            // and both update flags are reset.
            if (MessageBox.Show("是否确定修改单据?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
            {
                this.btnSubmit.Visible = false;
                this._IsForceUpdate = false;
                this._IsUpdate = false;
                return;
            }
            else
            {
                this.btnSubmit.Visible = true;
                // Both flags are set and the four amount fields enabled before SetForceUpdate
                // runs.
                this._IsForceUpdate = true;
                this._IsUpdate = true;
                this.textAmount.Enabled = true;
                this.textBalance.Enabled = true;
                this.textPayCount.Enabled = true;
                this.textMoneyCount.Enabled = true;
                SetForceUpdate();//强制修改
            }

        }

        private void MenuWork_Click(object sender, EventArgs e)
        {
        }
        #region
        private void frmPurchaseOrsers_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Removing this form's key lets a new copy be opened; any error from the removal
                // is ignored.
                OnlyInstantiated._OnlyList.Remove("frmPurchaseOrsers");
            }
            catch { return; }
        }
        #endregion
        #region 工作日志查询
        /// <summary>
        /// 工作日志查询
        /// </summary>
        private void ToolStripMenuItem_WorkLog_Click(object sender, EventArgs e)
        {
            // A null entry in the registry means no copy of the log window is open; the key is set
            // only after Show, so a second click while one is open returns here.
            if (OnlyInstantiated._OnlyList["frmPurchaseOrderLog"] != null)
            {
                return;
            }
            frmPurchaseOrderLog flog = new frmPurchaseOrderLog(textPurchaseNo.Text, _LoginJID);
            flog.Show();
            OnlyInstantiated._OnlyList["frmPurchaseOrderLog"] = "true";
        }
        #endregion
        #region 审批日志
        private void SToolStripMenuItem_ApplyLog_Click(object sender, EventArgs e)
        {
            // The frmCommonLog key is shared with the payment-bill list below, so while either of
            // the two windows is open neither can be opened again.
            if (OnlyInstantiated._OnlyList["frmCommonLog"] != null)
            {
                return;
            }
            Workflow.frmCommonLog flog = new frmCommonLog("审批日志", _LoginJID, _CompanyID, "PurchaseApplyLog", textPurchaseNo.Text);
            flog.Show();
            OnlyInstantiated._OnlyList["frmCommonLog"] = "true";
        }
        #endregion
        #region 支据列表
        /// <summary>
        /// 支据列表
        /// </summary>
        private void ToolStripMenuItem_PayBill_Click(object sender, EventArgs e)
        {
            if (OnlyInstantiated._OnlyList["frmCommonLog"] != null)
            {
                return;
            }
            // The same common log window is used with a different title and log source, keyed by
            // the document number.
            Workflow.frmCommonLog flog = new frmCommonLog("支据列表", _LoginJID, _CompanyID, "PurchasePayBillLog", textPurchaseNo.Text);
            // The list window gets this form's rights handlers through its events, so actions
            // taken in it are checked against the same permissions as this form.
            flog.GetProductRighsts += _getProductRighsts;
            flog.ValidatedRights += _validatedRights;
            flog.Show();
            OnlyInstantiated._OnlyList["frmCommonLog"] = "true";
        }
        #endregion
    }
}
