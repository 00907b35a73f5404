/*
 * Issues ids one step after the last, wrapping past 0xff, under a lock so concurrent callers get
 * distinct steps; the first call returns initialId.Next(), not initialId itself.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class PacketIdSequence
    {
        readonly object sequenceLock = new object();
        PacketId sequenceNumber;

        public PacketIdSequence(PacketId initialId)
        {
            sequenceNumber = initialId;
        }

        public static PacketIdSequence New()
        {
            return new PacketIdSequence(PacketId.New());
        }

        public PacketId GetNextId()
        {
            lock (sequenceLock)
            {
                sequenceNumber = sequenceNumber.Next();
                return sequenceNumber;
            }
        }
    }
}
