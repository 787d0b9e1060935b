/*
 * Handles purchase requisitions: a header in purchase_orders, lines in purchase_lines, memos,
 * approval records and a work log, plus lookup tables for the entry form. Init draws a new number
 * and loads the lookups. GetPurchaseApply loads the header, lines, memos and approval records for
 * one number. Save inserts a new order, while Save(bool) updates the header, replaces every line
 * and may rewrite linked loan bills. Each state change writes a purchase_work_log row through Log,
 * and the latest 批准 entry supplies ApplyName. The query methods filter by company, approval, dates
 * and merchandise, mapping rows to objects through Rows.To.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;

namespace PurchaseApplyObject
{
    /// <summary>采购申请单：单头、明细、备忘、审批记录及录入用的选择表</summary>
    public class PurchaseApply
    {
        public string Ordersid { get; set; } = "";
        public double MonyCount { get; set; }
        public double Balance { get; set; }
        public double Amount { get; set; }
        public double PayCount { get; set; }
        public DateTime Startdatet { get; set; }
        public string Startperson { get; set; }
        public string Companyid { get; set; }
        public string Remark { get; set; } = "";
        /// <summary>
        /// RejectFlow sets -1 and ApplyFlow sets 1 or 0. Every list query here skips -1 and treats
        /// 1 as approved.
        /// </summary>
        public int State { get; set; }
        public string Sign1 { get; set; } = "";
        public string Sign2 { get; set; } = "";
        public string Lib_Idcode { get; set; } = "";
        public string UpdatePerson { get; set; }
        public string UpdateCompanyid { get; set; }
        public string StartPersonName { get; set; } = "";
        public string CompanyName { get; set; } = "";
        /// <summary>
        /// The name of whoever wrote the latest 批准 log entry, or empty when there is none.
        /// </summary>
        public string ApplyName { get; set; } = "";
        /// <summary>
        /// The name of the loginJid passed to GetPurchaseApply, not of the order's author.
        /// </summary>
        public string LoginName { get; set; } = "";
        public ProductsList ProductsDetails { get; set; } = new ProductsList();
        public MemoList Memos { get; set; } = new MemoList();
        public PurchaseOrdersApplyListList PurchaseOrdersApplyList { get; set; } = new PurchaseOrdersApplyListList();
        /// <summary>运输方式、付款期限、结算方式、采购动机：名称 → ID</summary>
        public Hashtable TransportList { get; set; }
        public Hashtable PaymentList { get; set; }
        public Hashtable PayWayList { get; set; }
        public Hashtable MotiveList { get; set; }
        /// <summary>股份公司下的公司：lib_idcode, fname, parent</summary>
        public DataTable GuFenList { get; set; }
        /// <summary>品种：产品编号, pinming, 材质, 规格, 产地</summary>
        public DataTable MerchandiseDataSource { get; set; }
        public DataTable ZtidList { get; set; }

        static Hashtable Lookup(string kind)
        {
            Hashtable h = new Hashtable();
            // If a name repeats within one kind, the last id read wins.
            foreach (DataRow r in Db.Table("SELECT name, id FROM purchase_lookups WHERE kind = @p0", kind).Rows)
                h[r[0].ToString()] = r[1].ToString();
            return h;
        }

        void FillLookups()
        {
            TransportList = Lookup("transport");
            PaymentList = Lookup("payment");
            PayWayList = Lookup("payway");
            MotiveList = Lookup("motive");
            // Only branches under that one fixed parent code are listed.
            GuFenList = Db.Table("SELECT lib_idcode, fname, parent FROM branches WHERE parent = '0001102' ORDER BY lib_idcode");
            MerchandiseDataSource = Db.Table("SELECT product_id AS \"产品编号\", pinming, material AS \"材质\", normse AS \"规格\", origin AS \"产地\" FROM products ORDER BY product_id");
        }

        /// <summary>新单：分配单据编号并取选择表</summary>
        public static PurchaseApply Init()
        {
            PurchaseApply p = new PurchaseApply();
            // Each Init takes a value from purchase_no even if the order is never saved, so saved
            // numbers can have gaps.
            p.Ordersid = Db.Scalar("SELECT 'CG' || to_char(now(), 'YYYYMMDD') || lpad(nextval('purchase_no')::text, 4, '0')").ToString();
            p.FillLookups();
            return p;
        }

        /// <summary>读取一张单据；不存在时 Ordersid 为空（已被人工删除）</summary>
        public static PurchaseApply GetPurchaseApply(string ordersid, string loginJid)
        {
            DataTable t = Db.Table("SELECT o.*, o.startdate AS startdatet, COALESCE(u.name, '') AS startpersonname, COALESCE(c.lib_name, '') AS companyname,"
                + " COALESCE((SELECT a.name FROM purchase_work_log l JOIN users a ON a.jid = l.workperson WHERE l.ordersid = o.ordersid AND l.worktype = '批准' ORDER BY l.id DESC LIMIT 1), '') AS applyname"
                + " FROM purchase_orders o LEFT JOIN users u ON u.jid = o.startperson LEFT JOIN companies c ON c.lib_idcode = o.companyid WHERE o.ordersid = @p0", ordersid);
            // A missing order gives an empty object with Ordersid "", which callers use to detect
            // deletion. Lines, memos and records are still queried with the given number.
            PurchaseApply p = t.Rows.Count == 0 ? new PurchaseApply() : Rows.To<PurchaseApply>(t.Rows[0]);
            // An unknown login gives an empty name.
            p.LoginName = (Db.Scalar("SELECT name FROM users WHERE jid = @p0", loginJid) ?? "").ToString();
            foreach (DataRow r in Db.Table("SELECT * FROM purchase_lines WHERE ordersid = @p0 ORDER BY line_no", ordersid).Rows)
                p.ProductsDetails.Add(Rows.To<Products>(r));
            // Memos here are all those whose Type equals this order number, whoever wrote them.
            p.Memos = MemoList.GetBUS_MemoList(loginJid, ordersid);
            p.PurchaseOrdersApplyList = PurchaseOrdersApplyListList.GetPurchaseOrdersApplyListList(ordersid);
            p.FillLookups();
            return p;
        }

        /// <summary>公司的帐套（ZtidList 第 0 列为帐套ID）</summary>
        public static PurchaseApply GetZtid(string companyId)
        {
            return new PurchaseApply { ZtidList = Db.Table("SELECT ztid, name FROM account_sets WHERE lib_idcode = @p0 ORDER BY ztid", companyId) };
        }

        internal static void Log(string ordersid, string jid, string type, string remark)
        {
            // workcompany is looked up from the acting user's lib_idcode, or left empty if the
            // user is unknown. The INSERT … SELECT does both in one statement.
            Db.Execute("INSERT INTO purchase_work_log (ordersid, workperson, workcompany, worktype, remark)"
                + " SELECT @p0, @p1, COALESCE((SELECT lib_idcode FROM users WHERE jid = @p1), ''), @p2, @p3", ordersid, jid, type, remark);
        }

        public static void RemovePurchase(string ordersid, string loginJid)
        {
            Db.Execute("DELETE FROM purchase_orders WHERE ordersid = @p0", ordersid);
            // The log row is written after the delete, so the history keeps the number of a
            // removed order.
            Log(ordersid, loginJid, "删除", "");
        }

        /// <summary>关闭明细行：rowKeys 为 "$" 连接的行主键；mode "2" 为已批准单据的关闭</summary>
        public static void CloseRow(string rowKeys, string loginJid, string mode)
        {
            string[] keys = rowKeys.Split(new[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
            // Empty parts are dropped from the keys. One log row is written per distinct order
            // touched, before the lines change, and mode appears only in the remark. E.g. keys
            // "a$b$" on one order give a single log row.
            foreach (DataRow r in Db.Table("SELECT DISTINCT ordersid FROM purchase_lines WHERE sign1 = ANY(@p0)", (object)keys).Rows)
                Log(r[0].ToString(), loginJid, "关闭", "方式" + mode);
            // Line state 2 means closed. GetProductsList Type "0" lists only line state 0, so
            // closed lines drop out there.
            Db.Execute("UPDATE purchase_lines SET state = 2 WHERE sign1 = ANY(@p0)", (object)keys);
        }

        /// <summary>作废</summary>
        public static void RejectFlow(string ordersid, string loginJid)
        {
            // State -1 takes the order out of every list query here.
            Db.Execute("UPDATE purchase_orders SET state = -1 WHERE ordersid = @p0", ordersid);
            Log(ordersid, loginJid, "作废", "");
        }

        /// <summary>批准（type 1）或反批准（type 0）：&lt;params ordersid jid companyid/&gt;</summary>
        public static void ApplyFlow(string xml)
        {
            string type;
            // Each param node is one order and must carry ordersid and jid attributes, or the
            // lookup is null and throws. Any type other than "1" sets state 0.
            foreach (System.Xml.XmlNode n in Rows.Params(xml, out type))
            {
                Db.Execute("UPDATE purchase_orders SET state = @p1 WHERE ordersid = @p0", n.Attributes["ordersid"].Value, type == "1" ? 1 : 0);
                Log(n.Attributes["ordersid"].Value, n.Attributes["jid"].Value, type == "1" ? "批准" : "反批准", "");
            }
        }

        /// <summary>
        /// These are the column lists for Rows.Insert. Header includes startdate, which the
        /// StartDate property supplies from Startdatet.
        /// </summary>
        const string Header = "ordersid, monycount, balance, amount, paycount, startdate, startperson, companyid, remark, state, sign1, sign2, lib_idcode";
        const string Line = "sign1, ordersid, line_no, productid, productname, material, normse, origin, supplierid, suppliername, remark, stock, purchasecount,"
            + " oneprice, twoprice, fare, summoney, amount, paymentid, paymentname, taxrate, transportid, transportname, arrivatime, paywayid, paywayname,"
            + " prepaid, place, arrivalcount, arrivalprice, pandiancount, yifumoney, motiveid, motivename, state";

        /// <summary>起草日期在表中的列名</summary>
        public DateTime StartDate { get { return Startdatet; } }

        void InsertLines()
        {
            // Line numbers restart at 1 on every call, in list order, and each line takes this
            // order's number, which lets Save(bool) delete and rewrite all lines.
            int n = 0;
            foreach (Products p in ProductsDetails)
            {
                p.Ordersid = Ordersid;
                p.Line_no = ++n;
                Rows.Insert("purchase_lines", p, Line);
            }
        }

        /// <summary>新增</summary>
        public PurchaseApply Save()
        {
            // The header is written first, then the lines, then a log entry under Startperson.
            Rows.Insert("purchase_orders", this, Header);
            InsertLines();
            Log(Ordersid, Startperson, "新增", "");
            return this;
        }

        /// <summary>修改已有单据（明细整体替换）</summary>
        public PurchaseApply Save(bool forceUpdate)
        {
            // UpdatePerson and UpdateCompanyid record the editor. startdate, startperson and
            // companyid are left as they were.
            Db.Execute("UPDATE purchase_orders SET monycount = @p1, balance = @p2, amount = @p3, paycount = @p4, remark = @p5, state = @p6,"
                + " sign1 = @p7, sign2 = @p8, lib_idcode = @p9, updateperson = @p10, updatecompanyid = @p11 WHERE ordersid = @p0",
                Ordersid, MonyCount, Balance, Amount, PayCount, Remark, State, Sign1, Sign2, Lib_Idcode, UpdatePerson, UpdateCompanyid);
            // All lines are deleted and rewritten, so Line_no is renumbered and any state CloseRow
            // set is replaced by the State held in ProductsDetails.
            Db.Execute("DELETE FROM purchase_lines WHERE ordersid = @p0", Ordersid);
            InsertLines();
            // 借款金额改了且要同时改借款单：未批准的借款单随之改为新的借款总额
            foreach (Products p in ProductsDetails)
                if (p.IsUpdatePayBill)
                {
                    // One update is enough: it sets every non-encrypted bill linked to this order
                    // to the header Amount. Encrypted (approved) bills keep their sum.
                    Db.Execute("UPDATE pay_bills SET moneycount = @p1 WHERE NOT is_encrypt AND signid IN (SELECT signid FROM pay_bill_mappings WHERE fkid = @p0)", Ordersid, Amount);
                    break;
                }
            // The edit is logged under UpdatePerson rather than the author.
            Log(Ordersid, UpdatePerson, "修改", "");
            return this;
        }
    }

    /// <summary>单据列表；ComboBox 第 i 行描述第 i 张单据</summary>
    public class PurchaseApplyList : Collection<PurchaseApply>
    {
        public DataTable ComboBox { get; set; }

        /// <summary>"$" 连接的单据编号</summary>
        public static PurchaseApplyList GetOrsersList(string orderKeys, string loginJid)
        {
            PurchaseApplyList list = new PurchaseApplyList();
            // Orders load one by one, each with its own full set of queries. A missing number adds
            // an empty order.
            foreach (string id in orderKeys.Split(new[] { '$' }, StringSplitOptions.RemoveEmptyEntries))
                list.Add(PurchaseApply.GetPurchaseApply(id, loginJid));
            return list;
        }

        /// <summary>按查询条件取单据：日期、是否批准、品种类别、股份下公司</summary>
        public static PurchaseApplyList GetPurductList(QueryPurchase q)
        {
            PurchaseApplyList list = new PurchaseApplyList();
            list.ComboBox = Db.Table("SELECT o.ordersid, o.ordersid || ' ' || l.productname, l.purchasecount,"
                + " CASE WHEN l.oneprice NOT IN ('', '0') THEN l.oneprice ELSE l.twoprice END, o.startdate"
                + " FROM purchase_orders o JOIN purchase_lines l ON l.ordersid = o.ordersid AND l.line_no = 1"
                + " WHERE o.companyid = @p0 AND o.state <> -1 AND (o.state = 1) = (@p1 = 1)"
                + " AND (NOT @p2 OR (o.startdate >= @p3 AND o.startdate < @p4))"
                + " AND (NOT @p5 OR EXISTS (SELECT 1 FROM purchase_lines x JOIN products p ON p.product_id = x.productid WHERE x.ordersid = o.ordersid AND p.idcode LIKE @p6 || '%'))"
                + " AND (NOT @p7 OR o.lib_idcode = @p8) ORDER BY o.startdate DESC",
                q.CompanyID, q.IsApply, q.IsDate, q.Begin, q.End, q.IsMerchandise, q.Merchandise ?? "", q.IsBSC, q.Lib_idcode ?? "");
            foreach (DataRow r in list.ComboBox.Rows)
                list.Add(PurchaseApply.GetPurchaseApply(r[0].ToString(), q.LoginJID));
            return list;
        }
    }

    /// <summary>明细行（也是物品清单查询的行）</summary>
    public class Products
    {
        public string Ordersid { get; set; }
        public int Line_no { get; set; }
        public string Productid { get; set; }
        public string ProductName { get; set; }
        public string Material { get; set; }
        public string Normse { get; set; }
        public string Origin { get; set; }
        public int Supplierid { get; set; }
        public string SupplierName { get; set; }
        public string Remark { get; set; }
        public double Stock { get; set; }
        public string Purchasecount { get; set; }
        public string Oneprice { get; set; }
        public string Twoprice { get; set; }
        public double Fare { get; set; }
        public double Summoney { get; set; }
        public double Amount { get; set; }
        public string Paymentid { get; set; }
        public string PaymentName { get; set; }
        public double Taxrate { get; set; }
        public int Transportid { get; set; }
        public string TransportName { get; set; }
        public DateTime Arrivatime { get; set; }
        public int Paywayid { get; set; }
        public string PayWayName { get; set; }
        public double Prepaid { get; set; }
        public string Place { get; set; }
        public string ArrivalCount { get; set; }
        public string ArrivalPrice { get; set; }
        public string PandianCount { get; set; }
        public string YiFuMoney { get; set; }
        public int Motiveid { get; set; }
        public string MotiveName { get; set; }
        public int State { get; set; }
        /// <summary>行主键；支据查询中为单据编号</summary>
        public string Sign1 { get; set; }
        public bool IsUpdatePayBill { get; set; }
        public string PayBillID { get; set; }
        public DateTime StartDate { get; set; }
        public string BscName { get; set; }
    }

    public class ProductsList : Collection<Products>
    {
        static ProductsList From(DataTable t)
        {
            ProductsList list = new ProductsList();
            foreach (DataRow r in t.Rows) list.Add(Rows.To<Products>(r));
            return list;
        }

        /// <summary>
        /// 物品清单：Type "0" 公司已批准的未关闭行；"2" 公司按是否批准；"3" 登录人已批准的单（Type2 4：期间内已到货）；
        /// "1" 公司按日期、是否批准、缺货（Type2 1）查询
        /// </summary>
        public static ProductsList GetProductsList(QueryPurchase q)
        {
            // Type is checked in this order, and any Type other than "0", "2" or "3" uses the last
            // filter. Type2 4 matters only with Type "3". In the last filter, Type2 0 turns off
            // the shortage test; otherwise a line is kept when its arrived count is below the
            // ordered count, with empty text counting as 0. E.g. purchasecount "10" and
            // arrivalcount "" gives 0 < 10, so the line is listed.
            string where =
                q.Type == "0" ? "o.companyid = @p0 AND o.state = 1 AND l.state = 0" :
                q.Type == "2" ? "o.companyid = @p0 AND (o.state = 1) = (@p2 = 1)" :
                q.Type == "3" && q.Type2 == 4 ? "o.startperson = @p1 AND l.arrivalcount NOT IN ('', '0') AND o.startdate >= @p3 AND o.startdate < @p4" :
                q.Type == "3" ? "o.startperson = @p1 AND o.state = 1" :
                "o.companyid = @p0 AND (o.state = 1) = (@p2 = 1) AND (NOT @p5 OR (o.startdate >= @p3 AND o.startdate < @p4))"
                + " AND (@p6 = 0 OR COALESCE(NULLIF(l.arrivalcount, '')::float8, 0) < COALESCE(NULLIF(l.purchasecount, '')::float8, 0))";
            // All seven values are always bound so that any filter can use @p0–@p6. Voided orders
            // are excluded for every Type.
            return From(Db.Table("SELECT l.*, o.startdate, COALESCE(b.fname, '') AS bscname FROM purchase_lines l JOIN purchase_orders o ON o.ordersid = l.ordersid"
                + " LEFT JOIN branches b ON b.lib_idcode = o.lib_idcode WHERE o.state <> -1 AND " + where + " ORDER BY o.startdate DESC, l.ordersid, l.line_no",
                q.CompanyID ?? "", q.LoginJID ?? "", q.IsApply, q.Begin, q.End, q.IsDate, q.Type2));
        }

        /// <summary>type 0：单据的明细行；type 1：每张单据应产生的支据（Sign1 单据编号，借款总额，已有支据的 PayBillID）</summary>
        public static ProductsList GetProductsAllPurchase(string xml)
        {
            string type;
            string[] ids = Rows.Attr(Rows.Params(xml, out type), "ordersid");
            // type "0" returns productid and ordersid per line, while any other type builds one
            // row per order.
            if (type == "0")
                return From(Db.Table("SELECT productid, ordersid FROM purchase_lines WHERE ordersid = ANY(@p0) ORDER BY ordersid, line_no", (object)ids));
            // Orders with a total of zero or less are left out. paybillid is one linked bill
            // picked without ordering, or empty when there is none, and paymentid is the smallest
            // among the lines.
            return From(Db.Table("SELECT l.ordersid AS sign1, l.ordersid, SUM(l.amount) AS amount, MIN(l.paymentid) AS paymentid,"
                + " COALESCE((SELECT m.signid::text FROM pay_bill_mappings m WHERE m.fkid = l.ordersid LIMIT 1), '') AS paybillid"
                + " FROM purchase_lines l WHERE l.ordersid = ANY(@p0) GROUP BY l.ordersid HAVING SUM(l.amount) > 0 ORDER BY l.ordersid", (object)ids));
        }
    }

    /// <summary>单据的一条审批记录（产品组 CHZ、财务 CW、营销总监 YXZJ、出纳 CHUNA）</summary>
    public class PurchaseOrdersApplyList
    {
        public string Ordersid { get; set; }
        public string Rolevalue { get; set; } = "";
        public string Workperson { get; set; }
        public string Workremark { get; set; } = "";
        public string Sign1 { get; set; }
        public string Sign2 { get; set; }
        public string WorkPersonName { get; set; }
        public DateTime Workdatetime { get; set; }
        public string RoleName { get; set; }
        public string Pinming { get; set; }

        public PurchaseOrdersApplyList Save()
        {
            // Only these six columns are written. Workdatetime, WorkPersonName, RoleName and
            // Pinming are filled only when loading.
            Rows.Insert("purchase_apply_records", this, "ordersid, rolevalue, workperson, workremark, sign1, sign2");
            return this;
        }
    }

    public class PurchaseOrdersApplyListList : Collection<PurchaseOrdersApplyList>
    {
        public static PurchaseOrdersApplyListList GetPurchaseOrdersApplyListList(string ordersid)
        {
            PurchaseOrdersApplyListList list = new PurchaseOrdersApplyListList();
            // Role codes are compared case-insensitively, and unknown codes show as stored.
            // Pinming lists products whose id is a whole "$"-separated item of workremark, e.g.
            // "P1$P2" matches P1 and P2 but not P12. A missing user name falls back to the jid.
            foreach (DataRow r in Db.Table("SELECT r.*, COALESCE(u.name, r.workperson) AS workpersonname,"
                + " CASE upper(r.rolevalue) WHEN 'CHZ' THEN '产品组' WHEN 'CW' THEN '财务' WHEN 'YXZJ' THEN '营销总监' WHEN 'CHUNA' THEN '出纳' ELSE r.rolevalue END AS rolename,"
                + " COALESCE((SELECT string_agg(p.pinming, ',') FROM products p WHERE r.workremark <> '' AND ('$' || r.workremark || '$') LIKE '%$' || p.product_id || '$%'), '') AS pinming"
                + " FROM purchase_apply_records r LEFT JOIN users u ON u.jid = r.workperson WHERE r.ordersid = @p0 ORDER BY r.id", ordersid).Rows)
                list.Add(Rows.To<PurchaseOrdersApplyList>(r));
            return list;
        }
    }

    /// <summary>单据的工作日志</summary>
    public class PurchaseApplyLog
    {
        public string Ordersid { get; set; }
        public string Workcompany { get; set; }
        public string Workperson { get; set; }
        public string WorkPersonName { get; set; }
        public DateTime Worktime { get; set; }
        public string Worktype { get; set; }
        public string Workcolumns { get; set; }
        public string Oldvalue { get; set; }
        public string Newvalue { get; set; }
        public string Remark { get; set; }
    }

    public class PurchaseApplyLogList : Collection<PurchaseApplyLog>
    {
        public static PurchaseApplyLogList GetPurchaseApplyLogList(string ordersid)
        {
            PurchaseApplyLogList list = new PurchaseApplyLogList();
            // The actor's name falls back to the jid, and entries stay in write order.
            foreach (DataRow r in Db.Table("SELECT l.*, COALESCE(u.name, l.workperson) AS workpersonname FROM purchase_work_log l"
                + " LEFT JOIN users u ON u.jid = l.workperson WHERE l.ordersid = @p0 ORDER BY l.id", ordersid).Rows)
                list.Add(Rows.To<PurchaseApplyLog>(r));
            return list;
        }
    }

    /// <summary>查询条件</summary>
    public class QueryPurchase
    {
        public DateTime Begin { get; set; }
        /// <summary>
        /// End is exclusive in every date filter, so an order dated exactly End is left out.
        /// </summary>
        public DateTime End { get; set; }
        /// <summary>
        /// 1 selects approved orders (state 1); any other value selects the rest.
        /// </summary>
        public int IsApply { get; set; }
        public bool IsDate { get; set; }
        public bool IsMerchandise { get; set; }
        public string Merchandise { get; set; }
        public bool IsBSC { get; set; }
        public string Lib_idcode { get; set; }
        public string LoginJID { get; set; }
        public string CompanyID { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Type2 4 picks the delivered-in-period list for Type "3". For the last filter, any
        /// nonzero value turns on the shortage test.
        /// </summary>
        public int Type2 { get; set; }
    }

    /// <summary>品种类别树：idcode, parent, name</summary>
    public class QueryMerchandise
    {
        public DataTable Merchandises { get; set; }

        public static QueryMerchandise GetQueryMerchandise()
        {
            return new QueryMerchandise { Merchandises = Db.Table("SELECT idcode, parent, name FROM merchandise_types ORDER BY idcode") };
        }
    }

    /// <summary>公司的供应商：id, name</summary>
    public class QuerySupplier
    {
        public DataTable Suppliers { get; set; }

        public static QuerySupplier GetQuerySupplier(string companyId)
        {
            return new QuerySupplier { Suppliers = Db.Table("SELECT id AS \"编号\", name AS \"供应商\" FROM suppliers WHERE lib_idcode = @p0 ORDER BY id", companyId) };
        }
    }

    /// <summary>备忘录；Type 为单据编号</summary>
    public class Memo
    {
        public int Id { get; set; }
        public string Workperson { get; set; }
        public string Type { get; set; }
        public string Remark { get; set; }
        public DateTime Worktime { get; set; }
        public string PersonName { get; set; }
        public string CompanyName { get; set; }

        /// <summary>
        /// The company comes from the author's user row through lib_idcode, not from the order.
        /// </summary>
        const string Select = "SELECT m.*, COALESCE(u.name, '') AS personname, COALESCE(c.lib_name, '') AS companyname FROM memos m"
            + " LEFT JOIN users u ON u.jid = m.workperson LEFT JOIN companies c ON c.lib_idcode = u.lib_idcode";

        public Memo Save()
        {
            // worktime is not inserted, so after taking the new id the row is reread for the
            // worktime the table holds and the joined names.
            Id = Convert.ToInt32(Db.Scalar("INSERT INTO memos (workperson, type, remark) VALUES (@p0, @p1, @p2) RETURNING id", Workperson, Type, Remark));
            DataRow r = Db.Table(Select + " WHERE m.id = @p0", Id).Rows[0];
            Worktime = (DateTime)r["worktime"];
            PersonName = r["personname"].ToString();
            CompanyName = r["companyname"].ToString();
            return this;
        }

        public Memo Save(bool forceUpdate)
        {
            // Only the remark changes; author, Type and worktime stay as they were.
            Db.Execute("UPDATE memos SET remark = @p1 WHERE id = @p0", Id, Remark);
            return this;
        }

        internal static DataTable Of(string ordersid)
        {
            // Memos come back in id order, which is the order they were written.
            return Db.Table(Select + " WHERE m.type = @p0 ORDER BY m.id", ordersid);
        }
    }

    public class MemoList : Collection<Memo>
    {
        public static MemoList GetBUS_MemoList(string loginJid, string ordersid)
        {
            MemoList list = new MemoList();
            foreach (DataRow r in Memo.Of(ordersid).Rows) list.Add(Rows.To<Memo>(r));
            return list;
        }
    }
}
