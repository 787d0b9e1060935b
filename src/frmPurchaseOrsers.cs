/*
 * Declares part of a Windows Forms window for purchase orders: the fields for its labels, text
 * boxes, buttons, menus and a SourceGrid grid, the SourceGrid cell editors, lookup hashtables and
 * state flags, and the Dispose override that releases the component container. Nothing in this
 * part assigns the control or editor fields, so each stays null until other code of the partial
 * class sets it.
 */
using System.Windows.Forms;
using System.Data ;
using SourceGrid.Cells.Editors ;
using PurchaseApplyObject;


namespace Workflow 
{
	public partial class frmPurchaseOrsers : Form
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components ;

		/// <summary>
		/// The controls of the form, kept as fields so that any member of the partial class can
		/// reach them; they are null until assigned.
		/// </summary>
		private System.Windows.Forms.Label lblPurchaseNo;
		private System.Windows.Forms.PictureBox picBlacLine;
		private Workflow.UIClass.TextBoxXP textPurchaseNo;
		private System.Windows.Forms.PictureBox picBlacLine5;
		private Workflow.UIClass.TextBoxXP textAmount;
		private System.Windows.Forms.PictureBox picBlacLine4;
		private Workflow.UIClass.TextBoxXP textBalance;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblBalance;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.ImageList imglComboBoxItem;
		private System.Windows.Forms.PictureBox picRemark;
		private Workflow.UIClass.TextBoxXP textRemark;
		private System.Windows.Forms.Button btnSubmit;
		private System.Windows.Forms.Timer timeInit;
		private System.Windows.Forms.Label lblMoneyCount;
		private System.Windows.Forms.PictureBox pictureBox2;
		private Workflow.UIClass.TextBoxXP textMoneyCount;
		private System.Windows.Forms.PictureBox pictureBox3;
		private Workflow.UIClass.TextBoxXP textPayCount;
		private System.Windows.Forms.Label lblPayCount;
		private System.Windows.Forms.ContextMenuStrip MenuRight;
		private System.Windows.Forms.ToolStripMenuItem MenuInsert;
		private System.Windows.Forms.ToolStripMenuItem MenuDelete;
		private System.Windows.Forms.ToolStripMenuItem MenuAllDelete;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel lblState;
		private System.Windows.Forms.Label lblMemo;
		private System.Windows.Forms.PictureBox picMemo;
		private Workflow.UIClass.TextBoxXP textMemo;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.LinkLabel linkMemoList;
		private System.Windows.Forms.LinkLabel linkAddMemo;
		private SourceGrid.Grid gridMercantileBill;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnQueryList;
		private System.Windows.Forms.ImageList imgComboBoxItem;
		private System.Windows.Forms.PictureBox picApply;
		private System.Windows.Forms.ToolStripStatusLabel StateApply;
		private System.Windows.Forms.ToolStripMenuItem MenuDaoHuo;
		private System.Windows.Forms.MenuStrip menuMain;
		private System.Windows.Forms.ToolStripMenuItem MenuWork;
		private System.Windows.Forms.ToolStripMenuItem MenuDeleteDocument;
		private System.Windows.Forms.ToolStripMenuItem MenuCloseRow;
		private System.Windows.Forms.ToolStripMenuItem MenuRejectDocument;
		private System.Windows.Forms.ToolStripMenuItem MenuApplyDocument;
		private System.Windows.Forms.ToolStripMenuItem MenuAgainstApply;
		private System.Windows.Forms.ToolStripMenuItem MenuApplyModify;
		private System.Windows.Forms.Label lblPage;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_DataSelect;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_WorkLog;
		private System.Windows.Forms.ToolStripMenuItem SToolStripMenuItem_ApplyLog;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_PayBill;
		private System.Windows.Forms.ComboBox cmbProductsList;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label_GuFen;
		private System.Windows.Forms.ComboBox comboBox_GuFen;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_YSYF;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_ys;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_yf;

		#region
		/// <summary>
		/// Delegate fields start null, so invoking either one before it is assigned throws a
		/// NullReferenceException.
		/// </summary>
		private Del_RefThreeParam _validatedRights = null;
		private Del_OneParamReturnObj _getProductRighsts = null;
		/// <summary>
		/// SourceGrid cell editors, one field per kind of value or choice list; all start null.
		/// </summary>
		EditorBase Editor_int = null;

		EditorBase Combobox_Transport = null;
		EditorBase Combobox_Payment = null;
		EditorBase Combobox_PayWay = null;
		EditorBase Combobox_Motive = null;
		EditorBase Editor_datetime = null;
		EditorBase Editor_double = null;
		EditorBase Editor_string = null;

		/// <summary>
		/// Hashtables paired by name with the combo box editors above; they start null, so any
		/// lookup before they are created throws.
		/// </summary>
		System.Collections.Hashtable TransportHT = null;
		System.Collections.Hashtable PaymentHT = null;
		System.Collections.Hashtable PayWayHT = null;
		System.Collections.Hashtable MotiveHT = null;

		/// <summary>
		/// A second PurchaseApply reference, kept apart from _PurchaseApply below; both start null.
		/// </summary>
		PurchaseApplyObject.PurchaseApply Init = null;

		/// <summary>
		/// The background thread reference and the flag for finished setup start as null and false.
		/// </summary>
		private System.Threading.Thread _Th = null;
		private bool _IsInitialized = false;
		private DataTable _Gufen = null;
		private DataTable _MerchandiseDataSource = null;

		/// <summary>
		/// These fields have no initializer, so C# gives them their defaults: 0 for the ints, false
		/// for the bools and null for the objects.
		/// </summary>
		private int _State;
		private PurchaseApplyObject.PurchaseApply _PurchaseApply;
		private bool _IsUpdate;
		private int _NowRow;
		private bool _IsApplyRight;
		private bool _IsAuditingRight;
		private bool _IsForceUpdate;
		private bool _IsCwApply;
		private PurchaseApplyList _PAL;
		private bool _IsGuFen;
		#endregion

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			// A true disposing means a call through Dispose() rather than from the finalizer, so
			// managed objects may still be touched; the null check covers a form whose container
			// was never created.
			if (disposing && (components != null))
			{
				// Disposing the container also disposes each component added to it.
				components.Dispose();
			}
			// Runs whether or not the container existed, so Form still frees its window handle and
			// child controls.
			base.Dispose(disposing);
		}
	}
}
