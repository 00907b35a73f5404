/*
 * Holds a paged contact search request as a protobuf-net message: search text, offset and count, a
 * repeated list of ContactAddedByEnum sources, a grouping value, a MustHaveMaskLists sub-message,
 * a mask-search value and a sort order. Scalars keep nullable backing fields, so an unset value is
 * omitted on write but reads as 0, an empty string or the enum's zero value. The Sources list is
 * created with the object and is never null.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Phone book search with paging; the newer form of RequestLookupContact.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestLookupContactNew : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Input
        {
            get => __pbn__Input ?? "";
            set => __pbn__Input = value;
        }
        public bool ShouldSerializeInput() => __pbn__Input != null;
        public void ResetInput() => __pbn__Input = null;
        private string __pbn__Input;

        [global::ProtoBuf.ProtoMember(2)]
        public int Offset
        {
            // Offset and Count read 0 when unset, yet an explicit 0 is still written, because
            // ShouldSerialize checks presence rather than value.
            get => __pbn__Offset ?? default;
            set => __pbn__Offset = value;
        }
        public bool ShouldSerializeOffset() => __pbn__Offset != null;
        public void ResetOffset() => __pbn__Offset = null;
        private int? __pbn__Offset;

        [global::ProtoBuf.ProtoMember(3)]
        public int Count
        {
            get => __pbn__Count ?? default;
            set => __pbn__Count = value;
        }
        public bool ShouldSerializeCount() => __pbn__Count != null;
        public void ResetCount() => __pbn__Count = null;
        private int? __pbn__Count;

        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<ContactAddedByEnum> Sources { get; } = new global::System.Collections.Generic.List<ContactAddedByEnum>();

        [global::ProtoBuf.ProtoMember(5)]
        public int GroupBy
        {
            get => __pbn__GroupBy ?? default;
            set => __pbn__GroupBy = value;
        }
        public bool ShouldSerializeGroupBy() => __pbn__GroupBy != null;
        public void ResetGroupBy() => __pbn__GroupBy = null;
        private int? __pbn__GroupBy;

        [global::ProtoBuf.ProtoMember(6)]
        public MustHaveMaskLists MustHaveMaskLists { get; set; }

        [global::ProtoBuf.ProtoMember(7)]
        public int SearchByMask
        {
            get => __pbn__SearchByMask ?? default;
            set => __pbn__SearchByMask = value;
        }
        public bool ShouldSerializeSearchByMask() => __pbn__SearchByMask != null;
        public void ResetSearchByMask() => __pbn__SearchByMask = null;
        private int? __pbn__SearchByMask;

        [global::ProtoBuf.ProtoMember(8)]
        public SortContactsBy SortBy
        {
            // An unset SortBy reads as default(SortContactsBy), the member whose value is zero,
            // and is not written.
            get => __pbn__SortBy ?? default;
            set => __pbn__SortBy = value;
        }
        public bool ShouldSerializeSortBy() => __pbn__SortBy != null;
        public void ResetSortBy() => __pbn__SortBy = null;
        private SortContactsBy? __pbn__SortBy;
    }
}
