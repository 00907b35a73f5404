/*
 * Declares the protobuf-net acknowledgement returned for a request. It carries a Success flag, a
 * numeric ErrorCode and a typed ErrorType, a Message, exception type and exception message
 * strings, a Parameters list and an IsCustomMessage flag. Scalars use nullable backing fields, so
 * ShouldSerializeX writes only what was set, and the getters fall back to false, 0, "" or
 * ConferenceWithPinDoesNotExist. Wire fields the contract does not declare land in the extension
 * object.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class ResponseAcknowledge : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Unset reads as false, so a reply that omits field 1 looks like a failure to any reader
        /// that checks only Success.
        /// </summary>
        private bool? __pbn__Success;
        [global::ProtoBuf.ProtoMember(1)]
        public bool Success
        {
            get => __pbn__Success ?? default(bool);
            set => __pbn__Success = value;
        }
        public bool ShouldSerializeSuccess() => __pbn__Success != null;
        public void ResetSuccess() => __pbn__Success = null;

        private int? __pbn__ErrorCode;
        [global::ProtoBuf.ProtoMember(2)]
        public int ErrorCode
        {
            get => __pbn__ErrorCode ?? default(int);
            set => __pbn__ErrorCode = value;
        }
        public bool ShouldSerializeErrorCode() => __pbn__ErrorCode != null;
        public void ResetErrorCode() => __pbn__ErrorCode = null;

        private string __pbn__Message;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Message
        {
            get => __pbn__Message ?? "";
            set => __pbn__Message = value;
        }
        public bool ShouldSerializeMessage() => __pbn__Message != null;
        public void ResetMessage() => __pbn__Message = null;

        private string __pbn__ExceptionType;
        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ExceptionType
        {
            get => __pbn__ExceptionType ?? "";
            set => __pbn__ExceptionType = value;
        }
        public bool ShouldSerializeExceptionType() => __pbn__ExceptionType != null;
        public void ResetExceptionType() => __pbn__ExceptionType = null;

        private string __pbn__ExceptionMessage;
        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ExceptionMessage
        {
            get => __pbn__ExceptionMessage ?? "";
            set => __pbn__ExceptionMessage = value;
        }
        public bool ShouldSerializeExceptionMessage() => __pbn__ExceptionMessage != null;
        public void ResetExceptionMessage() => __pbn__ExceptionMessage = null;

        /// <summary>
        /// Declared before ErrorType but tagged 7, while ErrorType is 6; the tags, not declaration
        /// order, bind the wire fields. The list is get-only and created empty, so deserialization
        /// appends to it and an empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7)]
        public List<string> Parameters { get; } = new List<string>();

        /// <summary>
        /// When field 6 is absent, the getter reports ConferenceWithPinDoesNotExist, the
        /// DefaultValue. A reader that must know whether an error type was actually sent has to
        /// call ShouldSerializeErrorType.
        /// </summary>
        private global::MyPhone.Notifications.ErrorCodes? __pbn__ErrorType;
        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.ErrorCodes.ConferenceWithPinDoesNotExist)]
        public global::MyPhone.Notifications.ErrorCodes ErrorType
        {
            get => __pbn__ErrorType ?? global::MyPhone.Notifications.ErrorCodes.ConferenceWithPinDoesNotExist;
            set => __pbn__ErrorType = value;
        }
        public bool ShouldSerializeErrorType() => __pbn__ErrorType != null;
        public void ResetErrorType() => __pbn__ErrorType = null;

        private bool? __pbn__IsCustomMessage;
        [global::ProtoBuf.ProtoMember(8)]
        public bool IsCustomMessage
        {
            get => __pbn__IsCustomMessage ?? false;
            set => __pbn__IsCustomMessage = value;
        }
        public bool ShouldSerializeIsCustomMessage() => __pbn__IsCustomMessage != null;
        public void ResetIsCustomMessage() => __pbn__IsCustomMessage = null;
    }
}
