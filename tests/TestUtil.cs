using System;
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
        /// <summary>
        /// Pumps the window messages until done gives true; fails after the timeout.
        /// </summary>
        public static void pumpUntil(Func<bool> done, int timeoutMs = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out");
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
