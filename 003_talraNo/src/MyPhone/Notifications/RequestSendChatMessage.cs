/*
 * A chat send request whose three members are all marked obsolete: message text, a recipient list
 * and a sender. Each member is still serialised if it is populated.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestSendChatMessage : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private string __pbn__Message;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute()]
        public string Message
        {
            get => __pbn__Message ?? "";
            set => __pbn__Message = value;
        }
        public bool ShouldSerializeMessage() => __pbn__Message != null;
        public void ResetMessage() => __pbn__Message = null;

        /// <summary>
        /// Get-only and initialised empty, so callers add recipients instead of assigning a list,
        /// and reading appends into this instance. An empty list writes nothing for tag 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ObsoleteAttribute()]
        public List<ChatRecipient> Recipients { get; } = new List<ChatRecipient>();

        private string __pbn__SipFrom;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute()]
        public string SipFrom
        {
            get => __pbn__SipFrom ?? "";
            set => __pbn__SipFrom = value;
        }
        public bool ShouldSerializeSipFrom() => __pbn__SipFrom != null;
        public void ResetSipFrom() => __pbn__SipFrom = null;

    }

}
