/*
 * Names a single phone number to unblock in a protobuf-net message. Number reads as an empty
 * string when never set, and ShouldSerializeNumber is false until it is assigned, so an unset
 * number is left out of the serialized message.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Takes a number off the block list.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestUnblockPhoneNumber : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Number
        {
            get => __pbn__Number ?? "";
            set => __pbn__Number = value;
        }
        public bool ShouldSerializeNumber() => __pbn__Number != null;
        public void ResetNumber() => __pbn__Number = null;
        private string __pbn__Number;
    }
}
