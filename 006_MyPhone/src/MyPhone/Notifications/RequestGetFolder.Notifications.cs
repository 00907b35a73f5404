/*
 * Protobuf-net contracts for asking for a folder's contents and receiving them. The request names
 * a UsersFolder and an integer group id. The response echoes a UsersFolder and lists file names as
 * a repeated string field. Scalar fields keep nullable backing so their ShouldSerialize methods
 * control whether they are written.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestGetFolder : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Nullable so an unset folder is left off the wire; reads fall back to
        /// default(UsersFolder).
        /// </summary>
        private UsersFolder? __pbn__Folder;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"Folder")]
        [global::System.ComponentModel.DefaultValue(UsersFolder.VoiceMailFolder)]
        public UsersFolder Folder
        {
            get { return __pbn__Folder ?? default(UsersFolder); }
            set { __pbn__Folder = value; }
        }
        public bool ShouldSerializeFolder() => __pbn__Folder != null;
        public void ResetFolder() => __pbn__Folder = null;
        /// <summary>
        /// Field 2. Unset reads as 0, and ShouldSerializeIdGroup separates that from an explicitly
        /// sent 0.
        /// </summary>
        private int? __pbn__IdGroup;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"IdGroup")]
        public int IdGroup
        {
            get { return __pbn__IdGroup ?? default(int); }
            set { __pbn__IdGroup = value; }
        }
        public bool ShouldSerializeIdGroup() => __pbn__IdGroup != null;
        public void ResetIdGroup() => __pbn__IdGroup = null;
    }
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ResponseGetFolder : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Mirrors the request's field 1, so a response can state which folder the list belongs to;
        /// unset behaves the same way.
        /// </summary>
        private UsersFolder? __pbn__Folder;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"Folder")]
        [global::System.ComponentModel.DefaultValue(UsersFolder.VoiceMailFolder)]
        public UsersFolder Folder
        {
            get { return __pbn__Folder ?? default(UsersFolder); }
            set { __pbn__Folder = value; }
        }
        public bool ShouldSerializeFolder() => __pbn__Folder != null;
        public void ResetFolder() => __pbn__Folder = null;
        /// <summary>
        /// Never null and has no setter; deserializing adds each field-2 string in wire order, and
        /// an empty list produces no field-2 entries.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"Files", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> Files { get; } = new List<string>();
    }
}
