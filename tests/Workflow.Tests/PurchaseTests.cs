/*
 * UI tests for the purchase request form, its grid gridMercantileBill, the request list it is
 * opened from, and the dialogs these open. NewOrder saves a request through PurchaseApply. OpenNew
 * and OpenView open the form in new or view mode, and each test drives private handlers through
 * Ui.Call. Results are checked by the message shown (Ui.Say), by grid and text box contents, and
 * by SQL through Ui.Scalar. Handlers that open a modal dialog are started with Later and answered
 * with Dialog once it appears. Grid data starts at row 2, so a request with n lines has 2 + n
 * rows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PurchaseApplyObject;
using SourceGrid;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>The purchase request (采购申请单) and its dialogs.</summary>
    [Collection("ui")]
    public class PurchaseTests : IDisposable
    {
        /// <summary>
        /// The jid that NewOrder records as the request's starter and that most tests open forms
        /// as.
        /// </summary>
        const string Zhang = "1001_0001102";
        public void Dispose() { Ui.CloseAll(); }

        static Grid G(Form f) { return Ui.Get<Grid>(f, "gridMercantileBill"); }
        /// <summary>
        /// Builds the CellContext that grid event handlers such as DoubleClick receive as sender.
        /// </summary>
        static CellContext Ctx(Grid g, int r, int c) { return new CellContext(g, new Position(r, c), g[r, c]); }
        static string Text(Form f, string box) { return Ui.Run(() => Ui.Get<TextBox>(f, box).Text); }

        /// <summary>Runs a handler that opens a modal dialog, without waiting for it.</summary>
        static void Later(Form f, string method, params object[] args)
        {
            // BeginInvoke only queues the handler on the form's thread, so Ui.Run returns at once
            // and the test can then reach the dialog with Dialog instead of waiting on it.
            Ui.Run(() => f.BeginInvoke((Action)(() => Ui.Call(f, method, args))));
        }

        static void Dialog(string type, Action<Form> act)
        {
            // Waits until a form of that type is open, then acts on it on the UI thread.
            Ui.Until(() => Ui.Find(type) != null);
            Ui.Run(() => act(Ui.Find(type)));
        }

        /// <summary>
        /// Sets quantity (column 8) to 10 and price (column 9) to 2.5, giving the line total 25,
        /// plus the payment, transport, pay way and motive names that the row checks need.
        /// </summary>
        static void Fill(Grid g, int r)
        {
            Ui.Run(() =>
            {
                g[r, 8].Value = "10"; g[r, 9].Value = "2.5"; g[r, 14].Value = "预付"; g[r, 16].Value = "汽运";
                g[r, 18].Value = "电汇"; g[r, 25].Value = "正常备货";
            });
        }

        static Form OpenNew(string jid = Zhang)
        {
            Form f = Ui.Open<Form>(jid, "purchase");
            // A non-empty request number is taken as the sign that the new form has finished
            // loading.
            Ui.Until(() => Ui.Get<TextBox>(f, "textPurchaseNo").Text.Length > 0);
            return f;
        }

        /// <summary>A saved request of 张三 (each line: 圆钢, 甲钢铁有限公司).</summary>
        internal static string NewOrder(int lines = 1)
        {
            // One line of 10 at 2.5 gives Summoney 25, which matches MonyCount. Each line gets a
            // fresh Sign1 Guid, so several lines stay distinct.
            PurchaseApplyObject.PurchaseApply p = PurchaseApplyObject.PurchaseApply.Init();
            p.Startperson = Zhang; p.Companyid = "0001102"; p.Startdatet = DateTime.Now; p.Lib_Idcode = "0001103"; p.MonyCount = 25;
            for (int i = 0; i < lines; i++) p.ProductsDetails.Add(new Products
            {
                Sign1 = Guid.NewGuid().ToString(), Productid = "P001", ProductName = "圆钢", Material = "Q235", Normse = "Φ20", Origin = "唐山",
                Supplierid = 1, SupplierName = "甲钢铁有限公司", Remark = "", Purchasecount = "10", Oneprice = "2.5", Twoprice = "0", Summoney = 25,
                Paymentid = "1", PaymentName = "预付", Transportid = 1, TransportName = "汽运", Arrivatime = DateTime.Today, Paywayid = 2,
                PayWayName = "电汇", Place = "", ArrivalCount = "0", ArrivalPrice = "0", PandianCount = "0", YiFuMoney = "0", Motiveid = 1, MotiveName = "正常备货"
            });
            // The number that Save assigns is what the other tests search for and query by.
            return p.Save().Ordersid;
        }

        static int Row(DataGridView d, int col, string value)
        {
            // Returns the index of the first row whose cell in col reads value, or -1 if there is
            // none.
            return Ui.Run(() => { foreach (DataGridViewRow r in d.Rows) if (r.Cells[col].Value + "" == value) return r.Index; return -1; });
        }

        static Form OpenOrders(string jid, string id, out DataGridView d)
        {
            Form w = Ui.Open<Form>(jid, "orders");
            // The out parameter is copied to g because a lambda cannot capture an out parameter.
            DataGridView g = d = Ui.Get<DataGridView>(w, "dataAccessories");
            Ui.Until(() => Row(g, 0, id) >= 0);
            // Only the request's row is left selected, because the menu handlers act on the
            // selection.
            Ui.Run(() => { g.ClearSelection(); g.Rows[Row(g, 0, id)].Selected = true; });
            return w;
        }

        /// <summary>Opens the request from 采购申请单列表 "查看" (view mode).</summary>
        static Form OpenView(string id, string jid = Zhang, int lines = 1)
        {
            DataGridView d;
            Form w = OpenOrders(jid, id, out d);
            // The view counts as loaded once the grid holds the two header rows plus one row per
            // line.
            Ui.Call(w, "MenuSelect_Click", null, EventArgs.Empty);
            Ui.Until(() => Ui.Find("frmPurchaseOrsers") != null && G(Ui.Find("frmPurchaseOrsers")).RowsCount == 2 + lines);
            return Ui.Find("frmPurchaseOrsers");
        }

        [Fact]
        public void CreateWithPickersAndSave()
        {
            Form f = OpenNew();
            string no = Text(f, "textPurchaseNo");
            Grid g = G(f);
            Ui.Call(f, "MenuInsert_Click", null, EventArgs.Empty);
            // Each picker is opened in turn on row 2: column 1 for the product, column 5 for the
            // supplier, and column 6 for the remark.
            Later(f, "DoubleClick", Ctx(g, 2, 1), EventArgs.Empty);
            Dialog("frmMultiColumnComboBox", d => { Ui.Get<ComboBox>(d, "multiColumnComboBox1").SelectedIndex = 1; Ui.Get<Button>(d, "btnSubmit").PerformClick(); });
            Later(f, "DoubleClick", Ctx(g, 2, 5), EventArgs.Empty);
            Dialog("frmQuery", d => { Ui.Get<DataGridView>(d, "dataSupplier").Rows[0].Selected = true; Ui.Get<Button>(d, "btnSubmit").PerformClick(); });
            Later(f, "DoubleClick", Ctx(g, 2, 6), EventArgs.Empty);
            Dialog("frmReviewIdea", d => { Ui.Get<TextBox>(d, "textIdea").Text = "含税"; Ui.Get<Button>(d, "btnSubmit").PerformClick(); });
            Ui.Until(() => g[2, 1].Value + "|" + g[2, 5].Value + "|" + g[2, 6].Value == "角钢|甲钢铁有限公司|含税");
            Fill(g, 2);
            // Picks the company; ValidationMessages shows that saving is refused when none is
            // chosen.
            Ui.Run(() => Ui.Get<ComboBox>(f, "comboBox_GuFen").SelectedValue = "0001103");
            Ui.Call(f, "btnSubmit_Click", null, EventArgs.Empty);
            Ui.Say("添加成功!");
            // The saved line must carry product P002, the picked values, total 25 from Fill's 10 ×
            // 2.5, and line number 1.
            Assert.Equal("P002|角钢|甲钢铁有限公司|含税|25|预付|电汇|1", Ui.Scalar("SELECT productid || '|' || productname || '|' || suppliername || '|' || remark || '|' || summoney"
                + " || '|' || paymentname || '|' || paywayname || '|' || line_no FROM purchase_lines WHERE ordersid = @p0", no));
            Assert.Equal("示例一公司", Ui.Scalar("SELECT sign2 FROM purchase_orders WHERE ordersid = @p0 AND lib_idcode = '0001103'", no));
        }

        [Fact]
        public void EditLinesRecomputesTotalsAndDeletes()
        {
            Form f = OpenNew();
            Grid g = G(f);
            Ui.Call(f, "MenuInsert_Click", null, EventArgs.Empty);
            // the drop-down of 付款方式 lists its items in lines tall enough to draw their text
            Ui.Call(g, "BeginEdit", g[2, 14], null);
            Assert.True(Ui.Run(() => { ComboBox c = Ui.Get<ComboBox>(g, "editControl"); return c.Items.Count > 0 && c.ItemHeight >= TextRenderer.MeasureText(c.Items[0] + "", c.Font).Height; }));
            Ui.Call(g, "EndEdit", false);
            // 4 × 2.5 gives 10 in column 12; the form's totals pick up that sum and the values put
            // into columns 13 and 19.
            Ui.Run(() => { g[2, 8].Value = "4"; g[2, 9].Value = "2.5"; g[2, 13].Value = "3"; g[2, 19].Value = "6"; });
            Assert.Equal("10", Ui.Run(() => g[2, 12].Value + ""));
            Assert.Equal("10|3|6", Text(f, "textMoneyCount") + "|" + Text(f, "textAmount") + "|" + Text(f, "textPayCount"));
            // A value in column 10 while column 9 already has a price is refused with a message,
            // and the cell is cleared.
            Ui.Run(() => g[2, 10].Value = "3");
            Ui.Say("一票、两票价格只能输入一个！");
            Assert.Equal("", Ui.Run(() => g[2, 10].Value + ""));
            Ui.Call(f, "MenuInsert_Click", null, EventArgs.Empty);     // the row before has no product
            Ui.Say("请输入产品名称！(错误行:1)");
            // The refused insert leaves the grid at its header plus one line.
            Assert.Equal(3, Ui.Run(() => g.RowsCount));
            Ui.Run(() => g.Selection.SelectRow(2, true));
            Ui.Call(f, "MenuDelete_Click", null, EventArgs.Empty);
            Assert.Equal(2, Ui.Run(() => g.RowsCount));
            Ui.Run(() => g.Selection.ResetSelection(false));
            // Deleting with nothing selected must be refused with a message.
            Ui.Call(f, "MenuDelete_Click", null, EventArgs.Empty);
            Ui.Say("请至少选中一行才能删除!");
            Ui.Call(f, "MenuInsert_Click", null, EventArgs.Empty);
            // Deleting all rows leaves only the two header rows.
            Ui.Call(f, "MenuAllDelete_Click", null, EventArgs.Empty);
            Assert.Equal(2, Ui.Run(() => g.RowsCount));
        }

        [Fact]
        public void ValidationMessages()
        {
            Form f = OpenNew();
            Grid g = G(f);
            // Checks the rules one at a time: each step breaks one field, expects validateRow to
            // return false with its message, then repairs it.
            Ui.Call(f, "btnSubmit_Click", null, EventArgs.Empty);
            Ui.Say("请至少添加一个品种!");
            Ui.Call(f, "MenuInsert_Click", null, EventArgs.Empty);
            // Without the picker, the row's product id is put straight into _ProductIDs under the
            // row key held in column 27.
            Ui.Run(() => { Ui.Get<System.Collections.Hashtable>(f, "_ProductIDs")[g[2, 27].Value] = "P001"; g[2, 1].Value = "圆钢"; g[2, 5].Value = "甲钢铁有限公司"; });
            Fill(g, 2);
            Ui.Run(() => g[2, 8].Value = "");
            Assert.False((bool)Ui.Call(f, "validateRow", 2));
            Ui.Say("请输入采购数量！(错误行:1)");
            Ui.Run(() => { g[2, 8].Value = "10"; g[2, 9].Value = "0"; });
            Assert.False((bool)Ui.Call(f, "validateRow", 2));
            Ui.Say("一票或两票价格，请至少输入一个！");
            Ui.Run(() => { g[2, 9].Value = "2.5"; g[2, 14].Value = "现付"; });
            Assert.False((bool)Ui.Call(f, "validateRow", 2));
            Ui.Say("请输入正确的付款方式！");
            // Column 11 is set to 5 alongside the column-9 price, which the row check refuses.
            Ui.Run(() => { g[2, 14].Value = "预付"; g[2, 11].Value = "5"; });
            Assert.False((bool)Ui.Call(f, "validateRow", 2));
            Ui.Say("输入一票价格就不应该再输入运费了！");
            Ui.Run(() => g[2, 11].Value = "0");
            Assert.True((bool)Ui.Call(f, "validateRow", 2));
            // With a valid row, saving still fails until a company is chosen.
            Ui.Call(f, "btnSubmit_Click", null, EventArgs.Empty);
            Ui.Say("在股份公司下，请选择你所在的公司!");
        }

        [Fact]
        public void LoadEarlierRequestAndSaveAsUpdate()
        {
            string id = NewOrder();
            Form f = OpenNew();
            Ui.Call(f, "btnQueryList_Click", null, EventArgs.Empty);
            Dialog("frmQueryPurchaseOrders", d => Ui.Get<Button>(d, "btnSubmit").PerformClick());
            ComboBox list = Ui.Get<ComboBox>(f, "cmbProductsList");
            Ui.Until(() => list.Items.Count > 1);
            // Index 0 is the new request (see EditMemoOfTheNewRequest), so index 1 is the request
            // most recently saved.
            Ui.Run(() => list.SelectedIndex = 1);    // the newest request
            Ui.Until(() => G(f).RowsCount == 3 && Text(f, "textPurchaseNo") == id);
            // Quantity 20 × 2.5 gives 50.
            Ui.Run(() => G(f)[2, 8].Value = "20");
            Assert.Equal("50", Ui.Run(() => G(f)[2, 12].Value + ""));
            Ui.Call(f, "btnSubmit_Click", null, EventArgs.Empty);
            Ui.Say("修改成功!");
            // The save must update in place: still one line now at 20 and 50, and one order row,
            // not a second copy.
            Assert.Equal("1|20|50", Ui.Scalar("SELECT count(*) || '|' || max(purchasecount) || '|' || max(summoney) FROM purchase_lines WHERE ordersid = @p0", id));
            Assert.Equal(1L, Ui.Scalar("SELECT count(*) FROM purchase_orders WHERE ordersid = @p0", id));
        }

        [Fact]
        public void QueryClosedBeforeItsCategoriesCome()
        {
            Form f = OpenNew();
            System.Threading.Thread load;
            // LOCK TABLE with no mode in PostgreSQL takes an exclusive lock that blocks reads too,
            // so the query dialog's loading thread waits until the commit.
            using (Npgsql.NpgsqlConnection cn = new Npgsql.NpgsqlConnection(Common.GetConnectString()))
            {
                cn.Open();
                Npgsql.NpgsqlTransaction slow = cn.BeginTransaction();
                new Npgsql.NpgsqlCommand("LOCK TABLE merchandise_types", cn, slow).ExecuteNonQuery();    // the categories come late
                Ui.Call(f, "btnQueryList_Click", null, EventArgs.Empty);
                Form q = Ui.Find("frmQueryPurchaseOrders");
                // The dialog's loading thread is kept so the test can wait for it after the dialog
                // is gone.
                load = Ui.Get<System.Threading.Thread>(q, "_Th");
                Ui.Run(() => q.Close());
                slow.Commit();
            }
            // Once the lock is released, that thread must end within 30 seconds without showing
            // any message about the closed dialog.
            Assert.True(load.Join(30000));
            lock (Ui.Messages) Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void PickLinesAndViewRequest()
        {
            string id = NewOrder();
            DataGridView d;
            Form w = OpenOrders(Zhang, id, out d);
            Ui.Call(w, "btnScreening_Click", null, EventArgs.Empty);
            // After screening, the list must be refilled and titled before the request's row can
            // be selected again.
            Ui.Until(() => Ui.Run(() => d.Rows.Count) > 0 && Ui.Run(() => w.Text) == "采购申请单列表");
            Ui.Run(() => { d.ClearSelection(); d.Rows[Row(d, 0, id)].Selected = true; });
            Ui.Call(w, "MenuSelect_Click", null, EventArgs.Empty);
            Ui.Until(() => Ui.Find("frmPurchaseOrsers") != null && G(Ui.Find("frmPurchaseOrsers")).RowsCount == 3);
            Form p = Ui.Find("frmPurchaseOrsers");
            Assert.Equal("圆钢|甲钢铁有限公司|电汇", Ui.Run(() => G(p)[2, 1].Value + "|" + G(p)[2, 5].Value + "|" + G(p)[2, 18].Value));
            // Opened from the list, the request is read-only: the save button is hidden.
            Assert.False(Ui.Run(() => Ui.Get<Button>(p, "btnSubmit").Visible));
            ProductsList got = null;
            // Submitting the list passes the chosen lines to GetInfo subscribers and then closes
            // the list window.
            Ui.Run(() => ((frmWarehouseList)w).GetInfo += o => got = (ProductsList)o);
            Ui.Run(() => Ui.Get<Button>(w, "btnSubmit").PerformClick());
            Assert.Equal(id, got[0].Ordersid);
            Assert.Null(Ui.Find("frmWarehouseList"));
        }

        [Fact]
        public void DocumentOperations()
        {
            string a = NewOrder(), b = NewOrder();
            Form p = OpenView(a);
            Ui.Run(() => G(p).Selection.SelectRow(2, true));
            // Closing the selected line sets its state to 2.
            Ui.Call(p, "MenuCloseRow_Click", null, EventArgs.Empty);
            Ui.Say("关闭成功!");
            Assert.Equal(2, Ui.Scalar("SELECT state FROM purchase_lines WHERE ordersid = @p0", a));
            p = OpenView(a);
            // Approving sets the order state to 1 and writes a work-log entry of type 批准 under the
            // approver's jid.
            Ui.Call(p, "MenuApplyDocument_Click", null, EventArgs.Empty);
            Ui.Say("批准成功!");
            Assert.Equal("1|张三", Ui.Scalar("SELECT state || '|' || (SELECT u.name FROM purchase_work_log l JOIN users u ON u.jid = l.workperson WHERE l.ordersid = o.ordersid AND worktype = '批准') FROM purchase_orders o WHERE ordersid = @p0", a));
            p = OpenView(b);
            // Switching to modify mode shows the save button and sets _IsUpdate; voiding the
            // request then sets its state to -1.
            Ui.Call(p, "MenuApplyModify_Click", null, EventArgs.Empty);
            Assert.True(Ui.Run(() => Ui.Get<Button>(p, "btnSubmit").Visible) && Ui.Get<bool>(p, "_IsUpdate"));
            Ui.Call(p, "MenuRejectDocument_Click", null, EventArgs.Empty);
            Ui.Say("作废成功!");
            Assert.Equal(-1, Ui.Scalar("SELECT state FROM purchase_orders WHERE ordersid = @p0", b));
        }

        [Fact]
        public void SaveThatFailsCanBeTriedAgain()
        {
            string id = NewOrder();
            Form p = OpenView(id);
            Ui.Call(p, "MenuApplyModify_Click", null, EventArgs.Empty);
            // The request is removed under another jid while the form is in modify mode, so the
            // save fails.
            PurchaseApplyObject.PurchaseApply.RemovePurchase(id, "1002_0001102");    // meanwhile deleted in another window
            Ui.Call(p, "btnSubmit_Click", null, EventArgs.Empty);
            lock (Ui.Messages) Assert.Contains(Ui.Messages, m => m.Contains("purchase_lines"));
            // After the failure the save button is enabled again and the cursor restored, so the
            // user can retry.
            Assert.True(Ui.Run(() => Ui.Get<Button>(p, "btnSubmit").Enabled && p.Cursor == Cursors.Default));
        }

        [Fact]
        public void CloseLinesSelectedAsOneRange()
        {
            string id = NewOrder(2);
            Form p = OpenView(id, Zhang, 2);
            Grid g = G(p);
            // Focusing row 2, then shift-clicking row 3 through the selection's private
            // ClickSelect, selects both lines as one range.
            Ui.Run(() => g.Selection.Focus(new Position(2, 1), true));
            Ui.Call(g.Selection, "ClickSelect", new Position(3, 1), false, true);     // shift+click on the second line
            Ui.Call(p, "MenuCloseRow_Click", null, EventArgs.Empty);
            Ui.Say("关闭成功!");
            // Both lines must be closed, each with state 2.
            Assert.Equal("2|2", Ui.Scalar("SELECT string_agg(state::text, '|') FROM purchase_lines WHERE ordersid = @p0", id));
        }

        [Fact]
        public void CloseLineCheckboxNeedsTheRight()
        {
            string id = NewOrder();
            // This jid opens the view but lacks the cgsqd.CloseRow right.
            Form p = OpenView(id, "1002_0001102");      // 李四 lacks cgsqd.CloseRow
            Grid g = G(p);
            Ui.Run(() => g[2, 26].Value = true);
            // Ticking the close box in column 26 without the right shows a message and puts the
            // box back to false.
            Ui.Call(p, "EditEndedEvent_Click", Ctx(g, 2, 26), EventArgs.Empty);
            Ui.Say("你没有此操作的权限：cgsqd.CloseRow");
            Assert.Equal(false, Ui.Run(() => g[2, 26].Value));
            Ui.CloseAll();
            p = OpenView(id);
            g = G(p);
            Ui.Run(() => g[2, 26].Value = true);
            Ui.Call(p, "EditEndedEvent_Click", Ctx(g, 2, 26), EventArgs.Empty);
            Assert.Equal(true, Ui.Run(() => g[2, 26].Value));
            // With the right the tick stays, and the data that GetData builds marks the line with
            // state 2.
            Assert.Equal(2, ((PurchaseApplyObject.PurchaseApply)Ui.Call(p, "GetData")).ProductsDetails[0].State);
        }

        [Fact]
        public void ShowAndHideArrivalColumns()
        {
            Form p = OpenView(NewOrder());
            // Each call toggles the arrival columns 21, 23 and 24, shown first and then hidden
            // again.
            Ui.Call(p, "MenuDaoHuo_Click", null, EventArgs.Empty);
            Assert.Equal("TTT", Ui.Run(() => string.Concat(new[] { 21, 23, 24 }.Select(c => G(p).Columns[c].Visible ? "T" : "F"))));
            Ui.Call(p, "MenuDaoHuo_Click", null, EventArgs.Empty);
            Assert.Equal("FFF", Ui.Run(() => string.Concat(new[] { 21, 23, 24 }.Select(c => G(p).Columns[c].Visible ? "T" : "F"))));
        }

        [Fact]
        public void AddAndBrowseMemos()
        {
            string id = NewOrder();
            Form p = OpenView(id);
            // A request without memos only shows a message when the memo list is asked for.
            Ui.Call(p, "linkMemoList_LinkClicked", null, null);
            Ui.Say("对不起，你没有对该单输入备忘信息！");
            Ui.Call(p, "linkAddMemo_LinkClicked", null, null);
            Dialog("frmMemo", d => { Ui.Get<RichTextBox>(d, "ricContent").Text = "到货后通知"; Ui.Get<Button>(d, "btnSubmit").PerformClick(); });
            Ui.Say("添加成功!");
            Assert.Equal("到货后通知", Text(p, "textMemo"));
            // After one memo is added it appears in textMemo, and the page label counts one memo.
            Assert.Equal("共1条,当前第1条", Ui.Run(() => Ui.Get<Label>(p, "lblPage").Text));
            Ui.Call(p, "linkMemoList_LinkClicked", null, null);
            Ui.Until(() => Ui.Find("frmMemo") != null);
            Assert.Equal("到货后通知", Ui.Run(() => Ui.Get<RichTextBox>(Ui.Find("frmMemo"), "ricContent").Text));
            // The memo row stores the request number in type and the author's jid in workperson.
            Assert.Equal(Zhang, Ui.Scalar("SELECT workperson FROM memos WHERE type = @p0", id));
        }

        [Fact]
        public void EditMemoOfTheNewRequest()
        {
            string id = NewOrder();
            Form f = OpenNew();
            // The memo is added while the request is still unsaved and held for it; switching to a
            // saved request and back must bring it back for editing.
            Ui.Call(f, "linkAddMemo_LinkClicked", null, null);
            Dialog("frmMemo", d => { Ui.Get<RichTextBox>(d, "ricContent").Text = "先询价"; Ui.Get<Button>(d, "btnSubmit").PerformClick(); });
            Ui.Call(f, "btnQueryList_Click", null, EventArgs.Empty);
            Dialog("frmQueryPurchaseOrders", d => Ui.Get<Button>(d, "btnSubmit").PerformClick());
            ComboBox list = Ui.Get<ComboBox>(f, "cmbProductsList");
            Ui.Until(() => list.Items.Count > 1);
            Ui.Run(() => list.SelectedIndex = 1);
            Ui.Until(() => Text(f, "textPurchaseNo") == id);
            Ui.Run(() => list.SelectedIndex = 0);    // back to the new request, whose memo is stored
            Ui.Call(f, "linkMemoList_LinkClicked", null, null);
            Dialog("frmMemo", d => { Ui.Call(d, "MenuItemUpdate_Click", null, EventArgs.Empty); Ui.Get<RichTextBox>(d, "ricContent").Text = "先询价两家"; Ui.Get<Button>(d, "btnSubmit").PerformClick(); });
            Ui.Say("修改成功!");
            Assert.Null(Ui.Find("frmMemo"));
            // Every message shown during the flow must be a success message.
            lock (Ui.Messages) Assert.All(Ui.Messages, m => Assert.Contains("成功", m));
        }

        [Fact]
        public void LogsAndPayBills()
        {
            string id = NewOrder();
            // Seeds one approval entry and one pay bill mapped to the request by OrdersID, so the
            // apply log and the pay bill view each show one row.
            new PurchaseOrdersApplyList { Ordersid = id, Rolevalue = "CHZ", Workperson = "1002_0001102", Workremark = "P001", Sign1 = "1", Sign2 = "cgsq" }.Save();
            PayBill bill = new PayBill { StartPersion = Zhang, CompanyID = "0001102", MoneyCount = 25 };
            bill.PayBillMappings.Add(new Paybillmapping { Fktablename = "BUS_PurchaseOrders", Fkcolumnname = "OrdersID", FKID = id });
            bill.Save();
            Form p = OpenView(id);
            Ui.Call(p, "ToolStripMenuItem_WorkLog_Click", null, EventArgs.Empty);
            Ui.Until(() => Ui.Find("frmPurchaseOrderLog") != null);
            // The work log's first row must be the creator's entry, written when NewOrder saved
            // the request.
            Assert.Equal("张三 新增", Ui.Run(() => { DataGridViewRow r = Ui.Get<DataGridView>(Ui.Find("frmPurchaseOrderLog"), "dataLog").Rows[0]; return r.Cells[0].Value + " " + r.Cells[2].Value; }));
            Ui.Call(p, "SToolStripMenuItem_ApplyLog_Click", null, EventArgs.Empty);
            Ui.Until(() => Ui.Find("frmCommonLog") != null && Ui.Get<DataGridView>(Ui.Find("frmCommonLog"), "dataAccessories").Rows.Count == 1);
            Assert.Equal("李四 产品组 圆钢 批准", Ui.Run(() => { DataGridViewRow r = Ui.Get<DataGridView>(Ui.Find("frmCommonLog"), "dataAccessories").Rows[0]; return r.Cells[1].Value + " " + r.Cells[3].Value + " " + r.Cells[4].Value + " " + r.Cells[5].Value; }));
            Ui.Run(() => Ui.Find("frmCommonLog").Close());
            Ui.Call(p, "ToolStripMenuItem_PayBill_Click", null, EventArgs.Empty);
            Ui.Until(() => Ui.Find("frmCommonLog") != null && Ui.Get<DataGridView>(Ui.Find("frmCommonLog"), "dataAccessories").Rows.Count == 1);
            Form log = Ui.Find("frmCommonLog");
            Assert.Equal(bill.OrderID + " 张三 25", Ui.Run(() => { DataGridViewRow r = Ui.Get<DataGridView>(log, "dataAccessories").Rows[0]; return r.Cells[1].Value + " " + r.Cells[4].Value + " " + r.Cells[5].Value; }));
            Ui.Run(() => Ui.Get<DataGridView>(log, "dataAccessories").Rows[0].Selected = true);
            // Deleting the selected pay bill removes it from pay_bills.
            Ui.Call(log, "MenuItem_Delete_Click", null, EventArgs.Empty);
            Ui.Say("删除成功");
            Assert.Equal(0L, Ui.Scalar("SELECT count(*) FROM pay_bills WHERE signid = @p0", bill.Signid));
        }

        [Fact]
        public void LogThatFailsToLoadSaysSo()
        {
            // A log opened for a flow id that does not exist reports it, and the form stays open.
            Ui.Run(() => new frmCommonLog("会签状态", Zhang, "0001102", "WorkState", Guid.NewGuid().ToString()).Show());
            Ui.Say("流程不存在");
            Assert.NotNull(Ui.Find("frmCommonLog"));
        }

        [Fact]
        public void ReceivablesGoToTheHost()
        {
            Form p = OpenView(NewOrder());
            Ui.Call(p, "MenuItem_ys_Click", null, EventArgs.Empty);
            // Choosing the second account set hands off to a module outside this program; the
            // message lists the values passed, joined by '#'.
            Dialog("frmYsyf", d => { Ui.Get<ListBox>(d, "listZt").SelectedIndex = 1; Ui.Get<Button>(d, "btnSubmit").PerformClick(); });
            Ui.Say("应收应付模块不在本程序内，将打开：0001103#ZT02#1#甲钢铁有限公司#1#应收");
        }
    }
}
