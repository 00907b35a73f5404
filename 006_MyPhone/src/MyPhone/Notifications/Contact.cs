/*
 * Describes one phone book entry as a protobuf-net contract whose 27 fields each live in a
 * nullable or reference backing field, so presence is tracked apart from value. Getters substitute
 * a fallback when a field is unset: 0, false, an empty string, the enum's zero value, or the named
 * defaults for Action, AddedBy and DnType. ShouldSerializeX tells protobuf-net whether to write a
 * field, and ResetX clears it back to unset. That presence flag lets a reader, such as the Merge
 * extensions used for the other notification messages, treat an explicit 0 or empty string as
 * sent.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// One phone book entry (company, personal, CRM or extension); pushed in lists keyed by Id.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class Contact : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds fields received on the wire that this contract does not declare, so that writing
        /// the contact again keeps them; it is created on demand through GetExtensionObject.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public int Id
        {
            // An unset Id reads as 0; only ShouldSerializeId tells a missing Id from a real 0,
            // which matters wherever contacts are matched by Id.
            get => __pbn__Id ?? default;
            set => __pbn__Id = value;
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;
        private int? __pbn__Id;

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string FirstName
        {
            // Setting FirstName to null is equivalent to ResetFirstName: the getter yields an
            // empty string and ShouldSerializeFirstName turns false. An empty value is therefore
            // sent only when an empty string, not null, is assigned.
            get => __pbn__FirstName ?? "";
            set => __pbn__FirstName = value;
        }
        public bool ShouldSerializeFirstName() => __pbn__FirstName != null;
        public void ResetFirstName() => __pbn__FirstName = null;
        private string __pbn__FirstName;

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string LastName
        {
            get => __pbn__LastName ?? "";
            set => __pbn__LastName = value;
        }
        public bool ShouldSerializeLastName() => __pbn__LastName != null;
        public void ResetLastName() => __pbn__LastName = null;
        private string __pbn__LastName;

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Number
        {
            get => __pbn__Number ?? "";
            set => __pbn__Number = value;
        }
        public bool ShouldSerializeNumber() => __pbn__Number != null;
        public void ResetNumber() => __pbn__Number = null;
        private string __pbn__Number;

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ExtensionNumber
        {
            get => __pbn__ExtensionNumber ?? "";
            set => __pbn__ExtensionNumber = value;
        }
        public bool ShouldSerializeExtensionNumber() => __pbn__ExtensionNumber != null;
        public void ResetExtensionNumber() => __pbn__ExtensionNumber = null;
        private string __pbn__ExtensionNumber;

        [global::ProtoBuf.ProtoMember(6)]
        public ContactType ContactType
        {
            // ContactType has no DefaultValue attribute, so an unset field reads as
            // default(ContactType), the enum member with numeric value 0.
            get => __pbn__ContactType ?? default;
            set => __pbn__ContactType = value;
        }
        public bool ShouldSerializeContactType() => __pbn__ContactType != null;
        public void ResetContactType() => __pbn__ContactType = null;
        private ContactType? __pbn__ContactType;

        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Company
        {
            get => __pbn__Company ?? "";
            set => __pbn__Company = value;
        }
        public bool ShouldSerializeCompany() => __pbn__Company != null;
        public void ResetCompany() => __pbn__Company = null;
        private string __pbn__Company;

        [global::ProtoBuf.ProtoMember(8)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData0
        {
            get => __pbn__AddressNumberOrData0 ?? "";
            set => __pbn__AddressNumberOrData0 = value;
        }
        public bool ShouldSerializeAddressNumberOrData0() => __pbn__AddressNumberOrData0 != null;
        public void ResetAddressNumberOrData0() => __pbn__AddressNumberOrData0 = null;
        private string __pbn__AddressNumberOrData0;

        [global::ProtoBuf.ProtoMember(9)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData1
        {
            get => __pbn__AddressNumberOrData1 ?? "";
            set => __pbn__AddressNumberOrData1 = value;
        }
        public bool ShouldSerializeAddressNumberOrData1() => __pbn__AddressNumberOrData1 != null;
        public void ResetAddressNumberOrData1() => __pbn__AddressNumberOrData1 = null;
        private string __pbn__AddressNumberOrData1;

        [global::ProtoBuf.ProtoMember(10)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData2
        {
            get => __pbn__AddressNumberOrData2 ?? "";
            set => __pbn__AddressNumberOrData2 = value;
        }
        public bool ShouldSerializeAddressNumberOrData2() => __pbn__AddressNumberOrData2 != null;
        public void ResetAddressNumberOrData2() => __pbn__AddressNumberOrData2 = null;
        private string __pbn__AddressNumberOrData2;

        [global::ProtoBuf.ProtoMember(11)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData3
        {
            get => __pbn__AddressNumberOrData3 ?? "";
            set => __pbn__AddressNumberOrData3 = value;
        }
        public bool ShouldSerializeAddressNumberOrData3() => __pbn__AddressNumberOrData3 != null;
        public void ResetAddressNumberOrData3() => __pbn__AddressNumberOrData3 = null;
        private string __pbn__AddressNumberOrData3;

        [global::ProtoBuf.ProtoMember(12)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData4
        {
            get => __pbn__AddressNumberOrData4 ?? "";
            set => __pbn__AddressNumberOrData4 = value;
        }
        public bool ShouldSerializeAddressNumberOrData4() => __pbn__AddressNumberOrData4 != null;
        public void ResetAddressNumberOrData4() => __pbn__AddressNumberOrData4 = null;
        private string __pbn__AddressNumberOrData4;

        [global::ProtoBuf.ProtoMember(13)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData5
        {
            get => __pbn__AddressNumberOrData5 ?? "";
            set => __pbn__AddressNumberOrData5 = value;
        }
        public bool ShouldSerializeAddressNumberOrData5() => __pbn__AddressNumberOrData5 != null;
        public void ResetAddressNumberOrData5() => __pbn__AddressNumberOrData5 = null;
        private string __pbn__AddressNumberOrData5;

        [global::ProtoBuf.ProtoMember(14)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData6
        {
            get => __pbn__AddressNumberOrData6 ?? "";
            set => __pbn__AddressNumberOrData6 = value;
        }
        public bool ShouldSerializeAddressNumberOrData6() => __pbn__AddressNumberOrData6 != null;
        public void ResetAddressNumberOrData6() => __pbn__AddressNumberOrData6 = null;
        private string __pbn__AddressNumberOrData6;

        [global::ProtoBuf.ProtoMember(15)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData7
        {
            get => __pbn__AddressNumberOrData7 ?? "";
            set => __pbn__AddressNumberOrData7 = value;
        }
        public bool ShouldSerializeAddressNumberOrData7() => __pbn__AddressNumberOrData7 != null;
        public void ResetAddressNumberOrData7() => __pbn__AddressNumberOrData7 = null;
        private string __pbn__AddressNumberOrData7;

        [global::ProtoBuf.ProtoMember(16)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData8
        {
            get => __pbn__AddressNumberOrData8 ?? "";
            set => __pbn__AddressNumberOrData8 = value;
        }
        public bool ShouldSerializeAddressNumberOrData8() => __pbn__AddressNumberOrData8 != null;
        public void ResetAddressNumberOrData8() => __pbn__AddressNumberOrData8 = null;
        private string __pbn__AddressNumberOrData8;

        [global::ProtoBuf.ProtoMember(17)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddressNumberOrData9
        {
            get => __pbn__AddressNumberOrData9 ?? "";
            set => __pbn__AddressNumberOrData9 = value;
        }
        public bool ShouldSerializeAddressNumberOrData9() => __pbn__AddressNumberOrData9 != null;
        public void ResetAddressNumberOrData9() => __pbn__AddressNumberOrData9 = null;
        private string __pbn__AddressNumberOrData9;

        [global::ProtoBuf.ProtoMember(18)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            // An absent Action reads as ActionType.NoUpdates, which matches the DefaultValue
            // attribute above. For the actioned messages merged in the extensions, NoUpdates makes
            // Merge hand back the stored copy unchanged.
            get => __pbn__Action ?? ActionType.NoUpdates;
            set => __pbn__Action = value;
        }
        /// <summary>
        /// This returns true for any explicitly assigned Action, including NoUpdates, so an
        /// explicit NoUpdates is still written even though it equals the fallback.
        /// </summary>
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;
        private ActionType? __pbn__Action;

        [global::ProtoBuf.ProtoMember(19)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ContactImage
        {
            get => __pbn__ContactImage ?? "";
            set => __pbn__ContactImage = value;
        }
        public bool ShouldSerializeContactImage() => __pbn__ContactImage != null;
        public void ResetContactImage() => __pbn__ContactImage = null;
        private string __pbn__ContactImage;

        [global::ProtoBuf.ProtoMember(20)]
        public bool IsEditable
        {
            // A contact sent without IsEditable reads as not editable; ShouldSerializeIsEditable
            // is the only way to tell an explicit false from a missing value.
            get => __pbn__IsEditable ?? default;
            set => __pbn__IsEditable = value;
        }
        public bool ShouldSerializeIsEditable() => __pbn__IsEditable != null;
        public void ResetIsEditable() => __pbn__IsEditable = null;
        private bool? __pbn__IsEditable;

        [global::ProtoBuf.ProtoMember(21)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CrmContactData
        {
            get => __pbn__CrmContactData ?? "";
            set => __pbn__CrmContactData = value;
        }
        public bool ShouldSerializeCrmContactData() => __pbn__CrmContactData != null;
        public void ResetCrmContactData() => __pbn__CrmContactData = null;
        private string __pbn__CrmContactData;

        [global::ProtoBuf.ProtoMember(22)]
        [global::System.ComponentModel.DefaultValue(ContactAddedByEnum.Unknown)]
        public ContactAddedByEnum AddedBy
        {
            // An unset AddedBy reads as ContactAddedByEnum.Unknown, in step with its DefaultValue
            // attribute, so callers never see an undefined source for the entry.
            get => __pbn__AddedBy ?? ContactAddedByEnum.Unknown;
            set => __pbn__AddedBy = value;
        }
        public bool ShouldSerializeAddedBy() => __pbn__AddedBy != null;
        public void ResetAddedBy() => __pbn__AddedBy = null;
        private ContactAddedByEnum? __pbn__AddedBy;

        [global::ProtoBuf.ProtoMember(23)]
        [global::System.ComponentModel.DefaultValue(DnType.None)]
        public DnType DnType
        {
            // DnType falls back to DnType.None when unset. Because the property shares its type's
            // name, code inside this class that names DnType refers to the property's type in type
            // positions and to the property elsewhere.
            get => __pbn__DnType ?? DnType.None;
            set => __pbn__DnType = value;
        }
        public bool ShouldSerializeDnType() => __pbn__DnType != null;
        public void ResetDnType() => __pbn__DnType = null;
        private DnType? __pbn__DnType;

        [global::ProtoBuf.ProtoMember(24)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OpenLink
        {
            // OpenLink is stored and returned as given; nothing here checks its format, and an
            // unset value reads as an empty string.
            get => __pbn__OpenLink ?? "";
            set => __pbn__OpenLink = value;
        }
        public bool ShouldSerializeOpenLink() => __pbn__OpenLink != null;
        public void ResetOpenLink() => __pbn__OpenLink = null;
        private string __pbn__OpenLink;

        [global::ProtoBuf.ProtoMember(25)]
        public bool AvailableForTransfer
        {
            // A contact without AvailableForTransfer reads as not available for transfer, so a
            // sender that means true must set it explicitly.
            get => __pbn__AvailableForTransfer ?? default;
            set => __pbn__AvailableForTransfer = value;
        }
        public bool ShouldSerializeAvailableForTransfer() => __pbn__AvailableForTransfer != null;
        public void ResetAvailableForTransfer() => __pbn__AvailableForTransfer = null;
        private bool? __pbn__AvailableForTransfer;

        [global::ProtoBuf.ProtoMember(26)]
        public int GroupId
        {
            // GroupId reads 0 when unset, so callers grouping contacts cannot rely on 0 alone to
            // mean "no group" without checking ShouldSerializeGroupId.
            get => __pbn__GroupId ?? default;
            set => __pbn__GroupId = value;
        }
        public bool ShouldSerializeGroupId() => __pbn__GroupId != null;
        public void ResetGroupId() => __pbn__GroupId = null;
        private int? __pbn__GroupId;

        [global::ProtoBuf.ProtoMember(27)]
        public bool VmailEnabled
        {
            // VmailEnabled reads false when unset and, like the other flags, is written only after
            // it has been assigned.
            get => __pbn__VmailEnabled ?? default;
            set => __pbn__VmailEnabled = value;
        }
        public bool ShouldSerializeVmailEnabled() => __pbn__VmailEnabled != null;
        public void ResetVmailEnabled() => __pbn__VmailEnabled = null;
        private bool? __pbn__VmailEnabled;
    }
}
