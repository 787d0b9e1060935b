/*
 * Lets the user pick a start and end date and passes both to the getinfo callback after closing
 * itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>选择日期范围：确定后 getinfo(开始日期, 结束日期)。</summary>
    public class frmDateBound : Form
    {
        public Del_TwoParam getinfo;
        private DateTimePicker dateStart = new DateTimePicker();
        private DateTimePicker dateEnd = new DateTimePicker();
        private Button btnSubmit = new Button();

        public frmDateBound()
        {
            Text = "选择日期范围";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 110);
            Controls.Add(new Label { Text = "从：", Location = new Point(10, 15), AutoSize = true });
            Controls.Add(new Label { Text = "到：", Location = new Point(10, 45), AutoSize = true });
            dateStart.SetBounds(50, 10, 230, 21);
            dateEnd.SetBounds(50, 40, 230, 21);
            // The range defaults to the seven days before today through today.
            dateStart.Value = DateTime.Today.AddDays(-7);
            btnSubmit.Text = "确定";
            btnSubmit.SetBounds(200, 75, 80, 27);
            btnSubmit.Click += delegate
            {
                // The form closes before getinfo runs. .Date drops the time part, so both values
                // are at midnight, and they are passed as picked, in either order.
                Close();
                if (getinfo != null)
                    getinfo(dateStart.Value.Date, dateEnd.Value.Date);
            };
            Controls.AddRange(new Control[] { dateStart, dateEnd, btnSubmit });
            FormClosed += delegate { OnlyInstantiated._OnlyList.Remove("frmDateBound"); };
        }
    }
}
