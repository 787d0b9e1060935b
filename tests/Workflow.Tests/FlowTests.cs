/*
 * UI tests of the new-flow window: starting each business kind, picking one or several recipients,
 * setting node deadlines by hand and a sub type, the validation messages, and StartFlow called
 * without showing the form. Other test classes reuse OpenNew, Quick and Start in that order: open,
 * pick a recipient, start. Assertions read workflows and related tables through Row, which pastes
 * an SQL expression into a query keyed by wf_sign.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using PurchaseApplyObject;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>Starting flows of the four kinds.</summary>
    [Collection("ui")]
    public class FlowTests : IDisposable
    {
        public void Dispose() { Ui.CloseAll(); }

        /// <summary>Opens "new businessId" as 张三 and waits for the admins to load.</summary>
        internal static Form OpenNew(string businessId, string jid = "1001_0001102")
        {
            Form f = Ui.Open<Form>(jid, "new", businessId);
            // The form loads its admins after opening; picking or starting earlier would run
            // without them.
            Ui.Until(() => Ui.Get<AdminsList>(f, "_admins") != null);
            // An end two hours ahead passes the ten-minute rule checked in
            // ValidateData_RefusesEmptyOrWrongInput.
            Ui.Run(() => Ui.Get<DateTimePicker>(f, "dateEndDate").Value = DateTime.Now.AddHours(2));
            return f;
        }

        /// <summary>Picks a person from the quick list (picComboBox).</summary>
        internal static void Quick(Form f, string name)
        {
            // Opens the quick list. The chosen entry is then clicked by calling the link handler
            // with that control as the sender; if no name matches, nothing happens.
            Ui.Call(f, "picComboBox_Click", null, null);
            Ui.Run(() =>
            {
                foreach (Control c in Ui.Get<Panel>(f, "palComboBox").Controls)
                    if (c.Text == name) Ui.Call(f, "ComboBox_LinkClicked", c, null);
            });
        }

        /// <summary>Starts and returns the flow number.</summary>
        internal static string Start(Form f)
        {
            // The number is read before the click, since the form closes once the start succeeds.
            string sign = Ui.Run(() => Ui.Get<Label>(f, "lblwfsign").Text);
            Ui.Run(() => Ui.Get<Button>(f, "btnStart").PerformClick());
            return sign;
        }

        internal static object Row(string sign, string expr)
        {
            // expr is pasted into the SELECT, so it can be a column, an arithmetic expression or a
            // correlated subquery.
            return Ui.Scalar("SELECT " + expr + " FROM workflows w WHERE wf_sign = @p0", sign);
        }

        /// <summary>The stored deadline lies at this share of the time from the start to the end.</summary>
        static void Share(double share, string sign, string column)
        {
            // Seconds from apply_datetime to the column, divided by seconds from apply_datetime to
            // end_datetime. For example, with apply at 10:00, end at 12:00 and a deadline at
            // 11:00: 3600 / 7200 = 0.5, accepted within ±0.01.
            Assert.InRange(Convert.ToDouble(Row(sign, "extract(epoch from " + column + " - apply_datetime) / extract(epoch from end_datetime - apply_datetime)")), share - 0.01, share + 0.01);
        }

        /// <summary>
        /// Arguments: business id, expected workflow_type, and the expected shares of the product
        /// manager and general manager deadlines.
        /// </summary>
        [Theory]
        [InlineData("5", 0, 0.25, 0.5)]    // five nodes: quarters, financing at 3/4
        [InlineData("2", 1, 1.0, 0.0)]     // two nodes: the end is the only deadline
        [InlineData("3", 2, 0.5, 1.0)]     // three nodes: halves, the second node takes the end
        [InlineData("4", 3, 0.333, 0.667)] // four nodes: thirds
        public void Start_EachKindStoresFlowInstanceAndNotices(string business, int type, double pm, double gm)
        {
            Form f = OpenNew(business);
            Quick(f, "李四");
            string sign = Start(f);
            Ui.Until(() => Ui.Find("frmWorkflow") == null);
            Assert.Equal(0, Row(sign, "state"));
            Assert.Equal(type, Row(sign, "workflow_type"));
            Assert.Equal("1002_0001102", Row(sign, "currently_person"));
            Share(pm, sign, "product_manager_datetime");
            // The two-node kind stores no general manager deadline; only type 0 has a financing
            // deadline.
            if (type != 1) Share(gm, sign, "general_manager_datetime");
            if (type == 0) Share(0.75, sign, "financing_datetime");
            // The uncompleted instance must be at its second node right after the start.
            Assert.Equal("Node2", Row(sign, "(SELECT state FROM workflow_instances i WHERE i.instance_id = w.workflow_id AND NOT completed)"));
            // admin 钱七 and subscriber 赵六 are told
            Assert.Equal(2L, Row(sign, "(SELECT count(DISTINCT jid) FROM notices n WHERE n.text LIKE '%' || w.wf_sign || '%' AND jid IN ('1004_0001102', '1005_0001102'))"));
            Assert.Equal(false, Row(sign, "(SELECT is_end FROM workflow_monitoring m WHERE m.workflow_id = w.workflow_id::text)"));
        }

        [Fact]
        public void Start_SeveralRecipientsPickedInThePersonPicker()
        {
            Form f = OpenNew("3");
            // btnQuery opens the person picker, which accepts several people.
            Ui.Run(() => Ui.Get<Button>(f, "btnQuery").PerformClick());
            DelegatesTests.Pick("李四", "王五");
            Assert.Equal("李四等2人…", Ui.Run(() => Ui.Get<TextBox>(f, "textGivePersion").Text));
            string sign = Start(f);
            Ui.Until(() => Ui.Find("frmWorkflow") == null);
            // Several recipients are stored as "<@Many>" followed by each jid ending in "$".
            Assert.Equal("<@Many>1002_0001102$1003_0001102$", Row(sign, "currently_person"));
        }

        [Fact]
        public void Start_DeadlinesSetByHandAndSubTypeChosen()
        {
            Form f = OpenNew("4");
            Quick(f, "王五");
            // Choosing mode 1 opens frmSelectDatetime for entering node times by hand.
            Ui.Run(() => Ui.Get<ComboBox>(f, "cmbdateMode").SelectedIndex = 1);
            Form d = Ui.Find("frmSelectDatetime");
            DateTime[] set = { DateTime.Today.AddDays(1).AddHours(9), DateTime.Today.AddDays(1).AddHours(10) };
            Ui.Run(() =>
            {
                DateTimePicker[] nodes = Ui.Get<DateTimePicker[]>(d, "dateNodes");
                nodes[0].Value = set[0];
                nodes[1].Value = set[1];
                Ui.Get<Button>(d, "btnSubmit").PerformClick();
                // The end is set after both node times, so it lies beyond them.
                Ui.Get<DateTimePicker>(f, "dateEndDate").Value = DateTime.Today.AddDays(1).AddHours(12);
            });
            Assert.Null(OnlyInstantiated._OnlyList["frmSelectDatetime"]);

            Ui.Run(() => Ui.Get<Button>(f, "btnType").PerformClick());
            Ui.Run(() =>
            {
                Form m = Ui.Find("frmQueryMerchandise");
                // The sub-type window is reached by control index: grid first, then button. Row 1
                // is stored as small_type "02".
                DataGridView g = (DataGridView)m.Controls[0];
                g.Rows[1].Selected = true;
                ((Button)m.Controls[1]).PerformClick();
            });
            Assert.Equal("紧急", Ui.Run(() => Ui.Get<TextBox>(f, "textType").Text));
            string sign = Start(f);
            Ui.Until(() => Ui.Find("frmWorkflow") == null);
            Assert.Equal(set[0], Row(sign, "product_manager_datetime"));
            Assert.Equal(set[1], Row(sign, "general_manager_datetime"));
            Assert.Equal("02", Row(sign, "small_type"));
            // its handler's 节点时间 shows the two times set
            Form h = ListTests.OpenFlow("1003_0001102", sign);
            // btnView shows the stored node times to the handler 1003_0001102 in the same window.
            Ui.Run(() => Ui.Get<Button>(h, "btnView").PerformClick());
            DateTimePicker[] shown = Ui.Get<DateTimePicker[]>(Ui.Find("frmSelectDatetime"), "dateNodes");
            Assert.Equal(set, Ui.Run(() => new[] { shown[0].Value, shown[1].Value }));
        }

        [Fact]
        public void ValidateData_RefusesEmptyOrWrongInput()
        {
            Form f = OpenNew("3");
            Ui.Run(() => Ui.Get<Button>(f, "btnStart").PerformClick());
            Ui.Say("请选择送达人！");
            Quick(f, "李四");
            // A remark of 500 characters is already refused.
            Ui.Run(() => Ui.Get<TextBox>(f, "textRemark").Text = new string('备', 500));
            Ui.Run(() => Ui.Get<Button>(f, "btnStart").PerformClick());
            Ui.Say("备注信息不能大于500字！");
            // An end five minutes ahead fails the ten-minute rule.
            Ui.Run(() => { Ui.Get<TextBox>(f, "textRemark").Text = ""; Ui.Get<DateTimePicker>(f, "dateEndDate").Value = DateTime.Now.AddMinutes(5); });
            Ui.Run(() => Ui.Get<Button>(f, "btnStart").PerformClick());
            Ui.Say("流程结束时间小于10分钟");
            // hand-set node time one minute ahead
            Ui.Run(() => { Ui.Get<DateTimePicker>(f, "dateEndDate").Value = DateTime.Now.AddHours(1); Ui.Get<ComboBox>(f, "cmbdateMode").SelectedIndex = 1; });
            // The date window is closed and the second-node time is set directly to one minute
            // ahead, below the two-minute minimum.
            Ui.Run(() => { Ui.Find("frmSelectDatetime").Close(); Ui.Call(f, "SetPMDatetiem", DateTime.Now.AddMinutes(1).ToString()); });
            Ui.Run(() => Ui.Get<Button>(f, "btnStart").PerformClick());
            Ui.Say("到第二节点的时间不能小于2分钟！");
            // After each refusal the form stays open.
            Assert.NotNull(Ui.Find("frmWorkflow"));
        }

        [Fact]
        public void Start_PurchaseRequestRulesOfCompanyAndOrders()
        {
            Form f = OpenNew("1");
            Quick(f, "李四");
            Ui.Run(() => Ui.Get<Button>(f, "btnStart").PerformClick());
            // Business 1 is refused for a user of company 0001102.
            Ui.Say("在股份公司帐套下不允许使用此流程");
            // A user of company 0001205 gets past the company rule and must then choose a purchase
            // order.
            f = OpenNew("1", "2001_0001205");
            Quick(f, "李四");
            Ui.Run(() => Ui.Get<Button>(f, "btnStart").PerformClick());
            Ui.Say("必须选择采购单");
        }

        [Theory]
        [InlineData(2), InlineData(3), InlineData(4), InlineData(5)]
        public void StartFlow_WithoutFormForEachKind(int business)
        {
            // The form is built without being shown, and it loads _admins and _NotFormObject
            // itself.
            frmWorkflow f = Ui.Run(() => new frmWorkflow("1001_0001102", "0001102", business));
            Ui.Until(() => Ui.Get<AdminsList>(f, "_admins") != null && Ui.Get<WorkflowObject>(f, "_NotFormObject") != null);
            ArrayList notices = new ArrayList();
            // Collects each notice as a recipient string followed by its text.
            f.SendAdminInfo += (to, text) => { notices.Add(to); notices.Add(text); };
            string sign = Ui.Get<WorkflowObject>(f, "_NotFormObject").WFSign;
            // A recipient list that contains the signed-in user throws before anything is stored.
            Assert.Equal("送达人中含有登录人", Assert.Throws<Exception>(() => f.StartFlow("1001_0001102", "", null, DateTime.Now.AddHours(3), "")).Message);
            // A successful start returns ""; the last argument "k1" is stored as accessory_table
            // "k1$".
            Assert.Equal("", Ui.Run(() => f.StartFlow("1002_0001102", "无表单", null, DateTime.Now.AddHours(3), "k1")));
            Assert.Equal("1004_0001102$1005_0001102$", notices[0]);
            Assert.Matches("^张三于.*名为：" + BusinessInfo.GetBusinessInfo(business.ToString()).BusinessName + "的流程$", notices[1] + "");
            Assert.Equal(0, Row(sign, "state"));
            Assert.Equal("k1$", Row(sign, "accessory_table"));
            Assert.Equal("Node2", Row(sign, "(SELECT state FROM workflow_instances i WHERE i.instance_id = w.workflow_id)"));
        }
    }
}
