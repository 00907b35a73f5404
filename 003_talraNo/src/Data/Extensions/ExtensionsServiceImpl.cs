/*
 * Derives the colleagues' extension data and statuses from the session state of a profile.
 * Extension lists follow the session and fall back to an empty list while there is none. Status
 * lookups search the latest list for a matching extension and turn it into a status. The status
 * type is chosen in a fixed order of checks; the text is then either a localized word for that
 * type or the profile's display name. Favorites are changed by sending one request to the server.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Extensions;

/// <summary>
/// The colleagues' presence as the session's groups registry holds it: the team page, the BLF
/// panel and the manager panel read their extensions and statuses here.
/// </summary>
public sealed class ExtensionsServiceImpl : IExtensionsService
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ILocalizationService _localizationService;
    private readonly IFwProfileParser _fwProfileParser;

    public ExtensionsServiceImpl(IMyPhoneManager myPhoneManager, ILocalizationService localizationService, IFwProfileParser fwProfileParser)
    {
        _myPhoneManager = myPhoneManager;
        _localizationService = localizationService;
        _fwProfileParser = fwProfileParser;
    }

    public IObservable<string> ResolveBridgePrefix(string profileGuid, string bridgeNumber)
    {
        // Extensions of the local PBX have no bridge and so no prefix.
        if (bridgeNumber.IsEmpty())
        {
            return Observable.Return(string.Empty);
        }

        return _myPhoneManager.GetSession(profileGuid)
            .SwitchMap(session => session == null
                ? Observable.Return(string.Empty)
                : session.State.GetBridgePrefix(bridgeNumber).Select(prefix => prefix ?? string.Empty));
    }

    public IObservable<ReadOnlyList<Extension>> GetExtensionsStream(string profileGuid)
    {
        // Follows session changes; while no session exists the stream holds an empty list.
        return _myPhoneManager.GetSession(profileGuid)
            .SwitchMap(session => session == null
                ? Observable.Return(ReadOnlyList<Extension>.Empty)
                : session.State.ExtensionsStream);
    }

    public IObservable<string> GetExtensionSimpleTextStatusStream(string profileGuid, Extension ext)
    {
        // A single value computed from this snapshot of the extension; it does not update later.
        return Observable.Return(GetStatusText(ext));
    }

    public ExtensionStatusType GetExtStatusType(FwProfileType? fwProfileType, bool isBusy, bool isRegistered, bool isRinging)
    {
        // The order of checks sets the precedence. An unregistered extension is Unknown even when
        // it is ringing. A registered extension that is both ringing and busy counts as Ringing.
        if (!isRegistered)
        {
            return ExtensionStatusType.Unknown;
        }

        if (isRinging)
        {
            return ExtensionStatusType.Ringing;
        }

        if (isBusy)
        {
            return ExtensionStatusType.Busy;
        }

        // Each status type sits one above the profile type of the same name.
        return fwProfileType is { } type ? (ExtensionStatusType)((int)type + 1) : ExtensionStatusType.Unknown;
    }

    public ExtensionStatusType GetExtStatusType(Extension extension)
    {
        return GetExtStatusType(extension.FwProfileType, extension.IsBusy, extension.IsRegistered, extension.IsRinging);
    }

    public string GetExtStatusText(FwProfileType? type,
        bool isBusy,
        bool isRegistered,
        bool isRinging,
        string customStatusText,
        string customProfileName,
        string systemAvailable,
        string systemAway)
    {
        var statusType = GetExtStatusType(type, isBusy, isRegistered, isRinging);
        // If the type is null, this switch always returns, because GetExtStatusType gives Unknown.
        // That is why type.Value below is reached only with a value.
        switch (statusType)
        {
            case ExtensionStatusType.Unknown:
                return _localizationService.GetString("t_Unknown/Text");
            case ExtensionStatusType.Ringing:
                return _localizationService.GetString("t_Ringing/Text");
            case ExtensionStatusType.Busy:
                return _localizationService.GetString("t_DestBusy/Text");
        }

        // A status message the colleague set wins over the profile's name.
        if (customStatusText.IsNotEmpty())
        {
            return customStatusText;
        }

        // The system names stand for the custom profiles that have no own name.
        return _fwProfileParser.GetDisplayName(type.Value, customProfileName, systemAvailable, systemAway);
    }

    public IObservable<ExtensionStatus> GetMyExtensionStatusStream(string profileGuid)
    {
        // The own number is looked up by full number. While it is null or empty, one null status
        // is emitted; the stream switches again only when the number changes.
        return _myPhoneManager.MyInfoOrNullStream(profileGuid)
            .Select(myInfo => myInfo?.Number)
            .DistinctUntilChanged()
            .SwitchMap(number => number.IsNullOrEmpty()
                ? Observable.Return<ExtensionStatus>(null)
                : GetExtensionStatusStream(profileGuid, number));
    }

    public IObservable<ExtensionStatus> GetExtensionStatusStream(string profileGuid, string numberWithoutPrefix, string bridgeNumber)
    {
        // A null bridge number counts the same as an empty one on both sides, so an extension of
        // the local PBX matches whether the caller passes null or an empty string.
        return GetStatusStream(profileGuid,
            ext => ext.Number == numberWithoutPrefix && (ext.BridgeInfo.BridgeNumber ?? string.Empty) == (bridgeNumber ?? string.Empty));
    }

    public IObservable<ExtensionStatus> GetExtensionStatusStream(string profileGuid, Extension ext, bool otherPartyStatus)
    {
        // A single status built from the given snapshot; it does not follow later changes.
        return Observable.Return(CreateStatus(ext, otherPartyStatus));
    }

    public IObservable<ExtensionStatus> GetExtensionStatusStream(string profileGuid, string fullNumber)
    {
        return GetStatusStream(profileGuid, ext => ext.FullNumber == fullNumber);
    }

    public IObservable<Extension> GetExtensionByNumberStream(string profileGuid, string extensionNumber)
    {
        // Null while the number is not among the extensions.
        return GetExtensionsStream(profileGuid)
            .Select(extensions => extensions.FirstOrDefault(ext => ext.FullNumber == extensionNumber))
            .DistinctUntilChanged();
    }

    public IObservable<Unit> MarkAsFavorite(string profileGuid, string extensionNumber, bool isFavorite)
    {
        // The same request type both adds and removes, depending on the action; it carries only
        // this one number.
        var request = new RequestUpdateFavorites
        {
            Action = isFavorite ? ActionType.Inserted : ActionType.Deleted
        };
        request.ExtensionNumbers.Add(extensionNumber);
        // The server's reply is reduced to Unit, so callers learn only that the request completed.
        return _myPhoneManager.Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
    }

    private IObservable<ExtensionStatus> GetStatusStream(string profileGuid, Func<Extension, bool> match)
    {
        // The first DistinctUntilChanged skips repeats of the same matched extension. The second
        // drops a status equal to the previous one. While no extension matches, the stream holds
        // null.
        return GetExtensionsStream(profileGuid)
            .Select(extensions => extensions.FirstOrDefault(match))
            .DistinctUntilChanged()
            .Select(ext => ext == null ? null : CreateStatus(ext, false))
            .DistinctUntilChanged();
    }

    private ExtensionStatus CreateStatus(Extension ext, bool otherPartyStatus)
    {
        var type = GetExtStatusType(ext);
        // Trimming removes the stray space when one part of the name is empty; for example, a
        // first name with an empty last name gives just the first name.
        var title = $"{ext.FirstName} {ext.LastName}".Trim();
        // On a call the other party can stand in for the presence text.
        if (otherPartyStatus && ext.Connection?.Other is { } other)
        {
            // The other party is shown by name, else by number, and else as an empty string.
            return new ExtensionStatus(type,
                new IExtensionStatusMessage.OtherPartyStatusMessage(other.Name.IsNotEmpty() ? other.Name : other.Number ?? string.Empty, title));
        }

        return new ExtensionStatus(type, new IExtensionStatusMessage.StatusMessage(GetStatusText(ext), ext.FullNumber, title, type));
    }

    private string GetStatusText(Extension ext)
    {
        // No system names are given here, so the profile's display name comes only from its own
        // name and type.
        return GetExtStatusText(ext.FwProfileType, ext.IsBusy, ext.IsRegistered, ext.IsRinging,
            ext.CustomStatusText, ext.FwProfileName, null, null);
    }
}
