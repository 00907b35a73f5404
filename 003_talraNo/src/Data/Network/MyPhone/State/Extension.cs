using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using _talraNo.Telephony;

namespace _talraNo.Data.Network.MyPhone.State;

/// <summary>
/// One extension as the groups registry flattens it from the pushed group members: the member's
/// own fields, its status, the bridge it is reached over and its first own call.
/// Number is the extension number on its PBX; FullNumber carries the bridge prefix when there is one.
/// </summary>
public record Extension(
    int Id,
    string Number,
    string FullNumber,
    string MobileNumber,
    string FirstName,
    string LastName,
    string Email,
    bool IsRegistered,
    bool IsBusy,
    bool IsRinging,
    bool IsAIAgent,
    FwProfileType? FwProfileType,
    string FwProfileName,
    string CustomStatusText,
    Uri PictureRelativeUrl,
    BridgeInfo BridgeInfo,
    LocConnection Connection,
    bool IsVoicemailEnabled)
{
    /// <summary>An extension id is unique only together with its bridge number.</summary>
    public UniqueExtensionId UniqueId => new(BridgeInfo.BridgeNumber, Id);

    /// <summary>Extensions of the local PBX have an empty bridge number.</summary>
    public bool IsBridge => !BridgeInfo.BridgeNumber.IsEmpty();

    /// <summary>A favourite stands in the user's own favourites group ("___FAVORITES___" and the user's number).</summary>
    public bool IsFavorite => BridgeInfo.Groups.Any(group => group.GroupName.StartsWith("___FAVORITES___"));
}
