/*
 * Keeps loan bills in pay_bills, with links to business documents in pay_bill_mappings. Load runs
 * one joined query and fills each bill along with its maker and company names. The list methods
 * select bills by linked document or by company. Save assigns a number when none is set and
 * inserts the bill with its mappings, while Save(bool) changes only the editable fields.
 * ApplyPayBill sets is_encrypt, which PurchaseApply.Save(bool) checks before rewriting a bill's
 * amount.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;

namespace PurchaseApplyObject
{
    /// <summary>支据（借款单）</summary>
    public class PayBill
    {
        public Guid Signid { get; set; } = Guid.NewGuid();
        public string TableName { get; set; } = "BUS_PayBill";
        /// <summary>单据编号；已被人工删除的支据为空</summary>
        public string OrderID { get; set; } = "";
        public string CompanyID { get; set; }
        public string StartPersion { get; set; }
        public DateTime StartTime { get; set; } = DateTime.Now;
        public double MoneyCount { get; set; }
        public string ProductName { get; set; } = "";
        public string Paymentid { get; set; } = "";
        public string Remark { get; set; } = "";
        public bool IsEncrypt { get; set; }
        /// <summary>制单人 jid → 姓名</summary>
        public Hashtable StartName { get; set; } = new Hashtable();
        /// <summary>公司ID → 公司名</summary>
        public Hashtable CompanyName { get; set; } = new Hashtable();
        /// <summary>支据对应的业务单据</summary>
        public PayBillMappingList PayBillMappings { get; set; } = new PayBillMappingList();
        public int IsOnePrice { get; set; }

        internal static PaybillList Load(string where, params object[] args)
        {
            PaybillList list = new PaybillList();
            // where is pasted into the SQL, so callers pass fixed text with @p placeholders and
            // the values in args. The LEFT JOINs keep bills that have no user or company row.
            foreach (DataRow r in Db.Table("SELECT b.*, b.startperson AS startpersion, b.is_encrypt AS isencrypt, COALESCE(u.name, '') AS startpersonname, COALESCE(c.lib_name, '') AS companyname"
                + " FROM pay_bills b LEFT JOIN users u ON u.jid = b.startperson LEFT JOIN companies c ON c.lib_idcode = b.companyid WHERE " + where + " ORDER BY b.starttime", args).Rows)
            {
                // The aliases startpersion and isencrypt give those columns the names of the
                // StartPersion and IsEncrypt properties, so the row maps onto them.
                PayBill b = Rows.To<PayBill>(r);
                // Each bill's two hashtables hold one entry, keyed by its own maker jid and
                // company id. An empty name means the joined row was missing.
                b.StartName[b.StartPersion] = r["startpersonname"].ToString();
                b.CompanyName[b.CompanyID] = r["companyname"].ToString();
                list.Add(b);
            }
            return list;
        }

        public static PayBill GetPayBill(Guid signid)
        {
            PaybillList list = Load("b.signid = @p0", signid);
            // With no row, a blank bill carrying that Signid and an empty OrderID is returned
            // instead of null, which is how a deleted bill is recognised.
            return list.Count > 0 ? list[0] : new PayBill { Signid = signid };
        }

        /// <summary>批准（1）时锁定、驳回（0）时解锁 "$" 连接的支据</summary>
        public static void ApplyPayBill(string ids, string loginJid, int isApply)
        {
            // ids are split on "$" with empty parts dropped, then compared as text to signid.
            // isApply 1 sets is_encrypt true, and any other value sets it false.
            Db.Execute("UPDATE pay_bills SET is_encrypt = @p1 WHERE signid::text = ANY(@p0)",
                ids.Split(new[] { '$' }, StringSplitOptions.RemoveEmptyEntries), isApply == 1);
        }

        /// <summary>&lt;params ordersid="支据ID"/&gt;：对应的采购单中填了一票价格的行数</summary>
        public static PayBill IsOnePriceQX(string xml)
        {
            string type;
            // The count covers lines of orders mapped to the listed bills whose oneprice is
            // neither empty nor "0".
            string[] ids = Rows.Attr(Rows.Params(xml, out type), "ordersid");
            return new PayBill
            {
                IsOnePrice = Convert.ToInt32(Db.Scalar("SELECT count(*) FROM purchase_lines l JOIN pay_bill_mappings m ON m.fkid = l.ordersid"
                    + " WHERE m.signid::text = ANY(@p0) AND l.oneprice NOT IN ('', '0')", (object)ids))
            };
        }

        public static void Remove(Guid signid, string loginJid)
        {
            Db.Execute("DELETE FROM pay_bills WHERE signid = @p0", signid);
        }

        /// <summary>新增（分配单据编号）</summary>
        public PayBill Save()
        {
            // Only an empty OrderID gets a new number: the prefix, today's date, and the next
            // paybill_no value padded to four digits, e.g. sequence value 7 gives …0007. An
            // OrderID that is already set is kept.
            if (OrderID.Length < 1)
                OrderID = Db.Scalar("SELECT 'ZJ' || to_char(now(), 'YYYYMMDD') || lpad(nextval('paybill_no')::text, 4, '0')").ToString();
            // This always inserts, so changes to an existing bill go through Save(bool) instead.
            Db.Execute("INSERT INTO pay_bills (signid, orderid, companyid, startperson, starttime, moneycount, productname, paymentid, remark)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", Signid, OrderID, CompanyID, StartPersion, StartTime, MoneyCount, ProductName, Paymentid, Remark);
            foreach (Paybillmapping m in PayBillMappings)
                Db.Execute("INSERT INTO pay_bill_mappings VALUES (@p0, @p1, @p2, @p3)", Signid, m.Fktablename, m.Fkcolumnname, m.FKID);
            return this;
        }

        public PayBill Save(bool forceUpdate)
        {
            // Only amount, product, payment and remark change; number, company, maker and mappings
            // stay as they are.
            Db.Execute("UPDATE pay_bills SET moneycount = @p1, productname = @p2, paymentid = @p3, remark = @p4 WHERE signid = @p0",
                Signid, MoneyCount, ProductName, Paymentid, Remark);
            return this;
        }
    }

    public class PaybillList : Collection<PayBill>
    {
        /// <summary>采购单的支据</summary>
        public static PaybillList GetPayBillListOrsersid(string ordersid)
        {
            return PayBill.Load("b.signid IN (SELECT signid FROM pay_bill_mappings WHERE fkid = @p0)", ordersid);
        }

        /// <summary>公司的支据</summary>
        public static PaybillList GetPayBillList(string lib_idcode)
        {
            return PayBill.Load("b.companyid = @p0", lib_idcode);
        }
    }

    /// <summary>支据与业务单据的对应（如 BUS_PurchaseOrders.OrdersID）</summary>
    public class Paybillmapping
    {
        public string Fktablename { get; set; }
        public string Fkcolumnname { get; set; }
        public string FKID { get; set; }
    }

    public class PayBillMappingList : Collection<Paybillmapping> { }
}
