/*
 * Defines the protobuf-net message contracts for a call history record and for requesting and
 * returning call quality reports. Each scalar or string field has a nullable backing field, so the
 * type can tell "never set" from "set to the default". Getters fall back to the default,
 * ShouldSerialize* lets protobuf-net write a field only once it has been assigned, and Reset*
 * returns it to unset. Each class keeps unrecognised incoming fields in its own extension store.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
#pragma warning disable CS8618
namespace MyPhone.Notifications {
    [global::ProtoBuf.ProtoContract()]
    public class CallHistoryRecord : global::ProtoBuf.IExtensible {
        private string __pbn__DnOwner;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DnOwner { get => __pbn__DnOwner ?? ""; set => __pbn__DnOwner = value; }
        public bool ShouldSerializeDnOwner() => __pbn__DnOwner != null;
        public void ResetDnOwner() => __pbn__DnOwner = null;

        private int? __pbn__Id;
        [global::ProtoBuf.ProtoMember(2)]
        public int Id { get => __pbn__Id ?? default;
            set => __pbn__Id = value; }
        /// <summary>
        /// Example: Id = 0 makes this true and field 2 is written with 0; after ResetId the getter
        /// still returns 0, but the field is left out.
        /// </summary>
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;

        /// <summary>
        /// Field 3 is a nested message with no presence helper and no initializer, so it stays null
        /// until it is assigned or decoded; callers must check it before use.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"connections")]
        public CallHistoryConnections Connections { get; set; }

        /// <summary>
        /// Marked Obsolete, so any code that touches it gets a warning; field 4 goes out under the
        /// schema name Quality. The get-only list starts empty, and protobuf-net adds decoded items
        /// to it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"Quality")]
        [global::System.Obsolete]
        public List<QualityReport> Qualities { get; } = [];

        private bool? __pbn__HasQualityRecords;
        [global::ProtoBuf.ProtoMember(5)]
        public bool HasQualityRecords { get => __pbn__HasQualityRecords ?? default;
            set => __pbn__HasQualityRecords = value; }
        public bool ShouldSerializeHasQualityRecords() => __pbn__HasQualityRecords != null;
        public void ResetHasQualityRecords() => __pbn__HasQualityRecords = null;

        /// <summary>
        /// Holds fields whose numbers this contract doesn't declare; it is created on demand by the
        /// method below and passed by ref so the helper can store the new object in it.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public class RequestCallQualityReport : global::ProtoBuf.IExtensible {
        private int? __pbn__CallId;
        [global::ProtoBuf.ProtoMember(1)]
        public int CallId { get => __pbn__CallId ?? default;
            set => __pbn__CallId = value; }
        public bool ShouldSerializeCallId() => __pbn__CallId != null;
        public void ResetCallId() => __pbn__CallId = null;

        private string __pbn__OwnerCdrId;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OwnerCdrId { get => __pbn__OwnerCdrId ?? ""; set => __pbn__OwnerCdrId = value; }
        public bool ShouldSerializeOwnerCdrId() => __pbn__OwnerCdrId != null;
        public void ResetOwnerCdrId() => __pbn__OwnerCdrId = null;

        private string __pbn__PartyCdrId;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PartyCdrId { get => __pbn__PartyCdrId ?? ""; set => __pbn__PartyCdrId = value; }
        public bool ShouldSerializePartyCdrId() => __pbn__PartyCdrId != null;
        public void ResetPartyCdrId() => __pbn__PartyCdrId = null;

        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public class ResponseCallQualityReport : global::ProtoBuf.IExtensible {
        [global::ProtoBuf.ProtoMember(1, Name = @"Quality")]
        public List<QualityReport> Qualities { get; } = [];

        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
