/*
 * Request naming a connection, a local flag, a conference PIN and which participants to connect,
 * as protobuf-net fields 1 to 4. Every field keeps a nullable backing field, so "not set" differs
 * from "set to the default". The getters substitute 0, false, an empty string or ThisConnection,
 * and the ShouldSerialize and Reset pairs expose and clear that presence. Unknown wire fields are
 * held in the extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestJoinCallParticipantsToConference : IExtensible
    {
        private int? _LocalConnectionId;

        [ProtoMember(1, IsRequired = false)]
        public int LocalConnectionId
        {
            get { return _LocalConnectionId ?? default(int); }
            set { _LocalConnectionId = value; }
        }

        public bool ShouldSerializeLocalConnectionId()
        {
            return _LocalConnectionId.HasValue;
        }

        public void ResetLocalConnectionId()
        {
            _LocalConnectionId = null;
        }

        private bool? _IsLocal;

        [ProtoMember(2, IsRequired = false)]
        public bool IsLocal
        {
            get { return _IsLocal ?? default(bool); }
            set { _IsLocal = value; }
        }

        public bool ShouldSerializeIsLocal()
        {
            return _IsLocal.HasValue;
        }

        public void ResetIsLocal()
        {
            _IsLocal = null;
        }

        private string _ConferencePIN;

        [DefaultValue("")]
        [ProtoMember(3, IsRequired = false)]
        public string ConferencePIN
        {
            get { return _ConferencePIN ?? ""; }
            set { _ConferencePIN = value; }
        }

        public bool ShouldSerializeConferencePIN()
        {
            return _ConferencePIN != null;
        }

        public void ResetConferencePIN()
        {
            _ConferencePIN = null;
        }

        private OptConnectParticipant? _Participants;

        /// <summary>
        /// Field 4 leaves out IsRequired, which defaults to false, so this field is optional like
        /// the others.
        /// </summary>
        [DefaultValue(OptConnectParticipant.ThisConnection)]
        [ProtoMember(4)]
        public OptConnectParticipant Participants
        {
            // Unlike the other enum getters in these contracts, this one falls back explicitly to
            // ThisConnection. An unset value and one set to ThisConnection therefore read alike,
            // and only ShouldSerializeParticipants tells them apart.
            get { return _Participants ?? OptConnectParticipant.ThisConnection; }
            set { _Participants = value; }
        }

        public bool ShouldSerializeParticipants()
        {
            return _Participants.HasValue;
        }

        public void ResetParticipants()
        {
            _Participants = null;
        }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
