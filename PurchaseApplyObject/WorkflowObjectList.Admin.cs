/*
 * Builds the administrator's workflow lists. Each mode of GetAllWFList, or each ticked condition
 * of GetMoreSearch, becomes a SQL fragment that Query appends after a filter dropping abolished
 * rows. The shared Deadline and Over expressions let several modes reuse the same current-node and
 * finished tests. Query reads the database clock first so every list carries the server time with
 * its rows.
 */
using System;
using System.Data;

namespace PurchaseApplyObject
{
    /// <summary>管理员的流程查询（废除的流程不再列出）</summary>
    public partial class WorkflowObjectList
    {
        /// <summary>当前节点的到期时间（已结束、被退回的流程为空）</summary>
        internal const string Deadline = "(CASE w.workflow_type"
            + " WHEN 0 THEN CASE w.state WHEN 0 THEN w.product_manager_datetime WHEN 1 THEN w.general_manager_datetime WHEN 3 THEN w.financing_datetime WHEN 5 THEN w.end_datetime END"
            + " WHEN 1 THEN CASE w.state WHEN 0 THEN w.end_datetime END"
            + " WHEN 2 THEN CASE w.state WHEN 0 THEN w.product_manager_datetime WHEN 1 THEN w.end_datetime END"
            + " WHEN 3 THEN CASE w.state WHEN 0 THEN w.product_manager_datetime WHEN 1 THEN w.general_manager_datetime WHEN 3 THEN w.end_datetime END END)";

        /// <summary>已结束：State 10，或到了此类流程的最后状态（7, 1, 3, 5）</summary>
        const string Over = "(w.state = 10 OR w.state = (ARRAY[7, 1, 3, 5])[w.workflow_type + 1])";

        static WorkflowObjectList Query(string where, params object[] args)
        {
            WorkflowObjectList list = new WorkflowObjectList();
            // Read from the database rather than the local clock so it matches the localtimestamp
            // used inside the filters.
            list.ServerTime = (DateTime)Db.Scalar("SELECT localtimestamp");
            // Rows sort by the current node's deadline, picked from workflow_type and state. Any
            // pair Deadline does not list gives NULL (for example type 1 in state 1) and sorts
            // last, with id breaking ties.
            foreach (DataRow r in Db.Table(WorkflowObject.Select + " WHERE NOT w.abolished AND " + where + " ORDER BY " + Deadline + " NULLS LAST, w.id", args).Rows)
                list.Add(WorkflowObject.Load(r));
            return list;
        }

        /// <summary>
        /// 管理员的查询。mode：init 未结束的流程，all 全部，history 已结束，now 申请时间已到、结束时间未到的未结束流程，
        /// todayapply 今天申请的，todayerrand 当前节点今天到期的，minute10/minute30 当前节点 10/30 分钟内到期的，
        /// datetime 申请日为 cond 那天，doubletime 申请日在 begin 与 end 之间，persion 与 cond 中的人（"&lt;!&gt;" 分隔的 jid）相关的，
        /// type 类别、business 业务、company 公司为 cond 的。
        /// </summary>
        public static WorkflowObjectList GetAllWFList(string begin, string end, string mode, string cond, string loginJid)
        {
            switch (mode)
            {
                // Over holds for state 10 or for the last state of the flow's type. PostgreSQL
                // arrays start at 1, hence the +1: type 0 checks element 1 (state 7), type 2
                // checks element 3 (state 3).
                case "init": return Query("NOT " + Over);
                case "all": return Query("true");
                case "history": return Query(Over);
                case "now": return Query("NOT " + Over + " AND w.apply_datetime <= localtimestamp AND w.end_datetime > localtimestamp");
                case "todayapply": return Query("w.apply_datetime::date = current_date");
                case "todayerrand": return Query("NOT " + Over + " AND " + Deadline + "::date = current_date");
                case "minute10":
                case "minute30":
                    // The deadline must lie after now and no more than 10 or 30 minutes ahead. The
                    // minute count goes in as @p0.
                    return Query(Deadline + " > localtimestamp AND " + Deadline + " <= localtimestamp + make_interval(mins => @p0)", mode == "minute10" ? 10 : 30);
                case "datetime": return Query("w.apply_datetime::date = @p0", DateTime.Parse(cond).Date);
                // The end day becomes midnight of the following day and is compared with <, so
                // anything applied for at any time on the end day still matches.
                case "doubletime": return Query("w.apply_datetime >= @p0 AND w.apply_datetime < @p1", DateTime.Parse(begin).Date, DateTime.Parse(end).Date.AddDays(1));
                case "persion":
                    // The array is cast to object so it binds as the single parameter @p0 instead
                    // of spreading over params. A jid matches if it occurs anywhere inside
                    // currently_person or equals the starter or sender.
                    return Query("EXISTS (SELECT 1 FROM unnest(@p0) j WHERE position(j IN w.currently_person) > 0 OR j IN (w.start_person, w.from_person))",
                        (object)cond.Split(new[] { "<!>" }, StringSplitOptions.RemoveEmptyEntries));
                case "type": return Query("w.small_type = @p0", cond);
                case "business": return Query("w.business_id = @p0", cond);
                case "company": return Query("w.company_id = @p0", cond);
            }
            // Unknown modes, including null, end here.
            throw new ArgumentException("没有此查询方式：" + mode);
        }

        /// <summary>多重条件检索：只用勾选了的条件（Is*）</summary>
        public static WorkflowObjectList GetMoreSearch(MoreSearchParam p)
        {
            string where = "true";
            if (p.IsCompany) where += " AND w.company_id = @p0";
            if (p.IsDate) where += " AND w.apply_datetime >= @p1 AND w.apply_datetime < @p2";
            if (p.IsBusiness) where += " AND w.business_id = @p3";
            if (p.IsType) where += " AND w.small_type = @p4";
            // All five values are always passed so the placeholder numbers stay fixed whatever is
            // ticked. Unticked ones are simply never referenced, and null ids become empty
            // strings.
            return Query(where, p.CompanyID ?? "", p.DateBegin.Date, p.DateEnd.Date.AddDays(1), p.BusinessID ?? "", p.TypeID ?? "");
        }
    }
}
