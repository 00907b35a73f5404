/*
 * Protobuf-net request to play a recording, identified by an obsolete file name string in field 1
 * and an integer id in field 2. Each field has nullable backing and ShouldSerialize and Reset
 * helpers, so either field can be sent on its own.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.IO;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestPlayRecording : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Still on the wire as field 1 but marked Obsolete, so code that reads or sets it gets
        /// compiler warnings; the getter returns "" when unset.
        /// </summary>
        private string __pbn__File;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"File", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Obsolete]
        public string File
        {
            get { return __pbn__File ?? ""; }
            set { __pbn__File = value; }
        }
        public bool ShouldSerializeFile() => __pbn__File != null;
        public void ResetFile() => __pbn__File = null;
        /// <summary>
        /// Field 2. An unset Id reads as 0 and is not written; ShouldSerializeId tells it apart
        /// from an explicit 0.
        /// </summary>
        private int? __pbn__Id;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"Id")]
        public int Id
        {
            get { return __pbn__Id ?? default(int); }
            set { __pbn__Id = value; }
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;
    }
}
