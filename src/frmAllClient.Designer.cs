namespace Workflow
{
    partial class frmAllClient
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle alternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAllClient));
            this.label1 = new System.Windows.Forms.Label();
            this.textFind = new System.Windows.Forms.TextBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.dataAllClient = new System.Windows.Forms.DataGridView();
            this.jid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.姓名 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.公司名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.部门名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.是否在线 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.client1id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.第一委托人 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.client2id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.第二委托人 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.client3id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.第三委托人 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.设置 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.linkDetailsQuery = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataAllClient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "搜索人名：";
            // 
            // textFind
            // 
            this.textFind.Location = new System.Drawing.Point(68, 5);
            this.textFind.Name = "textFind";
            this.textFind.Size = new System.Drawing.Size(157, 21);
            this.textFind.TabIndex = 2;
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(231, 4);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(41, 23);
            this.btnQuery.TabIndex = 3;
            this.btnQuery.Text = "查询";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.button1_Click);
            // 
            // dataAllClient
            // 
            this.dataAllClient.AllowUserToAddRows = false;
            this.dataAllClient.AllowUserToDeleteRows = false;
            this.dataAllClient.AllowUserToResizeRows = false;
            alternatingStyle.BackColor = System.Drawing.Color.PaleGoldenrod;
            alternatingStyle.ForeColor = System.Drawing.Color.Black;
            alternatingStyle.SelectionBackColor = System.Drawing.Color.Tan;
            alternatingStyle.SelectionForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.dataAllClient.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.dataAllClient.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataAllClient.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeaderStyle.BackColor = System.Drawing.Color.Tan;
            columnHeaderStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            columnHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeaderStyle.SelectionBackColor = System.Drawing.Color.Tan;
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataAllClient.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this.dataAllClient.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataAllClient.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.jid,
            this.姓名,
            this.公司名称,
            this.部门名称,
            this.是否在线,
            this.client1id,
            this.第一委托人,
            this.client2id,
            this.第二委托人,
            this.client3id,
            this.第三委托人,
            this.设置});
            this.dataAllClient.Location = new System.Drawing.Point(0, 33);
            this.dataAllClient.MultiSelect = false;
            this.dataAllClient.Name = "dataAllClient";
            this.dataAllClient.ReadOnly = true;
            rowHeaderStyle.BackColor = System.Drawing.Color.Tan;
            rowHeaderStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = System.Drawing.Color.Tan;
            rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataAllClient.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.dataAllClient.RowHeadersVisible = false;
            this.dataAllClient.RowHeadersWidth = 20;
            rowsStyle.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            rowsStyle.ForeColor = System.Drawing.Color.Black;
            rowsStyle.SelectionBackColor = System.Drawing.Color.Tan;
            rowsStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.dataAllClient.RowsDefaultCellStyle = rowsStyle;
            this.dataAllClient.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataAllClient.Size = new System.Drawing.Size(690, 267);
            this.dataAllClient.TabIndex = 14;
            this.dataAllClient.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataAllClient_CellClick);
            // 
            // jid
            // 
            this.jid.HeaderText = "jid";
            this.jid.Name = "jid";
            this.jid.ReadOnly = true;
            this.jid.Visible = false;
            this.jid.Width = 29;
            // 
            // 姓名
            // 
            this.姓名.HeaderText = "姓名";
            this.姓名.Name = "姓名";
            this.姓名.ReadOnly = true;
            this.姓名.Width = 70;
            // 
            // 公司名称
            // 
            this.公司名称.HeaderText = "公司名称";
            this.公司名称.Name = "公司名称";
            this.公司名称.ReadOnly = true;
            this.公司名称.Width = 78;
            // 
            // 部门名称
            // 
            this.部门名称.HeaderText = "部门名称";
            this.部门名称.Name = "部门名称";
            this.部门名称.ReadOnly = true;
            this.部门名称.Width = 78;
            // 
            // 是否在线
            // 
            this.是否在线.HeaderText = "是否在线";
            this.是否在线.Name = "是否在线";
            this.是否在线.ReadOnly = true;
            this.是否在线.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.是否在线.Width = 80;
            // 
            // client1id
            // 
            this.client1id.HeaderText = "Column1";
            this.client1id.Name = "client1id";
            this.client1id.ReadOnly = true;
            this.client1id.Visible = false;
            this.client1id.Width = 72;
            // 
            // 第一委托人
            // 
            this.第一委托人.HeaderText = "第一委托人";
            this.第一委托人.Name = "第一委托人";
            this.第一委托人.ReadOnly = true;
            this.第一委托人.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.第一委托人.Width = 90;
            // 
            // client2id
            // 
            this.client2id.HeaderText = "Column2";
            this.client2id.Name = "client2id";
            this.client2id.ReadOnly = true;
            this.client2id.Visible = false;
            this.client2id.Width = 72;
            // 
            // 第二委托人
            // 
            this.第二委托人.HeaderText = "第二委托人";
            this.第二委托人.Name = "第二委托人";
            this.第二委托人.ReadOnly = true;
            this.第二委托人.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.第二委托人.Width = 90;
            // 
            // client3id
            // 
            this.client3id.HeaderText = "Column3";
            this.client3id.Name = "client3id";
            this.client3id.ReadOnly = true;
            this.client3id.Visible = false;
            this.client3id.Width = 72;
            // 
            // 第三委托人
            // 
            this.第三委托人.HeaderText = "第三委托人";
            this.第三委托人.Name = "第三委托人";
            this.第三委托人.ReadOnly = true;
            this.第三委托人.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.第三委托人.Width = 90;
            // 
            // 设置
            // 
            this.设置.HeaderText = "设置委托人";
            this.设置.Name = "设置";
            this.设置.ReadOnly = true;
            this.设置.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 315);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 160;
            this.label2.Text = "数据正在加载中…";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 311);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 159;
            this.pictureBox1.TabStop = false;
            // 
            // linkDetailsQuery
            // 
            this.linkDetailsQuery.AutoSize = true;
            this.linkDetailsQuery.Location = new System.Drawing.Point(278, 13);
            this.linkDetailsQuery.Name = "linkDetailsQuery";
            this.linkDetailsQuery.Size = new System.Drawing.Size(53, 12);
            this.linkDetailsQuery.TabIndex = 161;
            this.linkDetailsQuery.TabStop = true;
            this.linkDetailsQuery.Text = "详细查询";
            this.linkDetailsQuery.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDetailsQuery_LinkClicked);
            // 
            // frmAllClient
            // 
            this.AcceptButton = this.btnQuery;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(690, 343);
            this.Controls.Add(this.linkDetailsQuery);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.dataAllClient);
            this.Controls.Add(this.btnQuery);
            this.Controls.Add(this.textFind);
            this.Controls.Add(this.label1);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAllClient";
            this.Text = "设置委托人";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAllClient_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataAllClient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textFind;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.DataGridView dataAllClient;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.DataGridViewTextBoxColumn jid;
        private System.Windows.Forms.DataGridViewTextBoxColumn 姓名;
        private System.Windows.Forms.DataGridViewTextBoxColumn 公司名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 部门名称;
        private System.Windows.Forms.DataGridViewCheckBoxColumn 是否在线;
        private System.Windows.Forms.DataGridViewTextBoxColumn client1id;
        private System.Windows.Forms.DataGridViewTextBoxColumn 第一委托人;
        private System.Windows.Forms.DataGridViewTextBoxColumn client2id;
        private System.Windows.Forms.DataGridViewTextBoxColumn 第二委托人;
        private System.Windows.Forms.DataGridViewTextBoxColumn client3id;
        private System.Windows.Forms.DataGridViewTextBoxColumn 第三委托人;
        private System.Windows.Forms.DataGridViewButtonColumn 设置;
        private System.Windows.Forms.LinkLabel linkDetailsQuery;
    }
}
