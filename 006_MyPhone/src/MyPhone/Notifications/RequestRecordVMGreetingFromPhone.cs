/*
 * Carries one optional FileName string for the record-greeting request as a protobuf-net message.
 * An unset FileName reads as an empty string but is omitted on write; assigning it, even an empty
 * string, makes ShouldSerializeFileName return true.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Records a voicemail greeting by calling the user's phone.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestRecordVMGreetingFromPhone : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string FileName
        {
            get => __pbn__FileName ?? "";
            set => __pbn__FileName = value;
        }
        public bool ShouldSerializeFileName() => __pbn__FileName != null;
        public void ResetFileName() => __pbn__FileName = null;
        private string __pbn__FileName;
    }
}
