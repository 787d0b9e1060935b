/*
 * A notification that slides back and forth along the bottom of the primary screen's working area
 * on the base form's timer. It offers links to open the list or to close. On closing it calls
 * thisClose and clears MessageViewControl._Music.
 */
using System.Drawing;
using System.Windows.Forms;
using PurchaseApplyObject;
using BoyuFTP;

namespace Workflow
{
    /// <summary>带音乐的通知（"MessageMusic"）：沿屏幕底部来回移动；关闭时 thisClose 停止音乐。</summary>
    public class frmMove : NoticeForm
    {
        public Del_NotParam thisClose;
        private int _step = 5;

        public frmMove(string jid, FTPMain ftp)
            : base(jid, ftp)
        {
            Text = "工作流消息";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(260, 90);
            BackColor = Color.FromArgb(129, 209, 255);
            Controls.Add(new Label { Text = "您有新的流程需要处理，请及时查看！", Location = new Point(12, 18), AutoSize = true });
            LinkLabel linkSelect = new LinkLabel { Text = "查看", Location = new Point(160, 60), AutoSize = true };
            linkSelect.LinkClicked += delegate { OpenList(); };
            LinkLabel linkClose = new LinkLabel { Text = "关闭", Location = new Point(210, 60), AutoSize = true };
            linkClose.LinkClicked += delegate { Close(); };
            Controls.AddRange(new Control[] { linkSelect, linkClose });
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Starts at the bottom-left corner of the working area.
            Location = new Point(area.Left, area.Bottom - Height);
            timerMove.Tick += delegate
            {
                // The step reverses before moving, so the form never passes an edge. With
                // area.Right 1920 and Right 1918, 1918 + 5 exceeds 1920, so _step becomes -5 and
                // Right moves to 1913.
                if (Left + _step < area.Left || Right + _step > area.Right)
                    _step = -_step;
                Left += _step;
            };
            FormClosed += delegate
            {
                if (thisClose != null)
                    thisClose();
                MessageViewControl._Music = false;
            };
        }
    }
}
