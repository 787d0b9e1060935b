/*
 * Models a workflow record and the lookups its screens display, and loads, creates and updates it.
 * InitData and NotFormFlow prepare an unsaved flow with a fresh sign. GetWorkflowObject and
 * WorkflowObjectList.GetWFList run the shared Select query and pass each row to Load. Load fills
 * the fields, the display tables, the business definition, the node configuration, the current
 * role, the suggested recipient and the attachments. Save inserts a row, and Save(true) updates by
 * WorkflowID; both then write attachments and a review_log entry through SaveChildren. Values and
 * Columns must stay in the same order, because parameters are numbered by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace PurchaseApplyObject
{
    /// <summary>节点配置的一项</summary>
    public class NodeConfigInfo
    {
        public string RoleValue { get; set; }
        public string Sign1 { get; set; }
        public string Sign2 { get; set; }
        /// <summary>此节点固定的处理人（空为由上一节点选择）</summary>
        public string PersonJID { get; set; }
        public string PersonName { get; set; }
    }

    /// <summary>一条流程（表 workflows），带显示用的对照表与业务定义</summary>
    public partial class WorkflowObject
    {
        /// <summary>
        /// ID is the generated id as text, set by Save and Load; WorkflowID is the key used for
        /// updates, attachments and review_log.
        /// </summary>
        public string ID { get; set; } = "";
        public Guid WorkflowID { get; set; }
        public int WorkflowType { get; set; }
        /// <summary>
        /// Load and Save(bool) read the codes: 10 or the type's finish code ends a flow, 11-16 are
        /// return steps, and 9 and 17 leave the stored position alone.
        /// </summary>
        public int State { get; set; }
        public string CurrentlyPerson { get; set; } = "";
        public string FromPerson { get; set; } = "";
        public string StartPerson { get; set; } = "";
        public string StartWorkPerson { get; set; } = "";
        public string SourcePerson { get; set; } = "";
        /// <summary>
        /// InitData puts the login user's name here; Load puts the next_persion column here.
        /// </summary>
        public string NextPersion { get; set; } = "";
        public string LoginID { get; set; } = "";
        public string AccessoryTableNmae { get; set; } = "";
        public string Remark { get; set; } = "";
        public string Log { get; set; } = "";
        public string ApplyDatetime { get; set; } = "";
        public string ApplyUpdatedatetime { get; set; } = "";
        public string Enddatetime { get; set; } = "";
        public string ProductManagerdatetime { get; set; } = "";
        public string GeneralManagerdatetime { get; set; } = "";
        public string Financingdatetime { get; set; } = "";
        public int IsClient { get; set; }
        public string BusinessID { get; set; } = "";
        public string CompanyID { get; set; } = "";
        public string WFSign { get; set; } = "";
        public string SmallType { get; set; } = "";
        public string IsMoreWork { get; set; } = "";
        public string MoreWorkMapptingMoreCurrent { get; set; } = "";
        /// <summary>
        /// PersonJID, PersonName, RoleValue and IsOver are computed by Load and are not among the
        /// saved Values.
        /// </summary>
        public string PersonJID { get; set; } = "";
        public string PersonName { get; set; } = "";
        public string RoleValue { get; set; } = "";
        public bool IsOver { get; set; }
        public AccessoriesList AccessoriesLists { get; set; } = new AccessoriesList();
        public List<NodeConfigInfo> NodeConfig { get; set; } = new List<NodeConfigInfo>();
        public BusinessInfo BusinessObject { get; set; }

        // 对照表
        public Hashtable Business { get; set; } = new Hashtable();
        /// <summary>
        /// Load fills each of these tables with a single entry for this flow, mapping a code to its
        /// display name.
        /// </summary>
        public Hashtable FromPersonList { get; set; } = new Hashtable();
        public Hashtable StartPersonList { get; set; } = new Hashtable();
        public Hashtable CurrentlyPersonList { get; set; } = new Hashtable();
        public Hashtable StateList { get; set; } = new Hashtable();
        public Hashtable CompanyName { get; set; } = new Hashtable();
        public Hashtable SmallTypeName { get; set; } = new Hashtable();
        public SortedList ComboBoxPersion { get; set; } = new SortedList();
        /// <summary>
        /// Filled only by InitData.
        /// </summary>
        public DataTable InitDataList { get; set; }

        /// <summary>
        /// 新流程所需：流程类别表、登录人姓名（NextPersion）、常用送达人（姓名 → jid）、新流程编号。
        /// </summary>
        public static WorkflowObject InitData(string loginJid)
        {
            WorkflowObject o = new WorkflowObject();
            o.InitDataList = Db.Table("SELECT id AS 编号, name AS 类别 FROM small_types ORDER BY id");
            // Appending "" turns a null or DBNull result into an empty string, so an unknown jid
            // gives an empty name.
            o.NextPersion = Db.Scalar("SELECT name FROM users WHERE jid = @p0", loginJid) + "";
            o.ComboBoxPersion = QuickPersons();
            o.WFSign = NewSign();
            return o;
        }

        /// <summary>无表单流程：登录人姓名、新流程编号与业务定义</summary>
        public static WorkflowObject NotFormFlow(string loginJid, string businessId)
        {
            WorkflowObject o = new WorkflowObject();
            o.StartWorkPerson = Db.Scalar("SELECT name FROM users WHERE jid = @p0", loginJid) + "";
            o.WFSign = NewSign();
            o.BusinessObject = BusinessInfo.GetBusinessInfo(businessId);
            return o;
        }

        public static WorkflowObject GetWorkflowObject(Guid workflowId)
        {
            DataTable t = Db.Table(Select + " WHERE w.workflow_id = @p0", workflowId);
            // A missing flow throws instead of returning null.
            if (t.Rows.Count == 0) throw new Exception("流程不存在：" + workflowId);
            return Load(t.Rows[0]);
        }

        static string NewSign()
        {
            // "LC" followed by the local date and the next sequence value padded to four digits: a
            // value of 42 gives 0042, and values past 9999 just get longer.
            return "LC" + DateTime.Now.ToString("yyyyMMdd") + Convert.ToInt64(Db.Scalar("SELECT nextval('wf_sign_seq')")).ToString("0000");
        }

        /// <summary>常用送达人：所有人员（姓名 → jid）</summary>
        static SortedList QuickPersons()
        {
            SortedList list = new SortedList();
            foreach (DataRow r in Db.Table("SELECT jid, name FROM users").Rows)
                list[r["name"].ToString()] = r["jid"].ToString();
            return list;
        }

        /// <summary>
        /// Callers append their own WHERE clause. The join to businesses drops flows with no
        /// business row. currently_names joins the names of all users whose jid occurs anywhere
        /// inside currently_person, so that field can hold several jids. last_states holds at most
        /// the two newest review_log states, newest first, with 9 and 17 left out.
        /// </summary>
        internal const string Select = "SELECT w.*, b.business_name, c.lib_name,"
            + " COALESCE(fp.name, '') AS from_name, COALESCE(sp.name, '') AS start_name, COALESCE(st.name, '') AS small_type_name,"
            + " (SELECT COALESCE(string_agg(u.name, ','), '') FROM users u WHERE position(u.jid IN w.currently_person) > 0) AS currently_names,"
            + " ARRAY(SELECT r.state FROM review_log r WHERE r.workflow_id = w.workflow_id AND r.state NOT IN (9, 17) ORDER BY r.id DESC LIMIT 2) AS last_states"
            + " FROM workflows w JOIN businesses b ON b.id = w.business_id"
            + " LEFT JOIN companies c ON c.lib_idcode = w.company_id LEFT JOIN users fp ON fp.jid = w.from_person"
            + " LEFT JOIN users sp ON sp.jid = w.start_person LEFT JOIN small_types st ON st.id = w.small_type";

        /// <summary>
        /// A non-null value must be a DateTime; it is formatted in the current culture.
        /// </summary>
        static string Time(object v) { return v == DBNull.Value ? "" : ((DateTime)v).ToString(); }

        /// <summary>
        /// Parses in the current culture as well, so text produced by the other overload reads back
        /// the same way.
        /// </summary>
        static object Time(string s) { return string.IsNullOrEmpty(s) ? (object)DBNull.Value : DateTime.Parse(s); }

        /// <summary>退回上一步的状态码（11-16）记为“返回上一步”，其它为“批准”</summary>
        static string StateName(int state) { return state >= 11 && state <= 16 ? "返回上一步" : "批准"; }

        internal static WorkflowObject Load(DataRow r)
        {
            // The direct casts need workflow_id to come back as a Guid and workflow_type, state
            // and is_client as int, or they throw.
            WorkflowObject o = new WorkflowObject
            {
                ID = r["id"].ToString(), WorkflowID = (Guid)r["workflow_id"], WorkflowType = (int)r["workflow_type"], State = (int)r["state"],
                BusinessID = r["business_id"].ToString(), CompanyID = r["company_id"].ToString(), WFSign = r["wf_sign"].ToString(),
                SmallType = r["small_type"].ToString(), CurrentlyPerson = r["currently_person"].ToString(), FromPerson = r["from_person"].ToString(),
                StartPerson = r["start_person"].ToString(), StartWorkPerson = r["start_work_person"].ToString(), SourcePerson = r["source_person"].ToString(),
                NextPersion = r["next_persion"].ToString(), AccessoryTableNmae = r["accessory_table"].ToString(), Remark = r["remark"].ToString(),
                Log = r["log"].ToString(), ApplyDatetime = Time(r["apply_datetime"]), ApplyUpdatedatetime = Time(r["apply_update_datetime"]),
                Enddatetime = Time(r["end_datetime"]), ProductManagerdatetime = Time(r["product_manager_datetime"]),
                GeneralManagerdatetime = Time(r["general_manager_datetime"]), Financingdatetime = Time(r["financing_datetime"]),
                IsClient = (int)r["is_client"], IsMoreWork = r["is_more_work"].ToString(), MoreWorkMapptingMoreCurrent = r["more_work_mapping"].ToString()
            };
            // finished[type] is the closing state for that type: type 0 closes at 7, type 1 at 1,
            // type 2 at 3 and type 3 at 5. Types outside 0-3 close only at 10.
            int[] finished = { 7, 1, 3, 5 };
            o.IsOver = o.State == 10 || (o.WorkflowType >= 0 && o.WorkflowType < 4 && o.State == finished[o.WorkflowType]);
            o.Business[o.BusinessID] = r["business_name"].ToString();
            o.FromPersonList[o.FromPerson] = r["from_name"].ToString();
            o.StartPersonList[o.StartPerson] = r["start_name"].ToString();
            // A fixed key that holds the starter's name whatever StartPerson is.
            o.StartPersonList["StartPersonName"] = r["start_name"].ToString();
            o.CurrentlyPersonList[o.CurrentlyPerson] = r["currently_names"].ToString();
            // The cast needs last_states to come back as int[]; an empty array means no review_log
            // rows other than 9 and 17.
            int[] last = (int[])r["last_states"];
            // 怎样到的当前节点（最后一步）与它之前的一步；会签（9、17）不算
            o.StateList[o.State.ToString()] = StateName(last.Length > 0 ? last[0] : o.State);
            o.StateList["BackState"] = StateName(last.Length > 1 ? last[1] : 0);
            o.CompanyName[o.CompanyID] = r["lib_name"].ToString();
            o.SmallTypeName[o.SmallType] = r["small_type_name"].ToString();
            o.ComboBoxPersion = QuickPersons();
            o.BusinessObject = BusinessInfo.GetBusinessInfo(o.BusinessID);
            o.NodeConfig = BusinessInfo.GetNodeConfig(o.BusinessID);
            // 当前节点：State 0 第二节点，1 第三节点，3 第四节点，5 第五节点
            int node = Array.IndexOf(new[] { 0, 1, 3, 5 }, o.State) + 1;
            // node is 1 for state 0, 2 for 1, 3 for 3, 4 for 5, and 0 for anything else, which
            // skips every block below. So state 3 takes its role from the third NodeConfig entry.
            if (node > 0 && node <= o.NodeConfig.Count) o.RoleValue = o.NodeConfig[node - 1].RoleValue;
            // 送达人已定：最后一个审批节点交回发起人；下一节点有固定处理人时交给他
            if (node > 0 && o.WorkflowType >= 0 && o.WorkflowType < 4 && node == new[] { 4, 1, 2, 3 }[o.WorkflowType])
            {
                // Reached when node equals the type's last node from {4, 1, 2, 3}. For example,
                // type 0 at state 5 is node 4, so the flow goes back to the starter.
                o.PersonJID = o.StartPerson;
                o.PersonName = r["start_name"].ToString();
            }
            else if (node > 0 && node < o.NodeConfig.Count && o.NodeConfig[node].PersonJID != "")
            {
                // NodeConfig[node] is the entry after the current node; when it has a fixed JID,
                // that person is suggested. If neither case applies, PersonJID stays "".
                o.PersonJID = o.NodeConfig[node].PersonJID;
                o.PersonName = o.NodeConfig[node].PersonName;
            }
            o.AccessoriesLists = AccessoriesList.GetAccessoriesList(o.WorkflowID);
            return o;
        }

        object[] Values()
        {
            // The index of each value is its parameter number and matches its position in Columns:
            // @p0 is workflow_id and @p2 is state, which Save(bool) relies on. Null strings become
            // "" and time strings go through Time(string).
            return new object[] { WorkflowID, WorkflowType, State, BusinessID, CompanyID ?? "", WFSign ?? "", SmallType ?? "",
                CurrentlyPerson ?? "", FromPerson ?? "", StartPerson ?? "", StartWorkPerson ?? "", SourcePerson ?? "", NextPersion ?? "",
                AccessoryTableNmae ?? "", Remark ?? "", Log ?? "", Time(ApplyDatetime), Time(ApplyUpdatedatetime), Time(Enddatetime),
                Time(ProductManagerdatetime), Time(GeneralManagerdatetime), Time(Financingdatetime), IsClient, IsMoreWork ?? "",
                MoreWorkMapptingMoreCurrent ?? "" };
        }

        const string Columns = "workflow_id, workflow_type, state, business_id, company_id, wf_sign, small_type, currently_person, from_person,"
            + " start_person, start_work_person, source_person, next_persion, accessory_table, remark, log, apply_datetime,"
            + " apply_update_datetime, end_datetime, product_manager_datetime, general_manager_datetime, financing_datetime, is_client,"
            + " is_more_work, more_work_mapping";

        /// <summary>新增流程（连同附件与一条审批记录），返回本对象</summary>
        public WorkflowObject Save()
        {
            // The 25 values fill @p0-@p24, and the generated id is read back into ID before
            // SaveChildren runs.
            ID = Db.Scalar("INSERT INTO workflows (" + Columns + ") VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11,"
                + " @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24) RETURNING id", Values()).ToString();
            SaveChildren();
            return this;
        }

        /// <summary>
        /// 按 WorkflowID 更新已有的流程（附件按本对象的列表重写），并在审批记录里记下这一步（State 原样）。
        /// 表中的 State 是流程所在的位置（列表只认 0-8、10）：返回上一步 11-16 记为上一节点的状态
        /// （11、12、14 到第二节点 0，13、15 到第三节点 1，16 到第四节点 3）；会签 9、17 不改位置。
        /// </summary>
        public WorkflowObject Save(bool forceUpdate)
        {
            // Without forceUpdate a new row is inserted, even if WorkflowID already exists.
            if (!forceUpdate) return Save();
            object[] values = Values();
            // Only the parameter is remapped, e.g. 13 picks index 2, which is 1. State itself
            // keeps 13, so review_log still records the return code.
            if (State >= 11 && State <= 16) values[2] = new[] { 0, 0, 1, 0, 1, 3 }[State - 11];
            string[] cols = Columns.Split(',');
            // Testing @p2 inside SQL lets one parameter list serve both countersign and ordinary
            // states.
            string set = "state = CASE WHEN @p2 IN (9, 17) THEN state ELSE @p2 END";
            // Builds "column = @pi" for each column from index 1, skipping 2 (state, already set
            // above) and 0 (workflow_id, used in WHERE), so the numbering stays aligned with
            // Values.
            for (int i = 1; i < cols.Length; i++) if (i != 2) set += ", " + cols[i].Trim() + " = @p" + i;
            // A zero result from Db.Execute means no row matched, and that throws before any
            // attachments are touched.
            if (Db.Execute("UPDATE workflows SET " + set + " WHERE workflow_id = @p0", values) == 0)
                throw new Exception("流程不存在：" + WorkflowID);
            // Stored attachments are deleted so SaveChildren can reinsert the current list; a null
            // or empty list leaves the flow with none.
            Db.Execute("DELETE FROM bus_accessories WHERE wfguid = @p0", WorkflowID);
            SaveChildren();
            return this;
        }

        void SaveChildren()
        {
            if (AccessoriesLists != null)
                foreach (Accessories a in AccessoriesLists)
                {
                    // Each attachment is stamped with this flow's WorkflowID before Insert.
                    a.Wfgudi = WorkflowID;
                    a.Insert();
                }
            // Every save adds one review_log row, with FromPerson as the actor and the unmapped
            // State.
            Db.Execute("INSERT INTO review_log (workflow_id, jid, state, log) VALUES (@p0, @p1, @p2, @p3)", WorkflowID, FromPerson ?? "", State, Log ?? "");
        }
    }

    /// <summary>流程列表</summary>
    public partial class WorkflowObjectList : Collection<WorkflowObject>
    {
        /// <summary>取数时数据库服务器的时间</summary>
        public DateTime ServerTime { get; set; }

        /// <summary>登录人经手的流程：当前处理人、发起人或发送人是登录人</summary>
        public static WorkflowObjectList GetWFList(string loginJid)
        {
            WorkflowObjectList list = new WorkflowObjectList();
            // Read before the list query runs.
            list.ServerTime = (DateTime)Db.Scalar("SELECT localtimestamp");
            // A flow is included when loginJid occurs anywhere within currently_person, or equals
            // start_person or from_person. Each row goes through Load, which makes further calls
            // for every flow in the list.
            foreach (DataRow r in Db.Table(WorkflowObject.Select + " WHERE position(@p0 IN w.currently_person) > 0 OR w.start_person = @p0 OR w.from_person = @p0 ORDER BY w.id", loginJid).Rows)
                list.Add(WorkflowObject.Load(r));
            return list;
        }
    }
}
