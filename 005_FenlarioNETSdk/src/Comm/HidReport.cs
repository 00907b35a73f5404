using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using System.Text;

namespace Fenlario.NET.Sdk.Comm
{
    /// <summary> Represents a signal transported on a HID channel.</summary>
    internal class HidReport
    {
        /// <summary>Identity/connection id of the HID device - can also be used in action commands</summary>
        public TransportId Id { get; internal set; }

        /// <summary>Specifies the HID usagePage of the transported signal</summary>
        public int UsagePage { get; internal set; }

        /// <summary>Specifies the HID usage of the transported signal</summary>
        public int Usage { get; internal set; }

        /// <summary>Contains byte values of the HID signal as transported on the HID channel.</summary>
        public byte[] Values { get; internal set; }

        internal static HidReport Deserialize(EventHidInput inputEvt)
        {
            return new HidReport
                   {
                       Id        = new TransportId(inputEvt.Id),
                       UsagePage = inputEvt.UsagePage,
                       Usage     = inputEvt.Usage,
                       Values    = inputEvt.Value
                   };
        }

        /// <summary>
        /// A GNP packet also needs more than one value byte.
        /// </summary>
        public bool IsLanvaRen => UsagePage == 0xFF00 && Usage == 0x01 && Values.Length > 1;

        /// <summary>
        /// Values are rendered as dash-separated hex, for example bytes 1, 171 and 255 become
        /// "01-AB-FF".
        /// </summary>
        public override string ToString()
        {
            var u = new StringBuilder();
            for (var i = 0; i < Values.Length; i++)
            {
                u.Append(Values[i].ToString("X2"));
                if (i != Values.Length - 1)
                    u.Append("-");
            }

            return $"HidReport:\n" +
                   $"Id: {Id}, UsagePage: {UsagePage}, Usage: {Usage},\n" +
                   $"Values: {u}\n";
        }
    }
}
