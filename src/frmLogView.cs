/*
 * Base read-only log window; derived forms fill dataLog, and the constructor sizes and titles the
 * window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Workflow
{
    /// <summary>只读的记录窗口：一个填满窗体的表格；关闭时移除自己在 OnlyInstantiated 中的登记</summary>
    public class frmLogView : Form
    {
        protected DataGridView dataLog = new DataGridView();

        public frmLogView(string title, string key, int width, int height)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(width, height);
            dataLog.Dock = DockStyle.Fill;
            dataLog.AllowUserToAddRows = false;
            dataLog.ReadOnly = true;
            dataLog.RowHeadersVisible = false;
            dataLog.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Controls.Add(dataLog);
            // key must match the entry used for this window in OnlyInstantiated._OnlyList; it is
            // removed whenever the form closes.
            FormClosed += delegate { OnlyInstantiated._OnlyList.Remove(key); };
        }
    }
}
