/*
 * Shows a memo window in one of two modes: the four-argument constructor opens an empty, editable
 * box for adding a memo, and the constructor that also takes a MemoList opens read-only browsing
 * of that list with previous/next links. Browsing tracks the shown record in _curr, and the 修改
 * menu item switches to editing that record by setting _IsUpdate. btnSubmit_Click saves either a
 * new Memo or the edited current one, hands the saved object to Getinfo and closes the form.
 * Caught exceptions are logged through WFMonitoringLog, with the message cut to 950 characters,
 * and shown in a message box.
 */
using System;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    public partial class frmMemo : Form
    {
        /// <summary>
        /// Records being browsed; set only by the list constructor, so it stays null in add mode,
        /// where the navigation links are hidden and the update menu is disabled.
        /// </summary>
        private MemoList _memolist;
        /// <summary>
        /// Zero-based index of the shown record; it starts at 0, and the navigation handlers keep
        /// it within 0 to Count-1. The status bar shows it plus one.
        /// </summary>
        private int _curr;
        private string _jid;
        /// <summary>
        /// Called with the saved Memo after a successful add or update, just before the form
        /// closes.
        /// </summary>
        public Del_OneParam Getinfo;

        /// <summary>
        /// While false, btnSubmit creates a new Memo; MenuItemUpdate_Click sets it so btnSubmit
        /// overwrites the current record instead.
        /// </summary>
        private bool _IsUpdate = false;

        private string _memotype = "";
        private frmMemo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Add-mode setup: the links are hidden, the update menu is disabled, and the box stays
        /// editable with btnSubmit visible. jid becomes the new memo's Workperson and memotype its
        /// Type.
        /// </summary>
        public frmMemo(string text, bool titleVbe, string jid, string memotype)
            : this()
        {
            try
            {
                this.Text = text;
                linkTop.Visible = false;
                linkBottom.Visible = false;
                _jid = jid;
                _memotype = memotype;
                tslcurr.Text = "就绪";

                MenuItemWork.Enabled = false;
            }
            catch (Exception ex)
            {
                WFMonitoringLog wfmonitoringlog = new WFMonitoringLog();
                wfmonitoringlog.Methods = "函数名:frmMemo(string text,string title,bool titleVbe,string jid,string memotype),类名：frmMemo,登陆人：" + _jid + ")。";
                // A 1200-character message is stored as its first 950 characters.
                wfmonitoringlog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                wfmonitoringlog.Field = ex.Source;
                wfmonitoringlog.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }
        /// <summary>
        /// Runs the add-mode constructor first, then switches to browsing: first record shown,
        /// editing off, submit hidden, update menu enabled.
        /// </summary>
        public frmMemo(string text, bool titlevbe, string jid, string memotype, MemoList ml)
            : this(text, titlevbe, jid, memotype)
        {
            try
            {
                // An empty list is thrown so that the catch logs and shows the message; the form
                // is then left in the add-mode state set by the chained constructor.
                if (ml.Count < 1)
                {
                    throw new Exception("没有任何记录");
                }
                this._memolist = ml;
                linkTop.Visible = true;
                linkBottom.Visible = true;
                // _curr is still 0 here, so this shows the first record, matching the fixed
                // "当前第1条" in the status text.
                this.ricContent.Text = ml[_curr].Remark;
                tslcurr.Text = "添加的时间:" + ml[_curr].Worktime + " (当前第1条,共" + _memolist.Count + "条)";
                btnSubmit.Visible = false;
                ricContent.ReadOnly = true;
                MenuItemWork.Enabled = true;
            }
            catch (Exception ex)
            {
                WFMonitoringLog wfmonitoringlog = new WFMonitoringLog();
                wfmonitoringlog.Methods = "函数名:frmMemo(string text, string title, bool titlevbe,string jid,string memotype, MemoList ml),类名：frmMemo,登陆人：" + _jid + ")。";
                wfmonitoringlog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                wfmonitoringlog.Field = ex.Source;
                wfmonitoringlog.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        private void linkBottom_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // With 3 records and _curr at 2, 2+1 >= 3, so the user is told there is no next
                // record and the index stays put.
                if (_curr + 1 >= _memolist.Count)
                {
                    MessageBox.Show("对不起，没有下一条记录！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                _curr++;
                this.ricContent.Text = _memolist[_curr].Remark;
                tslcurr.Text = "添加的时间:" + _memolist[_curr].Worktime + "(当前第" + (_curr + 1) + "条,共" + _memolist.Count + "条)";
            }
            catch (Exception ex)
            {
                WFMonitoringLog wfmonitoringlog = new WFMonitoringLog();
                wfmonitoringlog.Methods = "函数名:linkBottom_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmMemo,登陆人：" + _jid + ")。";
                wfmonitoringlog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                wfmonitoringlog.Field = ex.Source;
                wfmonitoringlog.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        private void linkTop_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Index 0 is the first record, so nothing precedes it and _curr is not
                // decremented.
                if (_curr == 0)
                {
                    MessageBox.Show("对不起，没有上一条记录！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                _curr--;
                this.ricContent.Text = _memolist[_curr].Remark;
                tslcurr.Text = "添加的时间:" + _memolist[_curr].Worktime + "(当前第" + (_curr + 1) + "条,共" + _memolist.Count + "条)";
            }
            catch (Exception ex)
            {
                WFMonitoringLog wfmonitoringlog = new WFMonitoringLog();
                wfmonitoringlog.Methods = "函数名:linkTop_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e),类名：frmMemo,登陆人：" + _jid + ")。";
                wfmonitoringlog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                wfmonitoringlog.Field = ex.Source;
                wfmonitoringlog.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Checked in both modes before anything is saved: a 401-character text is refused.
                if (ricContent.Text.Length > 400)
                {
                    MessageBox.Show("不能超过400个字！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (_IsUpdate==true)
                {
                    // Writes the edited text into the record currently shown, saves it with
                    // Save(true), then passes that same object to Getinfo.
                    _memolist[_curr].Remark = ricContent.Text;
                    _memolist[_curr].Save(true);
                    MessageBox.Show("修改成功!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Getinfo(_memolist[_curr]);
                    this.Close();
                }
                else
                {
                    // The new Memo takes its owner and type from the constructor arguments and its
                    // text from the box.
                    Memo model = new Memo();

                    model.Workperson = _jid;
                    model.Type = _memotype;
                    model.Remark = ricContent.Text;
                    model.Save();
                    MessageBox.Show("添加成功!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Getinfo(model);
                    this.Close();
                }

            }
            catch (Exception ex)
            {
                WFMonitoringLog wfmonitoringlog = new WFMonitoringLog();
                wfmonitoringlog.Methods = "函数名:btnSubmit_Click(object sender, EventArgs e),类名：frmMemo,登陆人：" + _jid + ")。";
                wfmonitoringlog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                wfmonitoringlog.Field = ex.Source;
                wfmonitoringlog.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        private void MenuItemUpdate_Click(object sender, EventArgs e)
        {
            // Reachable only in browse mode, where the menu is enabled; after this,
            // btnSubmit_Click takes the update branch for whichever record is shown.
            _IsUpdate = true;
            btnSubmit.Visible = true;
            ricContent.ReadOnly = false;
            ricContent.BackColor = System.Drawing.Color.White;
        }

        private void frmMemo_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Removes the "frmMemo" key from OnlyInstantiated._OnlyList on close; any
                // exception from the removal is swallowed, so closing never fails here.
                OnlyInstantiated._OnlyList.Remove("frmMemo");
            }
            catch { }
        }
    }
}
