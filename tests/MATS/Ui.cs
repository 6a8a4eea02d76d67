using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests.MATS
{
    /// <summary>One UI thread with a message loop for every window the tests make.</summary>
    public static class Ui
    {
        static Control marshal;

        static Ui()
        {
            // The thread must not touch this class's statics while its static constructor waits.
            var ready = new ManualResetEvent(false);
            Control control = null;
            var thread = new Thread(() =>
            {
                control = new Control();
                var handle = control.Handle;
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            marshal = control;
        }

        public static T Run<T>(Func<T> func)
        {
            return (T)marshal.Invoke(func);
        }

        public static void Run(Action action)
        {
            marshal.Invoke(action);
        }

        /// <summary>Queues the action without waiting, for one that opens a modal window.</summary>
        public static void Post(Action action)
        {
            marshal.BeginInvoke(action);
        }

        /// <summary>Waits until the condition, read on the UI thread, holds.</summary>
        public static void WaitFor(Func<bool> condition, int milliseconds = 15000, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            var deadline = DateTime.Now.AddMilliseconds(milliseconds);
            while (!Run(condition))
            {
                Assert.True(DateTime.Now < deadline, "timed out waiting for the UI at line " + line);
                Thread.Sleep(50);
            }
        }

        [DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        static readonly IntPtr display = XOpenDisplay(IntPtr.Zero);

        /// <summary>
        /// Where the window stands among its parent's windows on the X server, bottom first: what
        /// the user sees in front, which Mono's control order need not tell.
        /// </summary>
        public static int Stacking(Control window)
        {
            IntPtr root, parent, children, own = window.Handle;
            int count;
            while (XQueryTree(display, own, out root, out parent, out children, out count) != 0 && parent != window.Parent.Handle)
                own = parent;
            XQueryTree(display, window.Parent.Handle, out root, out parent, out children, out count);
            for (int i = 0; i < count; i++)
                if (Marshal.ReadIntPtr(children, i * IntPtr.Size) == own)
                    return i;
            return -1;
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }

    [CollectionDefinition("UI", DisableParallelization = true)]
    public class UiCollection
    {
    }
}
