/*
 * UI tests that attach local files, purchase requests and pay bills to a new three-node flow,
 * start it, then reopen it as the next handler. They check what the attachment grid shows, what
 * opening, saving, editing and removing a row does, and what is written to bus_accessories. Each
 * helper drives the form by calling its private handlers through Ui: first
 * linkaccessories_LinkClicked, then a menu item or file link, then btnAccessoriesSubmit. Answer is
 * always called before the handler that shows a file dialog, so its timer is already running when
 * the dialog appears. All tests share Folder and fixed user jids, and Dispose closes every window
 * after each test.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PurchaseApplyObject;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>Attachments of a flow (files over FTP, purchase requests, pay bills).</summary>
    [Collection("ui")]
    public class AttachTests : IDisposable
    {
        /// <summary>
        /// Closes windows left by this test so that a later test's Ui.Find cannot match a form from
        /// this one.
        /// </summary>
        public void Dispose() { Ui.CloseAll(); }

        /// <summary>The files that the tests pick or save: a folder of their own, as the file dialog stalls in a folder with pictures.</summary>
        static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "workflow-tests")).FullName;

        /// <summary>
        /// The name is a fixed prefix plus the first 8 hex digits of a new Guid, so calls within
        /// one run get distinct names. Tests later compare the written bytes with downloaded
        /// copies.
        /// </summary>
        static string NewFile(string text)
        {
            string path = Path.Combine(Folder, "附件" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt");
            File.WriteAllText(path, text);
            return path;
        }

        static PayBill Bill(bool approved)
        {
            // An 800 pay bill for company 0001102, started by 1001_0001102, the same user who
            // opens new flows.
            PayBill b = new PayBill { StartPersion = "1001_0001102", CompanyID = "0001102", MoneyCount = 800, ProductName = "运费" }.Save();
            // The bill's Signid followed by "$" is passed to ApplyPayBill.
            // Edit_ApprovedPayBillRefused uses this to get a bill that editing must refuse.
            if (approved) PayBill.ApplyPayBill(b.Signid + "$", "1001_0001102", 1);
            return b;
        }

        /// <summary>张三 opens "new 3" (three nodes) for the given recipient.</summary>
        static Form NewFlow(string to = "李四")
        {
            Form f = FlowTests.OpenNew("3");
            // FlowTests asserts that this default recipient becomes currently_person 1002_0001102
            // after start, which is OpenAs's default jid.
            FlowTests.Quick(f, to);
            return f;
        }

        /// <summary>The next file dialog within 20 s goes to Folder, gets this text as its file name and is accepted.</summary>
        static void Answer(string text)
        {
            Ui.Run(() =>
            {
                // A Windows Forms timer ticks on the thread that pumps messages, so it keeps
                // polling every 100 ms while the modal dialog runs its own loop.
                Timer t = new Timer { Interval = 100 };
                DateTime end = DateTime.Now.AddSeconds(20);
                t.Tick += delegate
                {
                    Form d = Ui.Find("DialogForm");
                    if (d == null)
                    {
                        // If no dialog appears within 20 s the timer stops, and a dialog opened
                        // after that is not answered.
                        if (DateTime.Now > end) t.Stop();
                        return;
                    }
                    // Stopping on the first dialog found means one call to Answer serves exactly
                    // one dialog; a second dialog needs a second call.
                    t.Stop();
                    object dialog = Ui.Get<object>(d, "owner"), view = Ui.Get<object>(dialog, "mwfFileView");
                    // elsewhere (the virtual desktop when there is no HOME or the last folder is gone) a typed path is not opened
                    if (Ui.Get<string>(view, "currentRealFolder") != Folder)
                        view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Folder });
                    // The text can be one path or several quoted paths separated by spaces, as
                    // AddFiles builds them.
                    Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = text;
                    Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
                };
                t.Start();
            });
        }

        /// <summary>
        /// Column 0 holds the row's key and column 3 the name (the full path for a file added
        /// locally, as Remove_OnlyTheRowAfterConfirming shows).
        /// </summary>
        static DataGridView Grid(Form f) { return Ui.Get<DataGridView>(f, "dataAccessories"); }

        /// <summary>
        /// Returns the index of the first row whose first cell, as a string, equals value, or -1.
        /// Convert.ToString turns a null cell into "", so empty rows never throw.
        /// </summary>
        static int Row(DataGridView g, string value)
        {
            foreach (DataGridViewRow r in g.Rows) if (Convert.ToString(r.Cells[0].Value) == value) return r.Index;
            return -1;
        }

        static void AddFiles(Form f, params string[] paths)
        {
            Ui.Call(f, "linkaccessories_LinkClicked", null, null);
            // For paths a and b the dialog text is "a" "b", each wrapped in quotes and joined by a
            // space.
            Answer("\"" + string.Join("\" \"", paths) + "\"");
            Ui.Call(f, "linkFile_LinkClicked", null, null);
            Ui.Run(() => Ui.Get<Button>(f, "btnAccessoriesSubmit").PerformClick());
        }

        /// <summary>
        /// The purchase menu opens frmWarehouseList. Its grid fills later, so the code waits for
        /// the order's row before selecting it. It is internal so other test classes can attach
        /// orders.
        /// </summary>
        internal static void AddOrder(Form f, string id)
        {
            Ui.Call(f, "linkaccessories_LinkClicked", null, null);
            Ui.Call(f, "PurchaseMenuItem_Click", null, null);
            Form w = Ui.Find("frmWarehouseList");
            DataGridView g = Ui.Get<DataGridView>(w, "dataAccessories");
            Ui.Until(() => Row(g, id) >= 0);
            Ui.Run(() =>
            {
                // Clearing the selection first leaves the new order as the only selected row when
                // btnSubmit is clicked.
                g.ClearSelection();
                g.Rows[Row(g, id)].Selected = true;
                Ui.Get<Button>(w, "btnSubmit").PerformClick();
                Ui.Get<Button>(f, "btnAccessoriesSubmit").PerformClick();
            });
        }

        /// <summary>
        /// The pay-bill list frmCommonLog is matched by OrderID. The bill is chosen by calling the
        /// list's double-click handler on that row instead of a submit button, then the flow's
        /// attachment submit is clicked.
        /// </summary>
        static void AddBill(Form f, PayBill b)
        {
            Ui.Call(f, "linkaccessories_LinkClicked", null, null);
            Ui.Call(f, "PayBillMenuItem_Click", null, null);
            Form l = Ui.Find("frmCommonLog");
            DataGridView g = Ui.Get<DataGridView>(l, "dataAccessories");
            Ui.Until(() => Row(g, b.OrderID) >= 0);
            Ui.Run(() =>
            {
                g.Rows[Row(g, b.OrderID)].Selected = true;
                Ui.Call(l, "dataAccessories_CellDoubleClick", null, new DataGridViewCellEventArgs(0, Row(g, b.OrderID)));
                Ui.Get<Button>(f, "btnAccessoriesSubmit").PerformClick();
            });
        }

        static string Start(Form f)
        {
            // The flow number is read before the click, because the form closes once the start
            // succeeds.
            string sign = FlowTests.Start(f);
            // Waiting for disposal means later database reads and OpenAs run only after the form
            // has closed.
            Ui.Until(() => f.IsDisposed);
            return sign;
        }

        /// <summary>The next handler opens the flow from the flow list.</summary>
        static Form OpenAs(string sign, string jid = "1002_0001102") { return ListTests.OpenFlow(jid, sign); }

        /// <summary>Selects the row and runs the handler on it (double-click or a context menu item).</summary>
        static void On(Form f, int row, string handler)
        {
            // The selection and the event args point at the same row, so the handler finds it
            // whichever of the two it reads.
            Ui.Run(() => { Grid(f).ClearSelection(); Grid(f).Rows[row].Selected = true; });
            Ui.Call(f, handler, null, new DataGridViewCellEventArgs(0, row));
        }

        static object Stored(string sign, string column, string foreignkey = "")
        {
            // Joins bus_accessories to workflows on workflow_id = wfguid. The default foreignkey
            // "" selects plain files, while orders and bills pass their own id. The column text is
            // pasted into the SQL, so it can be an aggregate such as count(*) or string_agg.
            return Ui.Scalar("SELECT " + column + " FROM bus_accessories a JOIN workflows w ON w.workflow_id = a.wfguid WHERE w.wf_sign = @p0 AND a.foreignkey = @p1", sign, foreignkey);
        }

        [Fact]
        public void LocalFiles_UploadedWhenTheFlowStartsOrIsApproved()
        {
            Form f = NewFlow();
            AddFiles(f, NewFile("甲"), NewFile("乙"));
            Assert.Equal(2, Ui.Run(() => Grid(f).Rows.Count));
            string sign = Start(f);
            Form g = OpenAs(sign);
            // A third file is added by the next handler before approving.
            AddFiles(g, NewFile("丙"));
            FlowTests.Quick(g, "王五");
            // The click is posted with BeginInvoke so that Ui.Run returns before frmReviewIdea
            // opens; the next lines then wait for that dialog and fill it.
            Ui.Run(() => g.BeginInvoke((Action)Ui.Get<Button>(g, "btnApply").PerformClick));
            Ui.Until(() => Ui.Find("frmReviewIdea") != null);
            Ui.Run(() => { Form d = Ui.Find("frmReviewIdea"); Ui.Get<TextBox>(d, "textIdea").Text = "同意"; Ui.Get<Button>(d, "btnSubmit").PerformClick(); });
            Ui.Until(() => g.IsDisposed);
            // Counts rows marked is_upload '1' that have an ftp_files row with the same name. Two
            // files from the start plus one from the approval give 3, and the next assert shows
            // there are no other rows.
            Assert.Equal(3L, Ui.Scalar("SELECT count(*) FROM bus_accessories a JOIN workflows w ON w.workflow_id = a.wfguid JOIN ftp_files t ON t.id = a.ftpid"
                + " WHERE w.wf_sign = @p0 AND a.is_upload = '1' AND a.name = t.name", sign));
            Assert.Equal(3L, Stored(sign, "count(*)"));
        }

        [Fact]
        public void Upload_FailureIsToldAndTheFilesAreStoredAsNotUploaded()
        {
            string gone = NewFile("x");
            Form f = NewFlow();
            AddFiles(f, gone, NewFile("y"));
            // The file is deleted after it is attached but before the start, so its upload fails.
            File.Delete(gone);
            string sign = Start(f);
            Ui.Say("上传失败");
            // The result "0 0,0 0" is ftpid and is_upload for both rows, so the file that still
            // exists is also stored with ftpid 0 and marked not uploaded.
            Assert.Equal("0 0,0 0", Stored(sign, "string_agg(ftpid || ' ' || is_upload, ',')"));
        }

        [Fact]
        public void PurchaseRequest_AttachedFromTheOrderList()
        {
            string id = PurchaseTests.NewOrder();
            Form f = NewFlow();
            AddOrder(f, id);
            // The order's id is the foreignkey of its row.
            Assert.Equal("采购申请单", Stored(Start(f), "name", id));
        }

        [Fact]
        public void PayBill_AttachedFromThePayBillList()
        {
            PayBill b = Bill(false);
            Form f = NewFlow();
            AddBill(f, b);
            // A pay bill's row is keyed by its Signid as text.
            Assert.Equal("BUS_PayBill", Stored(Start(f), "mapping_table", b.Signid.ToString()));
        }

        [Fact]
        public void Open_NextHandlerSeesTheRowsAndOpensEach()
        {
            string file = NewFile("附件内容"), id = PurchaseTests.NewOrder();
            PayBill b = Bill(false);
            Form f = NewFlow();
            AddFiles(f, file);
            AddOrder(f, id);
            AddBill(f, b);
            Form g = OpenAs(Start(f));
            // Rows keep the order they were added in: file 0, purchase request 1, pay bill 2.
            Assert.Equal(3, Ui.Run(() => Grid(g).Rows.Count));
            // the file is fetched next to the program; no desktop opener here, so the code's message
            On(g, 0, "dataAccessories_CellDoubleClick");
            Assert.DoesNotContain(Ui.Messages, m => m.Contains("nothing"));
            Ui.Say("未能找到打开此文件的相应软件");
            // The downloaded copy sits in the program's startup folder under the same file name.
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(Application.StartupPath, Path.GetFileName(file))));
            On(g, 1, "dataAccessories_CellDoubleClick");
            Ui.Until(() => Ui.Find("frmPurchaseOrsers") != null && Ui.Get<TextBox>(Ui.Find("frmPurchaseOrsers"), "textPurchaseNo").Text == id);
            // A request opened by double-click is not in update mode; the edit menu in
            // Edit_FileRefusedPayBillAndPurchaseRequestOpenEditable gives true.
            Assert.False(Ui.Get<bool>(Ui.Find("frmPurchaseOrsers"), "_IsUpdate"));
            On(g, 2, "OpenMenuItem_Click");
            Assert.Equal(b.OrderID, Ui.Run(() => Ui.Get<TextBox>(Ui.Find("frmCheque"), "textOrderID").Text));
            Ui.Run(() => Ui.Find("frmCheque").Close());
            // With the bill removed from the database, opening its row again gives the
            // deleted-document message instead of frmCheque.
            PayBill.Remove(b.Signid, "");
            On(g, 2, "OpenMenuItem_Click");
            Ui.Say("对不起，该单已被人工删除，请联系ERP部！");
            // another module's document goes to the host
            Ui.Run(() => Grid(g).Rows.Add("0", "", "业务单据", "出库单", "CK1", DateTime.Now.ToString(), "0", "BUS_OutStorage", "1", ""));
            // Row 3 is the hand-added row. The expected message joins its column 7 table name and
            // its column 4 number.
            On(g, 3, "dataAccessories_CellDoubleClick");
            Ui.Say("将打开：BUS_OutStorage CK1");
        }

        [Fact]
        public void Save_WritesACopyAndEachDownloadIsHandledOnce()
        {
            // The copy target gets a Guid name in Folder, so it never matches an existing file.
            string file = NewFile("另存"), copy = Path.Combine(Folder, Guid.NewGuid() + ".txt");
            Form f = NewFlow();
            AddFiles(f, file);
            Form g = OpenAs(Start(f));
            On(g, 0, "dataAccessories_CellDoubleClick");
            Ui.Say("未能找到打开此文件的相应软件");
            // Armed before the save handler, which shows the save dialog.
            Answer(copy);
            On(g, 0, "DoloadMenuItem_Click");
            Ui.Say("下载完成！");
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(copy));
            // The no-opener message appears exactly once, so the save did not repeat the open's
            // handling.
            Assert.Single(Ui.Messages.FindAll(m => m.Contains("未能找到")));
        }

        /// <summary>李四 opens a flow with one uploaded file (row 0) and a row of a file the server no longer has (gone).</summary>
        static Form WithAGoneFile(out int gone)
        {
            Form f = NewFlow();
            AddFiles(f, NewFile("甲"));
            Form g = OpenAs(Start(f));
            // Rows.Add returns the new row's index. The name gets a random suffix and was never
            // uploaded, so downloading it fails.
            gone = Ui.Run(() => Grid(g).Rows.Add("0", "", "文件", "不在了" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt", "", DateTime.Now.ToString(), "0", "nothing", "1", ""));
            return g;
        }

        /// <summary>Waits until no message box is open: each download's end has been told.</summary>
        static void Told()
        {
            Ui.Until(() => Ui.Find("MessageBoxForm") == null);
        }

        [Fact]
        public void Open_TwoDownloadsAtOnceEachEndsOnce()
        {
            int gone;
            Form g = WithAGoneFile(out gone);
            Ui.Run(() =>
            {
                // Both double-clicks run in one UI call, so the second download starts before the
                // first has ended.
                Ui.Call(g, "dataAccessories_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0));
                Ui.Call(g, "dataAccessories_CellDoubleClick", null, new DataGridViewCellEventArgs(0, gone));
            });
            Ui.Say("未能找到打开此文件的相应软件");
            Ui.Say("下载失败，不能打开");
            Told();
            // Each ending message appears exactly once, so neither download reported the other's
            // result as well.
            Assert.Single(Ui.Messages.FindAll(m => m.Contains("未能找到")));
            Assert.Single(Ui.Messages.FindAll(m => m.Contains("下载失败，不能打开")));
        }

        [Fact]
        public void Save_WhileAFileOpensEachDownloadTellsItsOwnEnd()
        {
            int gone;
            Form g = WithAGoneFile(out gone);
            // Armed for the save dialog that the save handler shows for the gone row.
            Answer(Path.Combine(Folder, Guid.NewGuid() + ".txt"));
            Ui.Run(() =>
            {
                Grid(g).ClearSelection();
                Grid(g).Rows[gone].Selected = true;
                Ui.Call(g, "DoloadMenuItem_Click", null, null);
                Ui.Call(g, "dataAccessories_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0));
            });
            Ui.Say("下载失败！");
            Ui.Say("未能找到打开此文件的相应软件");
            Told();
            // The save failure and the open result are each told with their own message, never the
            // other kind's.
            Assert.DoesNotContain(Ui.Messages, m => m.Contains("下载完成") || m.Contains("下载失败，不能打开"));
        }

        [Fact]
        public void Edit_FileRefusedPayBillAndPurchaseRequestOpenEditable()
        {
            string id = PurchaseTests.NewOrder();
            PayBill b = Bill(false);
            Form f = NewFlow();
            AddFiles(f, NewFile("x"));
            AddOrder(f, id);
            AddBill(f, b);
            Form g = OpenAs(Start(f));
            // Edit on the file row only shows a refusal.
            On(g, 0, "修改UToolStripMenuItem_Click");
            Ui.Say("文件不能被修改!");
            On(g, 2, "修改UToolStripMenuItem_Click");
            Ui.Run(() =>
            {
                Form c = Ui.Find("frmCheque");
                // Saving 950 through frmCheque must reach pay_bills.moneycount.
                Ui.Get<TextBox>(c, "textMoney").Text = "950";
                Ui.Get<Button>(c, "btnSubmit").PerformClick();
            });
            Ui.Say("修改成功!");
            Assert.Equal(950.0, Ui.Scalar("SELECT moneycount FROM pay_bills WHERE signid = @p0", b.Signid));
            On(g, 1, "修改UToolStripMenuItem_Click");
            Ui.Until(() => Ui.Find("frmPurchaseOrsers") != null && Ui.Get<TextBox>(Ui.Find("frmPurchaseOrsers"), "textPurchaseNo").Text == id);
            // Opened through the edit menu, the request form is in update mode.
            Assert.True(Ui.Get<bool>(Ui.Find("frmPurchaseOrsers"), "_IsUpdate"));
        }

        [Fact]
        public void Edit_PurchaseRequestNeedsTheSubmitRight()
        {
            string id = PurchaseTests.NewOrder();
            Form f = NewFlow("王五");
            AddOrder(f, id);
            // The flow goes to the recipient picked by this name and is opened as 1003_0001102.
            Form g = OpenAs(Start(f), "1003_0001102");
            On(g, 0, "修改UToolStripMenuItem_Click");
            // The message names the right that is missing, and no request form opens.
            Ui.Say("cgsqd.btnSubmit");
            Assert.Null(Ui.Find("frmPurchaseOrsers"));
        }

        [Fact]
        public void Edit_ApprovedPayBillRefused()
        {
            Form f = NewFlow();
            // The bill is approved before it is attached.
            AddBill(f, Bill(true));
            Form g = OpenAs(Start(f));
            On(g, 0, "修改UToolStripMenuItem_Click");
            Ui.Say("对不起，该单已被批准，不能进行修改!");
            Assert.Null(Ui.Find("frmCheque"));
        }

        [Fact]
        public void Remove_OnlyTheRowAfterConfirming()
        {
            string kept = NewFile("b");
            Form f = NewFlow();
            AddFiles(f, NewFile("a"), kept);
            // The first delete is answered No, so both rows stay.
            Ui.Answers.Enqueue(DialogResult.No);
            On(f, 0, "DeleteMenuItem_Click");
            Assert.Equal(2, Ui.Run(() => Grid(f).Rows.Count));
            On(f, 0, "DeleteMenuItem_Click");
            // After the second delete, only kept remains; column 3 holds its full path, while the
            // stored name is just the file name.
            Assert.Equal(kept, Ui.Run(() => Grid(f).Rows[0].Cells[3].Value));
            Assert.Equal(Path.GetFileName(kept), Stored(Start(f), "name"));
        }
    }
}
