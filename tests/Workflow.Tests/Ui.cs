/*
 * Runs test steps on one background STA thread with its own message loop, and answers message
 * boxes from a 50 ms timer on that thread, which records each box's text and closes it. The thread
 * starts lazily the first time a step is run through Do. A step that outlasts Bound is remembered,
 * so later steps fail at once instead of queuing behind it. Messages is shared with the timer and
 * locked on both sides. CloseAll closes every open form, then clears Messages and Answers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PurchaseApplyObject;

namespace Workflow.Tests
{
    /// <summary>
    /// Runs the forms on one UI thread, as the program does, and answers their message boxes:
    /// each box's text goes to Messages, and it is closed with the next of Answers (default Yes).
    /// </summary>
    public static class Ui
    {
        static Control invoker;
        public static readonly List<string> Messages = new List<string>();
        public static readonly Queue<DialogResult> Answers = new Queue<DialogResult>();

        static Control Invoker
        {
            get
            {
                // The lock also makes callers racing on first use start only one thread.
                lock (Messages)
                    if (invoker == null) Start();
                return invoker;
            }
        }

        static void Start()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Control created = null;
            Thread thread = new Thread(delegate()
            {
                created = new Control();
                // Reading Handle creates the window on this thread; without a handle
                // InvokeRequired is false and calls would not be marshalled here.
                IntPtr handle = created.Handle;
                System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
                answer.Tick += delegate
                {
                    // The forms are copied first because setting DialogResult closes a box and
                    // changes OpenForms during the loop.
                    foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
                        if (f.GetType().Name == "MessageBoxForm" && f.Visible)
                        {
                            lock (Messages)
                                Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                            f.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.Yes;
                        }
                };
                answer.Start();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Bound is in milliseconds, so the UI thread gets 60 s to start.
            if (!ready.WaitOne(Bound)) throw new TimeoutException("the UI thread did not start");
            invoker = created;
        }

        static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form f in forms) yield return f;
        }

        /// <summary>The longest a step may take on the UI thread.</summary>
        const int Bound = 60000;
        /// <summary>A step that outlasted the bound: while it still runs, later steps fail at once.</summary>
        static IAsyncResult stuck;
        static string stuckStep;

        /// <summary>Runs the step on the UI thread and waits for it, at most Bound; named after its method unless a name is given.</summary>
        static object Do(Delegate step, string name = null, bool evenIfStuck = false)
        {
            Control c = Invoker;
            // On the UI thread itself the step runs directly, since waiting on its own queue would
            // never end.
            if (!c.InvokeRequired) return c.Invoke(step);
            // evenIfStuck lets a step queue behind the stuck one, in the hope that it ends.
            if (stuck != null && !stuck.IsCompleted && !evenIfStuck) throw new TimeoutException("the UI thread is still in the step " + stuckStep);
            IAsyncResult r = c.BeginInvoke(step);
            if (!r.AsyncWaitHandle.WaitOne(Bound))
            {
                stuck = r;
                stuckStep = name ?? step.Method.Name;
                // Bound / 1000 gives 60 with the current bound.
                throw new TimeoutException("the step " + stuckStep + " did not end within " + Bound / 1000 + " s");
            }
            // EndInvoke returns the step's value and rethrows any exception it raised.
            return c.EndInvoke(r);
        }

        public static T Run<T>(Func<T> f) { return (T)Do(f); }
        public static void Run(Action a) { Do(a); }

        /// <summary>Waits (pumping the UI thread) until the condition holds.</summary>
        public static void Until(Func<bool> condition, int timeoutMs = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            // Each check runs on the UI thread so form state is read there, with 50 ms between
            // checks.
            while (!Run(condition))
            {
                if (DateTime.Now > end) throw new TimeoutException("condition not met: " + condition.Method.Name);
                Thread.Sleep(50);
            }
        }

        public static void Say(string message)
        {
            // Matches a substring of any message recorded since the last CloseAll, so text from an
            // earlier box in the same test also counts.
            Until(() => { lock (Messages) return Messages.Exists(m => m.Contains(message)); });
        }

        public static T Open<T>(params string[] args) where T : Form
        {
            return Run(() =>
            {
                // args[0] is both the login and the user to open for, so args must not be empty.
                Host.LoginJid = args[0];
                Form f = Program.Open(Host.GetUser(args[0]), args);
                f.Show();
                return (T)f;
            });
        }

        public static Form Find(string typeName)
        {
            // Returns the first visible form whose type name matches, or null.
            return Run(() => { foreach (Form f in Application.OpenForms) if (f.GetType().Name == typeName && f.Visible) return f; return null; });
        }

        public static T Get<T>(object o, string field)
        {
            // Base types are walked because private fields declared on a base class are not found
            // through the derived type.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (fi != null) return (T)fi.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        public static object Call(object o, string method, params object[] args)
        {
            // The method is looked up by name on the runtime type and run on the UI thread; its
            // name labels any timeout.
            return Do((Func<object>)(() => o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args)), method);
        }

        public static void CloseAll()
        {
            // tried once after a stuck step, as closing its dialogs may end it
            Action close = () => { foreach (Form f in new List<Form>(Application.OpenForms.Cast())) f.Close(); };
            // If CloseAll itself was the stuck step, the next CloseAll fails at once instead of
            // queuing again.
            try { Do(close, "CloseAll", stuckStep != "CloseAll"); }
            finally
            {
                // Runs in finally, so messages and answers are cleared even when closing times
                // out.
                lock (Messages) Messages.Clear();
                Answers.Clear();
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            // Runs on the calling thread, not the UI thread.
            return Db.Scalar(sql, args);
        }
    }
}
