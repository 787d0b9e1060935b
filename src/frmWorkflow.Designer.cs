namespace Workflow
{
    partial class frmWorkflow
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbdateMode = new System.Windows.Forms.ComboBox();
            this.dateEndDate = new System.Windows.Forms.DateTimePicker();
            this.lblenddate = new System.Windows.Forms.Label();
            this.linkaccessories = new System.Windows.Forms.LinkLabel();
            this.dataAccessories = new System.Windows.Forms.DataGridView();
            this.ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WFID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.类型 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.业务ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.操作时间 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ftp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MappingTable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsUpload = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Reason = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenDataGridView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.OpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DoloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UpdateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuOutWarehouse = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuBusiness = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.PurchaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PayBillMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textWorkPerson = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textRemark = new System.Windows.Forms.TextBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.lbltitle = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnReject = new System.Windows.Forms.Button();
            this.btnLog = new System.Windows.Forms.Button();
            this.btnView = new System.Windows.Forms.Button();
            this.btnWorkState = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.toolInfo = new System.Windows.Forms.ToolTip(this.components);
            this.textGivePersion = new Workflow.UIClass.TextBoxXP();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.picComboBox = new System.Windows.Forms.PictureBox();
            this.palComboBox = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblLoginName = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbldatetime = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.line1 = new DevAge.Windows.Forms.Line();
            this.linkFile = new System.Windows.Forms.LinkLabel();
            this.linkSelectBuss = new System.Windows.Forms.LinkLabel();
            this.picRight = new System.Windows.Forms.PictureBox();
            this.picRight2 = new System.Windows.Forms.PictureBox();
            this.btnAccessoriesSubmit = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.openFile = new System.Windows.Forms.OpenFileDialog();
            this.picBlacLine9 = new System.Windows.Forms.PictureBox();
            this.lblStandards = new System.Windows.Forms.Label();
            this.textType = new Workflow.UIClass.TextBoxXP();
            this.btnType = new System.Windows.Forms.Button();
            this.lblSign = new System.Windows.Forms.Label();
            this.lblwfsign = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // imageList1：代码按下标取的图（4 下拉箭头、5 鼠标经过时）均为空白占位图
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            for (int i = 0; i < 6; i++)
                this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            // 
            // lbltitle
            // 
            this.lbltitle.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.lbltitle.SetBounds(12, 8, 536, 28);
            this.lbltitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.picBlacLine9.BackColor = System.Drawing.Color.Black;
            this.picBlacLine9.SetBounds(12, 40, 536, 1);
            this.pictureBox1.SetBounds(12, 8, 28, 28);
            this.lblSign.Text = "编号:";
            this.lblSign.SetBounds(380, 46, 40, 20);
            this.lblwfsign.SetBounds(420, 46, 130, 20);
            // 
            // 发起人、送达人、类别
            // 
            this.label2.Text = "发起人:";
            this.label2.SetBounds(12, 72, 60, 20);
            this.textWorkPerson.SetBounds(75, 69, 150, 21);
            this.textWorkPerson.ReadOnly = true;
            this.label3.Text = "送达人:";
            this.label3.SetBounds(240, 72, 60, 20);
            this.textGivePersion.SetBounds(300, 69, 160, 21);
            this.textGivePersion.ReadOnly = true;
            this.picComboBox.SetBounds(462, 69, 20, 21);
            this.picComboBox.Image = this.imageList1.Images[4];
            this.picComboBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picComboBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picComboBox.Click += new System.EventHandler(this.picComboBox_Click);
            this.picComboBox.MouseEnter += new System.EventHandler(this.pictureBox2_MouseEnter);
            this.picComboBox.MouseLeave += new System.EventHandler(this.pictureBox2_MouseLeave);
            this.btnQuery.Text = "选择";
            this.btnQuery.SetBounds(488, 67, 60, 25);
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            this.palComboBox.SetBounds(300, 91, 182, 160);
            this.palComboBox.AutoScroll = true;
            this.palComboBox.BackColor = System.Drawing.Color.White;
            this.palComboBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.palComboBox.Visible = false;
            this.lblStandards.Text = "类 别:";
            this.lblStandards.SetBounds(12, 102, 60, 20);
            this.textType.SetBounds(75, 99, 150, 21);
            this.textType.ReadOnly = true;
            this.btnType.Text = "…";
            this.btnType.SetBounds(227, 97, 30, 25);
            this.btnType.Click += new System.EventHandler(this.btnType_Click);
            // 
            // 结束时间与节点时间
            // 
            this.lblenddate.Text = "结束时间:";
            this.lblenddate.SetBounds(12, 132, 62, 20);
            this.dateEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateEndDate.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dateEndDate.SetBounds(75, 129, 150, 21);
            this.label1.Text = "时间分配:";
            this.label1.SetBounds(240, 132, 62, 20);
            this.cmbdateMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbdateMode.Items.AddRange(new object[] { "平均分配", "自定义节点时间" });
            this.cmbdateMode.SetBounds(300, 129, 130, 21);
            this.cmbdateMode.SelectedIndexChanged += new System.EventHandler(this.cmbdateMode_SelectedIndexChanged);
            this.btnView.Text = "节点时间";
            this.btnView.SetBounds(240, 127, 80, 25);
            this.btnView.Visible = false;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            this.pictureBox6.SetBounds(436, 131, 16, 16);
            this.pictureBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox6.MouseEnter += new System.EventHandler(this.pictureBox6_MouseEnter);
            // 
            // 备注
            // 
            this.label4.Text = "备 注:";
            this.label4.SetBounds(12, 162, 60, 20);
            this.textRemark.Multiline = true;
            this.textRemark.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textRemark.SetBounds(75, 159, 473, 70);
            this.textRemark.Enter += new System.EventHandler(this.textRemark_Enter);
            // 
            // 附件
            // 
            this.linkaccessories.Text = "添加附件";
            this.linkaccessories.SetBounds(12, 238, 70, 20);
            this.linkaccessories.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkaccessories_LinkClicked);
            this.ID.HeaderText = "ID";
            this.ID.Visible = false;
            this.WFID.HeaderText = "WFID";
            this.WFID.Visible = false;
            this.类型.HeaderText = "类型";
            this.名称.HeaderText = "名称";
            this.名称.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.业务ID.HeaderText = "业务ID";
            this.操作时间.HeaderText = "操作时间";
            this.ftp.HeaderText = "ftp";
            this.ftp.Visible = false;
            this.MappingTable.HeaderText = "MappingTable";
            this.MappingTable.Visible = false;
            this.IsUpload.HeaderText = "IsUpload";
            this.IsUpload.Visible = false;
            this.Reason.HeaderText = "相关信息";
            this.dataAccessories.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.ID, this.WFID, this.类型, this.名称, this.业务ID, this.操作时间, this.ftp, this.MappingTable, this.IsUpload, this.Reason });
            this.dataAccessories.AllowUserToAddRows = false;
            this.dataAccessories.AllowUserToDeleteRows = false;
            this.dataAccessories.ReadOnly = true;
            this.dataAccessories.RowHeadersVisible = false;
            this.dataAccessories.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataAccessories.MultiSelect = false;
            this.dataAccessories.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataAccessories.ContextMenuStrip = this.MenDataGridView;
            this.dataAccessories.SetBounds(12, 260, 536, 110);
            this.dataAccessories.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataAccessories_CellDoubleClick);
            this.dataAccessories.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataAccessories_CellMouseUp);
            this.dataAccessories.Click += new System.EventHandler(this.dataAccessories_Click);
            this.OpenMenuItem.Text = "打开(&O)";
            this.OpenMenuItem.Click += new System.EventHandler(this.OpenMenuItem_Click);
            this.DoloadMenuItem.Text = "下载(&L)";
            this.DoloadMenuItem.Click += new System.EventHandler(this.DoloadMenuItem_Click);
            this.UpdateMenuItem.Text = "修改(&U)";
            this.UpdateMenuItem.Click += new System.EventHandler(this.修改UToolStripMenuItem_Click);
            this.DeleteMenuItem.Text = "删除(&D)";
            this.DeleteMenuItem.Click += new System.EventHandler(this.DeleteMenuItem_Click);
            this.MenuOutWarehouse.Text = "出库单";
            this.MenuOutWarehouse.Visible = false;
            this.MenDataGridView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.OpenMenuItem, this.DoloadMenuItem, this.UpdateMenuItem, this.DeleteMenuItem, this.MenuOutWarehouse });
            this.PurchaseMenuItem.Text = "采购申请单";
            this.PurchaseMenuItem.Click += new System.EventHandler(this.PurchaseMenuItem_Click);
            this.PayBillMenuItem.Text = "借款单";
            this.PayBillMenuItem.Click += new System.EventHandler(this.PayBillMenuItem_Click);
            this.MenuBusiness.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.PurchaseMenuItem, this.PayBillMenuItem });
            // 
            // panel1：添加附件的面板
            // 
            this.panel1.SetBounds(150, 150, 260, 130);
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.BackColor = System.Drawing.SystemColors.Info;
            this.panel1.Visible = false;
            this.label6.Text = "添加附件";
            this.label6.SetBounds(8, 6, 120, 18);
            this.line1.SetBounds(8, 26, 242, 2);
            this.linkFile.Text = "本地文件…";
            this.linkFile.SetBounds(20, 38, 100, 20);
            this.linkFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFile_LinkClicked);
            this.linkSelectBuss.Text = "业务单据…";
            this.linkSelectBuss.SetBounds(20, 64, 100, 20);
            this.linkSelectBuss.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSelectBuss_LinkClicked);
            this.picRight.SetBounds(125, 40, 16, 16);
            this.picRight.BackColor = System.Drawing.Color.Green;
            this.picRight.Visible = false;
            this.picRight2.SetBounds(125, 66, 16, 16);
            this.picRight2.BackColor = System.Drawing.Color.Green;
            this.picRight2.Visible = false;
            this.btnAccessoriesSubmit.Text = "确定";
            this.btnAccessoriesSubmit.SetBounds(90, 96, 70, 25);
            this.btnAccessoriesSubmit.Click += new System.EventHandler(this.btnAccessoriesSubmit_Click);
            this.btnCancel.Text = "取消";
            this.btnCancel.SetBounds(170, 96, 70, 25);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.label6, this.line1, this.linkFile, this.linkSelectBuss, this.picRight, this.picRight2, this.btnAccessoriesSubmit, this.btnCancel });
            this.openFile.Multiselect = true;
            this.openFile.Title = "选择附件";
            // 
            // 按钮：启动、批准、退回、审批记录、会签状态
            // 
            this.btnStart.Text = "启动流程";
            this.btnStart.SetBounds(188, 380, 80, 28);
            this.btnStart.Visible = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            this.btnApply.Text = "批 准";
            this.btnApply.SetBounds(278, 380, 80, 28);
            this.btnApply.Visible = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            this.btnReject.Text = "退 回";
            this.btnReject.SetBounds(368, 380, 80, 28);
            this.btnReject.Visible = false;
            this.btnReject.Click += new System.EventHandler(this.btnReject_Click);
            this.btnLog.Text = "审批记录";
            this.btnLog.SetBounds(458, 380, 90, 28);
            this.btnLog.Visible = false;
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            this.btnWorkState.Text = "会签状态";
            this.btnWorkState.SetBounds(12, 380, 80, 28);
            this.btnWorkState.Visible = false;
            this.btnWorkState.Click += new System.EventHandler(this.btnWorkState_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblLoginName, this.lbldatetime });
            this.lblLoginName.Spring = true;
            this.lblLoginName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmWorkflow
            // 
            this.ClientSize = new System.Drawing.Size(560, 440);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.panel1, this.palComboBox, this.lbltitle, this.picBlacLine9, this.pictureBox1, this.lblSign, this.lblwfsign,
                this.label2, this.textWorkPerson, this.label3, this.textGivePersion, this.picComboBox, this.btnQuery,
                this.lblStandards, this.textType, this.btnType, this.lblenddate, this.dateEndDate, this.label1, this.cmbdateMode,
                this.btnView, this.pictureBox6, this.label4, this.textRemark, this.linkaccessories, this.dataAccessories,
                this.btnWorkState, this.btnStart, this.btnApply, this.btnReject, this.btnLog, this.statusStrip1 });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Click += new System.EventHandler(this.frmWorkflow_Click);
            this.Load += new System.EventHandler(this.frmWorkflow_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmWorkflow_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
