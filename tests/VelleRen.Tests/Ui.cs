using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelleRen.Tests
{
    /// <summary>
    /// Runs test code on one UI thread with a message loop, and answers the modal windows the program opens
    /// (message boxes, dialogs) so that no test hangs on them.
    /// </summary>
    internal static class Ui
    {
        private static readonly Control marshal;

        /// <summary>Every modal window seen since the last Run: its type name and its text (a message box's message).</summary>
        internal static readonly List<string> Seen = new List<string>();

        /// <summary>What to do with a window that opens; by default it is closed.</summary>
        internal static Func<Form, bool> Answer;

        static Ui()
        {
            using (ManualResetEvent ready = new ManualResetEvent(false))
            {
                Control created = null;
                Thread thread = new Thread(() =>
                {
                    created = new Control();
                    created.CreateControl();
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (sender, e) => Watch();
                    timer.Start();
                    ready.Set();
                    Application.Run();
                });
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
                marshal = created;
            }
        }

        private static readonly HashSet<Form> known = new HashSet<Form>();

        /// <summary>Records each new window that is shown modally or as a message box, and answers it.</summary>
        private static void Watch()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (known.Contains(form) || !(form.Modal || form.GetType().Name == "MessageBoxForm"))
                    continue;
                known.Add(form);
                lock (Seen)
                    Seen.Add(form.GetType().Name + ": " + MessageOf(form));
                Form shown = form;
                if (Answer == null || !Answer(shown))
                    shown.BeginInvoke((MethodInvoker)(() => shown.Close()));
            }
        }

        internal static string MessageOf(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text != null ? (string)text.GetValue(form) : form.Text;
        }

        /// <summary>Runs the action on the UI thread and waits for it, passing on its exception.</summary>
        internal static void Run(Action action, Func<Form, bool> answer = null)
        {
            lock (Seen)
                Seen.Clear();
            Exception failure = null;
            marshal.Invoke((MethodInvoker)(() =>
            {
                Answer = answer;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    Answer = null;
                }
            }));
            if (failure != null)
                throw new Exception("UI action failed", failure);
        }

        /// <summary>Lets the UI thread work until the condition holds (at most a minute).</summary>
        internal static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddMinutes(1);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("The program did not finish in time.");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Waits for a thread field of the window to end.</summary>
        internal static void WaitForThread(object owner, string field)
        {
            WaitFor(() => !(Get<Thread>(owner, field)?.IsAlive ?? false));
        }

        internal static T Get<T>(object owner, string name)
        {
            Type type = owner.GetType();
            FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
                return (T)field.GetValue(owner);
            return (T)type.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        internal static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(owner, value);
        }

        internal static object Call(object owner, string method, params object[] args)
        {
            MethodInfo info = owner.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length);
            try
            {
                return info.Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>Calls an event handler of the window as the control would.</summary>
        internal static void Click(object owner, string handler)
        {
            MethodInfo info = owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            Type args = info.GetParameters()[1].ParameterType;
            object e = args == typeof(MouseEventArgs) ? new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)
                : args == typeof(LinkLabelLinkClickedEventArgs) ? new LinkLabelLinkClickedEventArgs(null)
                : (object)EventArgs.Empty;
            Call(owner, handler, owner, e);
        }
    }
}
