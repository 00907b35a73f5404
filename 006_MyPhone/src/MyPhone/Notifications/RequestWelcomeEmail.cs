namespace MyPhone.Notifications
{
    /// <summary>
    /// Asks the server to send the welcome email again.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestWelcomeEmail : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
