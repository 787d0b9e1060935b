using System;
using System.ComponentModel;
using System.Drawing;
using PurchaseApplyObject;
using CommonControl;
using Csla.Validation;
using System.Collections.Generic;
using SourceGrid.Cells.Controllers;
using System.Workflow.Runtime;
using System.Windows.Forms;
using SourceGrid;
using System.Runtime;
using SourceGrid.Selection;
using BelretraFTP;
using Workflow.UIClass;
using Csla;
using CommonlyMode;
using FourWorkFlow;
namespace Workflow {
    public partial class frmPurchaseOrsers : Form {


        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmPurchaseOrsers));
            this.lblPurchaseNo = new System.Windows.Forms.Label();
            this.picBlacLine = new System.Windows.Forms.PictureBox();
            this.picBlacLine5 = new System.Windows.Forms.PictureBox();
            this.picBlacLine4 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblBalance = new System.Windows.Forms.Label();
            this.MenuRight = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuAllDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuDaoHuo = new System.Windows.Forms.ToolStripMenuItem();
            this.lblDescription = new System.Windows.Forms.Label();
            this.imglComboBoxItem = new ImageList(this.components);
            this.picRemark = new System.Windows.Forms.PictureBox();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.timeInit = new System.Windows.Forms.Timer(this.components);
            this.lblMoneyCount = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.lblPayCount = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblState = new System.Windows.Forms.ToolStripStatusLabel();
            this.StateApply = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblMemo = new System.Windows.Forms.Label();
            this.picMemo = new System.Windows.Forms.PictureBox();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.linkMemoList = new System.Windows.Forms.LinkLabel();
            this.linkAddMemo = new System.Windows.Forms.LinkLabel();
            this.gridMercantileBill = new SourceGrid.Grid();
            this.picApply = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnQueryList = new System.Windows.Forms.Button();
            this.imgComboBoxItem = new ImageList(this.components);
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.MenuWork = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuDeleteDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuCloseRow = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuRejectDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuApplyDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuAgainstApply = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuApplyModify = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_DataSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_WorkLog = new System.Windows.Forms.ToolStripMenuItem();
            this.SToolStripMenuItem_ApplyLog = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_PayBill = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_YSYF = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ys = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_yf = new System.Windows.Forms.ToolStripMenuItem();
            this.lblPage = new System.Windows.Forms.Label();
            this.cmbProductsList = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label_GuFen = new System.Windows.Forms.Label();
            this.comboBox_GuFen = new System.Windows.Forms.ComboBox();
            this.textMemo = new Workflow.UIClass.TextBoxXP();
            this.textPayCount = new Workflow.UIClass.TextBoxXP();
            this.textMoneyCount = new Workflow.UIClass.TextBoxXP();
            this.textRemark = new Workflow.UIClass.TextBoxXP();
            this.textAmount = new Workflow.UIClass.TextBoxXP();
            this.textBalance = new Workflow.UIClass.TextBoxXP();
            this.textPurchaseNo = new Workflow.UIClass.TextBoxXP();
            ((System.ComponentModel.ISupportInitialize)(this.picBlacLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBlacLine5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBlacLine4)).BeginInit();
            this.MenuRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRemark)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMemo)).BeginInit();
            this.gridMercantileBill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picApply)).BeginInit();
            this.menuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPurchaseNo
            // 
            this.lblPurchaseNo.AutoSize = true;
            this.lblPurchaseNo.BackColor = System.Drawing.Color.Transparent;
            this.lblPurchaseNo.Font = new System.Drawing.Font("新宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPurchaseNo.Location = new System.Drawing.Point(5, 68);
            this.lblPurchaseNo.Name = "lblPurchaseNo";
            this.lblPurchaseNo.Size = new System.Drawing.Size(70, 12);
            this.lblPurchaseNo.TabIndex = 25;
            this.lblPurchaseNo.Text = "单据编号：";
            // 
            // picBlacLine
            // 
            this.picBlacLine.BackColor = System.Drawing.SystemColors.ControlText;
            this.picBlacLine.Location = new System.Drawing.Point(76, 83);
            this.picBlacLine.Name = "picBlacLine";
            this.picBlacLine.Size = new System.Drawing.Size(120, 1);
            this.picBlacLine.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBlacLine.TabIndex = 52;
            this.picBlacLine.TabStop = false;
            // 
            // picBlacLine5
            // 
            this.picBlacLine5.BackColor = System.Drawing.SystemColors.ControlText;
            this.picBlacLine5.Location = new System.Drawing.Point(416, 83);
            this.picBlacLine5.Name = "picBlacLine5";
            this.picBlacLine5.Size = new System.Drawing.Size(73, 1);
            this.picBlacLine5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBlacLine5.TabIndex = 61;
            this.picBlacLine5.TabStop = false;
            // 
            // picBlacLine4
            // 
            this.picBlacLine4.BackColor = System.Drawing.SystemColors.ControlText;
            this.picBlacLine4.Location = new System.Drawing.Point(274, 83);
            this.picBlacLine4.Name = "picBlacLine4";
            this.picBlacLine4.Size = new System.Drawing.Size(71, 1);
            this.picBlacLine4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBlacLine4.TabIndex = 60;
            this.picBlacLine4.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F);
            this.label1.Location = new System.Drawing.Point(348, 68);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 59;
            this.label1.Text = "总借款额：";
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBalance.Location = new System.Drawing.Point(202, 68);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(70, 12);
            this.lblBalance.TabIndex = 58;
            this.lblBalance.Text = "账面余额：";
            // 
            // MenuRight
            // 
            this.MenuRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuInsert,
            this.MenuDelete,
            this.MenuAllDelete,
            this.MenuDaoHuo});
            this.MenuRight.Name = "MenuRight";
            this.MenuRight.Size = new System.Drawing.Size(161, 92);
            // 
            // MenuInsert
            // 
            this.MenuInsert.Image = ((System.Drawing.Image)(resources.GetObject("MenuInsert.Image")));
            this.MenuInsert.Name = "MenuInsert";
            this.MenuInsert.Size = new System.Drawing.Size(160, 22);
            this.MenuInsert.Text = "新增品种(&I)";
            this.MenuInsert.Click += new System.EventHandler(this.MenuInsert_Click);
            // 
            // MenuDelete
            // 
            this.MenuDelete.Image = ((System.Drawing.Image)(resources.GetObject("MenuDelete.Image")));
            this.MenuDelete.Name = "MenuDelete";
            this.MenuDelete.Size = new System.Drawing.Size(160, 22);
            this.MenuDelete.Text = "删除品种(&D)";
            this.MenuDelete.Click += new System.EventHandler(this.MenuDelete_Click);
            // 
            // MenuAllDelete
            // 
            this.MenuAllDelete.Name = "MenuAllDelete";
            this.MenuAllDelete.Size = new System.Drawing.Size(160, 22);
            this.MenuAllDelete.Text = "全部删除(&A)";
            this.MenuAllDelete.Click += new System.EventHandler(this.MenuAllDelete_Click);
            // 
            // MenuDaoHuo
            // 
            this.MenuDaoHuo.Image = ((System.Drawing.Image)(resources.GetObject("MenuDaoHuo.Image")));
            this.MenuDaoHuo.Name = "MenuDaoHuo";
            this.MenuDaoHuo.Size = new System.Drawing.Size(160, 22);
            this.MenuDaoHuo.Text = "查看到货情况(&S)";
            this.MenuDaoHuo.Click += new System.EventHandler(this.MenuDaoHuo_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(16, 382);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(41, 12);
            this.lblDescription.TabIndex = 63;
            this.lblDescription.Text = "备注：";
            // 
            // imglComboBoxItem
            // 
            this.imglComboBoxItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglComboBoxItem.ImageStream")));
            this.imglComboBoxItem.TransparentColor = System.Drawing.Color.Transparent;
            this.imglComboBoxItem.Images.AddRange(new Image[] { new Bitmap(16, 16), new Bitmap(16, 16), new Bitmap(16, 16), new Bitmap(16, 16) });
            this.imglComboBoxItem.Images.SetKeyName(0, "85.gif");
            this.imglComboBoxItem.Images.SetKeyName(1, "heart.JPG");
            this.imglComboBoxItem.Images.SetKeyName(2, "belretra.ico");
            this.imglComboBoxItem.Images.SetKeyName(3, "2.ico");
            // 
            // picRemark
            // 
            this.picRemark.BackColor = System.Drawing.SystemColors.ControlText;
            this.picRemark.Location = new System.Drawing.Point(54, 398);
            this.picRemark.Name = "picRemark";
            this.picRemark.Size = new System.Drawing.Size(719, 1);
            this.picRemark.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picRemark.TabIndex = 65;
            this.picRemark.TabStop = false;
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(729, 413);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(51, 23);
            this.btnSubmit.TabIndex = 66;
            this.btnSubmit.Text = "确定";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // timeInit
            // 
            this.timeInit.Tick += new System.EventHandler(this.timeInit_Tick);
            // 
            // lblMoneyCount
            // 
            this.lblMoneyCount.AutoSize = true;
            this.lblMoneyCount.Location = new System.Drawing.Point(496, 68);
            this.lblMoneyCount.Name = "lblMoneyCount";
            this.lblMoneyCount.Size = new System.Drawing.Size(53, 12);
            this.lblMoneyCount.TabIndex = 67;
            this.lblMoneyCount.Text = "总金额：";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlText;
            this.pictureBox2.Location = new System.Drawing.Point(549, 83);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(74, 1);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 69;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.SystemColors.ControlText;
            this.pictureBox3.Location = new System.Drawing.Point(695, 83);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(74, 1);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 72;
            this.pictureBox3.TabStop = false;
            // 
            // lblPayCount
            // 
            this.lblPayCount.AutoSize = true;
            this.lblPayCount.Location = new System.Drawing.Point(630, 68);
            this.lblPayCount.Name = "lblPayCount";
            this.lblPayCount.Size = new System.Drawing.Size(65, 12);
            this.lblPayCount.TabIndex = 70;
            this.lblPayCount.Text = "总付款额：";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblState,
            this.StateApply});
            this.statusStrip1.Location = new System.Drawing.Point(0, 462);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(792, 22);
            this.statusStrip1.TabIndex = 73;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblState
            // 
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(29, 17);
            this.lblState.Text = "就绪";
            // 
            // StateApply
            // 
            this.StateApply.Name = "StateApply";
            this.StateApply.Size = new System.Drawing.Size(0, 17);
            // 
            // lblMemo
            // 
            this.lblMemo.AutoSize = true;
            this.lblMemo.Location = new System.Drawing.Point(4, 414);
            this.lblMemo.Name = "lblMemo";
            this.lblMemo.Size = new System.Drawing.Size(53, 12);
            this.lblMemo.TabIndex = 74;
            this.lblMemo.Text = "备忘录：";
            // 
            // picMemo
            // 
            this.picMemo.BackColor = System.Drawing.SystemColors.ControlText;
            this.picMemo.Location = new System.Drawing.Point(54, 428);
            this.picMemo.Name = "picMemo";
            this.picMemo.Size = new System.Drawing.Size(382, 1);
            this.picMemo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMemo.TabIndex = 76;
            this.picMemo.TabStop = false;
            // 
            // btnNext
            // 
            this.btnNext.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnNext.BackgroundImage")));
            this.btnNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnNext.Location = new System.Drawing.Point(452, 412);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(10, 19);
            this.btnNext.TabIndex = 78;
            this.toolTip1.SetToolTip(this.btnNext, "下一条");
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            this.btnBack.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnBack.BackgroundImage")));
            this.btnBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnBack.Location = new System.Drawing.Point(442, 412);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(10, 19);
            this.btnBack.TabIndex = 77;
            this.toolTip1.SetToolTip(this.btnBack, "上一条");
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // linkMemoList
            // 
            this.linkMemoList.AutoSize = true;
            this.linkMemoList.Location = new System.Drawing.Point(581, 421);
            this.linkMemoList.Name = "linkMemoList";
            this.linkMemoList.Size = new System.Drawing.Size(65, 12);
            this.linkMemoList.TabIndex = 80;
            this.linkMemoList.TabStop = true;
            this.linkMemoList.Text = "查看备忘录";
            this.linkMemoList.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMemoList_LinkClicked);
            // 
            // linkAddMemo
            // 
            this.linkAddMemo.AutoSize = true;
            this.linkAddMemo.Location = new System.Drawing.Point(652, 421);
            this.linkAddMemo.Name = "linkAddMemo";
            this.linkAddMemo.Size = new System.Drawing.Size(65, 12);
            this.linkAddMemo.TabIndex = 79;
            this.linkAddMemo.TabStop = true;
            this.linkAddMemo.Text = "添加备忘录";
            this.linkAddMemo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAddMemo_LinkClicked);
            // 
            // gridMercantileBill
            // 
            this.gridMercantileBill.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridMercantileBill.ContextMenuStrip = this.MenuRight;
            this.gridMercantileBill.Controls.Add(this.picApply);
            this.gridMercantileBill.Font = new System.Drawing.Font("宋体", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.gridMercantileBill.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.gridMercantileBill.Location = new System.Drawing.Point(2, 96);
            this.gridMercantileBill.Name = "gridMercantileBill";
            this.gridMercantileBill.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.gridMercantileBill.SelectionMode = SourceGrid.GridSelectionMode.Cell;
            this.gridMercantileBill.Size = new System.Drawing.Size(780, 274);
            this.gridMercantileBill.TabIndex = 62;
            this.gridMercantileBill.TabStop = true;
            this.gridMercantileBill.ToolTipText = "";
            this.gridMercantileBill.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.gridMercantileBill_PreviewKeyDown);
            // 
            // picApply
            // 
            this.picApply.Image = ((System.Drawing.Image)(resources.GetObject("picApply.Image")));
            this.picApply.Location = new System.Drawing.Point(613, 156);
            this.picApply.Name = "picApply";
            this.picApply.Size = new System.Drawing.Size(170, 115);
            this.picApply.TabIndex = 4;
            this.picApply.TabStop = false;
            this.picApply.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 82;
            this.label2.Text = "单据列表：";
            // 
            // btnQueryList
            // 
            this.btnQueryList.Location = new System.Drawing.Point(330, 35);
            this.btnQueryList.Name = "btnQueryList";
            this.btnQueryList.Size = new System.Drawing.Size(64, 23);
            this.btnQueryList.TabIndex = 83;
            this.btnQueryList.Text = "查询单据";
            this.btnQueryList.UseVisualStyleBackColor = true;
            this.btnQueryList.Click += new System.EventHandler(this.btnQueryList_Click);
            // 
            // imgComboBoxItem
            // 
            this.imgComboBoxItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgComboBoxItem.ImageStream")));
            this.imgComboBoxItem.TransparentColor = System.Drawing.Color.Transparent;
            this.imgComboBoxItem.Images.Add(new Bitmap(16, 16));
            this.imgComboBoxItem.Images.SetKeyName(0, "belretra2.jpg");
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuWork,
            this.ToolStripMenuItem_DataSelect});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(792, 24);
            this.menuMain.TabIndex = 84;
            this.menuMain.Text = "menuStrip1";
            // 
            // MenuWork
            // 
            this.MenuWork.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuDeleteDocument,
            this.MenuCloseRow,
            this.MenuRejectDocument,
            this.MenuApplyDocument,
            this.MenuAgainstApply,
            this.MenuApplyModify});
            this.MenuWork.Enabled = false;
            this.MenuWork.Name = "MenuWork";
            this.MenuWork.Size = new System.Drawing.Size(83, 20);
            this.MenuWork.Text = "单据操作(&O)";
            this.MenuWork.Click += new System.EventHandler(this.MenuWork_Click);
            // 
            // MenuDeleteDocument
            // 
            this.MenuDeleteDocument.Enabled = false;
            this.MenuDeleteDocument.Image = ((System.Drawing.Image)(resources.GetObject("MenuDeleteDocument.Image")));
            this.MenuDeleteDocument.Name = "MenuDeleteDocument";
            this.MenuDeleteDocument.Size = new System.Drawing.Size(148, 22);
            this.MenuDeleteDocument.Text = "删除(&D)";
            this.MenuDeleteDocument.Click += new System.EventHandler(this.MenuDeleteDocument_Click);
            // 
            // MenuCloseRow
            // 
            this.MenuCloseRow.Name = "MenuCloseRow";
            this.MenuCloseRow.Size = new System.Drawing.Size(148, 22);
            this.MenuCloseRow.Text = "关闭选中行(&C)";
            this.MenuCloseRow.Click += new System.EventHandler(this.MenuCloseRow_Click);
            // 
            // MenuRejectDocument
            // 
            this.MenuRejectDocument.Image = ((System.Drawing.Image)(resources.GetObject("MenuRejectDocument.Image")));
            this.MenuRejectDocument.Name = "MenuRejectDocument";
            this.MenuRejectDocument.Size = new System.Drawing.Size(148, 22);
            this.MenuRejectDocument.Text = "作废(&R)";
            this.MenuRejectDocument.Click += new System.EventHandler(this.MenuRejectDocument_Click);
            // 
            // MenuApplyDocument
            // 
            this.MenuApplyDocument.Image = ((System.Drawing.Image)(resources.GetObject("MenuApplyDocument.Image")));
            this.MenuApplyDocument.Name = "MenuApplyDocument";
            this.MenuApplyDocument.Size = new System.Drawing.Size(148, 22);
            this.MenuApplyDocument.Text = "批准(&A)";
            this.MenuApplyDocument.Click += new System.EventHandler(this.MenuApplyDocument_Click);
            // 
            // MenuAgainstApply
            // 
            this.MenuAgainstApply.Enabled = false;
            this.MenuAgainstApply.Name = "MenuAgainstApply";
            this.MenuAgainstApply.Size = new System.Drawing.Size(148, 22);
            this.MenuAgainstApply.Text = "反批准(&F)";
            this.MenuAgainstApply.Click += new System.EventHandler(this.MenuAgainstApply_Click);
            // 
            // MenuApplyModify
            // 
            this.MenuApplyModify.Image = ((System.Drawing.Image)(resources.GetObject("MenuApplyModify.Image")));
            this.MenuApplyModify.Name = "MenuApplyModify";
            this.MenuApplyModify.Size = new System.Drawing.Size(148, 22);
            this.MenuApplyModify.Text = "强制修改(&Q)";
            this.MenuApplyModify.Click += new System.EventHandler(this.MenuApplyModify_Click);
            // 
            // ToolStripMenuItem_DataSelect
            // 
            this.ToolStripMenuItem_DataSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_WorkLog,
            this.SToolStripMenuItem_ApplyLog,
            this.ToolStripMenuItem_PayBill,
            this.MenuItem_YSYF});
            this.ToolStripMenuItem_DataSelect.Enabled = false;
            this.ToolStripMenuItem_DataSelect.Name = "ToolStripMenuItem_DataSelect";
            this.ToolStripMenuItem_DataSelect.Size = new System.Drawing.Size(65, 20);
            this.ToolStripMenuItem_DataSelect.Text = "数据查看";
            // 
            // ToolStripMenuItem_WorkLog
            // 
            this.ToolStripMenuItem_WorkLog.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItem_WorkLog.Image")));
            this.ToolStripMenuItem_WorkLog.Name = "ToolStripMenuItem_WorkLog";
            this.ToolStripMenuItem_WorkLog.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_WorkLog.Text = "详细日志(&W)";
            this.ToolStripMenuItem_WorkLog.Click += new System.EventHandler(this.ToolStripMenuItem_WorkLog_Click);
            // 
            // SToolStripMenuItem_ApplyLog
            // 
            this.SToolStripMenuItem_ApplyLog.Name = "SToolStripMenuItem_ApplyLog";
            this.SToolStripMenuItem_ApplyLog.Size = new System.Drawing.Size(152, 22);
            this.SToolStripMenuItem_ApplyLog.Text = "审批日志(&A)";
            this.SToolStripMenuItem_ApplyLog.Click += new System.EventHandler(this.SToolStripMenuItem_ApplyLog_Click);
            // 
            // ToolStripMenuItem_PayBill
            // 
            this.ToolStripMenuItem_PayBill.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItem_PayBill.Image")));
            this.ToolStripMenuItem_PayBill.Name = "ToolStripMenuItem_PayBill";
            this.ToolStripMenuItem_PayBill.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_PayBill.Text = "支据列表(&P)";
            this.ToolStripMenuItem_PayBill.Click += new System.EventHandler(this.ToolStripMenuItem_PayBill_Click);
            // 
            // MenuItem_YSYF
            // 
            this.MenuItem_YSYF.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_ys,
            this.MenuItem_yf});
            this.MenuItem_YSYF.Image = ((System.Drawing.Image)(resources.GetObject("MenuItem_YSYF.Image")));
            this.MenuItem_YSYF.Name = "MenuItem_YSYF";
            this.MenuItem_YSYF.Size = new System.Drawing.Size(152, 22);
            this.MenuItem_YSYF.Text = "应收应付(&Y)";
            // 
            // MenuItem_ys
            // 
            this.MenuItem_ys.Name = "MenuItem_ys";
            this.MenuItem_ys.Size = new System.Drawing.Size(152, 22);
            this.MenuItem_ys.Text = "应收帐款";
            this.MenuItem_ys.Click += new System.EventHandler(this.MenuItem_ys_Click);
            // 
            // MenuItem_yf
            // 
            this.MenuItem_yf.Name = "MenuItem_yf";
            this.MenuItem_yf.Size = new System.Drawing.Size(152, 22);
            this.MenuItem_yf.Text = "应付帐款";
            this.MenuItem_yf.Click += new System.EventHandler(this.MenuItem_yf_Click);
            // 
            // lblPage
            // 
            this.lblPage.AutoSize = true;
            this.lblPage.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPage.ForeColor = System.Drawing.Color.Magenta;
            this.lblPage.Location = new System.Drawing.Point(468, 416);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new System.Drawing.Size(0, 12);
            this.lblPage.TabIndex = 86;
            // 
            // cmbProductsList
            // 
            this.cmbProductsList.DisplayMember = "value";
            this.cmbProductsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProductsList.Enabled = false;
            this.cmbProductsList.FormattingEnabled = true;
            this.cmbProductsList.Location = new System.Drawing.Point(68, 37);
            this.cmbProductsList.Name = "cmbProductsList";
            this.cmbProductsList.Size = new System.Drawing.Size(256, 20);
            this.cmbProductsList.TabIndex = 5;
            this.cmbProductsList.ValueMember = "key";
            this.cmbProductsList.SelectedIndexChanged += new System.EventHandler(this.cmbProductsList_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(238, 441);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(317, 12);
            this.label3.TabIndex = 87;
            this.label3.Text = "像品位、基价等类似的资料写在每一行的相关说明中。\r\n";
            // 
            // label_GuFen
            // 
            this.label_GuFen.AutoSize = true;
            this.label_GuFen.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_GuFen.Location = new System.Drawing.Point(396, 41);
            this.label_GuFen.Name = "label_GuFen";
            this.label_GuFen.Size = new System.Drawing.Size(64, 12);
            this.label_GuFen.TabIndex = 89;
            this.label_GuFen.Text = "所在公司:";
            // 
            // comboBox_GuFen
            // 
            this.comboBox_GuFen.FormattingEnabled = true;
            this.comboBox_GuFen.Location = new System.Drawing.Point(462, 36);
            this.comboBox_GuFen.Name = "comboBox_GuFen";
            this.comboBox_GuFen.Size = new System.Drawing.Size(220, 20);
            this.comboBox_GuFen.TabIndex = 88;
            // 
            // textMemo
            // 
            this.textMemo.BackColor = System.Drawing.SystemColors.Control;
            this.textMemo.BorderColor = System.Drawing.SystemColors.Control;
            this.textMemo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textMemo.HotColor = System.Drawing.SystemColors.Control;
            this.textMemo.Location = new System.Drawing.Point(54, 410);
            this.textMemo.Name = "textMemo";
            this.textMemo.ReadOnly = true;
            this.textMemo.Size = new System.Drawing.Size(382, 21);
            this.textMemo.TabIndex = 75;
            this.textMemo.Leave += new System.EventHandler(this.textBox_Leave);
            this.textMemo.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textPayCount
            // 
            this.textPayCount.BackColor = System.Drawing.SystemColors.Control;
            this.textPayCount.BorderColor = System.Drawing.SystemColors.Control;
            this.textPayCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textPayCount.HotColor = System.Drawing.SystemColors.Control;
            this.textPayCount.Location = new System.Drawing.Point(695, 66);
            this.textPayCount.Name = "textPayCount";
            this.textPayCount.Size = new System.Drawing.Size(75, 21);
            this.textPayCount.TabIndex = 71;
            this.textPayCount.Leave += new System.EventHandler(this.textBox_Leave);
            this.textPayCount.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textMoneyCount
            // 
            this.textMoneyCount.BackColor = System.Drawing.SystemColors.Control;
            this.textMoneyCount.BorderColor = System.Drawing.SystemColors.Control;
            this.textMoneyCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textMoneyCount.HotColor = System.Drawing.SystemColors.Control;
            this.textMoneyCount.Location = new System.Drawing.Point(549, 66);
            this.textMoneyCount.Name = "textMoneyCount";
            this.textMoneyCount.Size = new System.Drawing.Size(75, 21);
            this.textMoneyCount.TabIndex = 68;
            this.textMoneyCount.Leave += new System.EventHandler(this.textBox_Leave);
            this.textMoneyCount.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textRemark
            // 
            this.textRemark.BackColor = System.Drawing.SystemColors.Control;
            this.textRemark.BorderColor = System.Drawing.SystemColors.Control;
            this.textRemark.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textRemark.HotColor = System.Drawing.SystemColors.Control;
            this.textRemark.Location = new System.Drawing.Point(54, 381);
            this.textRemark.Name = "textRemark";
            this.textRemark.Size = new System.Drawing.Size(727, 21);
            this.textRemark.TabIndex = 64;
            this.textRemark.Leave += new System.EventHandler(this.textBox_Leave);
            this.textRemark.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textAmount
            // 
            this.textAmount.BackColor = System.Drawing.SystemColors.Control;
            this.textAmount.BorderColor = System.Drawing.SystemColors.Control;
            this.textAmount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textAmount.HotColor = System.Drawing.SystemColors.Control;
            this.textAmount.Location = new System.Drawing.Point(416, 66);
            this.textAmount.Name = "textAmount";
            this.textAmount.Size = new System.Drawing.Size(74, 21);
            this.textAmount.TabIndex = 57;
            this.textAmount.Leave += new System.EventHandler(this.textBox_Leave);
            this.textAmount.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textBalance
            // 
            this.textBalance.BackColor = System.Drawing.SystemColors.Control;
            this.textBalance.BorderColor = System.Drawing.SystemColors.Control;
            this.textBalance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBalance.HotColor = System.Drawing.SystemColors.Control;
            this.textBalance.Location = new System.Drawing.Point(274, 66);
            this.textBalance.Name = "textBalance";
            this.textBalance.Size = new System.Drawing.Size(72, 21);
            this.textBalance.TabIndex = 56;
            this.textBalance.Leave += new System.EventHandler(this.textBox_Leave);
            this.textBalance.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textPurchaseNo
            // 
            this.textPurchaseNo.BackColor = System.Drawing.SystemColors.Control;
            this.textPurchaseNo.BorderColor = System.Drawing.SystemColors.Control;
            this.textPurchaseNo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textPurchaseNo.HotColor = System.Drawing.SystemColors.Control;
            this.textPurchaseNo.Location = new System.Drawing.Point(76, 66);
            this.textPurchaseNo.Name = "textPurchaseNo";
            this.textPurchaseNo.ReadOnly = true;
            this.textPurchaseNo.Size = new System.Drawing.Size(120, 21);
            this.textPurchaseNo.TabIndex = 51;
            this.textPurchaseNo.Leave += new System.EventHandler(this.textBox_Leave);
            this.textPurchaseNo.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // frmPurchaseOrsers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 484);
            this.Controls.Add(this.label_GuFen);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBox_GuFen);
            this.Controls.Add(this.lblPage);
            this.Controls.Add(this.cmbProductsList);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.linkMemoList);
            this.Controls.Add(this.btnQueryList);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.picMemo);
            this.Controls.Add(this.linkAddMemo);
            this.Controls.Add(this.textMemo);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuMain);
            this.Controls.Add(this.lblMemo);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.picRemark);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.textPayCount);
            this.Controls.Add(this.lblPayCount);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.textMoneyCount);
            this.Controls.Add(this.lblMoneyCount);
            this.Controls.Add(this.textRemark);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.gridMercantileBill);
            this.Controls.Add(this.picBlacLine5);
            this.Controls.Add(this.picBlacLine4);
            this.Controls.Add(this.textAmount);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblPurchaseNo);
            this.Controls.Add(this.textBalance);
            this.Controls.Add(this.picBlacLine);
            this.Controls.Add(this.lblBalance);
            this.Controls.Add(this.textPurchaseNo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuMain;
            this.Name = "frmPurchaseOrsers";
            this.Text = "采购申请单";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPurchaseOrsers_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.picBlacLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBlacLine5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBlacLine4)).EndInit();
            this.MenuRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picRemark)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMemo)).EndInit();
            this.gridMercantileBill.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picApply)).EndInit();
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
