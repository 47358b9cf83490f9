using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarteRex.Tests
{
    internal static class TestUtil
    {
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

        /// <summary>
        /// Runs what the worker posts to the window on the test's own thread, in pumpUntil. Mono's
        /// WindowsFormsSynchronizationContext posts to the thread that created the first one,
        /// which need not be the thread of a later test.
        /// </summary>
        private sealed class PumpedContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                posted.Enqueue(() => d(state));
            }
        }

        /// <summary>
        /// The main window, with its worker started under a PumpedContext; the window's controls
        /// would otherwise install Mono's context first.
        /// </summary>
        public static MainFormImpl pumpedForm(bool full)
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new PumpedContext());
            try
            {
                return new MainFormImpl(full);
            }
            finally
            {
                WindowsFormsSynchronizationContext.AutoInstall = true;
            }
        }

        /// <summary>
        /// Pumps the window messages and the posted calls until done gives true; fails after the
        /// timeout.
        /// </summary>
        public static void pumpUntil(Func<bool> done, int timeoutMs = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out");
                Action call;
                while (posted.TryDequeue(out call))
                {
                    call();
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T field<T>(object obj, Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        /// <summary>
        /// A fresh device stand-in, connected with its modem on.
        /// </summary>
        public static BootLib connectedDevice()
        {
            UsbDevice.Instance = new UsbDevice();
            BootLib lib = BootLib.getInstance();
            Assert.True(lib.connect(false));
            Assert.Equal(1, lib.initModem(0));
            return lib;
        }
    }
}
