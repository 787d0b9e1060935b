/*
 * Shows a loan bill (PayBill) in a small form for creation, viewing or editing. The new-bill
 * constructor builds a PayBill from its arguments and chains into the general constructor, which
 * lays out the fields and decides editability. btnSubmit_Click then validates the amount, copies
 * the edited fields back into the bill, saves it, hands it to Getinfo and closes. _isNew is the
 * shared switch between insert and update, and between the two ways of closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>
    /// 支据（借款单）：新建（模态，保存后先交给 Getinfo 再以 Yes 关闭）或查看/修改已有支据。
    /// </summary>
    public class frmCheque : Form
    {
        /// <summary>
        /// Called with the saved bill after every successful save, new or edited, before the form
        /// closes.
        /// </summary>
        public Del_OneParam Getinfo;
        public event Del_RefThreeParam ValidatedRights;
        public event Del_OneParamReturnObj GetProductRighsts;
        private PayBill _bill;
        private bool _isNew;
        private string _jid;
        private TextBox textOrderID = new TextBox();
        private TextBox textPerson = new TextBox();
        private TextBox textCompany = new TextBox();
        private TextBox textMoney = new TextBox();
        private TextBox textProduct = new TextBox();
        private TextBox textRemark = new TextBox();
        private Button btnSubmit = new Button();
        private Button btnClose = new Button();

        /// <summary>新建支据</summary>
        public frmCheque(string startPerson, string startPersonName, string companyId, string companyName, string amount, PayBillMappingList mappings, string paymentId)
            : this(new PayBill { StartPersion = startPerson, CompanyID = companyId, PayBillMappings = mappings, Paymentid = paymentId, MoneyCount = double.Parse(amount) }, true, startPerson)
        {
            // A non-numeric amount makes double.Parse throw FormatException before the form is
            // built. By this point the chained constructor has already filled the boxes from the
            // bill. These lines record the display names under the given keys and overwrite the
            // person, company and order ID boxes.
            _isNew = true;
            _bill.StartName[startPerson] = startPersonName;
            _bill.CompanyName[companyId] = companyName;
            textPerson.Text = startPersonName;
            textCompany.Text = companyName;
            textOrderID.Text = "（保存后生成）";
        }

        /// <summary>查看（editable 为 false）或修改支据</summary>
        public frmCheque(PayBill bill, bool editable, string loginJid)
        {
            _bill = bill;
            _jid = loginJid;
            Text = "借款单";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(400, 270);
            string[] labels = { "单据编号：", "制单人：", "制单公司：", "金额：", "物品名称：", "备注：" };
            TextBox[] boxes = { textOrderID, textPerson, textCompany, textMoney, textProduct, textRemark };
            // labels and boxes are parallel arrays; box i sits at y = 12 + 32·i, so the sixth box
            // (remark) lands at y = 172.
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(10, 15 + i * 32), AutoSize = true });
                boxes[i].SetBounds(90, 12 + i * 32, 295, 21);
                // Order ID, person and company are always read-only; money, product and remark
                // become editable only when editable is true.
                boxes[i].ReadOnly = i < 3 || !editable;
            }
            textOrderID.Text = bill.OrderID;
            textPerson.Text = Convert.ToString(bill.StartName[bill.StartPersion]);
            textCompany.Text = Convert.ToString(bill.CompanyName[bill.CompanyID]);
            textMoney.Text = bill.MoneyCount.ToString();
            textProduct.Text = bill.ProductName;
            textRemark.Text = bill.Remark;
            btnSubmit.SetBounds(215, 230, 80, 27);
            btnSubmit.Text = "保存";
            btnSubmit.Visible = editable;
            btnSubmit.Click += btnSubmit_Click;
            btnClose.SetBounds(305, 230, 80, 27);
            btnClose.Text = "关闭";
            btnClose.Click += delegate { Close(); };
            Controls.AddRange(boxes);
            Controls.AddRange(new Control[] { btnSubmit, btnClose });
            FormClosed += delegate { OnlyInstantiated._OnlyList.Remove("frmCheque"); };
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            double money;
            // A bad amount returns before anything is written into the bill.
            if (!double.TryParse(textMoney.Text, out money))
            {
                MessageBox.Show("请输入正确的金额！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                _bill.MoneyCount = money;
                _bill.ProductName = textProduct.Text;
                _bill.Remark = textRemark.Text;
                if (_isNew)
                    _bill.Save();
                else
                    _bill.Save(true);
                if (Getinfo != null)
                    Getinfo(_bill);
                // A new bill ends the modal dialog with Yes; an edit shows a confirmation and
                // closes instead.
                if (_isNew)
                    DialogResult = DialogResult.Yes;
                else
                {
                    MessageBox.Show("修改成功!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                }
            }
            catch (Exception er)
            {
                // The logged message is capped at 950 characters, e.g. a 1200-character message
                // keeps its first 950. The form stays open for another try.
                new WFMonitoringLog { Methods = "函数名:btnSubmit_Click(object sender, EventArgs e),类名：frmCheque,登陆人：" + _jid, Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message, Field = er.Source }.Save();
                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
