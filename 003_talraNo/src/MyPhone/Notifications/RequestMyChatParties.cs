/*
 * Requests a page of chat parties. From and Count bound the page, IsArchived and IsActive narrow
 * it by status, and SearchString filters by text. Every field is optional through a nullable
 * backing member. A filter never set is not sent at all, while one set to false or "" is sent
 * explicitly.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestMyChatParties : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Unset reads 0 and is omitted from the output.
        /// </summary>
        private int? __pbn__From;
        [global::ProtoBuf.ProtoMember(1)]
        public int From
        {
            get => __pbn__From ?? default;
            set => __pbn__From = value;
        }
        public bool ShouldSerializeFrom() => __pbn__From != null;
        public void ResetFrom() => __pbn__From = null;

        private int? __pbn__Count;
        [global::ProtoBuf.ProtoMember(2)]
        public int Count
        {
            get => __pbn__Count ?? default;
            set => __pbn__Count = value;
        }
        public bool ShouldSerializeCount() => __pbn__Count != null;
        public void ResetCount() => __pbn__Count = null;

        /// <summary>
        /// Obsolete, yet still written as tag 3 once it has been assigned.
        /// </summary>
        private bool? __pbn__FillParticipants;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ObsoleteAttribute()]
        public bool FillParticipants
        {
            get => __pbn__FillParticipants ?? default;
            set => __pbn__FillParticipants = value;
        }
        public bool ShouldSerializeFillParticipants() => __pbn__FillParticipants != null;
        public void ResetFillParticipants() => __pbn__FillParticipants = null;

        /// <summary>
        /// Has three states: unset (omitted, reads false), false (written) and true (written).
        /// ResetIsArchived returns it to unset.
        /// </summary>
        private bool? __pbn__IsArchived;
        [global::ProtoBuf.ProtoMember(4)]
        public bool IsArchived
        {
            get => __pbn__IsArchived ?? default;
            set => __pbn__IsArchived = value;
        }
        public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
        public void ResetIsArchived() => __pbn__IsArchived = null;

        /// <summary>
        /// Assigning "" writes an empty tag 5. Call ResetSearchString to leave the filter out
        /// instead.
        /// </summary>
        private string __pbn__SearchString;
        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SearchString
        {
            get => __pbn__SearchString ?? "";
            set => __pbn__SearchString = value;
        }
        public bool ShouldSerializeSearchString() => __pbn__SearchString != null;
        public void ResetSearchString() => __pbn__SearchString = null;

        private bool? __pbn__IsActive;
        [global::ProtoBuf.ProtoMember(6)]
        public bool IsActive
        {
            get => __pbn__IsActive ?? default;
            set => __pbn__IsActive = value;
        }
        public bool ShouldSerializeIsActive() => __pbn__IsActive != null;
        public void ResetIsActive() => __pbn__IsActive = null;

    }

}
