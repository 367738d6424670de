/*
 * Lists the ttyUSB* entries of a device folder for the flash connection, resends the list when
 * entries appear or vanish, and answers each received request by writing its hex-decoded payload
 * to the device at the requested position, replying with success or failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DriverLayer
{
    static class BitbrickEnumeration
    {
        static string folder = Environment.GetEnvironmentVariable("DEVICES") ?? "/dev";
        static FileSystemWatcher watcher;

        public static DeviceListOutgoingPacket DeviceList()
        {
            DeviceListOutgoingPacket packet = new DeviceListOutgoingPacket();
            // Sorted so an index taken from a sent list names the same device when the list is
            // rebuilt for a request.
            Directory.GetFiles(folder, "ttyUSB*").Order().ToList().ForEach(packet.AddDevice);
            return packet;
        }

        public static void Start()
        {
            watcher = new FileSystemWatcher(folder, "ttyUSB*") { EnableRaisingEvents = true };
            FileSystemEventHandler changed = (_sender, _args) => FlashInterface.Send(DeviceList());
            watcher.Created += changed;
            watcher.Deleted += changed;
        }

        public static void Stop()
        {
            watcher.Dispose();
        }
    }

    static class BitbrickInterface
    {
        public static void Start()
        {
            FlashInterface.Received += Request;
        }

        static void Request(XElement _request)
        {
            // Read outside the try, so a missing or non-numeric index reaches the caller rather
            // than producing a fail reply.
            int index = (int)_request.Element("index");
            try
            {
                File.WriteAllBytes(BitbrickEnumeration.DeviceList().Args[index].Value, Convert.FromHexString(_request.Element("data").Value));
                FlashInterface.Send(new SucceedOutgoingPacket(index));
            }
            catch (Exception e)
            {
                Log.Write(LogType.Error, e.Message);
                FlashInterface.Send(new FailOutgoingPacket(index));
            }
        }

        public static void Stop()
        {
            FlashInterface.Received -= Request;
        }
    }
}
