/*
 * Shows a borderless, topmost notification window that slides up into the bottom-right corner of
 * the screen's working area. It displays a message and lets the user drag it, fade it out, or open
 * a document list. Load works out the start and end positions, and the timer then moves the window
 * upward until it reaches the end position. The host attaches delegates and events to this form,
 * and the link click passes all of them on to a new frmDocumentList. Closing either calls
 * StopMusic or clears MessageViewControl.QQView, depending on whether an FTP object was supplied.
 */
using PurchaseApplyObject;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Workflow
{
    public class frmQQMesage : Form
    {
        #region 成员
        /// <summary>
        /// 最后销毁的时间，单位秒[关闭提示框]
        /// </summary>
        private int _CloseTime = 0;
        /// <summary>
        /// The MouseDown handler sends WM_SYSCOMMAND with SC_MOVE + HTCAPTION as wParam, which
        /// starts a window move as if the caption were dragged. This is how the window is dragged,
        /// because FormBorderStyle is None and the form has no system caption.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;
        /// <summary>
        /// 运行刷新
        /// </summary>
        public Del_OneParam DRefurbish;
        /// <summary>
        /// 管理员通知
        /// </summary>
        public Del_TwoParam AdminSendInfo;
        /// <summary>
        /// 停止音乐播放
        /// </summary>
        public Del_NotParam StopMusic;
        /// <summary>
        /// 给冲正的3个参数对象
        /// </summary>
        public Del_ReturnOneParam OrdersList;
        /// <summary>
        /// 打开订单VPN
        /// </summary>
        private Del_TwoParam _OpenOrders;
        /// <summary>
        /// Each of these events stores its handlers in a private delegate field instead of a
        /// compiler-generated one. That lets linkSelect_LinkClicked forward the combined invocation
        /// list straight to the document list form. All the events below follow the same pattern.
        /// </summary>
        public event PurchaseApplyObject.Del_TwoParam OpenOrders
        {
            add { this._OpenOrders += value; }
            remove { this._OpenOrders -= value; }
        }
        /// <summary>
        /// 关闭订单VPN
        /// </summary>
        private Del_TwoParam _UpdateOrders;
        public event PurchaseApplyObject.Del_TwoParam UpdateOrders
        {
            add { this._UpdateOrders += value; }
            remove { this._UpdateOrders -= value; }
        }
        /// <summary>
        /// 关闭订单600001
        /// </summary>
        private Del_OneParam _OnTheWay;
        public event PurchaseApplyObject.Del_OneParam OnTheWay
        {
            add { this._OnTheWay += value; }
            remove { this._OnTheWay -= value; }
        }
        /// <summary>
        /// 验证权限
        /// </summary>
        private Del_RefThreeParam _ValidatedRights;
        public event PurchaseApplyObject.Del_RefThreeParam ValidatedRights
        {
            add { this._ValidatedRights += value; }
            remove { this._ValidatedRights -= value; }
        }
        /// <summary>
        /// 获取产品需要编辑权限对应的角色
        /// </summary>
        private Del_OneParamReturnObj _GetProductRighsts;
        public event PurchaseApplyObject.Del_OneParamReturnObj GetProductRighsts
        {
            add { this._GetProductRighsts += value; }
            remove { this._GetProductRighsts -= value; }
        }
        /// <summary>
        /// 投行FTP
        /// </summary>
        private Del_FourParam _FourParamDelegate;
        public event PurchaseApplyObject.Del_FourParam FourParamDelegate
        {
            add { this._FourParamDelegate += value; }
            remove { this._FourParamDelegate -= value; }
        }

        /// <summary>
        /// 证券FTP
        /// </summary>
        private Del_FiveParam _FiveParamDelegate;
        public event PurchaseApplyObject.Del_FiveParam FiveParamDelegate
        {
            add { this._FiveParamDelegate += value; }
            remove { this._FiveParamDelegate -= value; }
        }
        /// <summary>
        /// Set only by the three-argument constructor. It is handed to frmDocumentList, and whether
        /// it is null decides which branch FormClosing takes.
        /// </summary>
        BoyuFTP.FTPMain _ftp;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private DevAge.Windows.Forms.Line line1;
        private DevAge.Windows.Forms.Line line2;
        private System.Windows.Forms.LinkLabel linkSelect;
        private System.Windows.Forms.Label lblConcent;
        private System.Windows.Forms.PictureBox picFork;
        private System.Windows.Forms.ImageList imgComboBoxItem;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Frees the mouse capture the form holds after the button press, so the move started by
        /// SendMessage can take over the drag.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        #endregion

        /// <summary>
        /// Load overwrites these starting values. _y is the current top edge and only decreases
        /// toward _endY. Example: with a 1920x1040 working area and a 292x153 window, _x =
        /// 1920-292-10 = 1618, _y starts at 1040 and _endY = 887.
        /// </summary>
        int _x = 100;
        int _y = 768;
        int _endY = 500;
        /// <summary>
        /// Used in every log entry and passed to frmDocumentList. It stays empty when the
        /// two-argument constructor is used.
        /// </summary>
        string _JID = "";

        /// <summary>
        /// Only builds the controls. Both public constructors chain here, so InitializeComponent
        /// has already created lblConcent by the time they set its text.
        /// </summary>
        private frmQQMesage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 工作流消息方法对象
        /// </summary>
        public frmQQMesage(string concent, string JID, BoyuFTP.FTPMain ftp)
            : this()
        {
            // A non-null ftp routes FormClosing to clear MessageViewControl.QQView instead of
            // calling StopMusic.
            _JID = JID;
            this.lblConcent.Text = concent;
            _ftp = ftp;
        }

        /// <summary>
        /// 管理员通知和监视收单
        /// </summary>
        /// <param name="Concent"></param>
        /// <param name="jid"></param>
        public frmQQMesage(string Concent, string jid)
            : this()
        {
            // Hides the caption label and the "查看" link, so this variant cannot open the document
            // list. _ftp stays null, so closing takes the StopMusic branch.
            this.label1.Visible = false;
            this.linkSelect.Visible = false;
            this.lblConcent.Text = Concent;
        }

        /// <summary>
        /// 弹出前窗口的样式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmQQMesage_Paint(object sender, PaintEventArgs e)
        {
            // Draws the caption the borderless form lacks: a 25-pixel DodgerBlue bar, the icon at
            // (2,2) sized 20x20, and Text at (24,6) in ForeColor, which the designer sets to
            // white. It then fills the body from y=25 with a light-blue-to-white gradient at 315
            // degrees.
            try
            {
                Graphics g = e.Graphics;
                using (SolidBrush title = new SolidBrush(Color.DodgerBlue)) g.FillRectangle(title, 0, 0, Width, 25);
                if (Icon != null && ShowIcon)
                {
                    g.DrawIcon(Icon, new Rectangle(2, 2, 20, 20));
                }
                if (Text.Length > 0)
                {
                    using (SolidBrush text = new SolidBrush(ForeColor)) g.DrawString(Text, Font, text, 24, 6);
                }
                Rectangle rect = new Rectangle(0, 25, this.Width, this.Height);
                System.Drawing.Drawing2D.LinearGradientBrush b = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.FromArgb(129, 209, 255), System.Drawing.Color.White, 315f);
                g.FillRectangle(b, rect);
                b.Dispose();
            }
            catch (Exception ex)
            {
                // The log records the handler, the class and _JID, and cuts the exception message
                // to at most 950 characters. The same pattern repeats in each guarded handler
                // below.
                new WFMonitoringLog()
                {
                    Methods = "函数名: frmQQMesage_Paint(object sender, PaintEventArgs e)," +
                         "类名：frmQQMesage,登录人:" + _JID + " )。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        //通用事件
        private void frmQQMesage_Load(object sender, EventArgs e)
        {
            try
            {
                // The close button shows the first image of the image list.
                picFork.Image = imgComboBoxItem.Images[0];
                // The working area excludes the taskbar. The window starts right-aligned with a
                // 10-pixel margin, with its top edge at the bottom of the working area, which
                // places it just below the visible area. The timer then raises it.
                Size size = Screen.GetWorkingArea(this).Size;
                this.SetBounds(size.Width - this.Width - 10, size.Height, this.Width, this.Height);
                _x = size.Width - this.Width - 10;
                _endY = size.Height - this.Height;
                _y = size.Height;
                timer1.Start();
            }
            catch (Exception ex)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名: frmQQMesage_Load(object sender, EventArgs e)," +
                         "类名：frmQQMesage,登录人:" + _JID + " )。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        //拖动
        private void frmQQMesage_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT) return; // user32 exists only on Windows
                // Must run before SendMessage, so that Windows, rather than this form, handles the
                // mouse while the window is moved.
                ReleaseCapture();
                SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
            }
            catch (Exception ex)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名: frmQQMesage_MouseDown(object sender, MouseEventArgs e)," +
                         "类名：frmQQMesage,登录人:" + _JID + " )。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        //进入
        private void picFork_MouseEnter(object sender, EventArgs e)
        {
            // Darker highlight while the pointer is over the close button.
            picFork.BackColor = Color.FromArgb(134, 185, 228);
        }
        //离开
        private void picFork_MouseLeave(object sender, EventArgs e)
        {
            // Restores the designer's background colour for the close button.
            picFork.BackColor = Color.FromArgb(172, 207, 237);
        }
        //单击叉按钮
        private void picFork_Click(object sender, EventArgs e)
        {
            // Lowers opacity by 0.2 every 80 ms on the UI thread: from full opacity that is five
            // steps, about 400 ms, during which the form does not respond. It then calls Close,
            // which raises FormClosing.
            while (this.Opacity != 0)
            {
                this.Opacity -= 0.2;
                System.Threading.Thread.Sleep(80);
            }
            this.Close();
        }
        //查看单据
        private void linkSelect_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmDocumentList DocList;
            try
            {
                // Every delegate and event handler attached to this form is added to the matching
                // member of the list form. Actions taken in the list therefore reach the same host
                // handlers.
                DocList = new frmDocumentList(_JID, _ftp);
                DocList.DRefurbish += DRefurbish;
                DocList.AdminSendInfo += AdminSendInfo;
                DocList.OrdersList += OrdersList;
                DocList.OpenOrders += _OpenOrders;
                DocList.UpdateOrders += _UpdateOrders;
                DocList.OnTheWay += _OnTheWay;
                DocList.ValidatedRights += _ValidatedRights;
                DocList.GetProductRighsts += _GetProductRighsts;
                DocList.FiveParamDelegate += _FiveParamDelegate;
                DocList.FourParamDelegate += _FourParamDelegate;
                //默认方法
                Del_NotParam del = () =>
                {
                    while (this.Opacity != 0)
                    {
                        this.Opacity -= 0.2;
                        System.Threading.Thread.Sleep(80);
                    }
                    this.Visible = false;
                };
                this.BeginInvoke(del);
                //方法自定义
                if (DocList.ShowDialog() == DialogResult.No)
                {
                    // A No result from the list closes this popup and runs FormClosing. Any other
                    // result leaves it hidden but not closed.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名: linkSelect_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)," +
                         "类名：frmQQMesage,登录人:" + _JID + " )。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        //时间
        private void timer1_Tick(object sender, EventArgs e)
        {

            // Raises the window 10 pixels every 80 ms tick while _y is below _endY. In the example
            // above, 1040 reaches 880 after 16 ticks (about 1.3 s), which is 7 pixels above 887
            // because of the fixed step. After that the timer keeps ticking but moves nothing.
            if (_y > _endY)
            {
                _y -= 10;
                this.SetBounds(_x, _y, this.Width, this.Height);
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmQQMesage_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A null _ftp means the two-argument constructor was used. In that case StopMusic,
                // assigned by the host, is invoked; an exception from it is logged below.
                if (_ftp == null)
                {
                    StopMusic();
                }
                else
                {
                    MessageViewControl.QQView = false;
                }
            }
            catch (Exception ex)
            {
                new WFMonitoringLog()
                {
                    Methods = "函数名: frmQQMesage_FormClosing(object sender, FormClosingEventArgs e)," +
                         "类名：frmQQMesage,登录人:" + _JID + " )。",
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// components owns the image list and the timer, because both were created with this
        /// container in InitializeComponent. Disposing it stops the timer along with the form.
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
        /// Designer layout: a 292x153 client area, no border, topmost, hidden from the taskbar, and
        /// an 80 ms timer. It wires every handler above, including Paint, Load, MouseDown,
        /// FormClosing, the close button's hover and click, and the link.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQQMesage));
            this.label1 = new System.Windows.Forms.Label();
            this.line1 = new DevAge.Windows.Forms.Line();
            this.line2 = new DevAge.Windows.Forms.Line();
            this.linkSelect = new System.Windows.Forms.LinkLabel();
            this.lblConcent = new System.Windows.Forms.Label();
            this.picFork = new System.Windows.Forms.PictureBox();
            this.imgComboBoxItem = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picFork)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("新宋体", 9.5F);
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Location = new System.Drawing.Point(24, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "温馨提示";
            // 
            // line1
            // 
            this.line1.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.line1.FirstColor = System.Drawing.SystemColors.ControlDark;
            this.line1.LineStyle = DevAge.Windows.Forms.LineStyle.Horizontal;
            this.line1.Location = new System.Drawing.Point(6, 55);
            this.line1.Name = "line1";
            this.line1.SecondColor = System.Drawing.SystemColors.ControlLightLight;
            this.line1.Size = new System.Drawing.Size(280, 2);
            this.line1.TabIndex = 1;
            this.line1.TabStop = false;
            // 
            // line2
            // 
            this.line2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.line2.FirstColor = System.Drawing.SystemColors.ControlDark;
            this.line2.LineStyle = DevAge.Windows.Forms.LineStyle.Horizontal;
            this.line2.Location = new System.Drawing.Point(6, 128);
            this.line2.Name = "line2";
            this.line2.SecondColor = System.Drawing.SystemColors.ControlLightLight;
            this.line2.Size = new System.Drawing.Size(280, 2);
            this.line2.TabIndex = 2;
            this.line2.TabStop = false;
            // 
            // linkSelect
            // 
            this.linkSelect.AutoSize = true;
            this.linkSelect.BackColor = System.Drawing.Color.Transparent;
            this.linkSelect.Location = new System.Drawing.Point(255, 133);
            this.linkSelect.Name = "linkSelect";
            this.linkSelect.Size = new System.Drawing.Size(29, 12);
            this.linkSelect.TabIndex = 3;
            this.linkSelect.TabStop = true;
            this.linkSelect.Text = "查看";
            this.linkSelect.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSelect_LinkClicked);
            // 
            // lblConcent
            // 
            this.lblConcent.BackColor = System.Drawing.Color.Transparent;
            this.lblConcent.ForeColor = System.Drawing.Color.Black;
            this.lblConcent.Location = new System.Drawing.Point(9, 66);
            this.lblConcent.Name = "lblConcent";
            this.lblConcent.Size = new System.Drawing.Size(270, 50);
            this.lblConcent.TabIndex = 4;
            // 
            // picFork
            // 
            this.picFork.BackColor = System.Drawing.Color.FromArgb(172, 207, 237);
            this.picFork.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picFork.Location = new System.Drawing.Point(268, 5);
            this.picFork.Name = "picFork";
            this.picFork.Size = new System.Drawing.Size(16, 16);
            this.picFork.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picFork.TabIndex = 5;
            this.picFork.TabStop = false;
            this.picFork.MouseLeave += new System.EventHandler(this.picFork_MouseLeave);
            this.picFork.Click += new System.EventHandler(this.picFork_Click);
            this.picFork.MouseEnter += new System.EventHandler(this.picFork_MouseEnter);
            // 
            // imgComboBoxItem
            // 
            this.imgComboBoxItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgComboBoxItem.ImageStream")));
            this.imgComboBoxItem.TransparentColor = System.Drawing.Color.Transparent;
            this.imgComboBoxItem.Images.Add(new System.Drawing.Bitmap(16, 16)); // blank close glyph: the resx holds no image
            this.imgComboBoxItem.Images.SetKeyName(0, "Icon1.ico");
            // 
            // timer1
            // 
            this.timer1.Interval = 80;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmQQMesage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 153);
            this.Controls.Add(this.picFork);
            this.Controls.Add(this.lblConcent);
            this.Controls.Add(this.linkSelect);
            this.Controls.Add(this.line2);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.label1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmQQMesage";
            this.ShowInTaskbar = false;
            this.Text = "工作流消息";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmQQMesage_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmQQMesage_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmQQMesage_MouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmQQMesage_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.picFork)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
