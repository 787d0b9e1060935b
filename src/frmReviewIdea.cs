/*
 * Text dialog for entering a review opinion. Pressing OK copies the typed text into Idea, passes
 * it to the ReviewIdea callback when one is set, and then sets DialogResult.OK. Cancel returns
 * DialogResult.Cancel and leaves Idea as it was.
 */
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>意见/说明录入：确定时把内容放入 Idea 并交给 ReviewIdea</summary>
    public class frmReviewIdea : Form
    {
        public Del_OneParam ReviewIdea;
        public string Idea = "";
        private TextBox textIdea = new TextBox();
        private Button btnSubmit = new Button();
        private Button btnCancel = new Button();

        /// <summary>
        /// Uses the review-opinion caption and label and starts with an empty text box.
        /// </summary>
        public frmReviewIdea() : this("审核意见", "意见:", "") { }

        public frmReviewIdea(string caption, string labelText, string content)
        {
            Text = caption;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(400, 240);
            Controls.Add(new Label { Text = labelText, Location = new Point(10, 10), AutoSize = true });
            textIdea.Multiline = true;
            textIdea.ScrollBars = ScrollBars.Vertical;
            textIdea.SetBounds(10, 30, 380, 160);
            textIdea.Text = content;
            btnSubmit.SetBounds(220, 202, 80, 27);
            btnSubmit.Text = "确定";
            btnSubmit.Click += delegate
            {
                // Idea is filled before the callback runs, so a caller that reads Idea after the
                // dialog returns OK gets the same text the callback received.
                Idea = textIdea.Text;
                if (ReviewIdea != null)
                    ReviewIdea(Idea);
                // DialogResult is set last, so the callback runs while the dialog is still open.
                DialogResult = DialogResult.OK;
            };
            btnCancel.SetBounds(310, 202, 80, 27);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { textIdea, btnSubmit, btnCancel });
            // Esc acts like the Cancel button and returns DialogResult.Cancel.
            CancelButton = btnCancel;
        }
    }
}
