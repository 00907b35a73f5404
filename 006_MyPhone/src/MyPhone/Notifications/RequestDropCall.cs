/*
 * Request with a connection id, a local flag and an action to take if the call is still ringing,
 * as fields 1 to 3. Nullable backing fields record presence: the getters fall back to 0, false or
 * the enum's zero value. The ShouldSerialize and Reset methods report and clear whether each field
 * was set. Unknown wire fields are retained through the extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestDropCall : IExtensible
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

        private RejectAction? _ActionIfRinging;

        [DefaultValue(RejectAction.RATerminate)]
        [ProtoMember(3, IsRequired = false)]
        public RejectAction ActionIfRinging
        {
            // An unset field reads as default(RejectAction), the zero-valued member.
            // ShouldSerializeActionIfRinging stays false until a value is assigned, even if that
            // value is this same zero member.
            get { return _ActionIfRinging ?? default(RejectAction); }
            set { _ActionIfRinging = value; }
        }

        public bool ShouldSerializeActionIfRinging()
        {
            return _ActionIfRinging.HasValue;
        }

        public void ResetActionIfRinging()
        {
            _ActionIfRinging = null;
        }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
