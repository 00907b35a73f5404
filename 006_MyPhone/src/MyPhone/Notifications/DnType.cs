using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    /// <summary>
    /// Powers of two allow combined type masks; None at zero means no bits set.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum DnType
    {
        None = 0,
        Extension = 1,
        Queue = 2,
        RingGroup = 4,
        /// <summary>
        /// The explicit name keeps the upper-case contract name while the C# member is Ivr.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"IVR")]
        Ivr = 8,
        Fax = 16,
        Conference = 32,
        Parking = 64,
        ExternalLine = 128,
        SpecialMenu = 256,
        Service = 512,
        /// <summary>The party types the call history names: a phone shows its DN name, a chat its caller id.</summary>
        Phone = 1024,
        Chat = 2048
    }
}
