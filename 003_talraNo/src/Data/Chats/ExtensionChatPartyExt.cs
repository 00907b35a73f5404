using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone.State;

namespace _talraNo.Data.Chats;

public static class ExtensionChatPartyExt
{
    /// <summary>
    /// The extension as a chat party: its number on its PBX with the bridge it is reached over, as
    /// ExtensionInfo.ToChatParty makes it.
    /// </summary>
    public static ChatParty ToChatParty(this Extension extension) =>
        new(extension.Number, extension.BridgeInfo.BridgeNumber);
}
