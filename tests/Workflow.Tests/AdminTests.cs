/*
 * Checks the administrator console against a PostgreSQL test database, driving the form through
 * its private handlers and reading the SourceGrid list back as strings. Each test seeds its own
 * flows with NewFlow or AppliedDaysAgo, opens the console with Open, then filters, selects or acts
 * on rows and checks the console, its dialogs and the workflows, workflow_monitoring and notices
 * tables. Handlers that open modal dialogs run through Async, so the test thread can answer the
 * dialog with Fill or PickRow and then await the handler. Time-left tests pin the form's private
 * _serverTime with SetServerTime, so their results do not depend on the clock.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using PurchaseApplyObject;
using SourceGrid;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>The administrator console (frmAdmin, frmMoreSearch).</summary>
    [Collection("ui")]
    public class AdminTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so this runs once
        /// after every test.
        /// </summary>
        public void Dispose() { Ui.CloseAll(); }

        /// <summary>
        /// Open's default account; the Mark test expects this jid stored as the marker, and the
        /// read-only test makes it the current handler of its own flow.
        /// </summary>
        const string Admin = "1005_0001102";
        // seeded flows: 3 hours left, 20 minutes, 5 minutes (王五 and 赵六), expired, ended
        const string S1 = "00000000-0000-0000-0000-000000000901", S2 = "00000000-0000-0000-0000-000000000902",
            S3 = "00000000-0000-0000-0000-000000000903", S4 = "00000000-0000-0000-0000-000000000904", S5 = "00000000-0000-0000-0000-000000000905";

        /// <summary>
        /// Every grid read and selection goes through this control, found by its name.
        /// </summary>
        static Grid G(Form f) { return Ui.Get<Grid>(f, "gridStockBillList"); }

        static Form Open(string jid = Admin)
        {
            Form f = Ui.Open<Form>(jid, "admin");
            // Waits until the form's initData timer is off, taken here as the end of the first
            // load, so no test reads the grid before it is filled.
            Ui.Until(() => !Ui.Get<Timer>(f, "initData").Enabled);
            return f;
        }

        /// <summary>The values of a grid column (data rows; "" for group rows in column 6).</summary>
        static string[] Col(Form f, int c = 6)
        {
            // Row 0 is skipped as the header, so with RowsCount 4 this reads rows 1 to 3; an empty
            // cell gives "" through the null-conditional and the concatenation.
            return Ui.Run(() => Enumerable.Range(1, G(f).RowsCount - 1).Select(i => G(f)[i, c]?.Value + "").ToArray());
        }

        static void Click(Form f, string button) { Ui.Run(() => Ui.Get<Button>(f, button).PerformClick()); }

        static int Select(Form f, object id)
        {
            return Ui.Run(() =>
            {
                // Col starts at grid row 1, so the array index plus one is the grid row; an id
                // that is not listed gives -1 + 1 = 0, the header row.
                int i = Array.IndexOf(Col(f), id.ToString()) + 1;
                // The old selection is cleared first so that the context-menu handlers called
                // afterwards act on this one row only.
                G(f).Selection.ResetSelection(false);
                G(f).Selection.SelectRow(i, true);
                return i;
            });
        }

        /// <summary>A flow of 孙八 at its first node, the node due in the given minutes and the end an hour later; monitored.</summary>
        static Guid NewFlow(int type, string current, int minutes = 60)
        {
            Guid id = Guid.NewGuid();
            // Type picks the business id from "5234": type 0 gives "5", 1 gives "2", 2 gives "3"
            // and 3 gives "4"; a type above 3 throws. The node deadline is now plus minutes and
            // the end deadline one hour after that, so -30 gives a node already half an hour
            // overdue.
            Ui.Scalar("INSERT INTO workflows (workflow_id, workflow_type, state, business_id, company_id, currently_person, from_person, start_person,"
                + " apply_datetime, product_manager_datetime, end_datetime) VALUES (@p0, @p1, 0, @p2, '0001102', @p3, '2001_0001205', '2001_0001205',"
                + " localtimestamp, localtimestamp + make_interval(mins => @p4), localtimestamp + make_interval(mins => @p4 + 60))",
                id, type, "5234"[type] + "", current, minutes);
            // The monitoring row keys the flow id as text, which is why later checks on
            // workflow_monitoring pass id.ToString().
            Ui.Scalar("INSERT INTO workflow_monitoring (workflow_id, work_person) VALUES (@p0, @p1)", id.ToString(), current);
            return id;
        }

        /// <summary>A flow as NewFlow makes it, applied at noon of the day that many days back (the seeded days shift at midnight).</summary>
        static string AppliedDaysAgo(int days)
        {
            // Type 1 and the 1003 handler here only give the flow a business and a person to
            // filter by; the test only checks the apply day.
            Guid id = NewFlow(1, "1003_0001102");
            Ui.Scalar("UPDATE workflows SET apply_datetime = @p1 WHERE workflow_id = @p0", id, DateTime.Today.AddDays(-days).AddHours(12));
            return id.ToString();
        }

        /// <summary>
        /// The expression is placed into the SELECT, so it can combine columns; the ::text cast
        /// makes each result a string, so state 10 with abolished true reads as "10 true".
        /// </summary>
        static object Flow(Guid id, string expr) { return Ui.Scalar("SELECT (" + expr + ")::text FROM workflows WHERE workflow_id = @p0", id); }

        /// <summary>Runs a handler that opens modal dialogs.</summary>
        static Task Async(Form f, string method) { return Task.Run(() => Ui.Call(f, method, null, null)); }

        /// <summary>Fills the text box of the open dialog with this title and presses its OK.</summary>
        static void Fill(string title, string text)
        {
            // LastOrDefault takes the latest visible form in OpenForms with this title, so a
            // dialog opened over another with a different title is still found.
            Func<Form> top = () => Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Text == title && x.Visible);
            Ui.Until(() => top() != null);
            Ui.Run(() =>
            {
                Form d = top();
                // Every text box gets the same text; a null text leaves them as they are, which is
                // how the Color dialog is accepted unchanged.
                foreach (Control c in d.Controls) if (c is TextBox && text != null) c.Text = text;
                // Accepts an OK button captioned in either language; First throws if the dialog
                // has neither.
                d.Controls.OfType<Button>().First(b => b.Text == "OK" || b.Text == "确定").PerformClick();
            });
        }

        static void PickRow(string window, int row)
        {
            Ui.Until(() => Ui.Find(window) != null);
            Ui.Run(() =>
            {
                Form m = Ui.Find(window);
                DataGridView g = m.Controls.OfType<DataGridView>().First();
                // The picker is cleared first so that only the row given by its zero-based index
                // is taken when 确定 is pressed.
                g.ClearSelection();
                g.Rows[row].Selected = true;
                m.Controls.OfType<Button>().First(b => b.Text == "确定").PerformClick();
            });
        }

        [Fact]
        public void Watch_ShowsUnfinishedFlowsAndRefreshesEveryTenMinutes()
        {
            Form f = Open();
            // S1 to S4 are still open and must all be listed; S5 has ended and must not be.
            Assert.Subset(Col(f).ToHashSet(), new[] { S1, S2, S3, S4 }.ToHashSet());
            Assert.DoesNotContain(S5, Col(f));
            // An interval of 600000 ms is ten minutes.
            Assert.True(Ui.Run(() => Ui.Get<Timer>(f, "timeRefresh").Enabled && Ui.Get<Timer>(f, "timeRefresh").Interval == 600000));
            // A flow added after the console has loaded appears only after a refresh tick.
            Guid id = NewFlow(3, "1004_0001102");
            Ui.Call(f, "timeRefresh_Tick", null, null);
            Ui.Until(() => Col(f).Contains(id.ToString()));
        }

        [Fact]
        public void Watch_TheRefreshWaitsForItsLoad()
        {
            Form f = Open();
            Guid id = NewFlow(3, "1004_0001102");
            string db = Environment.GetEnvironmentVariable("WORKFLOW_DB");
            try
            {
                // a pool of one connection, held here: the reload waits for it
                Environment.SetEnvironmentVariable("WORKFLOW_DB", db + ";Maximum Pool Size=1");
                // This connection is built from the changed variable, so opening it takes the
                // pool's single connection while the tick's reload tries to load.
                using (Npgsql.NpgsqlConnection cn = new Npgsql.NpgsqlConnection(Common.GetConnectString()))
                {
                    cn.Open();
                    Ui.Call(f, "timeRefresh_Tick", null, null);
                    // Holding the connection for a second makes the reload wait; leaving the using
                    // block frees it, and the test then expects the new flow to show.
                    System.Threading.Thread.Sleep(1000);
                }
            }
            finally { Environment.SetEnvironmentVariable("WORKFLOW_DB", db); }
            Ui.Until(() => Col(f).Contains(id.ToString()));
        }

        [Fact]
        public void Presets_QueryTheirFlowsAndAllNeedsItsRight()
        {
            // its own flows, due 5 and 20 minutes from now (the seeded deadlines pass while the tests run)
            string in5 = NewFlow(3, "1004_0001102", 5).ToString(), in20 = NewFlow(2, "1004_0001102", 20).ToString();
            Form f = Open();
            Click(f, "btn10Minute");
            // Only group rows and the two new flows are kept: the 10-minute list is expected to
            // hold one group row first and then in5, without in20.
            Assert.Equal(new[] { "", in5 }, Col(f).Where(x => x == "" || x == in5 || x == in20));
            Click(f, "btn30Minute");
            // Column 0 of a group row carries its label.
            Assert.Contains("30分钟之内即将过期", Col(f, 0));
            Assert.Contains(in20, Col(f));
            Click(f, "btnHistory");
            Assert.Contains(S5, Col(f));
            Assert.DoesNotContain(in5, Col(f));
            Click(f, "btnNow");
            Assert.Contains(in5, Col(f));
            Assert.DoesNotContain(S5, Col(f));
            Click(f, "btnToday");
            Assert.Contains(in5, Col(f));
            Assert.DoesNotContain(S3, Col(f));
            Click(f, "btnErrand");
            Assert.Contains(in5, Col(f));
            Assert.DoesNotContain(S5, Col(f));
            Click(f, "btnAll");
            Assert.Subset(Col(f).ToHashSet(), new[] { in5, S5 }.ToHashSet());
            // A second console for another account has no right to the all-flows list, and the
            // refusal message is expected.
            Click(Open("1001_0001102"), "btnAll");
            Ui.Say("你没有此操作的权限：workflow_manage.AllFlow");
        }

        [Fact]
        public void ByDayAndByDateRange()
        {
            string today = AppliedDaysAgo(0), yesterday = AppliedDaysAgo(1), twoDaysAgo = AppliedDaysAgo(2);
            Form f = Open();
            // Setting the apply date is expected to reload the grid with that day's flows only,
            // leaving out today's.
            Ui.Run(() => Ui.Get<DateTimePicker>(f, "dateApply").Value = DateTime.Today.AddDays(-1));
            Assert.Contains(yesterday, Col(f));
            Assert.DoesNotContain(today, Col(f));
            // The date-range dialog is given the same day two days back as start and end, a range
            // of one day.
            Ui.Call(f, "linkLabel1_LinkClicked", null, null);
            Ui.Run(() =>
            {
                Form d = Ui.Find("frmDateBound");
                Ui.Get<DateTimePicker>(d, "dateStart").Value = DateTime.Today.AddDays(-2);
                Ui.Get<DateTimePicker>(d, "dateEnd").Value = DateTime.Today.AddDays(-2);
                Ui.Get<Button>(d, "btnSubmit").PerformClick();
            });
            Assert.Contains(twoDaysAgo, Col(f));
            Assert.DoesNotContain(yesterday, Col(f));
        }

        [Fact]
        public async Task ByPersonCompanyBusinessAndCategory()
        {
            Form f = Open();
            Ui.Call(f, "linkXG_LinkClicked", null, null);
            DelegatesTests.Pick("王五");
            // The person filter for 王五 keeps S1, S3 and S4, whose handlers include him, and leaves
            // out S2.
            Assert.Subset(Col(f).ToHashSet(), new[] { S1, S3, S4 }.ToHashSet());
            Assert.DoesNotContain(S2, Col(f));
            Ui.Call(f, "linkCompany_LinkClicked", null, null);
            // Row 1 of the picker is a company that S2 has and S3 lacks; the assertions below
            // depend on that order.
            PickRow("frmQueryMerchandise", 1);
            Assert.Contains(S2, Col(f));
            Assert.DoesNotContain(S3, Col(f));
            Task t = Async(f, "linkBusiness_LinkClicked");
            Ui.Until(() => Ui.Find("frmFlowType") != null);
            Ui.Run(() =>
            {
                Form b = Ui.Find("frmFlowType");
                ListBox l = Ui.Get<ListBox>(b, "listBusiness");
                // The business is chosen by its ID "4" rather than by its position in the list.
                l.SelectedItem = l.Items.Cast<BusinessInfo>().First(x => x.ID == "4");
                Ui.Get<Button>(b, "btnSubmit").PerformClick();
            });
            await t;
            Assert.Contains(S3, Col(f));
            Assert.DoesNotContain(S2, Col(f));
            Ui.Call(f, "linkType_LinkClicked", null, null);
            // Row 0 of the category picker is expected to leave out S3.
            PickRow("frmQueryMerchandise", 0);
            Assert.DoesNotContain(S3, Col(f));
        }

        [Fact]
        public void ByCompany_MeasuresTimeLeftAtItsOwnQuery()
        {
            // This flow's node deadline passed 30 minutes ago.
            Guid late = NewFlow(2, "1003_0001102", -30);
            Form f = Open();
            // the last query that took the server's time was two hours ago
            SetServerTime(f, (DateTime)Ui.Scalar("SELECT localtimestamp - interval '2 hours'"));
            Ui.Call(f, "linkCompany_LinkClicked", null, null);
            PickRow("frmQueryMerchandise", 0);
            int row = Select(f, late);
            // Measured from the pinned time two hours back, the deadline would still be 90 minutes
            // away; column 3 is expected to read expired, so the company query measures from its
            // own query time.
            Assert.Equal("流程已过期", Ui.Run(() => G(f)[row, 3].Value + ""));
        }

        [Fact]
        public void MoreSearch_NeedsAConditionHonoursTheTickedOnesAndSaysWhenNothingIsFound()
        {
            string yesterday = AppliedDaysAgo(1), twoDaysAgo = AppliedDaysAgo(2);
            Form f = Open();
            Ui.Call(f, "linkMore_LinkClicked", null, null);
            Form m = Ui.Find("frmMoreSearch");
            // Pressing submit with no box ticked is expected to be refused with a message.
            Ui.Run(() => Ui.Get<Button>(m, "btnSubmit").PerformClick());
            Ui.Say("啥条件也不选,点什么确定!");
            Ui.Run(() => { Ui.Get<CheckBox>(m, "chbCompany").Checked = true; Ui.Get<Button>(m, "btnCompany").PerformClick(); });
            PickRow("frmQueryMerchandise", 1);
            Ui.Run(() => Ui.Get<Button>(m, "btnSubmit").PerformClick());
            Ui.Until(() => Col(f).Contains(S2) && !Col(f).Contains(S3));
            // Day -1 finds yesterday's flow; day 365 finds nothing, and the grid is expected to
            // keep yesterday's rows with the "not found" message.
            foreach (int days in new[] { -1, 365 })
            {
                Ui.Call(f, "linkMore_LinkClicked", null, null);
                m = Ui.Find("frmMoreSearch");
                Ui.Run(() => { Ui.Get<CheckBox>(m, "chbCompany").Checked = true; Ui.Get<Button>(m, "btnCompany").PerformClick(); });
                PickRow("frmQueryMerchandise", 1);
                Ui.Run(() =>
                {
                    // the company picked and then unticked does not count
                    Ui.Get<CheckBox>(m, "chbCompany").Checked = false;
                    Ui.Get<CheckBox>(m, "chbDate").Checked = true;
                    Ui.Get<DateTimePicker>(m, "dateBegin").Value = Ui.Get<DateTimePicker>(m, "dateEnd").Value = DateTime.Today.AddDays(days);
                    Ui.Get<Button>(m, "btnSubmit").PerformClick();
                });
            }
            Ui.Say("未找到相关流程");
            Ui.Until(() => Col(f).Contains(yesterday) && !Col(f).Contains(twoDaysAgo));
        }

        [Fact]
        public void MoreSearch_GivesTheConsoleBackWhenTheQueryFails()
        {
            Form f = Open();
            Ui.Call(f, "linkMore_LinkClicked", null, null);
            Form m = Ui.Find("frmMoreSearch");
            Ui.Scalar("ALTER TABLE small_types RENAME TO small_types_gone");   // the query then fails
            try
            {
                Ui.Run(() => { Ui.Get<CheckBox>(m, "chbDate").Checked = true; Ui.Get<Button>(m, "btnSubmit").PerformClick(); });
                // After the failed query the console must be usable again: grid enabled, busy
                // picture hidden and the preset buttons enabled.
                Ui.Until(() => G(f).Enabled && !Ui.Get<PictureBox>(f, "pictureBox1").Visible && Ui.Get<Button>(f, "btnNow").Enabled);
            }
            finally { Ui.Scalar("ALTER TABLE small_types_gone RENAME TO small_types"); }
            // The shown error is expected to name the renamed table.
            Ui.Say("small_types");
        }

        [Fact]
        public void Open_ReadOnlyUnlessTheAdminHandlesTheFlow()
        {
            Guid mine = NewFlow(1, Admin);
            Form f = Open();
            // S1 belongs to another handler, so its window is expected to open without the approve
            // button.
            Select(f, S1);
            Ui.Call(f, "clickEvent_DoubleClick", null, null);
            Form w = Ui.Find("frmWorkflow");
            Assert.False(Ui.Run(() => Ui.Get<Button>(w, "btnApply").Visible));
            Ui.Run(() => w.Close());
            // This flow's current handler is the admin, so both approve and return are expected.
            Select(f, mine);
            Ui.Call(f, "clickEvent_DoubleClick", null, null);
            w = Ui.Find("frmWorkflow");
            Assert.True(Ui.Run(() => Ui.Get<Button>(w, "btnApply").Visible && Ui.Get<Button>(w, "btnReject").Visible));
            // its approval and return can tell the admins
            Assert.NotNull(Ui.Get<Del_TwoParam>(w, "SendAdminInfo"));
        }

        [Fact]
        public void Remind_TheCurrentHandlersByTextInstantMessageAndPopUp()
        {
            // A value starting with <@Many> and listing jids each ended by $ gives the flow two
            // current handlers.
            Guid id = NewFlow(2, "<@Many>1003_0001102$1004_0001102$");
            // The flow's number is built from its id column, so it is unique for the check of the
            // message text.
            Ui.Scalar("UPDATE workflows SET wf_sign = 'LC-R' || id WHERE workflow_id = @p0", id);
            // Only notices written after this id are counted; COALESCE gives 0 when the table is
            // empty.
            object last = Ui.Scalar("SELECT COALESCE(max(id), 0) FROM notices");
            Form f = Open();
            Select(f, id);
            // Each of the three reminder handlers is expected to write one notice per handler.
            foreach (string m in new[] { "MenuPhoneMessage_Click", "MenuInstantMessaging_Click", "menuMessageBox_Click" })
                Ui.Call(f, m, null, null);
            // Six rows, one per kind and handler, sorted by kind and then by jid; left(jid, 4)
            // keeps only the start of each jid.
            Assert.Equal("Admins 1003,Admins 1004,MessageQQ 1003,MessageQQ 1004,短信 1003,短信 1004",
                Ui.Scalar("SELECT string_agg(kind || ' ' || left(jid, 4), ',' ORDER BY kind, jid) FROM notices WHERE id > @p0", last));
            // the instant message reads as a reminder of the admin for the flow's number
            Assert.Equal(2L, Ui.Scalar("SELECT count(*) FROM notices WHERE id > @p0 AND kind = 'MessageQQ' AND text = '流程管理员钱七提醒：编号为：' || @p1 || '的流程待你处理，请尽快处理。'",
                last, Flow(id, "wf_sign")));
        }

        [Fact]
        public void Reroute_MovesTheNodeAndClosesTheConsole()
        {
            Form f = Open();
            Select(f, S3);
            // S3 has two handlers, so rerouting is refused.
            Ui.Call(f, "MenuRouting_Click", null, null);
            Ui.Say("多送达人时，不能使用此功能");
            Guid id = NewFlow(1, "1003_0001102");
            Click(f, "btnNow");
            // The new flow has one handler, so the reroute picker opens for it.
            Select(f, id);
            Ui.Call(f, "MenuRouting_Click", null, null);
            Click(f, "btnHistory");   // the grid is rebuilt while the picker is open
            DelegatesTests.Pick("李四");
            Ui.Say("节点路由成功！");
            // The flow and its monitoring row both move to the picked handler's jid.
            Assert.Equal("1002_0001102", Flow(id, "currently_person"));
            Assert.Equal("1002_0001102", Ui.Scalar("SELECT work_person FROM workflow_monitoring WHERE workflow_id = @p0", id.ToString()));
            // A successful reroute is expected to close the console.
            Assert.Null(Ui.Find("frmAdmin"));
        }

        [Fact]
        public async Task Abolish_AfterTheReasonOnly()
        {
            Guid id = NewFlow(2, "1003_0001102");
            Form f = Open();
            Select(f, id);
            Task t = Async(f, "MenuAbolish_Click");
            Ui.Until(() => Ui.Find("frmReviewIdea") != null);
            // Closing the reason dialog without an answer must leave the flow at state 0.
            Ui.Run(() => Ui.Find("frmReviewIdea").Close());
            await t;
            Assert.Equal("0", Flow(id, "state"));
            t = Async(f, "MenuAbolish_Click");
            Fill("审核意见", "重复申请");
            await t;
            // With a reason the flow goes to state 10 and is marked abolished.
            Assert.Equal("10 true", Flow(id, "state || ' ' || abolished"));
            Assert.Equal(true, Ui.Scalar("SELECT is_end FROM workflow_monitoring WHERE workflow_id = @p0", id.ToString()));
            // The abolished flow is expected to leave both the current list and the all-flows
            // list.
            Assert.DoesNotContain(id.ToString(), Col(f));
            Click(f, "btnAll");
            Assert.DoesNotContain(id.ToString(), Col(f));
        }

        [Fact]
        public async Task MoveDeadline_ByWholeMinutes()
        {
            Guid id = NewFlow(2, "1003_0001102");
            Form f = Open();
            Select(f, id);
            Task t = Async(f, "MenuTime_Click");
            // Non-integer text is refused with a message before any reason is asked.
            Fill("请输入时长(分钟)", "半小时");
            await t;
            Ui.Say("输入的不是整数!");
            t = Async(f, "MenuTime_Click");
            Fill("请输入时长(分钟)", "30");
            Fill("审核意见", "延期");
            await t;
            // NewFlow set the deadlines at 60 and 120 minutes after apply; adding 30 moves both,
            // to 90 minutes (01:30:00) and 150 minutes (02:30:00).
            Assert.Equal("01:30:00 02:30:00", Flow(id, "(product_manager_datetime - apply_datetime) || ' ' || (end_datetime - apply_datetime)"));
            // The monitoring end time must match the flow's new end, cut to whole seconds.
            Assert.Equal(Flow(id, "date_trunc('second', end_datetime)"), Ui.Scalar("SELECT end_time::timestamp::text FROM workflow_monitoring WHERE workflow_id = @p0", id.ToString()));
        }

        [Fact]
        public async Task MoveDeadline_ShowsTheServersError()
        {
            Guid id = NewFlow(2, "1003_0001102");
            Form f = Open();
            Select(f, id);
            // Renaming the table makes the server-side change fail after both dialogs were
            // answered.
            Ui.Scalar("ALTER TABLE workflow_admin_log RENAME TO workflow_admin_log_gone");   // the server call then fails
            try
            {
                Task t = Async(f, "MenuTime_Click");
                Fill("请输入时长(分钟)", "30");
                Fill("审核意见", "延期");
                await t;
            }
            finally { Ui.Scalar("ALTER TABLE workflow_admin_log_gone RENAME TO workflow_admin_log"); }
            Ui.Say("workflow_admin_log");
            // The server's error must not be reported as an input error.
            Assert.DoesNotContain("输入的不是整数!", Ui.Messages);
        }

        [Fact]
        public void StopMonitoring()
        {
            Guid id = NewFlow(1, "1003_0001102");
            Form f = Open();
            Select(f, id);
            Ui.Call(f, "MenuStop_Click", null, null);
            Ui.Say("停止成功！");
            // Stopping only ends the monitoring row; is_end becomes true.
            Assert.Equal(true, Ui.Scalar("SELECT is_end FROM workflow_monitoring WHERE workflow_id = @p0", id.ToString()));
        }

        [Fact]
        public async Task ClearJointHandlers_OnlyForSeveral()
        {
            Guid id = NewFlow(2, "<@Many>1003_0001102$1004_0001102$");
            // is_more_work still names one handler left to approve, which is what Clear empties.
            Ui.Scalar("UPDATE workflows SET is_more_work = '<@Many>1003_0001102$' WHERE workflow_id = @p0", id);
            Form f = Open();
            // S1 has a single handler, so clearing is refused.
            Select(f, S1);
            Ui.Call(f, "ToolStripMenuItem_Clear_Click", null, null);
            Ui.Say("此功能只适合多送达人");
            Select(f, id);
            Task t = Async(f, "ToolStripMenuItem_Clear_Click");
            Fill("审核意见", "重新会签");
            await t;
            Ui.Say("操作成功!");
            Assert.Equal("", Flow(id, "is_more_work"));
        }

        [Fact]
        public async Task Mark_WithAColouredNoteUnderFiftyCharacters()
        {
            Guid id = NewFlow(1, "1003_0001102");
            Form f = Open();
            int row = Select(f, id);
            Task t = Async(f, "MenuItem_Sign_Click");
            // A note of exactly 50 characters is refused, so notes must be shorter.
            Fill("请输入标记内容:", new string('长', 50));
            await t;
            Ui.Say("内容请控制在50个字之内");
            t = Async(f, "MenuItem_Sign_Click");
            Fill("请输入标记内容:", "催办");
            // The Color dialog is accepted without a change.
            Fill("Color", null);
            await t;
            // The note is stored with the admin's jid as the marker.
            Assert.Equal("催办 1005_0001102", Ui.Scalar("SELECT remark || ' ' || workperson FROM workflow_colors WHERE wfguid = @p0", id.ToString()));
            // The marker's text also becomes the tooltip of the flow's row.
            Assert.Equal("催办", Ui.Run(() => G(f)[row, 0].ToolTipText));
        }

        [Fact]
        public void ViewMonitored_PaintsTheRowsAndNamesTheRecipients()
        {
            Form f = Open();
            Click(f, "btnNow");   // with group rows
            Ui.Call(f, "MenuItem_View_Click", null, null);
            int row = Select(f, S3);
            // Monitored rows are expected to be painted pure red in column 0.
            Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0), Ui.Run(() => ((SourceGrid.Cells.Views.Cell)G(f)[row, 0].View).BackColor));
            // The tooltip lists the recipients, one per line after the heading.
            Assert.Equal("接受消息的人是：\n王五\n赵六", Ui.Run(() => G(f)[row, 0].ToolTipText));
        }

        static void SetServerTime(Form f, DateTime t)
        {
            // Reflection writes the private _serverTime field, so the tests measure time left
            // against a fixed moment instead of the clock.
            Ui.Run(() => typeof(frmAdmin).GetField("_serverTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, t));
        }

        [Fact]
        public void DataSourceSort_GroupsByMinutesLeftAtTheServerTime()
        {
            Form f = Open();
            DateTime server = new DateTime(2030, 1, 1, 10, 0, 0);
            SetServerTime(f, server);
            WorkflowObjectList l = new WorkflowObjectList();
            // Deadlines at -3, 20, 45, 5 and 12 minutes from the pinned 10:00.
            foreach (int m in new[] { -3, 20, 45, 5, 12 })
                l.Add(new WorkflowObject { ID = m + "", WorkflowType = 1, Enddatetime = server.AddMinutes(m).ToString() });
            WorkflowObjectList r = (WorkflowObjectList)Ui.Call(f, "DataSourceSort", l);
            // Expected: most time left first, with 30sign before those due within 30 minutes,
            // 10sign before those within 10 and gqsign before the overdue ones; so 45, then 20 and
            // 12, then 5, then -3.
            Assert.Equal("45 30sign 20 12 10sign 5 gqsign -3", string.Join(" ", r.Select(o => o.ID)));
        }

        /// <summary>
        /// Each row gives type, state, the deadline property set to 30 minutes after server time,
        /// and the expected minutes; rows with no property expect fixed values of 100, -1 or 0 for
        /// that state.
        /// </summary>
        [Theory]
        [InlineData(0, 0, "ProductManagerdatetime", 30), InlineData(0, 1, "GeneralManagerdatetime", 30), InlineData(0, 3, "Financingdatetime", 30)]
        [InlineData(0, 5, "Enddatetime", 30), InlineData(0, 4, "", 100), InlineData(0, 7, "", -1)]
        [InlineData(1, 0, "Enddatetime", 30), InlineData(1, 2, "", 100), InlineData(1, 1, "", -1)]
        [InlineData(2, 0, "ProductManagerdatetime", 30), InlineData(2, 1, "Enddatetime", 30), InlineData(2, 4, "", 100), InlineData(2, 3, "", -1)]
        [InlineData(3, 1, "GeneralManagerdatetime", 30), InlineData(3, 3, "Enddatetime", 30), InlineData(3, 2, "", 100), InlineData(3, 5, "", -1)]
        [InlineData(3, 9, "", 0)]
        public void ResidualTime_ReadsTheDeadlineOfTheState(int type, int state, string field, double minutes)
        {
            Form f = Open();
            DateTime server = new DateTime(2030, 1, 1, 10, 0, 0);
            SetServerTime(f, server);
            WorkflowObject o = new WorkflowObject { WorkflowType = type, State = state };
            // Only the named property gets a value, so the result shows which deadline each type
            // and state reads.
            if (field != "") typeof(WorkflowObject).GetProperty(field).SetValue(o, server.AddMinutes(30).ToString());
            // Compared to three decimal places, since the result is a double.
            Assert.Equal(minutes, ((frmAdmin)f).ResidualTime(o), 3);
        }

        [Fact]
        public void SetRights_KeepsTheAdminsCompaniesAndBusinesses()
        {
            Form f = Open();
            WorkflowObjectList all = new WorkflowObjectList();
            // Each item is "id company business".
            foreach (string s in new[] { "1 A 2", "2 A 3", "3 B 2", "4 B 4" })
                all.Add(new WorkflowObject { ID = s.Split(' ')[0], CompanyID = s.Split(' ')[1], BusinessID = s.Split(' ')[2] });
            Func<string[], string> rights = scopes =>
            {
                AdminsList a = new AdminsList();
                // Each scope is "company businessrights".
                foreach (string s in scopes) a.Add(new Admins { Companyid = s.Split(' ')[0], Businessrights = s.Split(' ')[1] });
                return string.Join(",", ((WorkflowObjectList)Ui.Call(f, "SetRights", all, a)).Select(o => o.ID));
            };
            // Company A with -1 keeps all of A's businesses: flows 1 and 2.
            Assert.Equal("1,2", rights(new[] { "A -1" }));
            // "all 4" takes business 4 of any company (flow 4), then "B 2" adds flow 3; the result
            // follows the order of the scopes.
            Assert.Equal("4,3", rights(new[] { "all 4", "B 2" }));
            // "B 9" matches nothing, then "all -1" keeps every flow; no scopes at all give an
            // empty list.
            Assert.Equal("1,2,3,4", rights(new[] { "B 9", "all -1" }));
            Assert.Equal("", rights(new string[0]));
        }

        [Fact]
        public void FormBase_RaisesMouseAndFocusEvents()
        {
            string raised = Ui.Run(() =>
            {
                string s = "";
                using (UIClass.MyForm m = new UIClass.MyForm())
                {
                    m.MouseMove += delegate { s += "move "; };
                    m.MouseLeave += delegate { s += "leave "; };
                    m.GotFocus += delegate { s += "got "; };
                    m.LostFocus += delegate { s += "lost"; };
                    // The protected On* methods are called by reflection; only OnMouseMove takes
                    // MouseEventArgs, and each event is expected to fire once, in this order.
                    foreach (string on in new[] { "OnMouseMove", "OnMouseLeave", "OnGotFocus", "OnLostFocus" })
                        typeof(UIClass.MyForm).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(m, new object[] { on == "OnMouseMove" ? new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0) : EventArgs.Empty });
                }
                return s;
            });
            Assert.Equal("move leave got lost", raised);
        }
    }
}
