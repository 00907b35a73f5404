using System;
using System.Reactive;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone.State;
using Extension = _talraNo.Data.Network.MyPhone.State.Extension;
using _talraNo.Data.Util;

namespace _talraNo.Data.Extensions;

/// <summary>
/// Status is built from a forwarding profile type and call flags.
/// </summary>
public interface IExtensionsService
{
    IObservable<string> ResolveBridgePrefix(string profileGuid, string bridgeNumber);
    IObservable<ReadOnlyList<Extension>> GetExtensionsStream(string profileGuid);
    /// <summary>
    /// The profile type may be null.
    /// </summary>
    ExtensionStatusType GetExtStatusType(FwProfileType? fwProfileType, bool isBusy, bool isRegistered, bool isRinging);
    ExtensionStatusType GetExtStatusType(Extension extension);

    /// <summary>
    /// Takes the custom and system names, so the text can be built without looking up any profile.
    /// </summary>
    string GetExtStatusText(
        FwProfileType? type,
        bool isBusy,
        bool isRegistered,
        bool isRinging,
        string customStatusText,
        string customProfileName,
        string systemAvailable,
        string systemAway);
    IObservable<ExtensionStatusType> GetMyExtensionStatusStream(string profileGuid);
    /// <summary>
    /// Takes the number without prefix plus the bridge number, whereas the overload below takes the
    /// full number.
    /// </summary>
    IObservable<ExtensionStatus> GetExtensionStatusStream(string profileGuid, string numberWithoutPrefix, 
                                                          string bridgeNumber);
    IObservable<ExtensionStatus> GetExtensionStatusStream(string profileGuid,string fullNumber);
    IObservable<Extension> GetExtensionByNumberStream(string profileGuid, string extensionNumber);

    IObservable<Unit> MarkAsFavorite(string profileGuid, string extensionNumber, bool isFavorite);
}
