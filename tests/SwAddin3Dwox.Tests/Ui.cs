using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace SwAddin3Dwox.Tests
{
    /// <summary>
    /// One WinForms thread for all tests, as the host has one UI thread; Run executes on it.
    /// </summary>
    public static class Ui
    {
        static Control marshal;

        static Ui()
        {
            // The thread must not touch this class's statics while the static constructor waits for it.
            ManualResetEvent ready = new ManualResetEvent(false);
            Control control = null;
            Thread thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                IntPtr handle = control.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            marshal = control;
        }

        public static void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            marshal.Invoke(new Action(() =>
            {
                try { action(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
            }));
            if (error != null)
                error.Throw();
        }

        /// <summary>
        /// Lets the UI thread handle its pending work, e.g. events raised from other threads.
        /// </summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// Answers the dialogs that open while it lives, as a user would: message boxes are recorded
    /// ("caption: text") and answered with MessageAnswer; other forms go to the handler of their type.
    /// Create and dispose it on the UI thread.
    /// </summary>
    public class Dialogs : IDisposable
    {
        public List<string> Messages = new List<string>();
        public DialogResult MessageAnswer = DialogResult.OK;
        readonly Dictionary<Type, Action<Form>> handlers = new Dictionary<Type, Action<Form>>();
        readonly HashSet<Form> handled = new HashSet<Form>();
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public Dialogs()
        {
            timer.Tick += Tick;
            timer.Start();
        }

        public Dialogs On<T>(Action<T> handler) where T : Form
        {
            handlers[typeof(T)] = f => handler((T)f);
            return this;
        }

        void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (handled.Contains(form) || !form.Visible)
                    continue;
                if (form.GetType().Name == "MessageBoxForm")
                {
                    handled.Add(form);
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(form.Text + ": " + text.GetValue(form));
                    form.DialogResult = MessageAnswer;
                }
                else if (handlers.ContainsKey(form.GetType()))
                {
                    handled.Add(form);
                    // Outside the tick, so that a dialog the handler opens is answered in turn.
                    Action<Form> handler = handlers[form.GetType()];
                    form.BeginInvoke(new Action(() => handler(form)));
                }
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
