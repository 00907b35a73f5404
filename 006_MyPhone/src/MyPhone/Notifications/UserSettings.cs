/*
 * A protobuf message holding a repeated list of user strings on tag 1, plus an extension store for
 * undeclared tags.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class UserSettings : IExtensible
    {
        private IExtension __pbn__extensionData;

        /// <summary>
        /// Get-only and created up front, so protobuf-net adds the items it reads into this
        /// existing list. An empty list writes nothing.
        /// </summary>
        [ProtoMember(1)] public List<string> ChatBlockedUsers { get; } = new List<string>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
