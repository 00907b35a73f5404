/*
 * Protobuf-net request naming a file to delete by folder enum and file name. Both fields use
 * nullable backing so ShouldSerialize reports whether each was set; unset values read as
 * default(UsersFolder) and "" respectively.
 */
using ProtoBuf;
using System.ComponentModel;
using System.IO;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestDeleteFile : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// The getter returns default(UsersFolder) when this is null. ShouldSerializeFolder, not
        /// the read value, shows whether field 1 was given.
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
        /// Field 2. Null and "" both read as empty, but only a non-null value, even "", is written.
        /// </summary>
        private string __pbn__File;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"File", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string File
        {
            get { return __pbn__File ?? ""; }
            set { __pbn__File = value; }
        }
        public bool ShouldSerializeFile() => __pbn__File != null;
        public void ResetFile() => __pbn__File = null;
    }
}
