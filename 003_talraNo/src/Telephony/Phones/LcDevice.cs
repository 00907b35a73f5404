/*
 * Immutable value holding an integer id, a correlation pair and an optional contact string, with
 * equality defined over two of the three.
 */
namespace _talraNo.Telephony.Phones
{
    public class LcDevice : IEquatable<LcDevice>
    {
        public int LcId { get; }

        public CorrelationId CorrelationId { get; }

        public string? DeviceContact { get; }

        public LcDevice(int lcId, CorrelationId correlationId, string? deviceContact)
        {
            LcId = lcId;
            CorrelationId = correlationId;
            DeviceContact = deviceContact;
        }

        /// <summary>
        /// Equality and the hash use only LcId and DeviceContact, so two devices that differ only
        /// in CorrelationId count as equal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is LcDevice device && LcId == device.LcId && DeviceContact == device.DeviceContact;
        }

        public bool Equals(LcDevice? other)
        {
            return other != null && LcId == other.LcId && DeviceContact == other.DeviceContact;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(LcId, DeviceContact);
        }
    }
}
