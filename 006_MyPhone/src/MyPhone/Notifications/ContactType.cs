/*
 * Contact categories are numbered 0 to 5. LocalUser is 0, the C# default for an unset value.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum ContactType
    {
        LocalUser = 0,
        CompanyPhonebook = 1,
        PersonalPhonebook = 2,
        BridgeExtension = 3,
        ExternalContact = 4,
        GroupPhonebook = 5
    }
}
