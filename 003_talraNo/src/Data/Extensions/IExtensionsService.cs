/*
 * Extension lists, lookups, statuses and favorites per profile guid, plus synchronous helpers that
 * derive status type and text from raw flags.
 */
namespace _talraNo.Data.Extensions;

using System;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;

public interface IExtensionsService
{
    IObservable<string> ResolveBridgePrefix(string profileGuid, string bridgeNumber);
    IObservable<ReadOnlyList<Extension>> GetExtensionsStream(string profileGuid);
    IObservable<string> GetExtensionSimpleTextStatusStream(string profileGuid, Extension @ext);

    /// <summary>
    /// fwProfileType is nullable, so a type can be derived with no forwarding profile.
    /// </summary>
    ExtensionStatusType GetExtStatusType(FwProfileType? fwProfileType, bool isBusy, bool isRegistered, bool isRinging);

    ExtensionStatusType GetExtStatusType(Extension extension);

    /// <summary>
    /// Takes the same flags plus custom and system name strings, and returns plain text rather than
    /// a stream.
    /// </summary>
    string GetExtStatusText(FwProfileType? type,
        bool isBusy,
        bool isRegistered,
        bool isRinging,
        string customStatusText,
        string customProfileName,
        string systemAvailable,
        string systemAway);

    IObservable<ExtensionStatus> GetMyExtensionStatusStream(string profileGuid);
    /// <summary>
    /// The three GetExtensionStatusStream overloads pick the extension differently: by a number
    /// without prefix plus a bridge number, by an Extension with otherPartyStatus, or by a full
    /// number.
    /// </summary>
    IObservable<ExtensionStatus> GetExtensionStatusStream(string profileGuid, string numberWithoutPrefix, string bridgeNumber);
    IObservable<ExtensionStatus> GetExtensionStatusStream(string profileGuid, Extension @ext, bool otherPartyStatus);
    IObservable<ExtensionStatus> GetExtensionStatusStream(string profileGuid, string fullNumber);
    IObservable<Extension> GetExtensionByNumberStream(string profileGuid, string extensionNumber);
    IObservable<Unit> MarkAsFavorite(string profileGuid, string extensionNumber, bool isFavorite);
}
