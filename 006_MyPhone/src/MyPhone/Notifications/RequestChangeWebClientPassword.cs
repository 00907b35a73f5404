/*
 * Carries an old and a new web client password as two optional strings in a protobuf-net message.
 * Each getter returns an empty string when its field was never set, so an absent password and an
 * empty one read the same; ShouldSerializeOldPassword and ShouldSerializeNewPassword are the only
 * way to tell them apart.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Changes the web client password.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestChangeWebClientPassword : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OldPassword
        {
            get => __pbn__OldPassword ?? "";
            set => __pbn__OldPassword = value;
        }
        public bool ShouldSerializeOldPassword() => __pbn__OldPassword != null;
        public void ResetOldPassword() => __pbn__OldPassword = null;
        private string __pbn__OldPassword;

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NewPassword
        {
            get => __pbn__NewPassword ?? "";
            set => __pbn__NewPassword = value;
        }
        public bool ShouldSerializeNewPassword() => __pbn__NewPassword != null;
        /// <summary>
        /// ResetNewPassword returns the field to unset, so it is left out when the message is next
        /// written.
        /// </summary>
        public void ResetNewPassword() => __pbn__NewPassword = null;
        private string __pbn__NewPassword;
    }
}
