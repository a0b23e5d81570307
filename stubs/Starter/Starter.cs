// Stand-in for the Windows serial driver, for running JalleLor under Mono. Mono declares
// SerialPort.DataReceived but never raises it; the Windows driver raises it from a pool thread
// whenever received bytes wait. SerialDriver does that for the program's own port, so
// SerialRoutines.comPort_DataReceived runs unchanged. Mono also refuses to set
// ReceivedBytesThreshold (NotImplementedException), which SerialRoutines sets to 1, the
// threshold this driver works to: the setter is patched to take the value. Starter runs the
// program's own entry point (Program.Main) with that driver running.
using System;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using HarmonyLib;

namespace JalleLor.Stubs
{
    public static class SerialDriver
    {
        private static readonly MethodInfo raiseDataReceived = typeof(SerialPort).GetMethod("OnDataReceived",
            BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
        private static readonly object charsReceived = typeof(SerialDataReceivedEventArgs).GetConstructor(
            BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SerialData) }, null)
            .Invoke(new object[] { SerialData.Chars });

        /// <summary>
        /// Watches SerialRoutines.globalRef.comPort, whichever port that is now, from a background
        /// thread.
        /// </summary>
        public static void Start()
        {
            new Harmony("JalleLor.Stubs").Patch(AccessTools.PropertySetter(typeof(SerialPort), "ReceivedBytesThreshold"),
                new HarmonyMethod(typeof(SerialDriver), nameof(TakeThreshold)));
            new Thread(Watch) { IsBackground = true, Name = "serial driver" }.Start();
        }

        private static bool TakeThreshold()
        {
            return false;
        }

        private static void Watch()
        {
            while (true)
            {
                try
                {
                    SerialPort port = SerialRoutines.globalRef == null ? null : SerialRoutines.globalRef.comPort;
                    // The program may close the port between these two reads; that is reported
                    // as an exception and the port is looked at again.
                    if (port != null && port.IsOpen && port.BytesToRead > 0)
                        raiseDataReceived.Invoke(port, new[] { charsReceived });
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                Thread.Sleep(10);
            }
        }
    }

    public static class Starter
    {
        [STAThread]
        public static void Main()
        {
            SerialDriver.Start();
            typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
        }
    }
}
