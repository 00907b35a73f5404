/*
 * Describes one extension as a protobuf-net message: an action, an id, a DN type, numbers, names,
 * contact details and a phone book visibility flag. Each field has a nullable backing store, a
 * getter that falls back to a default, a ShouldSerialize* check that is true only once the field
 * is assigned, and a Reset* that makes it unset again. Unknown fields read from the wire are kept
 * in the extension store and written back out.
 */
using System;
using System.ComponentModel;
#pragma warning disable CS8618
namespace MyPhone.Notifications {
    [global::ProtoBuf.ProtoContract()]
    public class ExtensionInfo : global::ProtoBuf.IExtensible {
        /// <summary>
        /// When unset, Action reads as ActionType.NoUpdates, matching the DefaultValue attribute on
        /// the property; assigning NoUpdates explicitly still marks it as set, so it is written.
        /// </summary>
        private ActionType? __pbn__Action;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action { get => __pbn__Action ?? ActionType.NoUpdates;
            set => __pbn__Action = value; }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;

        private int? __pbn__Id;
        [global::ProtoBuf.ProtoMember(2)]
        public int Id { get => __pbn__Id ?? default;
            set => __pbn__Id = value; }
        /// <summary>
        /// Example: a decoded message without field 2 gives Id 0 and false here; one that carries 0
        /// gives Id 0 and true.
        /// </summary>
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;

        /// <summary>
        /// Unset reads as DnType.None; ResetType restores that reading and drops field 3 from the
        /// output.
        /// </summary>
        private DnType? __pbn__Type;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue(DnType.None)]
        public DnType Type { get => __pbn__Type ?? DnType.None;
            set => __pbn__Type = value; }
        public bool ShouldSerializeType() => __pbn__Type != null;
        public void ResetType() => __pbn__Type = null;

        /// <summary>
        /// Every string member follows one rule: null in the backing field means unset and reads as
        /// "", while an assigned "" is set and written. An empty Number can therefore be told from
        /// a missing one only through ShouldSerializeNumber.
        /// </summary>
        private string __pbn__Number;
        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Number { get => __pbn__Number ?? ""; set => __pbn__Number = value; }
        public bool ShouldSerializeNumber() => __pbn__Number != null;
        public void ResetNumber() => __pbn__Number = null;

        private string __pbn__FirstName;
        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string FirstName { get => __pbn__FirstName ?? ""; set => __pbn__FirstName = value; }
        public bool ShouldSerializeFirstName() => __pbn__FirstName != null;
        public void ResetFirstName() => __pbn__FirstName = null;

        private string __pbn__LastName;
        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string LastName { get => __pbn__LastName ?? ""; set => __pbn__LastName = value; }
        public bool ShouldSerializeLastName() => __pbn__LastName != null;
        public void ResetLastName() => __pbn__LastName = null;

        private string __pbn__MobileNumber;
        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MobileNumber { get => __pbn__MobileNumber ?? ""; set => __pbn__MobileNumber = value; }
        public bool ShouldSerializeMobileNumber() => __pbn__MobileNumber != null;
        public void ResetMobileNumber() => __pbn__MobileNumber = null;

        private string __pbn__EmailAddress;
        [global::ProtoBuf.ProtoMember(8)]
        [global::System.ComponentModel.DefaultValue("")]
        public string EmailAddress { get => __pbn__EmailAddress ?? ""; set => __pbn__EmailAddress = value; }
        public bool ShouldSerializeEmailAddress() => __pbn__EmailAddress != null;
        public void ResetEmailAddress() => __pbn__EmailAddress = null;

        private string __pbn__Other;
        [global::ProtoBuf.ProtoMember(9)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Other { get => __pbn__Other ?? ""; set => __pbn__Other = value; }
        public bool ShouldSerializeOther() => __pbn__Other != null;
        public void ResetOther() => __pbn__Other = null;

        /// <summary>
        /// ContactImage is carried as a plain string like the other text fields; nothing here
        /// decodes it or checks its length.
        /// </summary>
        private string __pbn__ContactImage;
        [global::ProtoBuf.ProtoMember(10)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ContactImage { get => __pbn__ContactImage ?? ""; set => __pbn__ContactImage = value; }
        public bool ShouldSerializeContactImage() => __pbn__ContactImage != null;
        public void ResetContactImage() => __pbn__ContactImage = null;

        /// <summary>
        /// Reads false when unset, so an explicit false from the sender and an absent field look
        /// the same unless ShouldSerializeHideInPhoneBook is checked.
        /// </summary>
        private bool? __pbn__HideInPhoneBook;
        [global::ProtoBuf.ProtoMember(11)]
        public bool HideInPhoneBook { get => __pbn__HideInPhoneBook ?? default;
            set => __pbn__HideInPhoneBook = value; }
        public bool ShouldSerializeHideInPhoneBook() => __pbn__HideInPhoneBook != null;
        public void ResetHideInPhoneBook() => __pbn__HideInPhoneBook = null;

        /// <summary>
        /// Created lazily by GetExtensionObject when createIfMissing is true; if no unknown fields
        /// arrive and nothing asks for creation, it stays null.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
