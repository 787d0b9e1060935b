namespace Workflow
{
    partial class frmWarehouseList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWarehouseList));
            this.dataAccessories = new System.Windows.Forms.DataGridView();
            this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Material = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Normse = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.companyid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dhcount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuRight = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnScreening = new System.Windows.Forms.Button();
            this.timer_Wait = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.dateEnd = new System.Windows.Forms.DateTimePicker();
            this.dateBegin = new System.Windows.Forms.DateTimePicker();
            ((System.ComponentModel.ISupportInitialize)(this.dataAccessories)).BeginInit();
            this.MenuRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataAccessories
            // 
            this.dataAccessories.AllowUserToAddRows = false;
            this.dataAccessories.AllowUserToDeleteRows = false;
            this.dataAccessories.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.PaleGoldenrod;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Tan;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.dataAccessories.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataAccessories.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataAccessories.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataAccessories.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataAccessories.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.name,
            this.Material,
            this.Normse,
            this.Count,
            this.Price,
            this.date,
            this.companyid,
            this.dhcount,
            this.guid});
            this.dataAccessories.ContextMenuStrip = this.MenuRight;
            this.dataAccessories.Location = new System.Drawing.Point(2, 1);
            this.dataAccessories.MultiSelect = false;
            this.dataAccessories.Name = "dataAccessories";
            this.dataAccessories.ReadOnly = true;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Tan;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Tan;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataAccessories.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataAccessories.RowHeadersVisible = false;
            this.dataAccessories.RowHeadersWidth = 20;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Tan;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.dataAccessories.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataAccessories.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataAccessories.Size = new System.Drawing.Size(724, 234);
            this.dataAccessories.TabIndex = 15;
            this.dataAccessories.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dataAccessories_MouseDoubleClick);
            this.dataAccessories.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataAccessories_CellMouseDoubleClick);
            // 
            // name
            // 
            this.name.FillWeight = 120F;
            this.name.HeaderText = "单据编号";
            this.name.Name = "name";
            this.name.ReadOnly = true;
            this.name.Width = 120;
            // 
            // Material
            // 
            this.Material.FillWeight = 80F;
            this.Material.HeaderText = "商品编号";
            this.Material.Name = "Material";
            this.Material.ReadOnly = true;
            this.Material.Width = 80;
            // 
            // Normse
            // 
            this.Normse.FillWeight = 80F;
            this.Normse.HeaderText = "商品名称";
            this.Normse.Name = "Normse";
            this.Normse.ReadOnly = true;
            this.Normse.Width = 80;
            // 
            // Count
            // 
            this.Count.FillWeight = 80F;
            this.Count.HeaderText = "采购数量";
            this.Count.Name = "Count";
            this.Count.ReadOnly = true;
            this.Count.Width = 80;
            // 
            // Price
            // 
            this.Price.FillWeight = 80F;
            this.Price.HeaderText = "采购价格";
            this.Price.Name = "Price";
            this.Price.ReadOnly = true;
            this.Price.Width = 80;
            // 
            // date
            // 
            this.date.FillWeight = 110F;
            this.date.HeaderText = "制单日期";
            this.date.Name = "date";
            this.date.ReadOnly = true;
            this.date.Width = 110;
            // 
            // companyid
            // 
            this.companyid.FillWeight = 80F;
            this.companyid.HeaderText = "办事处";
            this.companyid.Name = "companyid";
            this.companyid.ReadOnly = true;
            this.companyid.Width = 80;
            // 
            // dhcount
            // 
            this.dhcount.FillWeight = 80F;
            this.dhcount.HeaderText = "到货数量";
            this.dhcount.Name = "dhcount";
            this.dhcount.ReadOnly = true;
            this.dhcount.Width = 80;
            // 
            // guid
            // 
            this.guid.HeaderText = "Column1";
            this.guid.Name = "guid";
            this.guid.ReadOnly = true;
            this.guid.Visible = false;
            // 
            // MenuRight
            // 
            this.MenuRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuSelect});
            this.MenuRight.Name = "MenuRight";
            this.MenuRight.Size = new System.Drawing.Size(113, 26);
            // 
            // MenuSelect
            // 
            this.MenuSelect.Name = "MenuSelect";
            this.MenuSelect.Size = new System.Drawing.Size(112, 22);
            this.MenuSelect.Text = "查看(&S)";
            this.MenuSelect.Click += new System.EventHandler(this.MenuSelect_Click);
            // 
            // btnSubmit
            // 
            this.btnSubmit.Enabled = false;
            this.btnSubmit.Location = new System.Drawing.Point(345, 239);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(49, 23);
            this.btnSubmit.TabIndex = 16;
            this.btnSubmit.Text = "确定";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnScreening
            // 
            this.btnScreening.Enabled = false;
            this.btnScreening.Location = new System.Drawing.Point(681, 237);
            this.btnScreening.Name = "btnScreening";
            this.btnScreening.Size = new System.Drawing.Size(44, 23);
            this.btnScreening.TabIndex = 17;
            this.btnScreening.Text = "筛选";
            this.btnScreening.UseVisualStyleBackColor = true;
            this.btnScreening.Click += new System.EventHandler(this.btnScreening_Click);
            // 
            // timer_Wait
            // 
            this.timer_Wait.Interval = 800;
            this.timer_Wait.Tick += new System.EventHandler(this.timer_Wait_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(555, 243);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 20;
            this.label1.Text = "到：";
            // 
            // dateEnd
            // 
            this.dateEnd.CustomFormat = "yyyy-MM-dd";
            this.dateEnd.Enabled = false;
            this.dateEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateEnd.Location = new System.Drawing.Point(586, 239);
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.Size = new System.Drawing.Size(92, 21);
            this.dateEnd.TabIndex = 19;
            // 
            // dateBegin
            // 
            this.dateBegin.Checked = false;
            this.dateBegin.CustomFormat = "yyyy-MM-dd";
            this.dateBegin.Enabled = false;
            this.dateBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateBegin.Location = new System.Drawing.Point(460, 239);
            this.dateBegin.Name = "dateBegin";
            this.dateBegin.Size = new System.Drawing.Size(86, 21);
            this.dateBegin.TabIndex = 18;
            // 
            // frmWarehouseList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(727, 265);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dateEnd);
            this.Controls.Add(this.dateBegin);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.dataAccessories);
            this.Controls.Add(this.btnScreening);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWarehouseList";
            this.Text = "采购申请单列表";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmWarehouseList_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataAccessories)).EndInit();
            this.MenuRight.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dataAccessories;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.Button btnScreening;
        private System.Windows.Forms.ContextMenuStrip MenuRight;
        private System.Windows.Forms.ToolStripMenuItem MenuSelect;
        private System.Windows.Forms.Timer timer_Wait;
        private System.Windows.Forms.DataGridViewTextBoxColumn name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Material;
        private System.Windows.Forms.DataGridViewTextBoxColumn Normse;
        private System.Windows.Forms.DataGridViewTextBoxColumn Count;
        private System.Windows.Forms.DataGridViewTextBoxColumn Price;
        private System.Windows.Forms.DataGridViewTextBoxColumn date;
        private System.Windows.Forms.DataGridViewTextBoxColumn companyid;
        private System.Windows.Forms.DataGridViewTextBoxColumn dhcount;
        private System.Windows.Forms.DataGridViewTextBoxColumn guid;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dateEnd;
        private System.Windows.Forms.DateTimePicker dateBegin;
    }
}
