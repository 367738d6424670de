/*
 * Serves one loopback TCP client at a time on port 9870, sending it the device list on connect and
 * raising Received for each incoming line parsed as XML. Send can run on other threads, so it and
 * the disconnect cleanup share a lock on the listener; with no client connected, writer is null
 * and Send does nothing.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;

namespace DriverLayer
{
    static class FlashInterface
    {
        public static event Action<XElement> Received;
        static TcpListener listener;
        static StreamWriter writer;

        public static void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, 9870);
            listener.Start();
            new Thread(Serve).Start();
        }

        static void Serve()
        {
            while (listener.Server.IsBound)
            {
                try
                {
                    writer = new StreamWriter(listener.AcceptTcpClient().GetStream()) { AutoFlush = true };
                    Send(BitbrickEnumeration.DeviceList());
                    for (StreamReader reader = new StreamReader(writer.BaseStream); !reader.EndOfStream;)
                    {
                        Received(XElement.Parse(reader.ReadLine()));
                    }
                }
                catch (Exception e)
                {
                    Log.Write(LogType.Error, e.Message);
                }
                // Clearing under the lock keeps a concurrent Send from writing to a closed stream.
                lock (listener)
                {
                    writer?.Close();
                    writer = null;
                }
            }
        }

        public static void Send(FlashPacket _packet)
        {
            // Start must run first, since locking a null listener throws.
            lock (listener)
            {
                writer?.WriteLine(_packet);
            }
        }

        public static void Stop()
        {
            listener.Stop();
            writer?.Close();
        }
    }
}
