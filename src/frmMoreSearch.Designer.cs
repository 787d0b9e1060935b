namespace Workflow
{
    partial class frmMoreSearch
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMoreSearch));
            this.lblDataBegin = new System.Windows.Forms.Label();
            this.lblDataEnd = new System.Windows.Forms.Label();
            this.chbCompany = new System.Windows.Forms.CheckBox();
            this.chbDate = new System.Windows.Forms.CheckBox();
            this.chbYW = new System.Windows.Forms.CheckBox();
            this.chbType = new System.Windows.Forms.CheckBox();
            this.textCompany = new System.Windows.Forms.TextBox();
            this.textType = new System.Windows.Forms.TextBox();
            this.btnCompany = new System.Windows.Forms.Button();
            this.btnType = new System.Windows.Forms.Button();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cmbYW = new System.Windows.Forms.ComboBox();
            this.dateBegin = new System.Windows.Forms.DateTimePicker();
            this.dateEnd = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // lblDataBegin
            // 
            this.lblDataBegin.AutoSize = true;
            this.lblDataBegin.Location = new System.Drawing.Point(13, 89);
            this.lblDataBegin.Name = "lblDataBegin";
            this.lblDataBegin.Size = new System.Drawing.Size(65, 12);
            this.lblDataBegin.TabIndex = 1;
            this.lblDataBegin.Text = "起始日期：";
            // 
            // lblDataEnd
            // 
            this.lblDataEnd.AutoSize = true;
            this.lblDataEnd.Location = new System.Drawing.Point(13, 117);
            this.lblDataEnd.Name = "lblDataEnd";
            this.lblDataEnd.Size = new System.Drawing.Size(65, 12);
            this.lblDataEnd.TabIndex = 2;
            this.lblDataEnd.Text = "结束日期：";
            // 
            // chbCompany
            // 
            this.chbCompany.AutoSize = true;
            this.chbCompany.Location = new System.Drawing.Point(14, 12);
            this.chbCompany.Name = "chbCompany";
            this.chbCompany.Size = new System.Drawing.Size(108, 16);
            this.chbCompany.TabIndex = 5;
            this.chbCompany.Text = "是否按公司检索";
            this.chbCompany.UseVisualStyleBackColor = true;
            this.chbCompany.CheckedChanged += new System.EventHandler(this.chbCompany_CheckedChanged);
            // 
            // chbDate
            // 
            this.chbDate.AutoSize = true;
            this.chbDate.Location = new System.Drawing.Point(14, 60);
            this.chbDate.Name = "chbDate";
            this.chbDate.Size = new System.Drawing.Size(108, 16);
            this.chbDate.TabIndex = 6;
            this.chbDate.Text = "是否按日期检索";
            this.chbDate.UseVisualStyleBackColor = true;
            this.chbDate.CheckedChanged += new System.EventHandler(this.chbCompany_CheckedChanged);
            // 
            // chbYW
            // 
            this.chbYW.AutoSize = true;
            this.chbYW.Location = new System.Drawing.Point(14, 141);
            this.chbYW.Name = "chbYW";
            this.chbYW.Size = new System.Drawing.Size(108, 16);
            this.chbYW.TabIndex = 7;
            this.chbYW.Text = "是否按业务检索";
            this.chbYW.UseVisualStyleBackColor = true;
            this.chbYW.CheckedChanged += new System.EventHandler(this.chbCompany_CheckedChanged);
            // 
            // chbType
            // 
            this.chbType.AutoSize = true;
            this.chbType.Location = new System.Drawing.Point(14, 192);
            this.chbType.Name = "chbType";
            this.chbType.Size = new System.Drawing.Size(108, 16);
            this.chbType.TabIndex = 7;
            this.chbType.Text = "是否按类别检索";
            this.chbType.UseVisualStyleBackColor = true;
            this.chbType.CheckedChanged += new System.EventHandler(this.chbCompany_CheckedChanged);
            // 
            // textCompany
            // 
            this.textCompany.Location = new System.Drawing.Point(17, 31);
            this.textCompany.Name = "textCompany";
            this.textCompany.ReadOnly = true;
            this.textCompany.Size = new System.Drawing.Size(100, 21);
            this.textCompany.TabIndex = 8;
            // 
            // textType
            // 
            this.textType.Location = new System.Drawing.Point(16, 214);
            this.textType.Name = "textType";
            this.textType.ReadOnly = true;
            this.textType.Size = new System.Drawing.Size(100, 21);
            this.textType.TabIndex = 8;
            // 
            // btnCompany
            // 
            this.btnCompany.Enabled = false;
            this.btnCompany.Location = new System.Drawing.Point(120, 31);
            this.btnCompany.Name = "btnCompany";
            this.btnCompany.Size = new System.Drawing.Size(24, 20);
            this.btnCompany.TabIndex = 12;
            this.btnCompany.Text = "…";
            this.btnCompany.UseVisualStyleBackColor = true;
            this.btnCompany.Click += new System.EventHandler(this.btnCompany_Click);
            // 
            // btnType
            // 
            this.btnType.Enabled = false;
            this.btnType.Location = new System.Drawing.Point(119, 216);
            this.btnType.Name = "btnType";
            this.btnType.Size = new System.Drawing.Size(24, 20);
            this.btnType.TabIndex = 15;
            this.btnType.Text = "…";
            this.btnType.UseVisualStyleBackColor = true;
            this.btnType.Click += new System.EventHandler(this.btnType_Click);
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(41, 250);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(42, 23);
            this.btnSubmit.TabIndex = 16;
            this.btnSubmit.Text = "确定";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(94, 250);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(42, 23);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cmbYW
            // 
            this.cmbYW.DisplayMember = "value";
            this.cmbYW.Enabled = false;
            this.cmbYW.FormattingEnabled = true;
            this.cmbYW.Location = new System.Drawing.Point(16, 164);
            this.cmbYW.Name = "cmbYW";
            this.cmbYW.Size = new System.Drawing.Size(150, 20);
            this.cmbYW.TabIndex = 18;
            this.cmbYW.ValueMember = "key";
            this.cmbYW.SelectedIndexChanged += new System.EventHandler(this.cmbYW_SelectedIndexChanged);
            // 
            // dateBegin
            // 
            this.dateBegin.CalendarTitleBackColor = System.Drawing.SystemColors.HotTrack;
            this.dateBegin.CustomFormat = "yy\'.\'MM\'.\'dd";
            this.dateBegin.Enabled = false;
            this.dateBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateBegin.Location = new System.Drawing.Point(89, 84);
            this.dateBegin.Name = "dateBegin";
            this.dateBegin.Size = new System.Drawing.Size(78, 21);
            this.dateBegin.TabIndex = 20;
            // 
            // dateEnd
            // 
            this.dateEnd.CalendarTitleBackColor = System.Drawing.SystemColors.HotTrack;
            this.dateEnd.CustomFormat = "yy\'.\'MM\'.\'dd";
            this.dateEnd.Enabled = false;
            this.dateEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateEnd.Location = new System.Drawing.Point(89, 112);
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.Size = new System.Drawing.Size(78, 21);
            this.dateEnd.TabIndex = 20;
            // 
            // frmMoreSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(177, 280);
            this.Controls.Add(this.dateEnd);
            this.Controls.Add(this.dateBegin);
            this.Controls.Add(this.cmbYW);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.btnType);
            this.Controls.Add(this.btnCompany);
            this.Controls.Add(this.textType);
            this.Controls.Add(this.textCompany);
            this.Controls.Add(this.chbType);
            this.Controls.Add(this.chbYW);
            this.Controls.Add(this.chbDate);
            this.Controls.Add(this.chbCompany);
            this.Controls.Add(this.lblDataEnd);
            this.Controls.Add(this.lblDataBegin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMoreSearch";
            this.Text = "检索流程";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMoreSearch_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lblDataBegin;
        private System.Windows.Forms.Label lblDataEnd;
        private System.Windows.Forms.CheckBox chbCompany;
        private System.Windows.Forms.CheckBox chbDate;
        private System.Windows.Forms.CheckBox chbYW;
        private System.Windows.Forms.CheckBox chbType;
        private System.Windows.Forms.TextBox textCompany;
        private System.Windows.Forms.TextBox textType;
        private System.Windows.Forms.Button btnCompany;
        private System.Windows.Forms.Button btnType;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cmbYW;
        private System.Windows.Forms.DateTimePicker dateBegin;
        private System.Windows.Forms.DateTimePicker dateEnd;
    }
}
