/*
 * Serves the administrator side of the workflow. It keeps colour marks (one row per workflow id),
 * the admin's own scope together with every colour mark, the monitoring rows not yet ended, and
 * company and user-name lookups. FlowAdmin parses an XML request, changes the workflows row
 * according to the chosen action, logs it, and reloads the workflow. Every Db call opens its own
 * connection, so the steps inside one method do not share a transaction.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Xml;

namespace PurchaseApplyObject
{
    /// <summary>管理员给流程做的颜色标记（表 workflow_colors）；Wfguid 为 "NotPayBill" 的一行是未付款采购流程的颜色</summary>
    public class WorkflowColor
    {
        public string Wfguid { get; set; } = "";
        public int ColorRed { get; set; }
        public int ColorGreen { get; set; }
        public int ColorBlue { get; set; }
        public string Remark { get; set; } = "";
        public string Workperson { get; set; } = "";
        public string WorkPersonName { get; set; } = "";

        /// <summary>存标记（同一流程只留最新的一条），返回本对象</summary>
        public WorkflowColor Save()
        {
            // ON CONFLICT on wfguid turns a second save for the same workflow into an update and
            // resets created, which is how only the newest mark stays. PostgreSQL accepts this
            // only with a unique index on wfguid.
            Db.Execute("INSERT INTO workflow_colors (wfguid, workperson, color_red, color_green, color_blue, remark) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)"
                + " ON CONFLICT (wfguid) DO UPDATE SET workperson = @p1, color_red = @p2, color_green = @p3, color_blue = @p4, remark = @p5, created = now()",
                Wfguid, Workperson ?? "", ColorRed, ColorGreen, ColorBlue, Remark ?? "");
            // Appending "" turns a missing user, for which Scalar gives null, into an empty name.
            WorkPersonName = Db.Scalar("SELECT name FROM users WHERE jid = @p0", Workperson ?? "") + "";
            return this;
        }
    }

    public class WorkflowColorList : Collection<WorkflowColor>
    {
        internal static WorkflowColorList GetWorkflowColorList()
        {
            WorkflowColorList list = new WorkflowColorList();
            // The LEFT JOIN keeps marks whose workperson has no user row, with COALESCE giving an
            // empty name. Rows sort by the wfguid text, including the "NotPayBill" row.
            foreach (DataRow r in Db.Table("SELECT c.*, COALESCE(u.name, '') AS work_person_name FROM workflow_colors c LEFT JOIN users u ON u.jid = c.workperson ORDER BY c.wfguid").Rows)
                list.Add(new WorkflowColor
                {
                    Wfguid = r["wfguid"].ToString(), Workperson = r["workperson"].ToString(), WorkPersonName = r["work_person_name"].ToString(),
                    ColorRed = (int)r["color_red"], ColorGreen = (int)r["color_green"], ColorBlue = (int)r["color_blue"], Remark = r["remark"].ToString()
                });
            return list;
        }
    }

    public partial class AdminsList
    {
        /// <summary>所有管理员的颜色标记</summary>
        public WorkflowColorList WFColorList { get; private set; } = new WorkflowColorList();

        /// <summary>此管理员的管理范围（公司、业务），连同颜色标记</summary>
        public static AdminsList GetAdminsList(string loginJid)
        {
            AdminsList list = new AdminsList();
            // Only the login's own admin rows are read, one per company/business grant. An unknown
            // jid gives an empty list that still carries the colour marks.
            foreach (DataRow r in Db.Table("SELECT jid, companyid, businessrights FROM admins WHERE jid = @p0", loginJid).Rows)
                list.Add(new Admins { JID = r[0].ToString(), Companyid = r[1].ToString(), Businessrights = r[2].ToString() });
            // Colour marks are read for all workflows and are not narrowed to this admin's
            // companies or businesses.
            list.WFColorList = WorkflowColorList.GetWorkflowColorList();
            return list;
        }
    }

    /// <summary>一条受监控流程：当前处理人（jid 或 "&lt;@Many&gt;a$b$"）</summary>
    public class MonitoringParams
    {
        public string WorkPerson { get; set; } = "";
    }

    /// <summary>受监控的流程：WorkflowID 串 → MonitoringParams</summary>
    public class WorkflowMonitoringList
    {
        public Hashtable WorkflowList { get; } = new Hashtable();
    }

    public static partial class WorkflowMonitoringStatic
    {
        /// <summary>未结束的监控</summary>
        public static WorkflowMonitoringList GetWorkflowList()
        {
            WorkflowMonitoringList list = new WorkflowMonitoringList();
            // Rows with is_end true are skipped. The workflow id text is the key, so a repeated id
            // keeps the last row read.
            foreach (DataRow r in Db.Table("SELECT workflow_id, work_person FROM workflow_monitoring WHERE NOT is_end").Rows)
                list.WorkflowList[r[0].ToString()] = new MonitoringParams { WorkPerson = r[1].ToString() };
            return list;
        }

        public static void SetFlowPerson(string wfid, string currentPerson)
        {
            // Changes only an existing monitoring row; with no row for wfid nothing is written. A
            // null person is stored as empty text.
            Db.Execute("UPDATE workflow_monitoring SET work_person = @p1, changed = now() WHERE workflow_id = @p0", wfid, currentPerson ?? "");
        }

        public static void SetFlowEndTime(string wfid, string endTime)
        {
            // end_time is stored as the text given, and null becomes empty text.
            Db.Execute("UPDATE workflow_monitoring SET end_time = @p1, changed = now() WHERE workflow_id = @p0", wfid, endTime ?? "");
        }
    }

    /// <summary>多重条件检索的条件；只有 Is* 为真的条件生效</summary>
    public class MoreSearchParam
    {
        public string CompanyID { get; set; }
        public string TypeID { get; set; }
        public string BusinessID { get; set; }
        public DateTime DateBegin { get; set; }
        public DateTime DateEnd { get; set; }
        public bool IsCompany { get; set; }
        public bool IsDate { get; set; }
        public bool IsBusiness { get; set; }
        public bool IsType { get; set; }
    }

    public partial class Common
    {
        /// <summary>公司表：列 0 编号，列 1 名称</summary>
        public DataTable Companys { get; private set; }
        public string JidName { get; private set; }

        public static Common GetCompany()
        {
            // The column aliases become the grid headers. Column 0 holds the code and column 1 the
            // name.
            return new Common { Companys = Db.Table("SELECT lib_idcode AS 编号, lib_name AS 公司名称 FROM companies ORDER BY lib_idcode") };
        }

        /// <summary>jid 对应的姓名（没有此人时为 jid 本身）</summary>
        public static Common GetJidName(string jid)
        {
            // Scalar gives null for no row or a NULL name, so the jid itself is used. A null jid
            // ends up as an empty string.
            return new Common { JidName = (Db.Scalar("SELECT name FROM users WHERE jid = @p0", jid ?? "") ?? jid) + "" };
        }
    }

    public partial class WorkflowObject
    {
        /// <summary>
        /// 管理员操作（xml 的 param：wfid, jid, remark, curr, vtime）：luyou 把当前节点交给 curr；reject 废除流程；
        /// flowtime 把当前及以后节点的到期时间移 vtime 分钟；clearflow 清空多送达人已批准的记录。
        /// 操作记入 workflow_admin_log，返回操作后的流程。
        /// </summary>
        public static WorkflowObject FlowAdmin(string type, string xml)
        {
            XmlDocument doc = new XmlDocument();
            // Everything through the first "?>" is cut off before parsing, so the request is
            // expected to begin with an XML declaration.
            doc.LoadXml(xml.Substring(xml.IndexOf("?>") + 2));
            // A request without /data/param leaves p null, and the next line throws.
            XmlElement p = (XmlElement)doc.SelectSingleNode("/data/param");
            Guid id = new Guid(p.GetAttribute("wfid"));
            // The workflow is loaded before any change so that flowtime can read WorkflowType and
            // State.
            WorkflowObject o = GetWorkflowObject(id);
            switch (type)
            {
                case "luyou":
                    string curr = p.GetAttribute("curr");
                    if (curr.Length == 0) throw new Exception("没有选择送达人");
                    // Current, source and next person are all set to curr, and the multi-recipient
                    // fields are cleared, so the node restarts with a single handler.
                    Db.Execute("UPDATE workflows SET currently_person = @p1, source_person = @p1, next_persion = @p1, is_more_work = '', more_work_mapping = ''"
                        + " WHERE workflow_id = @p0", id, curr);
                    break;
                case "reject":
                    // State 10 with abolished marks the workflow cancelled. The instance row is
                    // then completed so it no longer runs.
                    Db.Execute("UPDATE workflows SET state = 10, abolished = true WHERE workflow_id = @p0", id);
                    Db.Execute("UPDATE workflow_instances SET completed = true, changed = now() WHERE instance_id = @p0", id);
                    break;
                case "flowtime":
                    // 各类流程的节点到期时间依次为：0 五节点 pm, gm, fin, end；1 end；2 pm, end；3 pm, gm, end
                    string[][] columns = { new[] { "product_manager_datetime", "general_manager_datetime", "financing_datetime", "end_datetime" },
                        new[] { "end_datetime" }, new[] { "product_manager_datetime", "end_datetime" }, new[] { "product_manager_datetime", "general_manager_datetime", "end_datetime" } };
                    // WorkflowType picks the list of deadline columns; a type outside 0–3 throws
                    // IndexOutOfRangeException.
                    string[] cols = columns[o.WorkflowType];
                    // States 0, 1, 3 and 5 map to indexes 0–3 of the node deadlines. Any other
                    // state, such as returned 2, gives -1, which is raised to 0 so that every
                    // deadline moves.
                    int from = Math.Max(0, Array.IndexOf(new[] { 0, 1, 3, 5 }, o.State));
                    string set = "";
                    // The start is clamped to the last column, so at least end_datetime always
                    // shifts. E.g. type 2 at state 3 gives from 2, clamped to 1, so only
                    // end_datetime moves. Type 0 at state 1 shifts the gm, fin and end deadlines.
                    for (int i = Math.Min(from, cols.Length - 1); i < cols.Length; i++)
                        set += (set.Length > 0 ? ", " : "") + cols[i] + " = " + cols[i] + " + make_interval(mins => @p1)";
                    // vtime is parsed as whole minutes and may be negative. A missing or
                    // non-numeric value throws before anything is written.
                    Db.Execute("UPDATE workflows SET " + set + " WHERE workflow_id = @p0", id, int.Parse(p.GetAttribute("vtime")));
                    break;
                case "clearflow":
                    Db.Execute("UPDATE workflows SET is_more_work = '', more_work_mapping = '' WHERE workflow_id = @p0", id);
                    break;
                default:
                    // An unknown action throws before the log insert, so nothing is recorded.
                    throw new ArgumentException("没有此管理操作：" + type);
            }
            // The param column stores curr followed directly by vtime, with no separator, exactly
            // as sent.
            Db.Execute("INSERT INTO workflow_admin_log (workflow_id, jid, type, remark, param) VALUES (@p0, @p1, @p2, @p3, @p4)",
                id, p.GetAttribute("jid"), type, p.GetAttribute("remark"), p.GetAttribute("curr") + p.GetAttribute("vtime"));
            // The workflow is reloaded after the update so the caller sees the changed row rather
            // than the copy read at the start.
            return GetWorkflowObject(id);
        }
    }
}
