namespace MyPhone.Notifications
{
    /// <summary>
    /// The groups of the user, with office hours mode and override expiry.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class ResponseGroupInfos : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<GroupId> Groups { get; } = new global::System.Collections.Generic.List<GroupId>();
    }
}
