/*
 * Collects purchase-order filter settings and returns them as a QueryPurchase. Loading the form
 * starts a worker thread that fetches the merchandise table into _Merchandise and then fills
 * comboBox1's tree on the UI thread. Until that table arrives, chkPZ_CheckedChanged refuses to
 * enable merchandise filtering. btnSubmit_Click reads the date pickers, both checkboxes and the
 * selected tree node, passes the result to GetInfo and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using PurchaseApplyObject;
using CommonControlObject;
using DevAge.Windows.Forms;
using DevAge.Drawing;
using System.Threading;
using System.Security.AccessControl;

namespace Workflow
{
    public partial class frmQueryPurchaseOrders : Form
    {
        /// <summary>
        /// Receives the QueryPurchase built by btnSubmit_Click.
        /// </summary>
        public Del_OneParam GetInfo;
        /// <summary>
        /// Worker that runs SetData; it is started by the Load handler, which runs once per form.
        /// </summary>
        Thread _Th = null;

        /// <summary>
        /// Category loading starts on a background thread when the form loads (SetData's
        /// BeginInvoke needs the window), so the form shows before the tree is filled.
        /// chkPZ_CheckedChanged treats a null _Merchandise as "not loaded yet".
        /// </summary>
        public frmQueryPurchaseOrders()
        {
            try
            {
                InitializeComponent();
                _Th = new Thread(SetData);
                this.Load += delegate { _Th.Start(); };
            }
            catch (Exception ex)
            {
                WFMonitoringLog wfmonitoringlog = new WFMonitoringLog();
                wfmonitoringlog.Methods = "函数名:frmQueryPurchaseOrders(),类名：frmQueryPersion";
                wfmonitoringlog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                wfmonitoringlog.Field = ex.Source;
                wfmonitoringlog.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }
        /// <summary>
        /// Chains to the default constructor, so the loading thread is still prepared; it only adds
        /// the cursor shown over the form.
        /// </summary>
        public frmQueryPurchaseOrders(Cursor paramNormal)
            : this()
        {
            this.Cursor = paramNormal;
        }
        /// <summary>
        /// Null until SetData's query returns, and it stays null if that query throws.
        /// </summary>
        DataTable _Merchandise;
        void SetData()
        {
            Del_NotParam fillTree = null;
            try
            {
                // Runs on the worker thread, so the query does not block the window; the field is
                // set before the invoke, so chkPZ sees the data as soon as it exists.
                _Merchandise = QueryMerchandise.GetQueryMerchandise().Merchandises;
                if (fillTree == null)
                {
                    fillTree = () =>
                    {
                        comboBox1.AddTree(_Merchandise);
                    };
                }
                // BeginInvoke runs the tree fill on the UI thread, because comboBox1 belongs to
                // that thread. A form closed before the query returned has no window left and
                // no tree to fill.
                if (this.IsHandleCreated) this.BeginInvoke(fillTree);
            }
            catch (Exception ex)
            {
                // After a failed query, _Merchandise remains null, so checking chkPZ keeps showing
                // the not-ready message.
                WFMonitoringLog wfmonitoringlog = new WFMonitoringLog();
                wfmonitoringlog.Methods = "函数名:SetData(),类名：frmQueryPersion";
                wfmonitoringlog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                wfmonitoringlog.Field = ex.Source;
                wfmonitoringlog.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        string selectText;
        Cursor _Normal;

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        private void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                QueryPurchase model = new QueryPurchase();
                // Rebuilds the date at midnight, dropping the picker's time of day.
                model.Begin = DateTime.Parse(dateBegin.Value.Year + "-" + dateBegin.Value.Month + "-" + dateBegin.Value.Day + " 00:00:00");
                // End is midnight after the chosen day, so the range covers the whole last day:
                // picking the 5th gives 00:00 on the 6th. Both bounds are filled even when chkDate
                // is off; IsDate tells the receiver whether to use them.
                model.End = DateTime.Parse(dateEnd.Value.Year + "-" + dateEnd.Value.Month + "-" + dateEnd.Value.Day + " 00:00:00").AddDays(1);
                // Checked 未批准 gives 0; unchecked gives 1.
                model.IsApply = chkApply.Checked ? 0 : 1;
                model.IsDate = chkDate.Checked;
                model.IsMerchandise = chkPZ.Checked;
                CommonControl.ComboBoxs.ComboBoxTreeNode node = (CommonControl.ComboBoxs.ComboBoxTreeNode)comboBox1.TreeView.SelectedNode;
                // With no selected node, an empty string is sent instead of an Idcode.
                model.Merchandise = node == null ? "" : node.Idcode;

                GetInfo(model);
                this.Close();
            }
            catch (Exception ex)
            {
                WFMonitoringLog wfmonitoringlog = new WFMonitoringLog();
                wfmonitoringlog.Methods = "函数名:btnSubmit_Click(object sender, EventArgs e),类名：frmQueryPersion";
                wfmonitoringlog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                wfmonitoringlog.Field = ex.Source;
                wfmonitoringlog.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        private void chkPZ_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Unchecking raises CheckedChanged again with Checked false, and that call
                // disables comboBox1, so the combo is never enabled while _Merchandise is null.
                if (_Merchandise == null && chkPZ.Checked)
                {
                    MessageBox.Show("数据初始化尚未完成，请稍候…", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    chkPZ.Checked = false;
                    return;
                }
                comboBox1.Enabled = chkPZ.Checked;
            }
            catch (Exception ex)
            {
                WFMonitoringLog wfmonitoringlog = new WFMonitoringLog();
                wfmonitoringlog.Methods = "函数名:chkPZ_CheckedChanged(object sender, EventArgs e),类名：frmQueryPersion";
                wfmonitoringlog.Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message;
                wfmonitoringlog.Field = ex.Source;
                wfmonitoringlog.Save();

                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        private void chkDate_CheckedChanged(object sender, EventArgs e)
        {
            // Both pickers follow chkDate; they start enabled because chkDate starts checked.
            dateBegin.Enabled = dateEnd.Enabled = chkDate.Checked;
        }

        private void frmQueryPurchaseOrders_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Removes the "frmQueryPurchaseOrders" key from OnlyInstantiated._OnlyList on
                // close, ignoring any exception.
                OnlyInstantiated._OnlyList.Remove("frmQueryPurchaseOrders");
            }
            catch { }
        }

    }
}
