/*
 * Writes timestamped lines to a log file through Trace, and starts and stops the modules in a
 * fixed order. Main runs until a console line arrives, then stops the modules in reverse order.
 * The log closes last, so the other modules can still log while they stop.
 */
using System;
using System.Diagnostics;

namespace DriverLayer
{
    enum LogType { Info, Error }

    static class Log
    {
        public static void Start()
        {
            Trace.Listeners.Add(new TextWriterTraceListener("DriverLayer.log"));
            // Each line reaches the file at once, with no explicit flush.
            Trace.AutoFlush = true;
        }

        public static void Write(LogType _type, string _message)
        {
            Trace.WriteLine($"{_type} {DateTime.Now} {_message}");
        }

        public static void Stop()
        {
            Trace.Close();
        }
    }

    class ModuleManager
    {
        static void Main()
        {
            Start();
            Console.ReadLine();
            Stop();
        }

        public static void Start()
        {
            Log.Start();
            FlashInterface.Start();
            BitbrickEnumeration.Start();
            BitbrickInterface.Start();
        }

        public static void Stop()
        {
            BitbrickInterface.Stop();
            BitbrickEnumeration.Stop();
            FlashInterface.Stop();
            Log.Stop();
        }
    }
}
