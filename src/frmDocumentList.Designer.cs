namespace Workflow
{
    partial class frmDocumentList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDocumentList));
            this.serverdatetime = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.initData = new System.Windows.Forms.Timer(this.components);
            this.timeRefurbish = new System.Windows.Forms.Timer(this.components);
            this.linkType = new System.Windows.Forms.LinkLabel();
            this.linkRefurbish = new System.Windows.Forms.LinkLabel();
            this.linkCompany = new System.Windows.Forms.LinkLabel();
            this.linkBusiness = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dateApply = new System.Windows.Forms.DateTimePicker();
            this.btnSelect = new System.Windows.Forms.Button();
            this.linkLabel_date = new System.Windows.Forms.LinkLabel();
            this.Menu_Right = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_Select = new System.Windows.Forms.ToolStripMenuItem();
            this.timerUn = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.Menu_Right.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridStockBillList
            // 
            this.gridStockBillList.AutoStretchColumnsToFitWidth = true;
            this.gridStockBillList.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.gridStockBillList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridStockBillList.ContextMenuStrip = this.Menu_Right;
            this.gridStockBillList.FixedRows = 1;
            this.gridStockBillList.Location = new System.Drawing.Point(0, 0);
            this.gridStockBillList.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.gridStockBillList.Size = new System.Drawing.Size(582, 264);
            // 
            // serverdatetime
            // 
            this.serverdatetime.Interval = 2000;
            this.serverdatetime.Tick += new System.EventHandler(this.serverdatetime_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 278);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 158;
            this.label1.Text = "数据正在加载中…";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(4, 276);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 157;
            this.pictureBox1.TabStop = false;
            // 
            // initData
            // 
            this.initData.Tick += new System.EventHandler(this.initData_Tick);
            // 
            // timeRefurbish
            // 
            this.timeRefurbish.Interval = 300000;
            this.timeRefurbish.Tick += new System.EventHandler(this.timeRefurbish_Tick);
            // 
            // linkType
            // 
            this.linkType.AutoSize = true;
            this.linkType.Location = new System.Drawing.Point(482, 304);
            this.linkType.Name = "linkType";
            this.linkType.Size = new System.Drawing.Size(65, 12);
            this.linkType.TabIndex = 160;
            this.linkType.TabStop = true;
            this.linkType.Text = "按类别显示";
            this.linkType.Visible = false;
            this.linkType.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // linkRefurbish
            // 
            this.linkRefurbish.AutoSize = true;
            this.linkRefurbish.Location = new System.Drawing.Point(549, 304);
            this.linkRefurbish.Name = "linkRefurbish";
            this.linkRefurbish.Size = new System.Drawing.Size(29, 12);
            this.linkRefurbish.TabIndex = 161;
            this.linkRefurbish.TabStop = true;
            this.linkRefurbish.Text = "刷新";
            this.linkRefurbish.Visible = false;
            this.linkRefurbish.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRefurbish_LinkClicked);
            // 
            // linkCompany
            // 
            this.linkCompany.AutoSize = true;
            this.linkCompany.Location = new System.Drawing.Point(341, 304);
            this.linkCompany.Name = "linkCompany";
            this.linkCompany.Size = new System.Drawing.Size(65, 12);
            this.linkCompany.TabIndex = 162;
            this.linkCompany.TabStop = true;
            this.linkCompany.Text = "按公司检索";
            this.linkCompany.Visible = false;
            this.linkCompany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCompany_LinkClicked);
            // 
            // linkBusiness
            // 
            this.linkBusiness.AutoSize = true;
            this.linkBusiness.Location = new System.Drawing.Point(411, 304);
            this.linkBusiness.Name = "linkBusiness";
            this.linkBusiness.Size = new System.Drawing.Size(65, 12);
            this.linkBusiness.TabIndex = 164;
            this.linkBusiness.TabStop = true;
            this.linkBusiness.Text = "按业务检索";
            this.linkBusiness.Visible = false;
            this.linkBusiness.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBusiness_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(550, 276);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 167;
            this.label3.Text = "流程";
            this.label3.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(439, 276);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 165;
            this.label2.Text = "查看";
            this.label2.Visible = false;
            // 
            // dateApply
            // 
            this.dateApply.CalendarTitleBackColor = System.Drawing.SystemColors.HotTrack;
            this.dateApply.CustomFormat = "yy'.'MM'.'dd";
            this.dateApply.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateApply.Location = new System.Drawing.Point(470, 271);
            this.dateApply.Name = "dateApply";
            this.dateApply.Size = new System.Drawing.Size(76, 21);
            this.dateApply.TabIndex = 166;
            this.dateApply.Visible = false;
            this.dateApply.ValueChanged += new System.EventHandler(this.dateApply_ValueChanged);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(260, 272);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(63, 25);
            this.btnSelect.TabIndex = 168;
            this.btnSelect.Text = "确 定";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // linkLabel_date
            // 
            this.linkLabel_date.AutoSize = true;
            this.linkLabel_date.Location = new System.Drawing.Point(259, 305);
            this.linkLabel_date.Name = "linkLabel_date";
            this.linkLabel_date.Size = new System.Drawing.Size(77, 12);
            this.linkLabel_date.TabIndex = 169;
            this.linkLabel_date.TabStop = true;
            this.linkLabel_date.Text = "选择日期范围";
            this.linkLabel_date.Visible = false;
            this.linkLabel_date.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_date_LinkClicked);
            // 
            // Menu_Right
            // 
            this.Menu_Right.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Select});
            this.Menu_Right.Name = "Menu_Right";
            this.Menu_Right.Size = new System.Drawing.Size(161, 26);
            // 
            // MenuItem_Select
            // 
            this.MenuItem_Select.Image = ((System.Drawing.Image)(resources.GetObject("MenuItem_Select.Image")));
            this.MenuItem_Select.Name = "MenuItem_Select";
            this.MenuItem_Select.Size = new System.Drawing.Size(160, 22);
            this.MenuItem_Select.Text = "只看报价方案(&S)";
            this.MenuItem_Select.Click += new System.EventHandler(this.MenuItem_Select_Click);
            // 
            // timerUn
            // 
            this.timerUn.Tick += new System.EventHandler(this.timerUn_Tick);
            // 
            // frmDocumentList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 322);
            this.Controls.Add(this.linkLabel_date);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dateApply);
            this.Controls.Add(this.linkBusiness);
            this.Controls.Add(this.linkCompany);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.linkType);
            this.Controls.Add(this.linkRefurbish);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmDocumentList";
            this.Text = "流程列表&";
            this.Load += new System.EventHandler(this.frmDocumentList_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDocumentList_FormClosing);
            this.Controls.SetChildIndex(this.linkRefurbish, 0);
            this.Controls.SetChildIndex(this.linkType, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.gridStockBillList, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.linkCompany, 0);
            this.Controls.SetChildIndex(this.linkBusiness, 0);
            this.Controls.SetChildIndex(this.dateApply, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.btnSelect, 0);
            this.Controls.SetChildIndex(this.linkLabel_date, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.Menu_Right.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer serverdatetime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer initData;
        private System.Windows.Forms.Timer timeRefurbish;
        private System.Windows.Forms.LinkLabel linkType;
        private System.Windows.Forms.LinkLabel linkRefurbish;
        private System.Windows.Forms.LinkLabel linkCompany;
        private System.Windows.Forms.LinkLabel linkBusiness;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateApply;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.LinkLabel linkLabel_date;
        private System.Windows.Forms.ContextMenuStrip Menu_Right;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Select;
        private System.Windows.Forms.Timer timerUn;
    }
}
