namespace Workflow
{
    partial class frmCommonLog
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCommonLog));
            this.dataAccessories = new System.Windows.Forms.DataGridView();
            this.timer_Wait = new System.Windows.Forms.Timer(this.components);
            this.Menu_Right = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_Delete = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataAccessories)).BeginInit();
            this.Menu_Right.SuspendLayout();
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
            this.dataAccessories.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataAccessories.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Tan;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Tan;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataAccessories.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataAccessories.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataAccessories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataAccessories.Location = new System.Drawing.Point(0, 0);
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
            this.dataAccessories.Size = new System.Drawing.Size(554, 271);
            this.dataAccessories.TabIndex = 14;
            this.dataAccessories.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataAccessories_CellDoubleClick);
            // 
            // timer_Wait
            // 
            this.timer_Wait.Interval = 1000;
            this.timer_Wait.Tick += new System.EventHandler(this.timer_Wait_Tick);
            // 
            // Menu_Right
            // 
            this.Menu_Right.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Delete});
            this.Menu_Right.Name = "Menu_Right";
            this.Menu_Right.Size = new System.Drawing.Size(113, 26);
            // 
            // MenuItem_Delete
            // 
            this.MenuItem_Delete.Name = "MenuItem_Delete";
            this.MenuItem_Delete.Size = new System.Drawing.Size(112, 22);
            this.MenuItem_Delete.Text = "删除(&D)";
            this.MenuItem_Delete.Click += new System.EventHandler(this.MenuItem_Delete_Click);
            // 
            // frmCommonLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 271);
            this.Controls.Add(this.dataAccessories);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCommonLog";
            this.Text = "数据加载中";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmCommonLog_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataAccessories)).EndInit();
            this.Menu_Right.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dataAccessories;
        private System.Windows.Forms.Timer timer_Wait;
        private System.Windows.Forms.ContextMenuStrip Menu_Right;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Delete;
    }
}
