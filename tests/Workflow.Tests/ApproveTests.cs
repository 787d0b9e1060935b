/*
 * Runs flows from start to end through each handler's window: Step reads a short code such as
 * "李四>王五", opens the flow for that user, presses approve or return and answers the reason dialog,
 * then waits for the window to close. After the steps the tests check the workflows row, the
 * states in review_log, the instance and monitoring rows and the admin's notices. Helpers from the
 * other test classes open new flows, pick recipients and start them. The last two tests call
 * GetCurrperson and FlowState.GetWorkFlowApplyEvent directly for joint approvals and per-state
 * events.
 */
using System;
using System.Windows.Forms;
using PurchaseApplyObject;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>Approving, returning and closing flows, each opened from its handler's flow list.</summary>
    [Collection("ui")]
    public class ApproveTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes each instance after its test, so this runs after every test.
        /// </summary>
        public void Dispose() { Ui.CloseAll(); }

        /// <summary>
        /// Turns a seeded user name into the jid that the flow lists and rights use.
        /// </summary>
        static string Jid(string name) { return (string)Ui.Scalar("SELECT jid FROM users WHERE name = @p0", name); }

        static Form Open(string sign, string name) { return ListTests.OpenFlow(Jid(name), sign); }

        /// <summary>Clicks without waiting, as the button opens modal dialogs.</summary>
        internal static void Press(Form f, string button)
        {
            // BeginInvoke queues the click and returns at once, so the test can answer the modal
            // dialog the click opens instead of blocking on it.
            Ui.Run(() => f.BeginInvoke((Action)Ui.Get<Button>(f, button).PerformClick));
        }

        internal static void Idea(string text)
        {
            // Waits for the reason dialog, types the comment and submits it.
            Ui.Until(() => Ui.Find("frmReviewIdea") != null);
            Ui.Run(() =>
            {
                Form d = Ui.Find("frmReviewIdea");
                Ui.Get<TextBox>(d, "textIdea").Text = text;
                Ui.Get<Button>(d, "btnSubmit").PerformClick();
            });
        }

        /// <summary>
        /// One step: "李四>王五" approves to 王五 ("赵六>" with the recipient set), "王五<" returns to the previous
        /// node, "李四^" to the starter; the starter 张三 resubmits without a comment.
        /// </summary>
        static void Step(string sign, string step)
        {
            // The first two characters are the user's name and the third is the action; "王五<"
            // opens 王五's window and takes the return branch.
            Form f = Open(sign, step.Substring(0, 2));
            if (step[2] == '>')
            {
                // Characters after '>' name the recipient to pick before approving.
                if (step.Length > 3) FlowTests.Quick(f, step.Substring(3));
                Press(f, "btnApply");
                if (!step.StartsWith("张三")) Idea("同意");
            }
            else
            {
                // The return asks whether to go back one node or to the starter; '<' answers No
                // and '^' answers Yes, queued before the press so the question finds its answer.
                Ui.Answers.Enqueue(step[2] == '<' ? DialogResult.No : DialogResult.Yes);
                Press(f, "btnReject");
                Idea("请修改");
            }
            // The window closing marks the step as done.
            Ui.Until(() => f.IsDisposed);
        }

        static string Start(string business, string to = "李四")
        {
            Form f = FlowTests.OpenNew(business);
            FlowTests.Quick(f, to);
            string sign = FlowTests.Start(f);
            Ui.Until(() => f.IsDisposed);
            return sign;
        }

        /// <summary>张三 starts a flow of business 3 to 李四 and 王五 together; returns its number.</summary>
        internal static string StartJoint()
        {
            Form f = FlowTests.OpenNew("3");
            // The query button opens the picker, where both co-approvers are chosen together.
            Ui.Run(() => Ui.Get<Button>(f, "btnQuery").PerformClick());
            DelegatesTests.Pick("李四", "王五");
            string sign = FlowTests.Start(f);
            Ui.Until(() => f.IsDisposed);
            return sign;
        }

        /// <summary>李四 opens the flow twice, as in two programs of his.</summary>
        static Form[] OpenTwice(string sign)
        {
            Form a = Open(sign, "李四");
            // The frmWorkflow entry is removed before the second Open, so both windows are open at
            // once.
            OnlyInstantiated._OnlyList.Remove("frmWorkflow");
            return new[] { a, Open(sign, "李四") };
        }

        /// <summary>
        /// The review states in log order, comma-joined; + "" turns a null result into "".
        /// </summary>
        static string Steps(string sign) { return FlowTests.Row(sign, "(SELECT string_agg(state::text, ',' ORDER BY id) FROM review_log r WHERE r.workflow_id = w.workflow_id)") + ""; }

        /// <summary>
        /// For "3" the start logs 0, 李四&gt;王五 1, 王五&lt; 11, 李四&gt;王五 1 and 王五&gt; 3, giving
        /// "0,1,11,1,3" and end state 3.
        /// </summary>
        [Theory]
        [InlineData("2", "李四^ 张三>李四 李四>", "0,2,0,1", 1)]
        [InlineData("3", "李四>王五 王五< 李四>王五 王五>", "0,1,11,1,3", 3)]
        [InlineData("4", "李四>王五 王五>赵六 赵六< 王五>赵六 赵六>", "0,1,3,13,3,5", 5)]
        [InlineData("5", "李四>王五 王五>赵六 赵六> 钱七< 赵六> 钱七>", "0,1,3,5,16,5,7", 7)]
        public void EachKind_StartToEndWithOneReturn(string business, string steps, string log, int end)
        {
            string sign = Start(business);
            foreach (string s in steps.Split(' ')) Step(sign, s);
            Assert.Equal(log, Steps(sign));
            Assert.Equal(end, FlowTests.Row(sign, "state"));
            // Each finished flow is expected to have currently_person 1001_0001102.
            Assert.Equal("1001_0001102", FlowTests.Row(sign, "currently_person"));
            Assert.Equal(true, FlowTests.Row(sign, "(SELECT completed FROM workflow_instances i WHERE i.instance_id = w.workflow_id)"));
            Assert.Equal(true, FlowTests.Row(sign, "(SELECT is_end FROM workflow_monitoring m WHERE m.workflow_id = w.workflow_id::text)"));
            // the admin was told of the approvals
            Assert.True((long)FlowTests.Row(sign, "(SELECT count(*) FROM notices n WHERE n.jid = '1005_0001102' AND n.text LIKE '%批准了编号为：' || w.wf_sign || '%')") > 0);
        }

        [Fact]
        public void Purchase_ApprovedReturnedOnceAndApprovedToTheEnd()
        {
            // 孙八's purchase request: 铝板 of 李四's products, with a loan of 25
            PurchaseApplyObject.PurchaseApply p = PurchaseApplyObject.PurchaseApply.Init();
            // The loan of 25 equals 10 units at 2.5, the product's Summoney.
            p.Startperson = "2001_0001205"; p.Companyid = "0001205"; p.Startdatet = DateTime.Now; p.MonyCount = 25;
            p.ProductsDetails.Add(new Products
            {
                Sign1 = Guid.NewGuid().ToString(), Productid = "P003", ProductName = "铝板", Material = "6061", Normse = "2mm", Origin = "南山",
                Supplierid = 3, SupplierName = "丙化工有限公司", Remark = "", Purchasecount = "10", Oneprice = "2.5", Twoprice = "0", Summoney = 25, Amount = 25,
                Paymentid = "1", PaymentName = "预付", Transportid = 1, TransportName = "汽运", Arrivatime = DateTime.Today, Paywayid = 2,
                PayWayName = "电汇", Place = "", ArrivalCount = "0", ArrivalPrice = "0", PandianCount = "0", YiFuMoney = "0", Motiveid = 1, MotiveName = "正常备货"
            });
            // Saving yields the order id that the flow attaches and the checks below query.
            string order = p.Save().Ordersid;
            Form f = FlowTests.OpenNew("1", "2001_0001205");
            AttachTests.AddOrder(f, order);
            FlowTests.Quick(f, "李四");
            string sign = FlowTests.Start(f);
            Ui.Until(() => f.IsDisposed);
            foreach (string s in "李四>王五 王五< 李四>王五 王五>赵六".Split(' ')) Step(sign, s);
            // node 4 makes the loan bill for the order, then approves to the cashier
            f = Open(sign, "赵六");
            Press(f, "btnApply");
            // At this node approving first opens the cheque dialog, which must be submitted before
            // the reason dialog.
            Ui.Until(() => Ui.Find("frmCheque") != null);
            Ui.Run(() => Ui.Get<Button>(Ui.Find("frmCheque"), "btnSubmit").PerformClick());
            Idea("同意");
            Ui.Until(() => f.IsDisposed);
            Step(sign, "钱七>");
            // The return from node 2 logs 14 here, where business 3 in the theory logs 11.
            Assert.Equal("0,1,14,1,3,5,7", Steps(sign));
            Assert.Equal(7, FlowTests.Row(sign, "state"));
            Assert.Equal(1, Ui.Scalar("SELECT state FROM purchase_orders WHERE ordersid = @p0", order));
            // One record per review of the order, in order, including the return.
            Assert.Equal("CHZ1,CW-1,CHZ1,CW1,YXZJ1,CHUNA1", Ui.Scalar("SELECT string_agg(rolevalue || sign1, ',' ORDER BY id) FROM purchase_apply_records WHERE ordersid = @p0", order));
            // The pay bill made for the order is expected to be stored encrypted.
            Assert.Equal(true, Ui.Scalar("SELECT b.is_encrypt FROM pay_bills b JOIN pay_bill_mappings m ON m.signid = b.signid WHERE m.fkid = @p0", order));
        }

        [Fact]
        public void Close_TheBusinesssClosingNodeEndsTheFlowWithoutRecipient()
        {
            // Business 11 has a closing node: one approval ends it without a recipient and logs
            // 10.
            string sign = Start("11");
            Step(sign, "李四>");
            Assert.Equal("0,10", Steps(sign));
            Assert.Equal(true, FlowTests.Row(sign, "(SELECT completed FROM workflow_instances i WHERE i.instance_id = w.workflow_id)"));
        }

        [Fact]
        public void BackSteps_StoreThePreviousNodeAndItsHandler()
        {
            string sign = Start("5");
            foreach (string s in "李四>王五 王五>赵六 赵六> 钱七< 赵六<".Split(' ')) Step(sign, s);
            // 16 then 15: stored as node 4 (3), then node 3 (1), handed to whoever approved into it
            Assert.Equal(1, FlowTests.Row(sign, "state"));
            Assert.Equal("1003_0001102", FlowTests.Row(sign, "currently_person"));
            // a third step back after two in a row: the review log's forward path gives node 2's handler
            Step(sign, "王五<");
            Assert.Equal(0, FlowTests.Row(sign, "state"));
            Assert.Equal("1002_0001102", FlowTests.Row(sign, "currently_person"));
            Assert.Equal("0,1,3,5,16,15,14", Steps(sign));
            Assert.Equal("Node2", FlowTests.Row(sign, "(SELECT state FROM workflow_instances i WHERE i.instance_id = w.workflow_id)"));
        }

        [Fact]
        public void ReviewLog_ShowsEachStepInOrder()
        {
            string sign = Start("3");
            foreach (string s in "李四>王五 王五^".Split(' ')) Step(sign, s);
            Form f = Open(sign, "张三");
            Ui.Run(() => Ui.Get<Button>(f, "btnLog").PerformClick());
            Form log = Ui.Find("frmReviewLog");
            string rows = Ui.Run(() =>
            {
                string r = "";
                // Each row reads as person, action, comment.
                foreach (DataGridViewRow row in Ui.Get<DataGridView>(log, "dataLog").Rows) r += row.Cells[0].Value + ":" + row.Cells[1].Value + ":" + row.Cells[2].Value + ";";
                return r;
            });
            // The starter's submit has an empty comment.
            Assert.Equal("张三 (采购部):提交:;李四 (采购部):批准:同意;王五 (财务部):退回申请人:请修改;", rows);
        }

        [Fact]
        public void JointApproval_ParkedUntilAllHaveApproved()
        {
            string sign = StartJoint();
            Step(sign, "李四>赵六");
            // After the first co-approver the flow stays at state 0 and logs 9.
            Assert.Equal(0, FlowTests.Row(sign, "state"));
            // is_more_work keeps only the co-approver still to approve, and more_work_mapping
            // stores the recipient 李四 chose, ended by '#'.
            Assert.Equal("<@Many>1002_0001102$", FlowTests.Row(sign, "is_more_work"));
            Assert.Equal("1004_0001102#", FlowTests.Row(sign, "more_work_mapping"));
            Assert.Equal("0,9", Steps(sign));

            // 王五 sees who approved and whom each chose
            Form f = Open(sign, "王五");
            Ui.Run(() => Ui.Get<Button>(f, "btnWorkState").PerformClick());
            Form state = Ui.Find("frmWorkState");
            Assert.Equal("李四 (采购部):已批准:赵六 (总经办);王五 (财务部):未批准:;", Ui.Run(() =>
            {
                string r = "";
                foreach (DataGridViewRow row in Ui.Get<DataGridView>(state, "dataLog").Rows) r += row.Cells[0].Value + ":" + row.Cells[1].Value + ":" + row.Cells[2].Value + ";";
                return r;
            }));
            Ui.Run(() => state.Close());
            // the last co-approver takes the recipient the first one chose; the flow moves on
            Press(f, "btnApply");
            Idea("同意");
            Ui.Until(() => f.IsDisposed);
            Assert.Equal(1, FlowTests.Row(sign, "state"));
            // The flow goes to the recipient the first co-approver chose and the pending list is
            // emptied.
            Assert.Equal("1004_0001102", FlowTests.Row(sign, "currently_person"));
            Assert.Equal("", FlowTests.Row(sign, "is_more_work"));
        }

        [Fact]
        public void Refusals_NoRecipientNoRightAndAStaleApproval()
        {
            string sign = Start("3");
            Form[] ab = OpenTwice(sign);
            Form a = ab[0], b = ab[1];
            Press(a, "btnApply");
            // Approving without a recipient is refused and the approve button stays enabled.
            Ui.Say("请选择送达人！");
            Assert.True(Ui.Run(() => Ui.Get<Button>(a, "btnApply").Enabled));
            FlowTests.Quick(a, "王五");
            Press(a, "btnApply");
            Idea("同意");
            Ui.Until(() => a.IsDisposed);
            // the second window still shows node 2: the flow no longer waits for that event
            FlowTests.Quick(b, "王五");
            Press(b, "btnApply");
            Idea("再次同意");
            // The second window still offers node 2's approval, which the flow's state machine
            // rejects in Node3; the log is unchanged.
            Ui.Say("is not accepted in state \"Node3\"");
            Assert.Equal("0,1", Steps(sign));

            // 李四 sends a flow to 张三, who has no right to approve at node 2
            Form n = FlowTests.OpenNew("3", "1002_0001102");
            FlowTests.Quick(n, "张三");
            sign = FlowTests.Start(n);
            Form c = Open(sign, "张三");
            FlowTests.Quick(c, "王五");
            Press(c, "btnApply");
            // 张三 lacks the node-2 right, so the flow stays at state 0.
            Ui.Say("你没有此操作的权限：workflow.TwoNodeApply");
            Assert.Equal(0, FlowTests.Row(sign, "state"));
        }

        [Fact]
        public void Return_RefusedByTheFlowKeepsTheWindowAndTellsNoOne()
        {
            string sign = Start("3");
            Form[] ab = OpenTwice(sign);
            Press(ab[0], "btnReject");
            Idea("请修改");
            Ui.Until(() => ab[0].IsDisposed);
            // the flow is back with 张三: the second window's return is not accepted
            Form b = ab[1];
            bool done = false;
            // The window stays open after a refused return, so the flag replaces waiting for it to
            // close.
            Ui.Run(() => b.BeginInvoke((Action)(() => { Ui.Get<Button>(b, "btnReject").PerformClick(); done = true; })));
            Idea("再次退回");
            Ui.Say("is not accepted in state");
            Ui.Until(() => done);
            Assert.False(b.IsDisposed);
            // Only the first, accepted return notified the admin: exactly one notice.
            Assert.Equal(1L, FlowTests.Row(sign, "(SELECT count(*) FROM notices n WHERE n.jid = '1005_0001102' AND n.text LIKE '%退回了编号为：' || w.wf_sign || '%')"));
        }

        /// <summary>The handlers still to approve a joint step, as the monitoring stores them: whole jids, one ending another.</summary>
        [Fact]
        public void JointApproval_PendingHandlersAreWholeJids()
        {
            Form f = FlowTests.OpenNew("3");
            // 11002_0001102 ends with the already-approved 1002_0001102; only the whole jid
            // between the markers counts, so it is expected to stay pending.
            WorkflowObject w = new WorkflowObject { CurrentlyPerson = "<@Many>11002_0001102$1002_0001102$", IsMoreWork = "<@Many>1002_0001102$" };
            Assert.Equal("<@Many>11002_0001102$", Ui.Call(f, "GetCurrperson", w));
        }

        /// <summary>
        /// Each row gives permissions, state, type and the pay flag; the last two expect no event.
        /// </summary>
        [Theory]
        [InlineData("", "0", "0", false, "初始修改批准返回")]
        [InlineData("jk3", "1", "0", true, "初审纠正密码")]
        [InlineData("jk4", "1", "0", true, "一次纠正密码")]
        [InlineData("jk4", "3", "0", true, "终审纠正密码")]
        [InlineData("end3", "1", "0", false, "初审废除")]
        [InlineData("", "5", "0", false, "后处理批准废除")]
        [InlineData("", "8", "0", false, "撤回修改")]
        [InlineData("", "0", "1", false, "待审核退回重新修改")]
        [InlineData("", "2", "1", false, "两节点撤回修改")]
        [InlineData("jk2$end2", "0", "2", false, "批准废除")]
        [InlineData("", "1", "2", false, "三节点一次纠正密码")]
        [InlineData("", "4", "2", false, "批准")]
        [InlineData("end3", "1", "3", false, "备案启动废除")]
        [InlineData("", "3", "3", true, "四节点备案启动纠正密码")]
        [InlineData("", "6", "3", false, "四节点撤回修改")]
        [InlineData("", "7", "0", false, "")]
        [InlineData("", "3", "2", false, "")]
        public void GetWorkFlowApplyEvent_PerStateAndKind(string permissions, string state, string type, bool pay, string expected)
        {
            // The pay flag is passed for both boolean parameters; + "" turns a null event into "".
            Assert.Equal(expected, new FlowState().GetWorkFlowApplyEvent(permissions, state, type, pay, pay) + "");
        }
    }
}
