/*
 * Wraps a single language string as tag 1 of its own protobuf message, using the same
 * presence-tracking pattern as MyExtensionInfo.Language.
 */
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestSetLanguage : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1), DefaultValue("")]
        public string Language
        {
            get { return __pbn__Language ?? ""; }
            set { __pbn__Language = value; }
        }

        /// <summary>
        /// True once any non-null value is assigned. Reset returns the field to absent, so it is no
        /// longer written.
        /// </summary>
        public bool ShouldSerializeLanguage() => __pbn__Language != null;
        public void ResetLanguage() => __pbn__Language = null;
        private string __pbn__Language;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
