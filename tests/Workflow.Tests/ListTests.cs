/*
 * UI tests for the notice pop-ups and the workflow list form, all in the "ui" collection. Each
 * test adds rows to the workflows or notices tables through Ui.Scalar and opens forms through
 * Ui.Open. It drives their private handlers with Ui.Call, reading controls on the UI thread via
 * Ui.Run and polling with Ui.Until until a condition holds. The helpers form one path: Flow
 * inserts a flow for Me, OpenList waits for the list to load, Rows and Signs read what it shows,
 * and Click fires a row's cell controllers. The constructor clears Me's pending notices and
 * Dispose closes every form, so each test starts from a known state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PurchaseApplyObject;
using ControllerBase = SourceGrid.Cells.Controllers.ControllerBase;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>The notices and the user's flow list (孙八's).</summary>
    [Collection("ui")]
    public class ListTests : IDisposable
    {
        /// <summary>
        /// Flow writes this jid as currently_person, so every seeded flow lands in this user's
        /// list; it is also the jid for notices and polling.
        /// </summary>
        const string Me = "2001_0001205";
        /// <summary>
        /// The notice tests treat this file's presence as the notice sound being in play: it must
        /// exist while a sound notice is open and be gone once that form closes.
        /// </summary>
        static readonly string Wav = Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "workflow.wav");

        /// <summary>
        /// Marks every notice for Me as shown, so the first Poll in a test only finds notices that
        /// the test itself inserted.
        /// </summary>
        public ListTests() { Ui.Scalar("UPDATE notices SET shown = true WHERE jid = @p0", Me); }

        /// <summary>
        /// Closing all forms keeps Ui.Find from returning a window left over from an earlier test.
        /// </summary>
        public void Dispose() { Ui.CloseAll(); }

        /// <summary>A flow for 孙八 from 张三, every deadline the given hours from now; returns its number.</summary>
        static string Flow(int type, int state, double hours, string business = "5", string small = "01", string company = "0001205", int daysAgo = 0)
        {
            // The sign is "LT" plus ten hex digits of a new Guid, so each flow is unique and can
            // be picked out among rows left by other tests.
            string sign = "LT" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // All four deadline columns get @p9 (now plus hours), so a negative hours value
            // expires the flow in every stage. apply_datetime is now minus daysAgo, which the date
            // filters work on.
            Ui.Scalar("INSERT INTO workflows (workflow_id, workflow_type, state, business_id, company_id, wf_sign, small_type, currently_person, from_person,"
                + " start_person, apply_datetime, end_datetime, product_manager_datetime, general_manager_datetime, financing_datetime) VALUES (@p0, @p1, @p2, @p3,"
                + " @p4, @p5, @p6, @p7, '1001_0001102', '1001_0001102', @p8, @p9, @p9, @p9, @p9)",
                Guid.NewGuid(), type, state, business, company, sign, small, Me, DateTime.Now.AddDays(-daysAgo), DateTime.Now.AddHours(hours));
            return sign;
        }

        static SourceGrid.Grid Grid(Form l) { return Ui.Get<SourceGrid.Grid>(l, "gridStockBillList"); }

        /// <summary>Column 0 of the grid's rows (numbers and the link row).</summary>
        static List<string> Rows(Form l)
        {
            // Row 0 is the grid header, so rows are read from 1. Appending to "" turns a null cell
            // value into an empty string.
            return Ui.Run(() =>
            {
                List<string> rows = new List<string>();
                for (int r = 1; r < Grid(l).RowsCount; r++) rows.Add(Grid(l)[r, 0].Value + "");
                return rows;
            });
        }

        /// <summary>The numbers in the form's current list.</summary>
        static List<string> Signs(Form l)
        {
            // Reads the form's own list field rather than the grid, so filter tests check the data
            // behind the view. An entry with no sign shows up as "".
            return Ui.Run(() => { List<string> s = new List<string>(); foreach (WorkflowObject w in Ui.Get<WorkflowObjectList>(l, "cfrmDocumentList_WFList")) s.Add(w.WFSign); return s; });
        }

        /// <summary>Opens the flow as its handler does: the list, the flow's row double-clicked; returns the newest flow window.</summary>
        internal static Form OpenFlow(string jid, string sign)
        {
            // Shared with other test classes: it waits for the row, double-clicks it, then takes
            // the last frmWorkflow in Application.OpenForms.
            Form l = Ui.Open<Form>(jid, "list");
            Ui.Until(() => Rows(l).Contains(sign));
            Click(l, sign, true);
            Form f = Ui.Run(() => { Form w = null; foreach (Form o in Application.OpenForms) if (o is frmWorkflow) w = o; return w; });
            // A non-null _admins field is taken as the sign that the flow window has finished
            // loading.
            Ui.Until(() => Ui.Get<AdminsList>(f, "_admins") != null);
            return f;
        }

        static Form OpenList()
        {
            Form l = Ui.Open<Form>(Me, "list");
            // The refresh link becoming visible is taken as the sign that the list has loaded.
            Ui.Until(() => Ui.Get<LinkLabel>(l, "linkRefurbish").Visible);
            return l;
        }

        /// <summary>Clicks (or double-clicks) the cell in column 0 of the row, through its controllers.</summary>
        static void Click(Form l, string text, bool twice = false)
        {
            Ui.Run(() =>
            {
                // One is added because Rows skips the header. A missing text gives IndexOf -1, so
                // row 0 (the header) would be clicked.
                int row = Rows(l).IndexOf(text) + 1;
                // The selection is reset first so that only this row is selected when the
                // controllers run.
                Grid(l).Selection.ResetSelection(false);
                Grid(l).Selection.SelectRow(row, true);
                // Each controller in the cell's private Controllers list is called directly with a
                // null sender, the way a real click would reach them.
                foreach (ControllerBase c in Ui.Get<List<ControllerBase>>(Grid(l)[row, 0], "Controllers"))
                    if (twice) c.OnDoubleClick(null, EventArgs.Empty); else c.OnClick(null, EventArgs.Empty);
            });
        }

        static void Set(object o, string field, object value)
        {
            // Only private instance fields can be set this way. A wrong name makes GetField return
            // null, and the call then throws.
            Ui.Run(() => o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value));
        }

        /// <summary>
        /// Each call adds one notice for Me; kind decides which pop-up form the poll shows.
        /// </summary>
        static void Notice(string kind) { Ui.Scalar("INSERT INTO notices (jid, text, kind) VALUES (@p0, '通知', @p1)", Me, kind); }

        /// <summary>
        /// Polls twice in a row in the tests, so they can check that a second poll opens no second
        /// window for the same notice.
        /// </summary>
        static void Poll() { Ui.Run(() => { Host.LoginJid = Me; Host.ShowNotice(); }); }

        [Fact]
        public void NewFlow_NoticeShownOnce_ViewOpensListWithTheFlow()
        {
            // A new flow of type "2" is created as 1001_0001102, with a two-hour deadline and Me
            // picked as the handler from the combo panel.
            Form f = Ui.Open<Form>("1001_0001102", "new", "2");
            Ui.Until(() => Ui.Get<AdminsList>(f, "_admins") != null);
            Ui.Run(() => Ui.Get<DateTimePicker>(f, "dateEndDate").Value = DateTime.Now.AddHours(2));
            Ui.Call(f, "picComboBox_Click", null, null);
            Ui.Run(() => { foreach (Control c in Ui.Get<Panel>(f, "palComboBox").Controls) if (c.Text == "孙八") Ui.Call(f, "ComboBox_LinkClicked", c, null); });
            // The sign is read before starting, because the window closes itself once the flow is
            // started.
            string sign = Ui.Run(() => Ui.Get<Label>(f, "lblwfsign").Text);
            Ui.Run(() => Ui.Get<Button>(f, "btnStart").PerformClick());
            Ui.Until(() => Ui.Find("frmWorkflow") == null);

            // Two polls must still leave exactly one notice window, carrying the new sign, with no
            // unshown notice left for Me.
            Poll();
            Poll();
            Form qq = Ui.Find("frmQQMesage");
            Assert.Contains(sign, Ui.Run(() => Ui.Get<Label>(qq, "lblConcent").Text));
            Assert.Equal(1, Ui.Run(() => { int n = 0; foreach (Form o in Application.OpenForms) if (o is frmQQMesage) n++; return n; }));
            Assert.Equal(0L, Ui.Scalar("SELECT count(*) FROM notices WHERE jid = @p0 AND NOT shown", Me));

            // Queued with BeginInvoke so Ui.Run returns at once; the test then waits for the list
            // form that the link opens.
            Ui.Run(() => qq.BeginInvoke(new Action(() => Ui.Call(qq, "linkSelect_LinkClicked", null, null))));
            Ui.Until(() => Ui.Find("frmDocumentList") != null);
            Form l = Ui.Find("frmDocumentList");
            Ui.Until(() => Rows(l).Contains(sign));
        }

        /// <summary>Thirty in a row, each shown alone with its looping sound, which stops when it is closed.</summary>
        [Fact]
        public void AdminNotices_OneAtATime_LoopTheSoundUntilClosed()
        {
            // Thirty notices of kind Admins. Each round of two polls must show exactly one window,
            // with linkSelect hidden and the sound file present until the window is closed.
            for (int i = 0; i < 30; i++) Notice("Admins");
            for (int i = 0; i < 30; i++)
            {
                Poll();
                Poll();
                Assert.Equal(1, Ui.Run(() => { int n = 0; foreach (Form o in Application.OpenForms) if (o is frmQQMesage) n++; return n; }));
                Form qq = Ui.Find("frmQQMesage");
                Assert.False(Ui.Run(() => Ui.Get<LinkLabel>(qq, "linkSelect").Visible));
                Assert.True(File.Exists(Wav));
                Ui.Run(() => qq.Close());
                Assert.False(File.Exists(Wav));
            }
        }

        [Fact]
        public void MusicNotices_ThenScreensaverOnceTheMusicIsClosed()
        {
            // Thirty music notices are queued ahead of one screensaver notice. The screensaver
            // must not appear while music windows keep coming, and it shows after one more poll
            // once the last is closed.
            for (int i = 0; i < 30; i++) Notice("MessageMusic");
            Notice("MessageScreensavers");
            for (int i = 0; i < 30; i++)
            {
                Poll();
                Poll();
                Form move = Ui.Find("frmMove");
                Assert.Null(Ui.Find("frmScreensavers"));
                Assert.True(File.Exists(Wav));
                Ui.Run(() => move.Close());
                Assert.False(File.Exists(Wav));
            }
            Poll();
            Form saver = Ui.Find("frmScreensavers");
            Ui.Run(() => saver.Close());
            // Closing the screensaver form must reset the static ScreensaversView flag.
            Assert.False(MessageViewControl.ScreensaversView);
        }

        [Fact]
        public void List_CurrentRowsFirst_EndedAndExpiredBehindTheLink()
        {
            // current is type 1, state 0, due in 2 hours; expired is due 2 hours ago; ended is
            // type 0 in state 7. Only current belongs above the link row.
            string current = Flow(1, 0, 2), expired = Flow(1, 0, -2), ended = Flow(0, 7, 2);
            Form l = OpenList();
            List<string> rows = Rows(l);
            Assert.True(rows.IndexOf(current) >= 0 && rows.IndexOf(current) < rows.IndexOf("查看已结束或过期流程……"));
            Assert.DoesNotContain(expired, rows);
            Click(l, "查看已结束或过期流程……");
            rows = Rows(l);
            Assert.True(rows.IndexOf("折叠列表……") < rows.IndexOf(expired) && rows.IndexOf("折叠列表……") < rows.IndexOf(ended));
            Click(l, "折叠列表……");
            Assert.DoesNotContain(ended, Rows(l));

            // every 5 minutes the list is read again
            string added = Flow(1, 0, 2);
            // 300000 ms is the five-minute refresh period.
            Assert.Equal(300000, Ui.Run(() => Ui.Get<Timer>(l, "timeRefurbish").Interval));
            // Calling the tick handler directly reloads the list without waiting five minutes.
            Ui.Call(l, "timeRefurbish_Tick", null, null);
            Assert.Contains(added, Rows(l));

            // the split follows the server's clock: three hours on, the current flow has expired
            Ui.Call(l, "SetDataSource");
            Set(l, "_serverTime", DateTime.Now.AddHours(3));
            List<string> split = new List<string>();
            foreach (WorkflowObject w in (WorkflowObjectList)Ui.Call(l, "RemoveOverdue")) split.Add(w.ID == "更多" ? "更多" : w.WFSign);
            Assert.True(split.IndexOf("更多") < split.IndexOf(current));
        }

        [Fact]
        public void Refresh_RefusedWithinFourMinutes()
        {
            // A list that was just opened refuses a manual refresh with a message and leaves out a
            // flow added after it loaded.
            Form l = OpenList();
            string added = Flow(1, 0, 2);
            Ui.Call(l, "linkRefurbish_LinkClicked", null, null);
            Ui.Say("请最多每5分钟刷新一次列表");
            Assert.DoesNotContain(added, Rows(l));
            // Moving RefurbishTime five minutes back lets the next click reload, so the added flow
            // appears.
            Set(l, "RefurbishTime", DateTime.Now.AddMinutes(-5));
            Ui.Call(l, "linkRefurbish_LinkClicked", null, null);
            Ui.Until(() => Rows(l).Contains(added));
        }

        [Fact]
        public void Filters_Category_Business_Company_Day_Range_Quotation()
        {
            // a is business 2, small type 02, company 0001102, applied today. b is business 6,
            // small type 01, company 0001205, applied three days ago. Each filter below keeps one
            // of them and drops the other.
            string a = Flow(1, 0, 2, "2", "02", "0001102"), b = Flow(1, 0, 2, "6", "01", "0001205", 3);
            Form l = OpenList();
            // Opens a filter dialog through its link handler, then selects the given row of its
            // grid and presses its button. This relies on frmQueryMerchandise holding the grid at
            // Controls[0] and the button at Controls[1].
            Action<string, int> pick = (link, row) =>
            {
                Ui.Call(l, link, null, null);
                Ui.Run(() =>
                {
                    Form m = Ui.Find("frmQueryMerchandise");
                    ((DataGridView)m.Controls[0]).Rows[row].Selected = true;
                    ((Button)m.Controls[1]).PerformClick();
                });
            };
            pick("linkLabel1_LinkClicked", 1);   // 紧急
            Assert.Contains(a, Signs(l));
            Assert.DoesNotContain(b, Signs(l));
            pick("linkCompany_LinkClicked", 1);  // 0001205
            Assert.Contains(b, Signs(l));
            Assert.DoesNotContain(a, Signs(l));

            // Queued because frmFlowType fills its list later; the test waits until more than five
            // businesses are listed before picking business 6.
            Ui.Run(() => l.BeginInvoke(new Action(() => Ui.Call(l, "linkBusiness_LinkClicked", null, null))));
            Ui.Until(() => Ui.Find("frmFlowType") != null && Ui.Get<ListBox>(Ui.Find("frmFlowType"), "listBusiness").Items.Count > 5);
            Ui.Run(() =>
            {
                Form t = Ui.Find("frmFlowType");
                ListBox b6 = Ui.Get<ListBox>(t, "listBusiness");
                foreach (BusinessInfo bi in b6.Items) if (bi.ID == "6") b6.SelectedItem = bi;
                Ui.Get<Button>(t, "btnSubmit").PerformClick();
            });
            Ui.Until(() => l.Text == "报价方案的列表");
            // Under business 6 only b stays, followed by one entry without a sign.
            Assert.Equal(new[] { b, "" }, Signs(l).FindAll(s => s == "" || s == a || s == b));

            // Setting the day to three days ago keeps b, applied then, and drops a, applied today.
            Ui.Run(() => Ui.Get<DateTimePicker>(l, "dateApply").Value = DateTime.Today.AddDays(-3));
            Assert.Contains(b, Signs(l));
            Assert.DoesNotContain(a, Signs(l));
            Ui.Call(l, "MenuItem_Select_Click", null, null);   // 只看报价方案 of that day
            Assert.Contains(b, Signs(l));

            // A range that starts yesterday keeps a (today) and drops b (three days ago).
            Ui.Call(l, "linkLabel_date_LinkClicked", null, null);
            Ui.Run(() =>
            {
                Form d = Ui.Find("frmDateBound");
                Ui.Get<DateTimePicker>(d, "dateStart").Value = DateTime.Today.AddDays(-1);
                Ui.Get<Button>(d, "btnSubmit").PerformClick();
            });
            Assert.Contains(a, Signs(l));
            Assert.DoesNotContain(b, Signs(l));
        }

        [Fact]
        public void OpenedInTurn_EachFlowWindowAsksTheListOnce()
        {
            // Each flow window opened in turn must have exactly one beginthread handler on its
            // SendInfo delegate, however many windows were opened before.
            string[] signs = { Flow(1, 0, 2), Flow(1, 0, 2) };
            Form l = OpenList();
            foreach (string sign in signs)
            {
                Click(l, sign, true);
                Form w = Ui.Find("frmWorkflow");
                Assert.Single(Ui.Get<Del_OneParam>(w, "SendInfo").GetInvocationList(), d => d.Method.Name == "beginthread");
                Ui.Run(() => w.Close());
            }
        }

        /// <summary>李四 approves his part of an expired joint flow, shown after the link: its row leaves the list.</summary>
        [Fact]
        public void JointApproval_ExpiredFlowLeavesTheExpandedList()
        {
            // Moving product_manager_datetime an hour into the past expires the joint flow, so it
            // only shows after the link row is clicked.
            string sign = ApproveTests.StartJoint();
            Ui.Scalar("UPDATE workflows SET product_manager_datetime = now() - interval '1 hour' WHERE wf_sign = @p0", sign);
            Form l = Ui.Open<Form>("1002_0001102", "list");
            Ui.Until(() => Ui.Get<LinkLabel>(l, "linkRefurbish").Visible);
            Click(l, "查看已结束或过期流程……");
            Click(l, sign, true);
            Form f = Ui.Find("frmWorkflow");
            Ui.Until(() => Ui.Get<AdminsList>(f, "_admins") != null);
            FlowTests.Quick(f, "赵六");
            ApproveTests.Press(f, "btnApply");
            ApproveTests.Idea("同意");
            // After approval the flow window closes itself, and the row must then drop out of both
            // the grid and the form's list.
            Ui.Until(() => f.IsDisposed);
            Ui.Until(() => !Rows(l).Contains(sign));
            Assert.DoesNotContain(sign, Signs(l));
        }

        [Fact]
        public void Open_NothingSelectedRefused_EachStateOpensWithItsRole()
        {
            // states and roles pair up by index, for example state 3 opens with Role.Finance. All
            // flows are type 0, which must open as FlowType.CapitalExpenditure.
            int[] states = { 0, 1, 3, 5, 2 };
            Role[] roles = { Role.ProductManager, Role.GeneralManager, Role.Finance, Role.PurchasingManager, Role.Normal };
            string[] signs = Array.ConvertAll(states, s => Flow(0, s, 2));
            Form l = OpenList();
            // With no row selected, the select button must refuse with a message and open nothing.
            Ui.Run(() => Grid(l).Selection.ResetSelection(false));
            Ui.Run(() => Ui.Get<Button>(l, "btnSelect").PerformClick());
            Ui.Say("未选中任何列!");
            for (int i = 0; i < states.Length; i++)
            {
                if (i == 0) Click(l, signs[i], true);   // double-click; the others with "确 定"
                else Ui.Run(() => { Grid(l).Selection.ResetSelection(false); Grid(l).Selection.SelectRow(Rows(l).IndexOf(signs[i]) + 1, true); Ui.Get<Button>(l, "btnSelect").PerformClick(); });
                Form w = Ui.Find("frmWorkflow");
                Assert.Equal(roles[i], Ui.Get<Role>(w, "cfrmWorkflow_Role"));
                Assert.Equal(FlowType.CapitalExpenditure, Ui.Get<FlowType>(w, "cfrmWorkflow_WorkflowType"));
                Ui.Run(() => w.Close());
            }
        }
    }
}
