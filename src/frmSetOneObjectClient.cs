/*
 * A dialog where a user picks up to three delegates, called clients here, either for themselves or
 * for another named user, and saves the choice. Each "…" button opens a frmQueryPersion picker. A
 * shared entry in OnlyInstantiated._OnlyList keeps only one picker open at a time. The picker's
 * GetInfo callback runs SetClient1, SetClient2 or SetClient3, which fill that slot's id, display
 * name and read-only text box. On submit the user confirms, then Repeat removes duplicates and
 * moves filled slots to the front, and a SetOneClient record is saved. When another user's clients
 * were set, Getinfo then receives the chosen ids and names.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;

namespace Workflow
{
  public class frmSetOneObjectClient : System.Windows.Forms.Form
  {
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.TextBox textClient1;
      private System.Windows.Forms.TextBox textClient2;
      private System.Windows.Forms.TextBox textClient3;
      private System.Windows.Forms.Button btnsubmit;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.Button btnNull1;
      private System.Windows.Forms.Button btnNull2;
      private System.Windows.Forms.Button btnNull3;
      #region//是否是设置其他人的委托人 private
      /// <summary>
      /// True only after the two-argument constructor runs, meaning another user's clients are
      /// being set. It picks the prompt wording and decides whether Getinfo is raised after saving.
      /// </summary>
      private bool _Sign = false;

      /// <summary>
      /// Receives a two-column DataTable of jid and name rows after saving another user's clients.
      /// The constructor attaches an empty handler, so invoking it works even when no caller
      /// subscribed.
      /// </summary>
      public  PurchaseApplyObject.Del_OneParam Getinfo;
      static PurchaseApplyObject.Del_OneParam q;

      #endregion

      #region//属性
      /// <summary>
      /// An empty string marks an empty slot. _ClientN holds the id built by SetClientN, and
      /// _ClientNName holds the name shown for it.
      /// </summary>
      private string _UserID = "", _Client1 = "", _Client2 = "", _Client3 = "", _Client1Name = "", _Client2Name = "", _Client3Name = "", _Uname="";
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The three text boxes are read-only, so slot values can only come from the picker
        /// callbacks.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Workflow.frmSetOneObjectClient));
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textClient1 = new System.Windows.Forms.TextBox();
            this.textClient2 = new System.Windows.Forms.TextBox();
            this.textClient3 = new System.Windows.Forms.TextBox();
            this.btnsubmit = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNull1 = new System.Windows.Forms.Button();
            this.btnNull2 = new System.Windows.Forms.Button();
            this.btnNull3 = new System.Windows.Forms.Button();
            this.SuspendLayout();

            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 18);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(101, 12);
            label2.TabIndex = 3;
            label2.Text = "设置第一委托人：";

            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 70);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(101, 12);
            label3.TabIndex = 4;
            label3.Text = "设置第二委托人：";

            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(6, 128);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(101, 12);
            label4.TabIndex = 5;
            label4.Text = "设置第三委托人：";
           
            textClient1.Location = new System.Drawing.Point(107, 13);
            textClient1.Name = "textClient1";
            textClient1.ReadOnly = true;
            textClient1.Size = new System.Drawing.Size(177, 21);
            textClient1.TabIndex = 6;

            textClient2.Location = new System.Drawing.Point(107, 66);
            textClient2.Name = "textClient2";
            textClient2.ReadOnly = true;
            textClient2.Size = new System.Drawing.Size(176, 21);
            textClient2.TabIndex = 7;

            textClient3.Location = new System.Drawing.Point(107, 122);
            textClient3.Name = "textClient3";
            textClient3.ReadOnly = true;
            textClient3.Size = new System.Drawing.Size(176, 21);
            textClient3.TabIndex = 8;

            btnsubmit.Location = new System.Drawing.Point(111, 155);
            btnsubmit.Name = "btnsubmit";
            btnsubmit.Size = new System.Drawing.Size(50, 23);
            btnsubmit.TabIndex = 12;
            btnsubmit.Text = "确定";
            btnsubmit.UseVisualStyleBackColor = true;
            btnsubmit.Click += new System.EventHandler(this.btnsubmit_Click);

            btnCancel.Location = new System.Drawing.Point(167, 155);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(50, 23);
            btnCancel.TabIndex = 13;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            btnNull1.Location = new System.Drawing.Point(290, 13);
            btnNull1.Name = "btnNull1";
            btnNull1.Size = new System.Drawing.Size(27, 23);
            btnNull1.TabIndex = 14;
            btnNull1.Text = "…";
            btnNull1.UseVisualStyleBackColor = true;
            btnNull1.Click += new System.EventHandler(this.btnNull1_Click);

            btnNull2.Location = new System.Drawing.Point(289, 65);
            btnNull2.Name = "btnNull2";
            btnNull2.Size = new System.Drawing.Size(27, 23);
            btnNull2.TabIndex = 15;
            btnNull2.Text = "…";
            btnNull2.UseVisualStyleBackColor = true;
            btnNull2.Click += new System.EventHandler(this.btnNull2_Click);

            btnNull3.Location = new System.Drawing.Point(289, 121);
            btnNull3.Name = "btnNull3";
            btnNull3.Size = new System.Drawing.Size(27, 23);
            btnNull3.TabIndex = 16;
            btnNull3.Text = "…";
            btnNull3.UseVisualStyleBackColor = true;
            btnNull3.Click += new System.EventHandler(this.btnNull3_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 185);
            this.Controls.Add(this.btnNull3);
            this.Controls.Add(this.btnNull2);
            this.Controls.Add(this.btnNull1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnsubmit);
            this.Controls.Add(this.textClient3);
            this.Controls.Add(this.textClient2);
            this.Controls.Add(this.textClient1);

            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmSetOneObjectClient";
            this.RightToLeftLayout = true;
            this.Text = "设置委托人";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSetOneObjectClient_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    #region//方法

    #region//构造函数
    /// <summary>
    /// Shared by both public constructors through constructor chaining.
    /// </summary>
    private frmSetOneObjectClient()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        // An empty subscriber so the later Getinfo(clients) call never hits a null delegate.
        Getinfo += o =>
        {
        };
    }

    /// <summary>
    /// 设置自己委托人
    /// </summary>
    public frmSetOneObjectClient(string paramUserid)
        : this()
    {
        // Used as the picker's argument, as the saved UserID and in error log entries.
        _UserID = paramUserid;
    }

    /// <summary>
    /// 设置他人的委托人
    /// </summary>
    /// <param name="paramUserid">登录人</param>
    /// <param name="uname">设置委托人的人</param>
    public frmSetOneObjectClient(string paramUserid, string uname)
        : this(paramUserid)
    {
        this._Uname = uname;
        // Puts the other user's name in the window title.
        this.Text = "设置" + uname + "的委托人";
        this._Sign = true;
    }
    #endregion

    private void btnCancel_Click(object sender, System.EventArgs e)
    {
        Close();
    }

    #region//选择人员
    private void btnNull1_Click(object sender, EventArgs e)
    {
        // A non-null entry means a picker is already open, so the click does nothing.
        if (OnlyInstantiated._OnlyList["frmQueryPersion"] != null)
        {
           return;
        }
        frmQueryPersion picker = new frmQueryPersion(this._UserID);

        // The picker reports its selection back through this callback into slot 1.
        picker.GetInfo += SetClient1;

        picker.Show();
        // Marked only after Show, so later clicks on any of the three buttons return early.
        OnlyInstantiated._OnlyList["frmQueryPersion"] = "true";
    }

    private void btnNull2_Click(object sender, EventArgs e)
    {
        if (OnlyInstantiated._OnlyList["frmQueryPersion"] != null)
        {
            return;
        }
        // Same guard and flow as slot 1, feeding slot 2.
        frmQueryPersion picker = new frmQueryPersion(this._UserID);

        picker.GetInfo += SetClient2;

        picker.Show();
        OnlyInstantiated._OnlyList["frmQueryPersion"] = "true";
    }

    private void btnNull3_Click(object sender, EventArgs e)
    {
        if (OnlyInstantiated._OnlyList["frmQueryPersion"] != null)
        {
            return;
        }
        // Same guard and flow as slot 1, feeding slot 3.
        frmQueryPersion picker = new frmQueryPersion(this._UserID);

        picker.GetInfo += SetClient3;

        picker.Show();
        OnlyInstantiated._OnlyList["frmQueryPersion"] = "true";
    }
    #endregion
    #region 提交设置的委托人
    private void btnsubmit_Click(object sender, System.EventArgs e)
    {
        try
        {
            // All boxes blank means the user is clearing their clients, and every slot is saved as
            // "0".
            if (textClient1.Text.Trim().Length < 1 && textClient2.Text.Trim().Length < 1 && textClient3.Text.Trim().Length < 1)
            {
                DialogResult dr;
                if (_Sign)
                {
                    dr = MessageBox.Show("已将" + _Uname + " 设置为离开状态，但并未指定他的委托人，他的单据将不能及时处理。\n请问是否确定继续此操作？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                else
                {
                    dr = MessageBox.Show("你已选择将自己处于离开状态并且未指定委托人，你的单据将不能及时处理。\n请问是否确定继续此操作？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                // Answering No returns early and leaves the dialog open.
                if (dr == DialogResult.No)
                {
                    return;
                }
                new PurchaseApplyObject.SetOneClient { UserID = _UserID, Client1 = "0", Client2 = "0", Client3 = "0" }.Save();
            }
            else
            {
                DialogResult dr;
                if (_Sign)
                {
                    dr = MessageBox.Show("已选择了" + _Uname + "的委托人，这意味着" + _Uname + "的所有流程将由委托人处理。\n请问是否确定此操作？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                else
                {
                    dr = MessageBox.Show("你已选择了委托人，这意味着你将处于离开状态，你的流程将由你的委托人处理。\n请问是否确定此操作？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                if (dr == DialogResult.No)
                {
                    return;
                }
                // Deduplicating and compacting must happen before the fields are copied into the
                // saved record.
                Repeat();
                //设置委托人 
                PurchaseApplyObject.SetOneClient pur = new PurchaseApplyObject.SetOneClient();
                // Empty values are written as "0", the same marker the clearing branch uses.
                pur.UserID = _UserID.Length > 0 ? _UserID : "0";
                pur.Client1 = _Client1.Length > 0 ? _Client1 : "0";
                pur.Client2 = _Client2.Length > 0 ? _Client2 : "0";
                pur.Client3 = _Client3.Length > 0 ? _Client3 : "0";
                pur.Save();
                //返回委托人名字
                if (_Sign)
                {
                    // Built after Repeat, so its rows show the deduplicated, compacted slots.
                    DataTable clients = new DataTable();
                    clients.Columns.Add("jid");
                    clients.Columns.Add("name");
                    string[] row ={_Client1,_Client1Name };
                    clients.Rows.Add(row);
                    // Rows.Add copies the array's values, so reusing row leaves earlier rows
                    // intact. Three rows are always sent in slot order, empty ones included.
                    row[0] = _Client2; row[1] = _Client2Name; clients.Rows.Add(row);
                    row[0] = _Client3; row[1] = _Client3Name; clients.Rows.Add(row);
                    Getinfo(clients);
                }
            }
            // Reached only after a save; No answers return earlier and failures go to the catch
            // block.
            Close();
		}
		catch(Exception ex)
		{
            // Logs the failure with the user id, the message cut to 950 characters, and the
            // exception source, then shows the message.
            new PurchaseApplyObject.WFMonitoringLog
            {
                Methods = "函数名:btnsubmit_Click(object sender, EventArgs e),类名：frmSetOneObjectClient,登录人:" + _UserID,
                Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                Field = ex.Source
            }.Save();
			MessageBox.Show(ex.Message,"系统提示",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
		}
    }  
    #endregion
    #region
    /// <summary>
    /// Reads the first row of the picker's table. If column 6 parses as a boolean, the id is column
    /// 0 and column 4 joined by "_" (0 = 5 and 4 = 3 give "5_3"), and the name is column 3. If
    /// anything in that block throws, column 6 becomes the id and column 7 the name.
    /// </summary>
    private void SetClient1(object o)
    {
        DataTable table = (DataTable)o;
        try
        {
            bool.Parse(table.Rows[0][6].ToString());
            _Client1 = table.Rows[0][0] + "_" + table.Rows[0][4];
            textClient1.Text = table.Rows[0][3].ToString();
            _Client1Name = table.Rows[0][3].ToString();
        }
        catch
        {
            _Client1 = table.Rows[0][6] + "";
            textClient1.Text = table.Rows[0][7].ToString();
            _Client1Name = table.Rows[0][7].ToString();
        }
    }
    /// <summary>
    /// Same parsing as SetClient1, writing slot 2.
    /// </summary>
    private void SetClient2(object o)
    {
        DataTable table = (DataTable)o;
        try
        {
            bool.Parse(table.Rows[0][6].ToString());
            _Client2 = table.Rows[0][0] + "_" + table.Rows[0][4];
            textClient2.Text = table.Rows[0][3].ToString();
            _Client2Name = table.Rows[0][3].ToString();
        }
        catch
        {
            _Client2 = table.Rows[0][6] + "";
            textClient2.Text = table.Rows[0][7].ToString();
            _Client2Name = table.Rows[0][7].ToString();
        }
    }
    /// <summary>
    /// Same parsing as SetClient1, writing slot 3.
    /// </summary>
    private void SetClient3(object o)
    {
        DataTable table = (DataTable)o;
        try
        {
            bool.Parse(table.Rows[0][6].ToString());
            _Client3 = table.Rows[0][0] + "_" + table.Rows[0][4];
            textClient3.Text = table.Rows[0][3].ToString();
            _Client3Name = table.Rows[0][3].ToString();
        }
        catch
        {
            _Client3 = table.Rows[0][6] + "";
            textClient3.Text = table.Rows[0][7].ToString();
            _Client3Name = table.Rows[0][7].ToString();
        }
    } 
    #endregion
    #region//逻辑判断
    /// <summary>
    /// Removes duplicate ids, then moves filled slots forward only when slot 1 is empty. Example:
    /// ("", "A", "A") first has slot 3 cleared because 2 equals 3, giving ("", "A", ""). Slot 2
    /// then shifts into slot 1, giving ("A", "", "").
    /// </summary>
    private void Repeat()
    {
        try
        {
            // The comparisons also match two empty slots, which only resets values that are
            // already empty.
            if (_Client1 == _Client2) { _Client2 = ""; _Client2Name = ""; };
            if (_Client1 == _Client3) { _Client3 = ""; _Client3Name = ""; };
            if (_Client2 == _Client3) { _Client3 = ""; _Client3Name = ""; };

            // With slot 1 filled nothing moves, so ("A", "", "B") stays as it is.
            if (_Client1.Length < 1)
            {
                #region
                if (_Client2.Length > 0)
                {
                    _Client1 = _Client2;
                    _Client1Name = _Client2Name;
                    _Client2 = "";
                    _Client2Name = "";
                    if (_Client3.Length > 0)
                    {
                        _Client2 = _Client3;
                        _Client2Name = _Client3Name;
                        _Client3 = "";
                        _Client3Name = "";
                    }
                }
                else
                {
                    if (_Client3.Length > 0)
                    {
                        _Client1 = _Client3;
                        _Client1Name = _Client3Name;
                        _Client3 = "";
                        _Client3Name = "";
                    }
                }
                #endregion
            }
        }
        catch (Exception ex)
        {
            new PurchaseApplyObject.WFMonitoringLog
            {
                Methods = "函数名:Repeat(),类名：frmSetOneObjectClient,登录人:" + _UserID,
                Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                Field = ex.Source
            }.Save();
            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
    #endregion

    /// <summary>
    /// Removes this form's entry from the shared OnlyInstantiated list; any exception from the
    /// removal is ignored.
    /// </summary>
    private void frmSetOneObjectClient_FormClosed(object sender, FormClosedEventArgs e)
    {
        try
        {
            OnlyInstantiated._OnlyList.Remove("frmSetOneObjectClient");
        }
        catch
        {
        }
    }
    #endregion
	}
}
