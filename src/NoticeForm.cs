/*
 * Base form for notice pop-ups. It holds the host delegates, the login jid and the FTP client,
 * runs a 50 ms timer while the window is open, and OpenList passes every delegate on to a modal
 * workflow list.
 */
using System;
using System.Windows.Forms;
using PurchaseApplyObject;
using BoyuFTP;

namespace Workflow
{
    /// <summary>通知窗体（frmMove、frmScreensavers）的共同部分：宿主的委托，及“查看”打开流程列表。</summary>
    public class NoticeForm : Form
    {
        public Del_OneParam DRefurbish;
        public Del_TwoParam AdminSendInfo;
        public Del_ReturnOneParam OrdersList;
        public Del_TwoParam OpenOrders;
        public Del_TwoParam UpdateOrders;
        public Del_OneParam OnTheWay;
        public Del_RefThreeParam ValidatedRights;
        public Del_OneParamReturnObj GetProductRighsts;
        public Del_FourParam FourParamDelegate;
        public Del_FiveParam FiveParamDelegate;
        protected string _JID;
        protected FTPMain _ftp;
        /// <summary>
        /// Started on Load and stopped on FormClosed, so it ticks only while the window exists.
        /// </summary>
        protected Timer timerMove = new Timer { Interval = 50 };

        public NoticeForm(string jid, FTPMain ftp)
        {
            _JID = jid;
            _ftp = ftp;
            // Stays above other windows without a taskbar button.
            ShowInTaskbar = false;
            TopMost = true;
            Load += delegate { timerMove.Start(); };
            FormClosed += delegate { timerMove.Stop(); };
        }

        /// <summary>查看：模态打开流程列表（委托逐一转交），列表关闭后本通知也关闭</summary>
        protected void OpenList()
        {
            try
            {
                frmDocumentList list = new frmDocumentList(_JID, _ftp);
                list.DRefurbish += DRefurbish;
                list.AdminSendInfo += AdminSendInfo;
                list.OrdersList += OrdersList;
                list.OpenOrders += OpenOrders;
                list.UpdateOrders += UpdateOrders;
                list.OnTheWay += OnTheWay;
                list.ValidatedRights += ValidatedRights;
                list.GetProductRighsts += GetProductRighsts;
                list.FourParamDelegate += FourParamDelegate;
                list.FiveParamDelegate += FiveParamDelegate;
                // Hidden rather than closed while the list runs modally, then closed once the list
                // returns.
                Visible = false;
                list.ShowDialog();
                Close();
            }
            catch (Exception ex)
            {
                // Failures are logged to the monitoring table with the message cut to 950
                // characters, then shown to the user. The notice stays open in that case.
                new WFMonitoringLog
                {
                    Methods = "函数名:OpenList(),类名：" + GetType().Name + ",登陆人：" + _JID,
                    Exceptions = ex.Message.Length > 950 ? ex.Message.Substring(0, 950) : ex.Message,
                    Field = ex.Source
                }.Save();
                MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
