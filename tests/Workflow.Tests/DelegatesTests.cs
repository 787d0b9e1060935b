/*
 * UI tests of the clients window, which lists every user's presence and delegates, and of a user's
 * own delegates window; both are opened through Ui.Open with a jid and a window key. Tests that
 * change the users table (islive, client1 to client3) end by writing islive = 1 or client slots
 * '0' back, because the other tests in the "ui" collection use the same users. Pick chooses people
 * in the shared person picker frmQueryPersion and is also used by FlowTests.
 */
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>Presence and delegates (委托人).</summary>
    [Collection("ui")]
    public class DelegatesTests : System.IDisposable
    {
        public void Dispose() { Ui.CloseAll(); }

        /// <summary>
        /// Column 0 holds the jid, 1 the name, 4 presence and 6 the first delegate's name; a click
        /// on column 11 opens the delegate setter.
        /// </summary>
        static DataGridView Grid(Form f) { return Ui.Get<DataGridView>(f, "dataAllClient"); }

        static int Row(Form f, string jid)
        {
            // Appending "" turns a null cell into "", and -1 means the jid is not listed.
            return Ui.Run(() => { foreach (DataGridViewRow r in Grid(f).Rows) if (r.Cells[0].Value + "" == jid) return r.Index; return -1; });
        }

        static Form OpenClients()
        {
            // Opened as 1005_0001102. The grid fills later, so the code waits for its first row.
            Form f = Ui.Open<Form>("1005_0001102", "clients");
            Ui.Until(() => Grid(f).Rows.Count > 0);
            return f;
        }

        /// <summary>Picks the named person in the open person picker.</summary>
        internal static void Pick(params string[] names)
        {
            // Waits both for the window and for its rows, which load after it opens.
            Ui.Until(() => Ui.Find("frmQueryPersion") != null && Ui.Get<DataGridView>(Ui.Find("frmQueryPersion"), "dataPersion").Rows.Count > 0);
            Ui.Run(() =>
            {
                Form p = Ui.Find("frmQueryPersion");
                DataGridView g = Ui.Get<DataGridView>(p, "dataPersion");
                g.ClearSelection();
                foreach (DataGridViewRow r in g.Rows)
                    r.Selected = System.Array.IndexOf(names, r.Cells[3].Value + "") >= 0;
                Ui.Get<Button>(p, "btnSubmit").PerformClick();
            });
        }

        [Fact]
        public void Clients_ListsUsersAndSearchFindsByName()
        {
            Form f = OpenClients();
            Assert.Equal(6, Ui.Run(() => Grid(f).Rows.Count));
            Ui.Run(() => { Ui.Get<TextBox>(f, "textFind").Text = "王五"; Ui.Get<Button>(f, "btnQuery").PerformClick(); });
            // A search does not filter the list; it selects the matching row.
            Assert.Equal("王五", Ui.Run(() => Grid(f).SelectedRows[0].Cells[1].Value + ""));
        }

        [Fact]
        public void Clients_DetailedQueryFindsThePickedPerson()
        {
            Form f = OpenClients();
            Ui.Call(f, "linkDetailsQuery_LinkClicked", null, null);
            Pick("赵六");
            Assert.Equal("赵六", Ui.Run(() => Grid(f).SelectedRows[0].Cells[1].Value + ""));
            // Once closed, the picker must not remain in the single-instance list.
            Assert.Null(OnlyInstantiated._OnlyList["frmQueryPersion"]);
        }

        [Fact]
        public void Clients_TogglePresenceIsStored()
        {
            Form f = OpenClients();
            int row = Row(f, "1004_0001102");
            // Answers are queued in the order the two questions are asked.
            Ui.Answers.Enqueue(DialogResult.Yes);   // 是否确定更改赵六的状态？
            Ui.Answers.Enqueue(DialogResult.No);    // 是否为他指定委托人?
            // The first click on column 4 sets islive to 0.
            Ui.Call(f, "dataAllClient_CellClick", null, new DataGridViewCellEventArgs(4, row));
            Assert.Equal(0, Ui.Scalar("SELECT islive FROM users WHERE jid = '1004_0001102'"));
            Assert.Contains("是否确定更改赵六的状态？", Ui.Messages);
            // A second click sets it back to 1, which leaves the user as the other tests expect.
            Ui.Call(f, "dataAllClient_CellClick", null, new DataGridViewCellEventArgs(4, row));
            Assert.Equal(1, Ui.Scalar("SELECT islive FROM users WHERE jid = '1004_0001102'"));
            Assert.Equal("1", Ui.Run(() => Grid(f).Rows[row].Cells[4].Value + ""));
        }

        [Fact]
        public void Clients_SetAnotherUsersDelegatesWithoutDuplicates()
        {
            Form f = OpenClients();
            int row = Row(f, "1002_0001102");
            // Column 11 opens frmSetOneObjectClient for that row's user.
            Ui.Call(f, "dataAllClient_CellClick", null, new DataGridViewCellEventArgs(11, row));
            Form s = Ui.Find("frmSetOneObjectClient");
            Assert.Equal("设置李四的委托人", Ui.Run(() => s.Text));
            // Slots 2 and 3 get the same person, to test the duplicate handling on submit.
            Ui.Run(() => Ui.Get<Button>(s, "btnNull2").PerformClick());
            Pick("王五");
            Ui.Run(() => Ui.Get<Button>(s, "btnNull3").PerformClick());
            Pick("王五");
            Ui.Run(() => Ui.Get<Button>(s, "btnsubmit").PerformClick());
            // Repeat() drops the second 王五 and moves the first into slot 1
            Assert.Equal("1003_0001102", Ui.Scalar("SELECT client1 FROM users WHERE jid = '1002_0001102'"));
            // With client2 = '0' and client3 = '0' the joined text is "00", and Substring(1) gives
            // "0".
            Assert.Equal("0", Ui.Scalar("SELECT client2 || client3 FROM users WHERE jid = '1002_0001102'").ToString().Substring(1));
            // Saving delegates for a user also marks that user as away.
            Assert.Equal(0, Ui.Scalar("SELECT islive FROM users WHERE jid = '1002_0001102'"));
            Assert.Equal("王五", Ui.Run(() => Grid(f).Rows[row].Cells[6].Value + ""));
            Ui.Scalar("UPDATE users SET islive = 1, client1 = '0', client2 = '0', client3 = '0' WHERE jid = '1002_0001102'");
        }

        [Fact]
        public void Delegates_UserGoesAwayWithOrWithoutDelegate()
        {
            Form s = Ui.Open<Form>("1001_0001102", "delegates");
            Ui.Run(() => Ui.Get<Button>(s, "btnNull1").PerformClick());
            Pick("李四");
            Ui.Run(() => Ui.Get<Button>(s, "btnsubmit").PerformClick());
            Assert.Equal("1002_0001102", Ui.Scalar("SELECT client1 FROM users WHERE jid = '1001_0001102'"));
            // The window closes after a successful submit.
            Assert.Null(Ui.Find("frmSetOneObjectClient"));

            // already away, now without delegates: stays away
            Ui.Scalar("UPDATE users SET client1 = '0' WHERE jid = '1001_0001102'");
            s = Ui.Open<Form>("1001_0001102", "delegates");
            Ui.Run(() => Ui.Get<Button>(s, "btnsubmit").PerformClick());
            Ui.Say("未指定委托人");
            // The expected text "0 0" means islive is 0 and client1 is still '0'.
            Assert.Equal("0 0", Ui.Scalar("SELECT islive || ' ' || client1 FROM users WHERE jid = '1001_0001102'"));
            Ui.Scalar("UPDATE users SET islive = 1 WHERE jid = '1001_0001102'");
        }
    }
}
