using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace braroNix.Tests
{
    // Runs a form's message loop the way the program does, and reads the forms' private members.
    internal static class Ui
    {
        // Creates and runs a form on its own UI thread until done(form) holds (polled on that thread, also inside
        // modal dialogs) or the time runs out, then closes every open form; returns whether done(form) held.
        public static bool Run(Func<Form> create, Func<Form, bool> done, int seconds = 60)
        {
            bool result = false;
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    result = RunHere(create(), done, seconds);
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                throw error;
            }
            return result;
        }

        private static bool RunHere(Form form, Func<Form, bool> done, int seconds)
        {
            bool result = false;
            DateTime until = DateTime.Now.AddSeconds(seconds);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            bool closing = false;
            timer.Tick += (sender, e) =>
            {
                if (!closing)
                {
                    result = done(form);
                    closing = result || DateTime.Now > until;
                }
                if (closing)
                {
                    // One form a tick, the topmost first: a modal dialog's loop must end before its owner closes.
                    Form[] open = Application.OpenForms.Cast<Form>().ToArray();
                    if (open.Length <= 1)
                    {
                        timer.Stop();
                    }
                    if (open.Length > 0)
                    {
                        open[open.Length - 1].Close();
                    }
                }
            };
            timer.Start();
            Application.Run(form);
            timer.Dispose();
            return result;
        }

        public static T Get<T>(object owner, string name)
        {
            FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null)
            {
                return (T)field.GetValue(owner);
            }
            return (T)owner.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Set(object owner, string name, object value)
        {
            FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null)
            {
                field.SetValue(owner, value);
                return;
            }
            owner.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }
    }
}
