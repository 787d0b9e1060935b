/*
 * Full-screen black notice window that moves a prompt label around the primary screen on each tick
 * of timerMove. On each tick the horizontal or vertical step is reversed if the next move would
 * cross an edge. Clicking the form or the label calls OpenList, and Esc closes the window. Closing
 * clears MessageViewControl.ScreensaversView.
 */
using System.Drawing;
using System.Windows.Forms;
using BoyuFTP;

namespace Workflow
{
    /// <summary>屏保式通知（"MessageScreensavers"）：全屏，提示文字来回移动；单击查看流程列表，Esc 关闭。</summary>
    public class frmScreensavers : NoticeForm
    {
        private Label lblConcent = new Label { Text = "您有新的流程需要处理，单击查看", AutoSize = true, ForeColor = Color.White, Font = new Font("新宋体", 20F) };
        /// <summary>
        /// Pixels moved per tick on each axis; only the sign changes. For example, if the label's
        /// right edge is at width minus 2 and X is 4, X becomes -4 before the move.
        /// </summary>
        private Point _step = new Point(4, 3);

        public frmScreensavers(string jid, FTPMain ftp)
            : base(jid, ftp)
        {
            Text = "工作流消息";
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.Bounds;
            BackColor = Color.Black;
            // KeyPreview lets the form handle Esc before any child control sees the key.
            KeyPreview = true;
            Controls.Add(lblConcent);
            Click += delegate { OpenList(); };
            lblConcent.Click += delegate { OpenList(); };
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            timerMove.Tick += delegate
            {
                if (lblConcent.Left + _step.X < 0 || lblConcent.Right + _step.X > ClientSize.Width) _step.X = -_step.X;
                if (lblConcent.Top + _step.Y < 0 || lblConcent.Bottom + _step.Y > ClientSize.Height) _step.Y = -_step.Y;
                lblConcent.Location = new Point(lblConcent.Left + _step.X, lblConcent.Top + _step.Y);
            };
            FormClosed += delegate { MessageViewControl.ScreensaversView = false; };
        }
    }
}
