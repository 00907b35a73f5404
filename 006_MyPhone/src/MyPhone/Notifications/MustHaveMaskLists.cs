namespace MyPhone.Notifications
{
    /// <summary>
    /// Nested in RequestLookupContactNew; nothing in the client reads or sets its fields, so they pass through as extension data.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class MustHaveMaskLists : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
