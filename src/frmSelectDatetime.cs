/*
 * Dialog for the approval deadlines of a flow's later nodes. The flow type sets how many date
 * pickers are laid out (3, 2, 1 or none), and Submit passes their values as strings to the one
 * event that matches that count. The second constructor reuses the same layout in view mode: it
 * fills and disables the pickers and hides the submit button. Closing removes the
 * frmSelectDatetime key from OnlyInstantiated._OnlyList.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>
    /// 节点时间：设置（新流程）或查看（审批人）各节点的审批截止时间。
    /// 五节点流程三个节点（GetGMDateTime），三节点流程一个（GetPMDateTime），四节点流程两个（GetFourdatetime）。
    /// </summary>
    public class frmSelectDatetime : Form
    {
        public event Del_ThreeParam GetGMDateTime;
        public event Del_OneParam GetPMDateTime;
        public event Del_TwoParam GetFourdatetime;

        /// <summary>
        /// Always has three slots, but only the first _count slots are created; the rest stay null.
        /// </summary>
        private DateTimePicker[] dateNodes = new DateTimePicker[3];
        private Button btnSubmit = new Button();
        private Button btnCancel = new Button();
        /// <summary>
        /// Number of pickers: 3 for product application, 2 for outsourcing order, 1 for permission
        /// application, and 0 for any other type.
        /// </summary>
        private int _count;

        public frmSelectDatetime(FlowType paramType)
        {
            _count = paramType == FlowType.产品申请流程 ? 3 : paramType == FlowType.委外订单流程 ? 2 : paramType == FlowType.权限申请单 ? 1 : 0;
            Text = "设置节点时间";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            string[] names = { "第二节点审批截止：", "第三节点审批截止：", "第四节点审批截止：" };
            for (int i = 0; i < _count; i++)
            {
                Controls.Add(new Label { Text = names[i], Location = new Point(15, 20 + i * 32), AutoSize = true });
                // Default deadlines are one hour apart: i=0 starts at now plus 1 hour, and i=2 at
                // now plus 3 hours.
                dateNodes[i] = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Value = DateTime.Now.AddHours(i + 1) };
                dateNodes[i].SetBounds(140, 16 + i * 32, 160, 21);
                Controls.Add(dateNodes[i]);
            }
            // The buttons sit below the last picker. With 3 pickers, y is 24+96=120 and the client
            // height is 160. With 0 pickers, only the buttons show.
            int y = 24 + _count * 32;
            btnSubmit.Text = "确定";
            btnSubmit.SetBounds(130, y, 80, 27);
            btnSubmit.Click += delegate { Submit(); };
            btnCancel.Text = "取消";
            btnCancel.SetBounds(220, y, 80, 27);
            btnCancel.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { btnSubmit, btnCancel });
            ClientSize = new Size(320, y + 40);
            FormClosed += delegate { OnlyInstantiated._OnlyList.Remove("frmSelectDatetime"); };
        }

        /// <summary>查看各节点的截止时间</summary>
        public frmSelectDatetime(DateTime paramPM, DateTime paramGM, DateTime paramFinancing, FlowType paramType)
            : this(paramType)
        {
            Text = "节点时间";
            // Values are taken in order, so a 1-node flow shows only paramPM and a 2-node flow
            // shows paramPM and paramGM.
            DateTime[] values = { paramPM, paramGM, paramFinancing };
            for (int i = 0; i < _count; i++)
            {
                dateNodes[i].Value = values[i];
                dateNodes[i].Enabled = false;
            }
            btnSubmit.Visible = false;
            btnCancel.Text = "关闭";
        }

        private void Submit()
        {
            try
            {
                // Only the event matching _count fires, and only if it has subscribers. Values are
                // sent as DateTime.ToString() in the current culture, not in the picker's custom
                // format. With _count 0, nothing fires and the dialog simply closes.
                if (_count == 3 && GetGMDateTime != null)
                    GetGMDateTime(dateNodes[0].Value.ToString(), dateNodes[1].Value.ToString(), dateNodes[2].Value.ToString());
                if (_count == 2 && GetFourdatetime != null)
                    GetFourdatetime(dateNodes[0].Value.ToString(), dateNodes[1].Value.ToString());
                if (_count == 1 && GetPMDateTime != null)
                    GetPMDateTime(dateNodes[0].Value.ToString());
                // Close runs only if the handler returns without an exception; otherwise the error
                // is logged and the dialog stays open.
                Close();
            }
            catch (Exception ex)
            {
                new WFMonitoringLog { Methods = "函数名:Submit(),类名：frmSelectDatetime", Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message, Field = ex.Source }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
