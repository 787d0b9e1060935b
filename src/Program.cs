/*
 * Starts the workflow client from the command line: argument one is the login jid, argument two
 * the screen to open. Main checks the user, sets Host.LoginJid, lets Open build and wire the
 * chosen form, starts notice polling and runs a message loop not tied to any one form. Open
 * registers each form name in OnlyInstantiated before constructing it, and every form gets the
 * shared Ftp client.
 */
using System;
using System.Data;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    public static class Program
    {
        /// <summary>
        /// Workflow.exe &lt;登录人jid&gt; &lt;画面&gt; [参数]
        /// 画面：admin、clients、delegates、list、new &lt;业务ID&gt;、purchase、orders [1]
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Exit code 2 means bad usage or an unknown screen, 1 an unknown user, and 0 a normal
            // end.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("用法: Workflow.exe <jid> admin|clients|delegates|list|new <业务ID>|purchase|orders [1]");
                return 2;
            }
            DataRow user = Host.GetUser(args[0]);
            if (user == null)
            {
                Console.Error.WriteLine("没有此用户: " + args[0]);
                return 1;
            }
            // Set before Open because the Host handlers wired into the forms read it.
            Host.LoginJid = args[0];
            Form form = Open(user, args);
            if (form == null)
            {
                Console.Error.WriteLine("没有此画面: " + args[1]);
                return 2;
            }
            form.Show();
            // Started after the form is shown, on the same UI thread the loop will run on.
            Host.StartNotices();
            // 有窗口开着就一直运行
            Timer alive = new Timer { Interval = 500 };
            // Application.Run has no main form here, so this check ends the loop once the last
            // window of any kind is closed.
            alive.Tick += delegate { if (Application.OpenForms.Count == 0) Application.ExitThread(); };
            alive.Start();
            Application.Run();
            return 0;
        }

        public static Form Open(DataRow user, string[] args)
        {
            string jid = user["jid"].ToString();
            switch (args[1])
            {
                case "admin":
                    OnlyInstantiated._OnlyList["frmAdmin"] = "true";
                    frmAdmin admin = new frmAdmin(jid, Ftp);
                    admin.ValidatedRights += Host.ValidatedRights;
                    admin.GetProductRighsts += Host.GetProductRighsts;
                    admin.OpenOrders += Host.OpenOrders;
                    admin.UpdateOrders += Host.UpdateOrders;
                    admin.SendPhoneMessage += Host.SendPhoneMessage;
                    admin.SendInstantMessaging += Host.SendInstantMessaging;
                    admin.SendMessageBox += Host.SendMessageBox;
                    return admin;
                case "clients":
                    OnlyInstantiated._OnlyList["frmAllClient"] = "true";
                    return new frmAllClient(jid, user["name"].ToString(), user["lib_idcode"].ToString(), user["lib_name"].ToString());
                case "delegates":
                    OnlyInstantiated._OnlyList["frmSetOneObjectClient"] = "true";
                    return new frmSetOneObjectClient(jid);
                case "new":
                    // This screen needs a third argument, the business id. Its flow type text is
                    // parsed as an int and cast to FlowType.
                    BusinessInfo business = BusinessInfo.GetBusinessInfo(args[2]);
                    OnlyInstantiated._OnlyList["frmWorkflow"] = "true";
                    return Wire(new frmWorkflow(jid, (FlowType)int.Parse(business.FolwType), business, Ftp, user["lib_idcode"].ToString()));
                case "list":
                    OnlyInstantiated._OnlyList["frmDocumentList"] = "true";
                    frmDocumentList list = new frmDocumentList(jid, Ftp);
                    // Plain assignment replaces any delegate already set, whereas the events below
                    // are added to.
                    list.DRefurbish = Host.Refurbish;
                    list.AdminSendInfo = Host.SendAdminInfo;
                    list.ValidatedRights += Host.ValidatedRights;
                    list.GetProductRighsts += Host.GetProductRighsts;
                    list.OpenOrders += Host.OpenOrders;
                    list.UpdateOrders += Host.UpdateOrders;
                    list.OnTheWay += Host.OnTheWay;
                    list.FourParamDelegate += Host.FourParam;
                    list.FiveParamDelegate += Host.FiveParam;
                    return list;
                case "purchase":
                    OnlyInstantiated._OnlyList["frmPurchaseOrsers"] = "true";
                    frmPurchaseOrsers p = new frmPurchaseOrsers(jid, user["name"].ToString(), user["lib_idcode"].ToString(), user["lib_name"].ToString());
                    p.ValidatedRights += Host.ValidatedRights;
                    p.GetProductRighsts += Host.GetProductRighsts;
                    return p;
                case "orders":
                    // orders [1]：公司未批准（1 为已批准，可多选）的采购申请单明细
                    OnlyInstantiated._OnlyList["frmWarehouseList"] = "true";
                    // Only an exact third argument "1" selects approved orders; anything else, or
                    // none, means not approved.
                    frmWarehouseList w = new frmWarehouseList(user["lib_idcode"].ToString(), jid, args.Length > 2 && args[2] == "1");
                    w.ValidatedRights += Host.ValidatedRights;
                    w.GetProductRighsts += Host.GetProductRighsts;
                    return w;
            }
            // An unknown screen name gives null, which Main reports.
            return null;
        }

        /// <summary>附件服务器：每个窗体用同一个</summary>
        public static readonly BoyuFTP.FTPMain Ftp = new BoyuFTP.FTPMain();

        /// <summary>流程窗口要的宿主委托</summary>
        static frmWorkflow Wire(frmWorkflow flow)
        {
            flow.SendAdminInfo += Host.SendAdminInfo;
            // SendInfo and RefurbishList both end in Host.Refurbish, a notice to the login user.
            flow.SendInfo += Host.Refurbish;
            flow.RefurbishList += Host.Refurbish;
            flow.ValidatedRights += Host.ValidatedRights;
            flow.GetProductRighsts += Host.GetProductRighsts;
            flow.OpenOrders += Host.OpenOrders;
            flow.UpdateOrders += Host.UpdateOrders;
            flow.OnTheWay += Host.OnTheWay;
            flow.FourParamDelegate += Host.FourParam;
            flow.FiveParamDelegate += Host.FiveParam;
            return flow;
        }
    }
}
