/*
 * Reads workflow definitions and the people tied to them. These are businesses with their node
 * configuration in node order, admins matched by company and business with wildcard rows, and
 * subscribers matched by business with empty-string wildcards. It also holds the upsert that
 * registers a workflow for monitoring and two views of the review log. Every query goes through
 * Db, with @p0, @p1 … bound to the arguments in order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace PurchaseApplyObject
{
    /// <summary>业务（流程定义）</summary>
    public class BusinessInfo
    {
        public string ID { get; set; }
        public string BusinessName { get; set; }
        public string FolwType { get; set; }
        public string TypeSign { get; set; }
        public string BusinessPermissions { get; set; }
        public string BusinessExplain { get; set; }

        /// <summary>
        /// Shared by the single and list loaders so both map columns the same way. ToString turns
        /// NULL columns into empty strings.
        /// </summary>
        internal static BusinessInfo Load(DataRow r)
        {
            return new BusinessInfo
            {
                ID = r["id"].ToString(), BusinessName = r["business_name"].ToString(), FolwType = r["folw_type"].ToString(),
                TypeSign = r["type_sign"].ToString(), BusinessPermissions = r["business_permissions"].ToString(),
                BusinessExplain = r["business_explain"].ToString()
            };
        }

        public static BusinessInfo GetBusinessInfo(string id)
        {
            DataTable t = Db.Table("SELECT * FROM businesses WHERE id = @p0", id);
            // An unknown id throws instead of returning null.
            if (t.Rows.Count == 0) throw new System.Exception("没有此业务：" + id);
            return Load(t.Rows[0]);
        }

        internal static List<NodeConfigInfo> GetNodeConfig(string businessId)
        {
            List<NodeConfigInfo> list = new List<NodeConfigInfo>();
            // Nodes come back sorted by node, so a list index is the node position. A person with
            // no user row gets an empty name.
            foreach (DataRow r in Db.Table("SELECT role_value, sign1, sign2, person_jid, COALESCE(u.name, '') FROM node_config n LEFT JOIN users u ON u.jid = n.person_jid"
                + " WHERE business_id = @p0 ORDER BY node", businessId).Rows)
                list.Add(new NodeConfigInfo { RoleValue = r[0].ToString(), Sign1 = r[1].ToString(), Sign2 = r[2].ToString(), PersonJID = r[3].ToString(), PersonName = r[4].ToString() });
            return list;
        }
    }

    public class BusinessInfoList : Collection<BusinessInfo>
    {
        /// <summary>所有业务</summary>
        public static BusinessInfoList GetBusinessInfoList()
        {
            BusinessInfoList list = new BusinessInfoList();
            foreach (DataRow r in Db.Table("SELECT * FROM businesses ORDER BY id").Rows)
                list.Add(BusinessInfo.Load(r));
            return list;
        }
    }

    /// <summary>流程管理员</summary>
    public class Admins
    {
        public string JID { get; set; }
        public string Companyid { get; set; }
        public string Businessrights { get; set; }
    }

    public partial class AdminsList : Collection<Admins>
    {
        /// <summary>管理某公司某业务的管理员（'all' 所有公司，'-1' 所有业务）</summary>
        public static AdminsList GetAdminsList(string companyId, string businessId)
        {
            AdminsList list = new AdminsList();
            // 'all' in companyid and '-1' in businessrights match any company or business. E.g.
            // for company A and business 3, the rows (A,3), (all,3), (A,-1) and (all,-1) all
            // match, sorted by jid.
            foreach (DataRow r in Db.Table("SELECT jid, companyid, businessrights FROM admins WHERE (companyid = @p0 OR companyid = 'all')"
                + " AND (businessrights = @p1 OR businessrights = '-1') ORDER BY jid", companyId ?? "", businessId ?? "").Rows)
                list.Add(new Admins { JID = r[0].ToString(), Companyid = r[1].ToString(), Businessrights = r[2].ToString() });
            return list;
        }
    }

    /// <summary>订阅人</summary>
    public class Subscriber
    {
        public string Jid { get; set; }
    }

    public class SubscriberList : Collection<Subscriber>
    {
        /// <summary>订阅了此业务的人（可限定发起人、公司）</summary>
        public static SubscriberList GetSubscriberList(string businessId, string startPerson, string companyId, string wfSign)
        {
            SubscriberList list = new SubscriberList();
            // An empty start_person or company_id in a subscription matches any start person or
            // company. Null arguments are compared as empty strings.
            foreach (DataRow r in Db.Table("SELECT jid FROM subscribers WHERE business_id = @p0 AND start_person IN ('', @p1)"
                + " AND company_id IN ('', @p2) ORDER BY jid", businessId, startPerson ?? "", companyId ?? "").Rows)
                list.Add(new Subscriber { Jid = r[0].ToString() });
            return list;
        }
    }

    /// <summary>流程监控：到期未处理时通知</summary>
    public static partial class WorkflowMonitoringStatic
    {
        /// <summary>登记或更新一条流程的监控：当前处理人、到期时间、是否结束、要通知的人</summary>
        public static void SetWorkflowList(string WorkflowID, string currentPerson, string endDatetime, bool isEnd, string AdminId)
        {
            // One row per workflow id: a second call overwrites person, end time, end flag and
            // admin, and stamps changed. Null text arguments are stored as empty strings.
            Db.Execute("INSERT INTO workflow_monitoring (workflow_id, work_person, end_time, is_end, admin_id) VALUES (@p0, @p1, @p2, @p3, @p4)"
                + " ON CONFLICT (workflow_id) DO UPDATE SET work_person = @p1, end_time = @p2, is_end = @p3, admin_id = @p4, changed = now()",
                WorkflowID, currentPerson ?? "", endDatetime ?? "", isEnd, AdminId ?? "");
        }
    }

    /// <summary>审批记录</summary>
    public class ReviewLogList
    {
        /// <summary>列：0 序号，1 操作人 jid，2 状态，3 意见，4 时间；按时间先后</summary>
        public DataTable Loginfo { get; private set; }

        /// <summary>
        /// 流程向前走过的路：提交与批准（状态 0、1、3、5、7）各人最后的一次，按先后；列 0 序号，1 jid。
        /// 退回上一步时倒数第二（再上一步为倒数第三）行即上一节点的处理人。
        /// </summary>
        public static ReviewLogList GetReviewLogTowName(System.Guid workflowId)
        {
            // max(id) per jid keeps each person's latest forward step and drops earlier ones, and
            // rows then sort by that id. E.g. submit by A (id 1), approve by B (id 2), resubmit by
            // A (id 5) gives B/2 then A/5. Rows in states outside 0, 1, 3, 5 and 7 never count.
            return new ReviewLogList { Loginfo = Db.Table("SELECT max(id) AS id, jid FROM review_log WHERE workflow_id = @p0 AND state IN (0, 1, 3, 5, 7) GROUP BY jid ORDER BY 1", workflowId) };
        }

        /// <summary>全部审批记录</summary>
        public static ReviewLogList GetReviewLog(System.Guid workflowId)
        {
            // Returns the full history in id order, including the states that GetReviewLogTowName
            // leaves out.
            return new ReviewLogList { Loginfo = Db.Table("SELECT id, jid, state, log, logtime FROM review_log WHERE workflow_id = @p0 ORDER BY id", workflowId) };
        }
    }
}
