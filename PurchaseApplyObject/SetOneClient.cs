/*
 * Reads and writes each user's presence flag and three delegate slots in the users table.
 * GetAllUser builds a jid-to-display-name lookup, GetAllClient returns one row per user with
 * delegate names joined in, and GetIsLive reduces one user's state to a single string in Client1.
 * SetClientState toggles the flag and Save writes the slots. A slot holding "0" counts as no
 * delegate: SetClientState writes it, and GetIsLive tests for it.
 */
using System.Collections;
using System.Data;

namespace PurchaseApplyObject
{
    /// <summary>用户在线状态与委托人</summary>
    public class SetOneClient
    {
        public string UserID { get; set; }
        public string Client1 { get; set; }
        public string Client2 { get; set; }
        public string Client3 { get; set; }

        /// <summary>
        /// Filled only by GetAllClient; the other factories leave it null.
        /// </summary>
        public DataTable AllClient { get; private set; }

        /// <summary>jid → "姓名 (部门)"</summary>
        public Hashtable AllUser { get; private set; }

        public static SetOneClient GetAllUser()
        {
            // Only AllUser is set here; if a jid came back twice, the later row would overwrite
            // the earlier one.
            SetOneClient result = new SetOneClient { AllUser = new Hashtable() };
            foreach (DataRow r in Db.Table("SELECT jid, name || ' (' || deptname || ')' FROM users").Rows)
                result.AllUser[r[0]] = r[1].ToString();
            return result;
        }

        /// <summary>在线时 Client1 为 "True"；离开并有委托人时为委托人的 jid，否则 "False"</summary>
        public static SetOneClient GetIsLive(string jid)
        {
            DataTable t = Db.Table("SELECT islive, client1 FROM users WHERE jid = @p0", jid);
            // The "False" default means an unknown jid reads as away with no delegate.
            SetOneClient result = new SetOneClient { UserID = jid, Client1 = "False" };
            if (t.Rows.Count > 0)
                result.Client1 = t.Rows[0][0].ToString() == "1" ? "True" : t.Rows[0][1].ToString() != "0" ? t.Rows[0][1].ToString() : "False";
            return result;
        }

        /// <summary>所有用户及其在线状态、委托人</summary>
        public static SetOneClient GetAllClient()
        {
            SetOneClient result = new SetOneClient();
            // The inner join to companies leaves out users whose lib_idcode has no company row.
            // The left joins keep users whose slots match nobody, with empty names. weituo is a
            // constant label repeated on every row.
            result.AllClient = Db.Table(
                "SELECT u.jid, u.name, c.lib_name, u.deptname, u.islive,"
                + " u.client1, COALESCE(c1.name, '') AS client1name, u.client2, COALESCE(c2.name, '') AS client2name,"
                + " u.client3, COALESCE(c3.name, '') AS client3name, '设置' AS weituo"
                + " FROM users u JOIN companies c ON c.lib_idcode = u.lib_idcode"
                + " LEFT JOIN users c1 ON c1.jid = u.client1 LEFT JOIN users c2 ON c2.jid = u.client2"
                + " LEFT JOIN users c3 ON c3.jid = u.client3 ORDER BY u.jid");
            return result;
        }

        /// <summary>切换在线/离开状态；回到在线时清除委托人</summary>
        public static void SetClientState(string jid)
        {
            // In SQL every CASE here sees islive as it was before this UPDATE. So going from 0 to
            // 1 resets all three slots to "0", while going from 1 to 0 keeps them.
            Db.Execute("UPDATE users SET islive = 1 - islive,"
                + " client1 = CASE WHEN islive = 0 THEN '0' ELSE client1 END,"
                + " client2 = CASE WHEN islive = 0 THEN '0' ELSE client2 END,"
                + " client3 = CASE WHEN islive = 0 THEN '0' ELSE client3 END WHERE jid = @p0", jid);
        }

        /// <summary>保存委托人，设置委托人即为离开状态</summary>
        public SetOneClient Save()
        {
            // islive is set to 0 whatever the slots hold, so saving even empty slots marks the
            // user away.
            Db.Execute("UPDATE users SET islive = 0, client1 = @p1, client2 = @p2, client3 = @p3 WHERE jid = @p0",
                UserID, Client1, Client2, Client3);
            return this;
        }
    }
}
