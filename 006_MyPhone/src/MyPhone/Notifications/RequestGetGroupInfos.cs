namespace MyPhone.Notifications
{
    /// <summary>
    /// Asks for the groups of the user; answered by ResponseGroupInfos.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestGetGroupInfos : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
