using System.Diagnostics.CodeAnalysis;
using _talraNo.Data.Network.MyPhone.State;

namespace _talraNo.Data.Contacts;

/// <summary>
/// The contact info for an extension on the PBX.
/// </summary>
/// <param name="UniqueExtensionId">The unique extension id</param>
/// <param name="IsMe">If this is the extension we're registered on. E.g. your own extension</param>
/// <param name="NumberType">The type of number this extension has</param>
/// <param name="Extension">The extension number and prefix</param>
/// <param name="BridgeNumber">If this is a bridged number, this is the bridge number</param>
/// <param name="ExtensionWithoutPrefix">The extension number, but without prefix</param>
/// <param name="MobileWithoutPrefix">The mobile number for this extension</param>
public sealed record ExtensionInfo(
    UniqueExtensionId UniqueExtensionId,
    bool IsMe,
    NumberType NumberType,
    string Extension,
    string BridgeNumber,
    string ExtensionWithoutPrefix,
    string MobileWithoutPrefix) {
    /// <summary>
    /// Builds the participant from the number without prefix, so the prefix in Extension never
    /// appears in its value. An empty BridgeNumber gives just the number, and "200" with bridge
    /// "10" gives "200@10".
    /// </summary>
    public ChatParty ToChatParty() => new(ExtensionWithoutPrefix, BridgeNumber);
}
