using System;
using System.Data;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow
{
    /// <summary>
    /// 宿主程序一侧：权限、品种负责人、消息通知，以及其它 ERP 模块的替身。
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Set by Program.Main. Rights checks, notices and reminders all act for this jid.
        /// </summary>
        public static string LoginJid;

        /// <summary>登录人的用户行：jid, name, lib_idcode, lib_name</summary>
        public static DataRow GetUser(string jid)
        {
            DataTable t = Db.Table("SELECT u.jid, u.name, u.lib_idcode, c.lib_name FROM users u JOIN companies c ON c.lib_idcode = u.lib_idcode WHERE u.jid = @p0", jid);
            // An unknown jid, or one whose company row is missing from the join, gives null.
            return t.Rows.Count == 0 ? null : t.Rows[0];
        }

        /// <summary>权限验证，也接收其它模块的命令串</summary>
        public static void ValidatedRights(string right, ref bool ok, bool interactive)
        {
            // Strings with this prefix are commands, not rights. Substring(7) drops the
            // seven-character prefix to leave the target.
            if (right.StartsWith("@ysyf@:"))
            {
                // 应收应付属于财务模块，不在本模块内
                MessageBox.Show("应收应付模块不在本程序内，将打开：" + right.Substring(7), "系统提示");
                ok = true;
                return;
            }
            // Close and apply commands from other modules are always allowed.
            if (right.StartsWith("<@Close>$") || right.StartsWith("<@Apply>$"))
            {
                ok = true;
                return;
            }
            // A right holds only if a matching row exists for the login user. The message box
            // appears only for interactive checks.
            ok = Db.Table("SELECT 1 FROM rights WHERE jid = @p0 AND right_name = @p1", LoginJid, right).Rows.Count > 0;
            if (!ok && interactive)
                MessageBox.Show("你没有此操作的权限：" + right, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>存一条通知：recipients 为 "$" 分隔的 jid，每人一行（由收件人的程序取走显示）</summary>
        public static void SendNotice(string recipients, string text, string kind)
        {
            // Empty pieces, such as the one after a trailing $, are dropped. A jid listed twice
            // gets two rows.
            foreach (string jid in recipients.Split(new[] { '$' }, StringSplitOptions.RemoveEmptyEntries))
                Db.Execute("INSERT INTO notices (jid, text, kind) VALUES (@p0, @p1, @p2)", jid, text, kind);
        }

        /// <summary>给管理员、订阅人的通知（SendAdminInfo）：("$" 分隔的收件人, 内容)</summary>
        public static void SendAdminInfo(object recipients, object text)
        {
            SendNotice(recipients + "", text + "", "Admins");
        }

        /// <summary>刷新列表的消息（SendInfo、RefurbishList），交给登录人自己的程序</summary>
        public static void Refurbish(object message)
        {
            SendNotice(LoginJid, message + "", "Refurbish");
        }

        /// <summary>其它 ERP 模块的单据（OpenOrders、UpdateOrders 等）不在本程序内，只说明将做什么</summary>
        public static void OtherModule(string what, params object[] args)
        {
            // args[0] + "" turns a null first argument into an empty string, so only the literal
            // "nothing" is skipped.
            if (args.Length > 0 && args[0] + "" == "nothing")
                return; // 附件中的本地文件（MappingTable "nothing"），不属于任何模块
            MessageBox.Show("此单据属于其它模块，不在本程序内，将" + what + "：" + string.Join(" ", args), "系统提示");
        }

        /// <summary>品种负责人：参数为 "$" 连接的人员 jid，返回 (品种ID, 负责人) 表</summary>
        public static object GetProductRighsts(object persons)
        {
            // Each owner must appear followed by $ in the string: 'u1$u2$' matches owners u1 and
            // u2, but without the trailing $ the last jid would not match.
            return Db.Table("SELECT product_id, owner FROM product_owners WHERE @p0 LIKE '%' || owner || '$%' ORDER BY product_id", persons + "");
        }

        // ===== 管理员的提醒（frmAdmin）=====
        const string Reminder = "流程管理员提醒：你有待处理的流程，请尽快处理。";

        /// <summary>手机短信提醒：本机没有短信网关，替身存一条标为短信的通知；参数为当前处理人</summary>
        public static void SendPhoneMessage(object persons)
        {
            // The <@Many> marker is removed so the rest splits into plain jids on $.
            SendNotice((persons + "").Replace("<@Many>", ""), Reminder, "短信");
        }

        /// <summary>即时通讯提醒："boyuPurchaseApply::流程ID::Null::收件人::发送人::"，收件人收到谁提醒了哪条流程</summary>
        public static void SendInstantMessaging(object message)
        {
            // Pieces are positional: part[1] is the workflow guid and part[3] the recipients. For
            // example, 'boyuPurchaseApply::<guid>::Null::a$b::c::' notifies a and b.
            string[] part = (message + "").Split(new[] { "::" }, StringSplitOptions.None);
            string sign = WorkflowObject.GetWorkflowObject(new Guid(part[1])).WFSign;
            SendNotice(part[3].Replace("<@Many>", ""), "流程管理员" + GetUser(LoginJid)["name"] + "提醒：编号为：" + sign + "的流程待你处理，请尽快处理。", "MessageQQ");
        }

        /// <summary>弹出对话框提醒：参数为当前处理人</summary>
        public static void SendMessageBox(object persons)
        {
            SendNotice((persons + "").Replace("<@Many>", ""), Reminder, "Admins");
        }

        // ===== 通知的显示与流程列表的委托 =====
        public static void OpenOrders(object table, object key) { OtherModule("打开", table, key); }
        public static void UpdateOrders(object table, object key) { OtherModule("修改", table, key); }
        public static void OnTheWay(object xml) { OtherModule("登记在途", xml); }
        public static void FourParam(object a, object b, object c, object d) { OtherModule("处理", a, b, c, d); }
        public static void FiveParam(object a, object b, object c, object d, object e) { OtherModule("处理", a, b, c, d, e); }

        /// <summary>登录人的通知窗口（委托已接好）</summary>
        public static MessageViewControl Notices;

        /// <summary>每 5 秒看一次登录人有无新通知（无论启动的是哪个画面）</summary>
        public static void StartNotices()
        {
            // A Forms timer ticks on the UI thread, which matters because ShowNotice creates and
            // shows controls.
            Timer poll = new Timer { Interval = 5000 };
            poll.Tick += delegate
            {
                // Errors go to stderr and are swallowed, so one failing poll does not stop later
                // ones.
                try { ShowNotice(); }
                catch (Exception ex) { Console.Error.WriteLine("取通知时发生异常：" + ex.Message); }
            };
            poll.Start();
        }

        /// <summary>
        /// 有通知窗口开着时留到下次（Admins 的窗口不设标志，看打开的 frmQQMesage）；否则取登录人最早的一条未显示的通知，
        /// 标为已显示，交给 ShowMessage：种类即 ShowMessage 的 type（MessageQQ、Admins 等；Refurbish 不显示）。
        /// </summary>
        public static void ShowNotice()
        {
            // While a notice window is up, the next notice waits for a later tick, so they appear
            // one at a time.
            if (MessageViewControl.QQView || MessageViewControl.ScreensaversView || MessageViewControl._Music)
                return;
            foreach (Form open in Application.OpenForms)
                if (open is frmQQMesage)
                    return;
            // Marking and reading happen in one statement: the oldest unshown row (lowest id) is
            // flagged and its text and kind are returned.
            DataTable t = Db.Table("UPDATE notices SET shown = true WHERE id = (SELECT min(id) FROM notices WHERE jid = @p0 AND NOT shown) RETURNING text, kind", LoginJid);
            if (t.Rows.Count == 0)
                return;
            if (Notices == null)
            {
                // Built on the first notice and reused afterwards. Handlers are attached only
                // here, so they are never added twice.
                Notices = new MessageViewControl { DRefurbish = Refurbish, AdminSendInfo = SendAdminInfo };
                Notices.ValidatedRights += ValidatedRights;
                Notices.GetProductRighsts += GetProductRighsts;
                Notices.OpenOrders += OpenOrders;
                Notices.UpdateOrders += UpdateOrders;
                Notices.OnTheWay += OnTheWay;
                Notices.FourParamDelegate += FourParam;
                Notices.FiveParamDelegate += FiveParam;
            }
            string kind = t.Rows[0]["kind"].ToString();
            // Admins notices get no FTP client; other kinds get the shared one.
            Notices.ShowMessage(t.Rows[0]["text"].ToString(), LoginJid, kind, kind == "Admins" ? null : Program.Ftp);
        }
    }
}
