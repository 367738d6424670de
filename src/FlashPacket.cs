/*
 * Builds outgoing messages as single-line XML elements. Each subclass sets a tag and an ordered
 * list of name/value pairs, and ToString renders the tag as the root with one child element per
 * pair, without indentation. Succeed and fail packets carry an index; fail also carries an error
 * number, which defaults to "0". The device list gains one "device" child per AddDevice call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DriverLayer
{
    abstract class FlashPacket
    {
        public string Tag { get; protected set; }
        /// <summary>
        /// A list rather than a dictionary, so names may repeat and keep their insertion order.
        /// </summary>
        public List<KeyValuePair<string, string>> Args { get; protected set; }

        public override string ToString()
        {
            // For example, a device list with "a" then "b" renders as
            // <device-list><device>a</device><device>b</device></device-list>.
            return new XElement(Tag, Args.Select(_arg => new XElement(_arg.Key, _arg.Value))).ToString(SaveOptions.DisableFormatting);
        }
    }

    class SucceedOutgoingPacket : FlashPacket 
    {
        public SucceedOutgoingPacket(int _index)
        {
            Tag = "succeed";

            Args = new List<KeyValuePair<string, string>>();
            Args.Add(new KeyValuePair<string, string>("index", _index.ToString()));
        }
    }

    class FailOutgoingPacket : FlashPacket 
    {
        public FailOutgoingPacket(int _index)
        {
            Tag = "fail";

            Args = new List<KeyValuePair<string, string>>();
            Args.Add(new KeyValuePair<string, string>("index", _index.ToString()));
            Args.Add(new KeyValuePair<string, string>("error_no", "0"));
        }

        public FailOutgoingPacket(int _index, int _errorno)
        {
            Tag = "fail";

            Args = new List<KeyValuePair<string, string>>();
            Args.Add(new KeyValuePair<string, string>("index", _index.ToString()));
            Args.Add(new KeyValuePair<string, string>("error_no", _errorno.ToString()));
        }
    }

    class DeviceListOutgoingPacket : FlashPacket 
    {
        public DeviceListOutgoingPacket()
        {
            Tag = "device-list";
            Args = new List<KeyValuePair<string,string>>();
        }

        public void AddDevice(string _identifier)
        {
            Args.Add(new KeyValuePair<string, string>("device", _identifier));
        }
    }
}
