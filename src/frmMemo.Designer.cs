namespace Workflow
{
    partial class frmMemo
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMemo));
            this.ricContent = new System.Windows.Forms.RichTextBox();
            this.lblmemo = new System.Windows.Forms.Label();
            this.linkTop = new System.Windows.Forms.LinkLabel();
            this.linkBottom = new System.Windows.Forms.LinkLabel();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tslcurr = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuItemWork = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ricContent
            // 
            this.ricContent.Location = new System.Drawing.Point(1, 58);
            this.ricContent.Name = "ricContent";
            this.ricContent.Size = new System.Drawing.Size(322, 193);
            this.ricContent.TabIndex = 1;
            this.ricContent.Text = "";
            // 
            // lblmemo
            // 
            this.lblmemo.AutoSize = true;
            this.lblmemo.Location = new System.Drawing.Point(4, 39);
            this.lblmemo.Name = "lblmemo";
            this.lblmemo.Size = new System.Drawing.Size(131, 12);
            this.lblmemo.TabIndex = 2;
            this.lblmemo.Text = "输入内容(400字以内)：";
            // 
            // linkTop
            // 
            this.linkTop.AutoSize = true;
            this.linkTop.Location = new System.Drawing.Point(6, 261);
            this.linkTop.Name = "linkTop";
            this.linkTop.Size = new System.Drawing.Size(41, 12);
            this.linkTop.TabIndex = 3;
            this.linkTop.TabStop = true;
            this.linkTop.Text = "上一条";
            this.linkTop.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkTop_LinkClicked);
            // 
            // linkBottom
            // 
            this.linkBottom.AutoSize = true;
            this.linkBottom.Location = new System.Drawing.Point(273, 262);
            this.linkBottom.Name = "linkBottom";
            this.linkBottom.Size = new System.Drawing.Size(41, 12);
            this.linkBottom.TabIndex = 4;
            this.linkBottom.TabStop = true;
            this.linkBottom.Text = "下一条";
            this.linkBottom.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBottom_LinkClicked);
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(142, 257);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(43, 23);
            this.btnSubmit.TabIndex = 5;
            this.btnSubmit.Text = "确定";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslcurr});
            this.statusStrip1.Location = new System.Drawing.Point(0, 283);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(325, 22);
            this.statusStrip1.TabIndex = 6;
            // 
            // tslcurr
            // 
            this.tslcurr.Name = "tslcurr";
            this.tslcurr.Size = new System.Drawing.Size(0, 17);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemWork});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(325, 24);
            this.menuStrip1.TabIndex = 7;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItemWork
            // 
            this.MenuItemWork.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemUpdate});
            this.MenuItemWork.Name = "MenuItemWork";
            this.MenuItemWork.Size = new System.Drawing.Size(41, 20);
            this.MenuItemWork.Text = "操作";
            // 
            // MenuItemUpdate
            // 
            this.MenuItemUpdate.Name = "MenuItemUpdate";
            this.MenuItemUpdate.Size = new System.Drawing.Size(112, 22);
            this.MenuItemUpdate.Text = "修改(&U)";
            this.MenuItemUpdate.Click += new System.EventHandler(this.MenuItemUpdate_Click);
            // 
            // frmMemo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(325, 305);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.linkBottom);
            this.Controls.Add(this.linkTop);
            this.Controls.Add(this.lblmemo);
            this.Controls.Add(this.ricContent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMemo";
            this.ShowInTaskbar = false;
            this.Text = "备忘录";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMemo_FormClosed);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox ricContent;
        private System.Windows.Forms.Label lblmemo;
        private System.Windows.Forms.LinkLabel linkTop;
        private System.Windows.Forms.LinkLabel linkBottom;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tslcurr;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItemWork;
        private System.Windows.Forms.ToolStripMenuItem MenuItemUpdate;
    }
}
