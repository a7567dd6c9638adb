using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace braroNix.Tests
{
    // Runs a form's message loop the way the program does, steps through it as a user would, and reads the forms'
    // private members.
    internal static class Ui
    {
        // Creates and runs a form on its own UI thread. Each step is polled on that thread (also inside modal dialogs)
        // until it returns true, then the next one; when all have held or the time runs out, every open form is
        // closed, the topmost first. Returns whether all steps held.
        public static bool Run(Func<Form> create, int seconds, params Func<Form, bool>[] steps)
        {
            bool result = false;
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    result = RunHere(create(), seconds, steps);
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // A UI thread that Mono's loop never lets go of fails this test instead of stopping the whole run.
            if (!thread.Join(TimeSpan.FromSeconds(seconds + 30)))
            {
                throw new TimeoutException("the forms' thread did not end");
            }
            // libgdiplus is not thread-safe: finalize the fonts and forms that the run left behind now, while no UI
            // thread runs, rather than on the finalizer thread during the next run.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (error != null)
            {
                throw error;
            }
            return result;
        }

        private static bool RunHere(Form form, int seconds, Func<Form, bool>[] steps)
        {
            int step = 0;
            bool busy = false;
            bool closing = false;
            Exception error = null;
            DateTime until = DateTime.Now.AddSeconds(seconds);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                if (busy)
                {
                    return;
                }
                busy = true;
                try
                {
                    while (!closing && step < steps.Length && steps[step](form))
                    {
                        step++;
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                    closing = true;
                }
                closing = closing || step == steps.Length || DateTime.Now > until;
                if (closing)
                {
                    // Closes the topmost form each tick until none is left, then ends the loop: under Mono the main
                    // form's close does not always end it, and a form that a worker thread is closing may have lost its
                    // handle before it leaves the list.
                    Form top = Forms().LastOrDefault();
                    if (top == null)
                    {
                        timer.Stop();
                        Application.ExitThread();
                    }
                    else if (top.IsHandleCreated)
                    {
                        top.BeginInvoke((MethodInvoker)top.Close);
                    }
                }
                busy = false;
            };
            timer.Start();
            Application.Run(form);
            timer.Dispose();
            if (error != null)
            {
                throw error;
            }
            return step == steps.Length;
        }

        // The open forms; worker threads that show message boxes change the list, under a lock on it.
        public static Form[] Forms()
        {
            lock (Application.OpenForms)
            {
                return Application.OpenForms.Cast<Form>().ToArray();
            }
        }

        // The open message box that can be closed, if any.
        public static Form OpenMessageBox()
        {
            return Forms().FirstOrDefault(o => o.GetType().Name == "MessageBoxForm" && o.IsHandleCreated);
        }

        public static T Open<T>() where T : Form
        {
            return Forms().OfType<T>().FirstOrDefault();
        }

        // Closes an open form of type T (the way its user would dismiss it); true once one was closed.
        public static bool Dismiss<T>() where T : Form
        {
            T form = Open<T>();
            if (form != null)
            {
                form.BeginInvoke((MethodInvoker)form.Close);
            }
            return form != null;
        }

        // Closes an open message box (the program's notices), as its user would press OK; true once one was closed.
        public static bool DismissMessage()
        {
            Form box = OpenMessageBox();
            if (box != null)
            {
                box.BeginInvoke((MethodInvoker)box.Close);
            }
            return box != null;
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

        // Calls a member later on the form's thread, as a click would: modal dialogs it opens don't block the caller.
        public static void Post(Form form, string method, params object[] args)
        {
            MethodInfo info = form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            form.BeginInvoke((MethodInvoker)(() => info.Invoke(form, args)));
        }
    }
}
