/*
 * Holds one exception record (method, exception text, field) and on Save appends it as a
 * wf_monitoring_log row, returning itself.
 */
namespace PurchaseApplyObject
{
    /// <summary>异常监控日志</summary>
    public class WFMonitoringLog
    {
        public string Methods { get; set; }
        public string Exceptions { get; set; }
        public string Field { get; set; }

        public WFMonitoringLog Save()
        {
            Db.Execute("INSERT INTO wf_monitoring_log (methods, exceptions, field) VALUES (@p0, @p1, @p2)", Methods, Exceptions, Field);
            return this;
        }
    }
}
