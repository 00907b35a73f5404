/*
 * Protobuf-net request message carrying one optional string, TargetExtension, under tag 1. It has
 * the same shape as RequestCleanExtension.
 */
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestDeleteWakeupCall : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private string __pbn__TargetExtension;
        [global::ProtoBuf.ProtoMemberAttribute(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string TargetExtension
        {
            // A null backing field reads as "", so a request built without a target still returns
            // a non-null string. ShouldSerializeTargetExtension keeps tag 1 off the wire in that
            // case.
            get => __pbn__TargetExtension ?? "";
            set => __pbn__TargetExtension = value;
        }

        public bool ShouldSerializeTargetExtension() => __pbn__TargetExtension != null;
        public void ResetTargetExtension() => __pbn__TargetExtension = null;

       
    }
}
