/*
 * Shows every user in a grid and lets the operator search by name, toggle a user's online state
 * and set up to three delegates per user. The public constructor starts a worker thread that fills
 * _datasource, while timer1 polls until that thread is done and the table has arrived, then binds
 * the grid and hides the loading indicator. Grid clicks either open frmSetOneObjectClient or call
 * SetOneClient.SetClientState, and the row cells are then edited locally to match. Child forms are
 * gated by keys in OnlyInstantiated._OnlyList, and this form removes its own key when it closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using PurchaseApplyObject;
using CommonControlObject;

namespace Workflow
{
    public partial class frmAllClient : Form
    {

        /// <summary>
        /// Login user id, used only in the log text. It stays empty while the private constructor
        /// runs, so failures logged there show no user.
        /// </summary>
        private string _jid = "";
        private string _name = "";
        private string _comID = "";
        private string _comName = "";

        /// <summary>
        /// Every public construction chains here first. Grid columns are mapped by index, so these
        /// indexes must follow the column order in the designer's AddRange call.
        /// </summary>
        private frmAllClient()
        {
            try
            {
                //启动窗体
                InitializeComponent();
                //定义表格绑定数据源关系
                dataAllClient.Columns[0].DataPropertyName = "jid";
                dataAllClient.Columns[1].DataPropertyName = "name";
                dataAllClient.Columns[2].DataPropertyName = "lib_name";
                dataAllClient.Columns[3].DataPropertyName = "deptname";
                dataAllClient.Columns[4].DataPropertyName = "islive";
                dataAllClient.Columns[5].DataPropertyName = "client1";
                dataAllClient.Columns[6].DataPropertyName = "client1name";
                dataAllClient.Columns[7].DataPropertyName = "client2";
                dataAllClient.Columns[8].DataPropertyName = "client2name";
                dataAllClient.Columns[9].DataPropertyName = "client3";
                dataAllClient.Columns[10].DataPropertyName = "client3name";
                // The button column's cell value (weituo) is what the button shows as its text.
                dataAllClient.Columns[11].DataPropertyName = "weituo";
                // Mono's check box cell draws only bool values; islive is 1/0
                dataAllClient.CellPainting += delegate(object s, DataGridViewCellPaintingEventArgs e)
                {
                    // Only data cells of the online column are custom-painted, because RowIndex <
                    // 0 is the header.
                    if (e.ColumnIndex != 4 || e.RowIndex < 0) return;
                    // Paints background, border and selection but leaves out the default content,
                    // so the drawn box replaces it.
                    e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
                    // Centers a 13x13 box in the cell. For a cell at (100,40) sized 80x22: x =
                    // 100+(80-13)/2 = 133 and y = 40+(22-13)/2 = 44. The value is compared as
                    // text, so 1 and "1" both draw checked, and null becomes "" and draws
                    // unchecked.
                    ControlPaint.DrawCheckBox(e.Graphics, e.CellBounds.X + (e.CellBounds.Width - 13) / 2, e.CellBounds.Y + (e.CellBounds.Height - 13) / 2, 13, 13, e.Value + "" == "1" ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                    // Marks the cell handled so the grid skips its own painting of it.
                    e.Handled = true;
                };
            }
            catch (Exception er)
            {
                WFMonitoringLog Log = new WFMonitoringLog();
                Log.Methods = "函数名:frmAllClient(),类名：frmAllClient,登陆人：" + _jid + ")。";
                // Messages longer than 950 characters are cut to their first 950. For example, a
                // 1200-character message is stored as 950.
                Log.Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message;
                Log.Field = er.Source;
                Log.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        //设置委托人
        public frmAllClient(string Pjid, string Pname, string PCompanyID, string PComPanyName)
            : this()
        {
            try
            {
                _jid = Pjid;
                _name = Pname;
                _comID = PCompanyID;
                _comName = PComPanyName;

                // The timer starts before the thread, so polling is already running when the data
                // arrives. No Interval is set, so the WinForms default applies.
                timer1.Start();
                _th = new System.Threading.Thread(new ThreadStart(setdatasource));
                // The constructor does not wait for loading, so the form can open at once with its
                // wait cursor and loading label.
                _th.Start();

            }
            catch (Exception er)
            {
                WFMonitoringLog Log = new WFMonitoringLog();
                Log.Methods = "函数名:frmAllClient(string Pjid, string Pname, string PCompanyID, string PComPanyName),类名：frmAllClient,登陆人：" + _jid + ")。";
                Log.Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message;
                Log.Field = er.Source;
                Log.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Read by timer1_Tick through ThreadState to tell whether loading has finished.
        /// </summary>
        Thread _th;
        /// <summary>
        /// Null until the worker thread assigns it. The query button treats null as still loading.
        /// </summary>
        DataTable _datasource;
        private void setdatasource()
        {
            try
            {
                // Runs on the worker thread and only assigns the field. All grid work happens
                // later in timer1_Tick on the UI thread.
                _datasource = SetOneClient.GetAllClient().AllClient;

            }
            catch (Exception er)
            {
                WFMonitoringLog Log = new WFMonitoringLog();
                Log.Methods = "函数名:setdatasource(),类名：frmAllClient,登陆人：" + _jid + ")。";
                Log.Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message;
                Log.Field = er.Source;
                Log.Save();

                // If loading fails, _datasource stays null, so timer1_Tick keeps polling and the
                // loading label stays visible.
                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Both checks are needed: the thread must have left the Running state and the
                // table must be present. A finished thread with a null table keeps waiting.
                if (_th.ThreadState != ThreadState.Running && _datasource != null)
                {
                    // Binding the DefaultView fills the columns through the DataPropertyName
                    // mapping set in the constructor.
                    dataAllClient.DataSource = _datasource.DefaultView;
                    pictureBox1.Visible = false;
                    label2.Visible = false;
                    this.Cursor = Cursors.Default;
                    dataAllClient.Cursor = Cursors.Default;
                    // Stopping here makes the binding happen once.
                    timer1.Stop();
                }
            }
            catch (Exception er)
            {
                WFMonitoringLog Log = new WFMonitoringLog();
                Log.Methods = "函数名:timer1_Tick(object sender, EventArgs e),类名：frmAllClient,登陆人：" + _jid + ")。";
                Log.Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message;
                Log.Field = er.Source;
                Log.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // Searching before the grid is bound would find nothing, so the user is told to
                // wait.
                if (_datasource == null)
                {
                    MessageBox.Show("数据正在加载，请稍候……", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Enter in the text box also ends up here, because btnQuery is the form's
                // AcceptButton.
                Finddata(textFind.Text);
            }
            catch (Exception er)
            {
                WFMonitoringLog Log = new WFMonitoringLog();
                Log.Methods = "函数名:button1_Click(object sender, EventArgs e),类名：frmAllClient,登陆人：" + _jid + ")。";
                Log.Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message;
                Log.Field = er.Source;
                Log.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void linkDetailsQuery_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A non-null entry means a query form is already open, so no second one is
                // created. The key is set only after Show succeeds.
                if (OnlyInstantiated._OnlyList["frmQueryPersion"] != null)
                {
                    return;
                }
                frmQueryPersion frmQueryPersion = new frmQueryPersion(_jid);
                // The query form passes back a DataTable, which is then used to locate the person
                // in this grid.
                frmQueryPersion.GetInfo += delegate(object o)
                {
                    DataTable table = (DataTable)o;
                    // This assumes the returned table has at least one row. Column 3 of that row
                    // becomes the search text matched against grid column 1 (姓名).
                    Finddata(table.Rows[0][3].ToString().Trim());
                };
                frmQueryPersion.Show();
                OnlyInstantiated._OnlyList["frmQueryPersion"] = "true";
            }
            catch (Exception er)
            {
                WFMonitoringLog Log = new WFMonitoringLog();
                Log.Methods = "函数名:linkDetailsQuery_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmAllClient,登陆人：" + _jid + ")。";
                Log.Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message;
                Log.Field = er.Source;
                Log.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void dataAllClient_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // This check comes before the column tests, so while a delegate form is open,
                // clicks on any cell, including the online column, do nothing.
                if (OnlyInstantiated._OnlyList["frmSetOneObjectClient"] != null)
                {
                    return;
                }

                // Column 11 is the 设置 button column, and RowIndex >= 0 skips the header.
                if (e.ColumnIndex == 11 && e.RowIndex >= 0)
                {

                    // Passes the row's jid (cell 0) and name (cell 1) to the delegate form.
                    frmSetOneObjectClient frmSetOneObjectClient = new frmSetOneObjectClient(dataAllClient.Rows[e.RowIndex].Cells[0].Value.ToString(), dataAllClient.Rows[e.RowIndex].Cells[1].Value.ToString());
                    frmSetOneObjectClient.Getinfo += delegate(object o)
                    {
                        DataTable table = (DataTable)o;
                        // After delegates are saved, a row shown as online (1) is switched to 0
                        // locally.
                        if (dataAllClient.Rows[e.RowIndex].Cells[4].Value.ToString() == "1")
                        {
                            dataAllClient.Rows[e.RowIndex].Cells[4].Value = 0;
                        }
                        // All three id/name pairs are cleared first, so fewer returned delegates
                        // leave no stale names.
                        dataAllClient.Rows[e.RowIndex].Cells[5].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[6].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[7].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[8].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[9].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[10].Value = "";
                        // Returned row i fills cells 5+2i (id) and 6+2i (name). Row 0 goes to 5/6,
                        // row 1 to 7/8 and row 2 to 9/10.
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            dataAllClient.Rows[e.RowIndex].Cells[5 + 2 * i].Value = table.Rows[i][0];//父ID
                            dataAllClient.Rows[e.RowIndex].Cells[6 + 2 * i].Value = table.Rows[i][1];//名称
                        }
                    };
                    frmSetOneObjectClient.Show();
                    OnlyInstantiated._OnlyList["frmSetOneObjectClient"] = "true";
                }
                if (e.ColumnIndex == 4 && e.RowIndex >= 0)
                {
                    System.Windows.Forms.DialogResult r = MessageBox.Show("是否确定更改" + dataAllClient.Rows[e.RowIndex].Cells[1].Value + "的状态？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (r == DialogResult.No)
                    {
                        return;
                    }
                    // The server state is changed first, and the cell updates below only mirror it
                    // locally.
                    SetOneClient.SetClientState(dataAllClient.Rows[e.RowIndex].Cells[0].Value.ToString());
                    // A value of "1" here means the user is being switched to the leaving state,
                    // so the operator is offered the delegate form.
                    if (dataAllClient.Rows[e.RowIndex].Cells[4].Value.ToString() == "1")
                    {
                        if (MessageBox.Show("你已将" + dataAllClient.Rows[e.RowIndex].Cells[1].Value + "设为离开状态，但他并未指定委托人.\n如未设置委托人，离开的这段时间，属于" + dataAllClient.Rows[e.RowIndex].Cells[1].Value + "处理的流程，将处于停滞状态。\n请问是否为他指定委托人?"
                           , "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            frmSetOneObjectClient frmSetOneObjectClient = new frmSetOneObjectClient(dataAllClient.Rows[e.RowIndex].Cells[0].Value.ToString(), dataAllClient.Rows[e.RowIndex].Cells[1].Value.ToString());
                            frmSetOneObjectClient.Getinfo += delegate(object o)
                            {
                                DataTable table = (DataTable)o;
                                dataAllClient.Rows[e.RowIndex].Cells[5].Value = "";
                                dataAllClient.Rows[e.RowIndex].Cells[6].Value = "";
                                dataAllClient.Rows[e.RowIndex].Cells[7].Value = "";
                                dataAllClient.Rows[e.RowIndex].Cells[8].Value = "";
                                dataAllClient.Rows[e.RowIndex].Cells[9].Value = "";
                                dataAllClient.Rows[e.RowIndex].Cells[10].Value = "";
                                for (int i = 0; i < table.Rows.Count; i++)
                                {
                                    dataAllClient.Rows[e.RowIndex].Cells[5 + 2 * i].Value = table.Rows[i][0];//父ID
                                    dataAllClient.Rows[e.RowIndex].Cells[6 + 2 * i].Value = table.Rows[i][1];//名称
                                }
                            };
                            // The form is shown modelessly, so execution continues at once. The
                            // cell becomes "0" whatever the operator answered, and the callback
                            // may update the delegate cells later.
                            frmSetOneObjectClient.Show();
                            OnlyInstantiated._OnlyList["frmSetOneObjectClient"] = "true";
                        }
                        dataAllClient.Rows[e.RowIndex].Cells[4].Value = "0";
                    }
                    else//改为不离开状态
                    {
                        // Switching back to "1" clears all delegate id/name cells locally.
                        dataAllClient.Rows[e.RowIndex].Cells[4].Value = "1";
                        dataAllClient.Rows[e.RowIndex].Cells[5].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[6].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[7].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[8].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[9].Value = "";
                        dataAllClient.Rows[e.RowIndex].Cells[10].Value = "";
                    }
                }
            }
            catch (Exception er)
            {
                WFMonitoringLog Log = new WFMonitoringLog();
                Log.Methods = "函数名:dataAllClient_CellClick(object sender, DataGridViewCellEventArgs e),类名：frmAllClient,登陆人：" + _jid + ")。";
                Log.Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message;
                Log.Field = er.Source;
                Log.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Scans rows in order and scrolls to and selects the first one whose name cell contains
        /// the text. IndexOf is case- and culture-sensitive. An empty string matches row 0, and no
        /// match leaves the selection unchanged.
        /// </summary>
        private void Finddata(string name)
        {
            try
            {
                for (int i = 0; i < dataAllClient.Rows.Count; i++)
                {
                    if (dataAllClient.Rows[i].Cells[1].Value.ToString().IndexOf(name) >= 0)
                    {
                        // Scrolling first brings the matched row to the top of the view before it
                        // is selected.
                        dataAllClient.FirstDisplayedScrollingRowIndex = i;
                        dataAllClient.Rows[i].Selected = true;
                        break;
                    }
                }
            }
            catch (Exception er)
            {
                WFMonitoringLog Log = new WFMonitoringLog();
                Log.Methods = "函数名:Finddata(string name),类名：frmAllClient,登陆人：" + _jid + ")。";
                Log.Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message;
                Log.Field = er.Source;
                Log.Save();

                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void frmAllClient_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Frees the key so the caller can open this form again. Any failure while removing
                // it is ignored.
                OnlyInstantiated._OnlyList.Remove("frmAllClient");
            }
            catch
            {

            }
        }
    }
}
