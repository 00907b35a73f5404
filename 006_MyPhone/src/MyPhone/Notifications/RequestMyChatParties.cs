/*
 * Protobuf-net message of optional query values: two ints, three flags and a search string, under
 * tags 1 to 6. Every member has a nullable backing field, and only assigned ones are written. A
 * default instance therefore serializes to no fields at all, while its getters read 0, false and
 * "".
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class RequestMyChatParties : IExtensible
    {
        private IExtension __pbn__extensionData;

        /// <summary>
        /// From and Count are separate optional ints. Setting one does not set the other, and
        /// either can read 0 while still being absent.
        /// </summary>
        [ProtoMember(1)]
        public int From
        {
            get => __pbn__From.GetValueOrDefault();
            set => __pbn__From = value;
        }

        public bool ShouldSerializeFrom() => __pbn__From != null;
        public void ResetFrom() => __pbn__From = null;
        private int? __pbn__From;

        [ProtoMember(2)]
        public int Count
        {
            get => __pbn__Count.GetValueOrDefault();
            set => __pbn__Count = value;
        }

        public bool ShouldSerializeCount() => __pbn__Count != null;
        public void ResetCount() => __pbn__Count = null;
        private int? __pbn__Count;

        /// <summary>
        /// Marked Obsolete, so C# use triggers a compiler warning. It is still mapped to tag 3 and
        /// written whenever set.
        /// </summary>
        [ProtoMember(3)]
        [Obsolete]
        public bool FillParticipants
        {
            get => __pbn__FillParticipants.GetValueOrDefault();
            set => __pbn__FillParticipants = value;
        }

        public bool ShouldSerializeFillParticipants() => __pbn__FillParticipants != null;
        public void ResetFillParticipants() => __pbn__FillParticipants = null;
        private bool? __pbn__FillParticipants;

        [ProtoMember(4)]
        public bool IsArchived
        {
            // IsArchived (tag 4) and IsActive (tag 6) are independent flags. The class does not
            // forbid both being true.
            get => __pbn__IsArchived.GetValueOrDefault();
            set => __pbn__IsArchived = value;
        }

        public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
        public void ResetIsArchived() => __pbn__IsArchived = null;
        private bool? __pbn__IsArchived;

        [ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SearchString
        {
            // An absent search string reads as "", the same as an explicit empty one. Only
            // ShouldSerializeSearchString shows whether tag 5 is sent.
            get => __pbn__SearchString ?? "";
            set => __pbn__SearchString = value;
        }

        public bool ShouldSerializeSearchString() => __pbn__SearchString != null;
        public void ResetSearchString() => __pbn__SearchString = null;
        private string __pbn__SearchString;

        [ProtoMember(6)]
        public bool IsActive
        {
            get => __pbn__IsActive.GetValueOrDefault();
            set => __pbn__IsActive = value;
        }

        public bool ShouldSerializeIsActive() => __pbn__IsActive != null;
        public void ResetIsActive() => __pbn__IsActive = null;
        private bool? __pbn__IsActive;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
