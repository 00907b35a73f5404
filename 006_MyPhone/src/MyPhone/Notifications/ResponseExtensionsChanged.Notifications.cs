/*
 * Protobuf-net response describing an extension change: a DnType in field 1 and an updated Contact
 * in field 2. Type has nullable backing with ShouldSerialize and Reset helpers, while Update is a
 * reference whose null value means absent.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ResponseExtensionsChanged : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// When null, the getter returns default(DnType), the enum's zero value, and
        /// ShouldSerializeType reports false, so field 1 is left off the wire.
        /// </summary>
        private MyPhone.Notifications.DnType? __pbn__Type;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"Type")]
        [global::System.ComponentModel.DefaultValue(MyPhone.Notifications.DnType.None)]
        public MyPhone.Notifications.DnType Type
        {
            get { return __pbn__Type ?? default(MyPhone.Notifications.DnType); }
            set { __pbn__Type = value; }
        }
        public bool ShouldSerializeType() => __pbn__Type != null;
        public void ResetType() => __pbn__Type = null;
        /// <summary>
        /// No ShouldSerialize method; whether field 2 is present depends only on whether Update is
        /// null.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"Update")]
        public MyPhone.Notifications.Contact Update { get; set; }
    }
}
