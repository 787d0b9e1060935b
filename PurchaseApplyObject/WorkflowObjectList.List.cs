/*
 * Lists only the workflows the login user is involved in, as current handler (by substring),
 * starter or sender, narrowed by one mode's condition and ordered by id.
 */
using System;
using System.Data;

namespace PurchaseApplyObject
{
    public partial class WorkflowObjectList
    {
        /// <summary>
        /// 登录人经手的流程中按 mode 检索：type 流程类别、business 业务、company 公司（cond 为其编号），
        /// Date 申请日期在 begin 与 end 两天之间，bjfa 其中的报价方案（业务标识 bjfa）。
        /// </summary>
        public static WorkflowObjectList GetWFList(string begin, string end, string mode, string cond, string loginJid)
        {
            string where;
            switch (mode)
            {
                // Parameters are positional: @p0 is the login jid, @p1 cond, @p2 and @p3 the begin
                // and end days. Every mode receives all four.
                case "type": where = "w.small_type = @p1"; break;
                case "business": where = "w.business_id = @p1"; break;
                case "company": where = "w.company_id = @p1"; break;
                case "Date": where = "w.apply_datetime::date BETWEEN @p2 AND @p3"; break;
                // The type_sign column comes from alias b of the shared select.
                case "bjfa": where = "w.apply_datetime::date BETWEEN @p2 AND @p3 AND b.type_sign = 'bjfa'"; break;
                default: throw new ArgumentException("没有此检索方式：" + mode);
            }
            WorkflowObjectList list = new WorkflowObjectList();
            list.ServerTime = (DateTime)Db.Scalar("SELECT localtimestamp");
            foreach (DataRow r in Db.Table(WorkflowObject.Select + " WHERE (position(@p0 IN w.currently_person) > 0 OR w.start_person = @p0 OR w.from_person = @p0) AND "
                + where + " ORDER BY w.id", loginJid, cond, DateTime.Parse(begin).Date, DateTime.Parse(end).Date).Rows)
                list.Add(WorkflowObject.Load(r));
            return list;
        }
    }
}
