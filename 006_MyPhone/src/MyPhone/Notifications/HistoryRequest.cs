/*
 * Declares the protobuf-net messages for querying call history: a paged, filtered records request,
 * a count request with the same filters, their two replies, and a delete request driven by an id
 * list or a start time. Scalar and string fields track presence through nullable backing fields,
 * ShouldSerialize* and Reset*. The DateTime fields and the id array are plain properties with no
 * such helpers. Every class keeps unrecognised incoming fields in its own extension object so they
 * are carried through re-serialisation.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

#pragma warning disable CS8618
namespace MyPhone.Notifications {
    [global::ProtoBuf.ProtoContract()]
    public class RequestCallHistory : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Unset reads as CallHistoryType.AllCalls; only ShouldSerializeCallType tells whether
        /// AllCalls was chosen explicitly.
        /// </summary>
        private CallHistoryType? __pbn__CallType;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(CallHistoryType.AllCalls)]
        public CallHistoryType CallType { get => __pbn__CallType ?? CallHistoryType.AllCalls;
            set => __pbn__CallType = value; }
        public bool ShouldSerializeCallType() => __pbn__CallType != null;
        public void ResetCallType() => __pbn__CallType = null;

        private string __pbn__DnOwner;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DnOwner { get => __pbn__DnOwner ?? ""; set => __pbn__DnOwner = value; }
        public bool ShouldSerializeDnOwner() => __pbn__DnOwner != null;
        public void ResetDnOwner() => __pbn__DnOwner = null;

        /// <summary>
        /// Unset and 0 both read as 0, so code that must tell "no limit given" from "a limit of 0"
        /// has to check ShouldSerializeRecordLimit; RecordOffset below works the same way.
        /// </summary>
        private int? __pbn__RecordLimit;
        [global::ProtoBuf.ProtoMember(3)]
        public int RecordLimit { get => __pbn__RecordLimit ?? default;
            set => __pbn__RecordLimit = value; }
        public bool ShouldSerializeRecordLimit() => __pbn__RecordLimit != null;
        public void ResetRecordLimit() => __pbn__RecordLimit = null;

        private int? __pbn__RecordOffset;
        [global::ProtoBuf.ProtoMember(4)]
        public int RecordOffset { get => __pbn__RecordOffset ?? default;
            set => __pbn__RecordOffset = value; }
        public bool ShouldSerializeRecordOffset() => __pbn__RecordOffset != null;
        public void ResetRecordOffset() => __pbn__RecordOffset = null;

        /// <summary>
        /// Search reads "" when unset; setting "" marks it present, so it is written as an empty
        /// string rather than omitted.
        /// </summary>
        private string __pbn__Search;
        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Search { get => __pbn__Search ?? ""; set => __pbn__Search = value; }
        public bool ShouldSerializeSearch() => __pbn__Search != null;
        public void ResetSearch() => __pbn__Search = null;

        /// <summary>
        /// From and To have no presence helpers; an unassigned value reads as default(DateTime),
        /// which is DateTime.MinValue, exactly like one set to that value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        public DateTime From { get; set; }

        [global::ProtoBuf.ProtoMember(7)]
        public DateTime To { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Carries the same filters as RequestCallHistory without paging, but numbers them differently:
    /// Search is field 3 here against 5 there, and From and To are 4 and 5 against 6 and 7. Because
    /// of this, the two messages can't be read as each other.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestCallHistoryCount : global::ProtoBuf.IExtensible {
        private CallHistoryType? __pbn__CallType;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(CallHistoryType.AllCalls)]
        public CallHistoryType CallType { get => __pbn__CallType ?? CallHistoryType.AllCalls;
            set => __pbn__CallType = value; }
        public bool ShouldSerializeCallType() => __pbn__CallType != null;
        public void ResetCallType() => __pbn__CallType = null;

        private string __pbn__DnOwner;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DnOwner { get => __pbn__DnOwner ?? ""; set => __pbn__DnOwner = value; }
        public bool ShouldSerializeDnOwner() => __pbn__DnOwner != null;
        public void ResetDnOwner() => __pbn__DnOwner = null;

        private string __pbn__Search;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Search { get => __pbn__Search ?? ""; set => __pbn__Search = value; }
        public bool ShouldSerializeSearch() => __pbn__Search != null;
        public void ResetSearch() => __pbn__Search = null;

        [global::ProtoBuf.ProtoMember(4)]
        public DateTime From { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public DateTime To { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public class ResponseCallHistory : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Get-only and pre-allocated, so protobuf-net appends decoded records to it, and a reply
        /// with no records yields an empty list, never null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public List<CallHistoryRecord> Records { get; } = [];

        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public class ResponseCallHistoryCount : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Count reads 0 both when the reply says 0 and when field 1 is absent;
        /// ShouldSerializeCount separates the two.
        /// </summary>
        private int? __pbn__Count;
        [global::ProtoBuf.ProtoMember(1)]
        public int Count { get => __pbn__Count ?? default;
            set => __pbn__Count = value; }
        public bool ShouldSerializeCount() => __pbn__Count != null;
        public void ResetCount() => __pbn__Count = null;

        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public class RequestDeleteCallHistory : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Unset reads as DeleteHistoryType.IdList, the same value given to protobuf-net through
        /// DefaultValue.
        /// </summary>
        private DeleteHistoryType? __pbn__Type;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(DeleteHistoryType.IdList)]
        public DeleteHistoryType Type { get => __pbn__Type ?? DeleteHistoryType.IdList;
            set => __pbn__Type = value; }
        public bool ShouldSerializeType() => __pbn__Type != null;
        public void ResetType() => __pbn__Type = null;

        /// <summary>
        /// Unlike the list properties, this array has no initializer, so it is null until it is
        /// assigned or decoded; field 2 carries the schema name IdList.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"IdList")]
        public int[] IdLists { get; set; }

        /// <summary>
        /// StartFrom has no presence helper; when never assigned, it reads as DateTime.MinValue.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public DateTime StartFrom { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
