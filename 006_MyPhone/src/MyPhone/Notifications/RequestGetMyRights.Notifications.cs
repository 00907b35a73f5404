/*
 * Protobuf-net request/response pair for the caller's rights. The request declares no fields and
 * carries only its extension store. The response has one optional boolean, CanModifyCompanyBook,
 * which is marked Obsolete; using it produces compiler warnings, but it is still serialized as
 * field 1 when set.
 */
using ProtoBuf;
using System;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestGetMyRights : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ResponseGetMyRights : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Null when unset; the getter returns false in that case, so false alone does not mean the
        /// field was received.
        /// </summary>
        private bool? __pbn__CanModifyCompanyBook;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"CanModifyCompanyBook", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Obsolete]
        public bool CanModifyCompanyBook
        {
            get { return __pbn__CanModifyCompanyBook ?? default(bool); }
            set { __pbn__CanModifyCompanyBook = value; }
        }
        public bool ShouldSerializeCanModifyCompanyBook() => __pbn__CanModifyCompanyBook != null;
        public void ResetCanModifyCompanyBook() => __pbn__CanModifyCompanyBook = null;
    }
}
