/*
 * Fills the inherited log grid with the work log of one purchase order, one row per log entry.
 */
using System;
using System.Data;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>采购单的工作日志</summary>
    public class frmPurchaseOrderLog : frmLogView
    {
        public frmPurchaseOrderLog(string ordersId, string loginJid)
            : base("详细日志 " + ordersId, "frmPurchaseOrderLog", 560, 300)
        {
            try
            {
                DataTable t = new DataTable();
                foreach (string c in new string[] { "操作人", "操作时间", "操作", "说明" })
                    t.Columns.Add(c);
                foreach (PurchaseApplyLog log in PurchaseApplyLogList.GetPurchaseApplyLogList(ordersId))
                    t.Rows.Add(log.WorkPersonName, log.Worktime, log.Worktype, log.Remark);
                dataLog.DataSource = t;
            }
            catch (Exception er)
            {
                // On failure the grid stays unbound, and the log records both the login id and the
                // order id.
                new WFMonitoringLog { Methods = "函数名:frmPurchaseOrderLog(string ordersId, string loginJid),类名：frmPurchaseOrderLog,登陆人：" + loginJid + ",单据编号:" + ordersId, Exceptions = er.Message.Length > 950 ? er.Message.Substring(0, 950) : er.Message, Field = er.Source }.Save();
                MessageBox.Show(er.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
