/*
 * Turns the shared BLF XML held in a profile's info into a live list of keys. GetBlfsStream
 * watches that XML and reparses it whenever it changes. Each entry becomes its own IBlf stream
 * according to its type, and CombineLatest merges these into one list in which each key sits at
 * its position index, with empty slots filling any gaps. BLF and speed-dial entries emit again
 * when the matching extension's name changes, and all other types emit once. Name lookups are
 * delivered on the main scheduler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Queues;
using _talraNo.Data.Util;

namespace _talraNo.Data.Shell.BLF;

public class BlfServiceImpl : IBlfService
{
    private readonly Network.MyPhone.IMyPhoneManager _manager;
    private readonly IBlfSerializer _blfSerializer;
    private readonly IExtensionsService _extensionService;
    private readonly ISchedulerProvider _schedulerProvider;

    public BlfServiceImpl(
        Network.MyPhone.IMyPhoneManager manager,
        IBlfSerializer blfSerializer,
        IExtensionsService extensionService,
        ISchedulerProvider schedulerProvider)
    {
        _schedulerProvider = schedulerProvider;
        _manager = manager;
        _blfSerializer = blfSerializer;
        _extensionService = extensionService;
    }

    /// <summary>
    /// Missing info becomes an empty string, which yields an empty list. Identical XML is not
    /// parsed twice. SwitchMap drops the previous parse's streams when new XML arrives, and the
    /// final DistinctUntilChanged suppresses consecutive equal lists.
    /// </summary>
    public IObservable<ReadOnlyList<IBlf>> GetBlfsStream(string profileGuid)
    {
        return _manager
          .MyInfoOrNullStream(profileGuid)
          .Select(myInfo => myInfo?.SharedBlfs ?? string.Empty)
          .DistinctUntilChanged()
          .SwitchMap(blfXml => blfXml.IsEmpty()
            ? Observable.Return(ReadOnlyList<IBlf>.Empty)
            : ParseBlfs(profileGuid, blfXml))
          .DistinctUntilChanged();
    }

    private IObservable<ReadOnlyList<IBlf>> ParseBlfs(string profileGuid, string blfXml)
    {
        // Deserialization and conversion run inside the SwitchMap selector, so an exception from
        // bad XML, a bad number or an unknown type surfaces as an error on the stream returned by
        // GetBlfsStream.
        var blfList = _blfSerializer.Deserialize(blfXml);

        if (blfList.Blfs == null || blfList.Blfs.Length == 0)
        {
            return Observable.Return(ReadOnlyList<IBlf>.Empty);
        }

        // CombineLatest emits its first list only after every entry stream has emitted, and then
        // emits again whenever any entry changes.
        return blfList.Blfs
          .Select(blf => Convert(profileGuid, blf))
          .CombineLatest(FillGaps);
    }

    /// <summary>
    /// Builds a list sized by the highest position, for example positions 0, 2 and 4 give size 5
    /// with slots 1 and 3 holding IBlf.Empty. If two keys share a position, the later one wins.
    /// </summary>
    private ReadOnlyList<IBlf> FillGaps(IList<IBlf> blfs)
    {
        var lastBlf = blfs.MaxBy(blf => blf.PositionIdx);

        if (lastBlf == null)
        {
            return ReadOnlyList<IBlf>.Empty;
        }

        var size = lastBlf.PositionIdx + 1;

        var list = new List<IBlf>(size);
        for (var i = 0; i < size; i++)
        {
            list.Add(new IBlf.Empty(i));
        }

        foreach (var blf in blfs)
        {
            list[blf.PositionIdx] = blf;
        }

        return list.ToReadOnlyList();
    }

    private IObservable<IBlf> Convert(string profileGuid, XmlBlf blf)
    {
        // BlfNo is one-based, so "1" maps to position 0. int.Parse throws on non-numeric text.
        var positionId = int.Parse(blf.BlfNo) - 1;

        return blf.BlfType switch
        {
            "Line" => Observable.Return(new IBlf.Line(positionId)),
            "BLF" => ConvertAsBlf(profileGuid, positionId, blf),
            "SpeedDial" => ConvertAsSpeedDial(profileGuid, positionId, blf),
            "CustomSpeedDial" => ConvertAsCustomSpeedDial(positionId, blf),
            "SharedParking" => ConvertAsSharedParking(positionId, blf),
            "QueueLogin" => ConvertAsQueueLogin(positionId, blf),
            "ProfileStatus" => ConvertAsFwStatusChange(positionId, blf),
            _ => throw new Exception($"Unknown BLF type \"{blf.BlfType}\"")
        };
    }

    private IObservable<IBlf> ConvertAsBlf(
        string profileGuid,
        int positionIdx,
        XmlBlf blf)
    {
        var number = blf.Value;
        // BLF keys carry the profile guid, while speed dials do not. Null names from a missing
        // extension become empty strings.
        return GetFirstLastNameByNumber(profileGuid, number)
          .DistinctUntilChanged()
          .Select(name => new IBlf.Blf(
              positionIdx,
              number,
              name.FirstName ?? string.Empty,
              name.LastName ?? string.Empty,
              profileGuid));
    }

    private IObservable<IBlf> ConvertAsSpeedDial(
        string profileGuid,
        int positionIdx,
        XmlBlf blf)
    {
        var number = blf.Value;
        return GetFirstLastNameByNumber(profileGuid, number)
          .DistinctUntilChanged()
          .Select(name => new IBlf.SpeedDial(
              positionIdx,
              number,
              name.FirstName ?? string.Empty,
              name.LastName ?? string.Empty));
    }

    private static IObservable<IBlf> ConvertAsCustomSpeedDial(int positionIdx, XmlBlf blf)
    {
        // Value holds the number, first name and last name on separate lines, each trimmed, and
        // missing lines become empty. For example, "101\nSales" gives number "101", first name
        // "Sales" and an empty last name.
        var values = blf.Value.Split('\n', StringSplitOptions.TrimEntries);

        var number = values.Length > 0 ? values[0] : string.Empty;
        var firstName = values.Length > 1 ? values[1] : string.Empty;
        var lastName = values.Length > 2 ? values[2] : string.Empty;

        return Observable.Return(new IBlf.SpeedDial(positionIdx, number, firstName, lastName));
    }

    private static IObservable<IBlf> ConvertAsSharedParking(int positionIdx, XmlBlf blf)
    { 
        return Observable.Return(new IBlf.SharedParkingBlf(positionIdx, blf.Value));
    }

    private static IObservable<IBlf> ConvertAsQueueLogin(int positionIdx, XmlBlf blf)
    {
        // The status is taken from Id, not Value, and any other id throws.
        var queueStatus = blf.Id switch
        {
            "LOGGEDINQUEUE" => QueueLoginStatus.LoggedIn,
            "LOGGEDOUTQUEUE" => QueueLoginStatus.LoggedOut,
            _ => throw new Exception("Failed to parse the status")
        };

        return Observable.Return(new IBlf.AgentQueueLogin(positionIdx, queueStatus));
    }

    private static IObservable<IBlf> ConvertAsFwStatusChange(int positionIdx, XmlBlf blf)
    {
        // Only the five listed codes are accepted, and anything else throws with the value in the
        // message.
        var profileType = blf.Value switch
        {
            "0" => FwProfileType.Available,
            "1" => FwProfileType.Away,
            "2" => FwProfileType.Dnd,
            "3" => FwProfileType.CustomAvailable,
            "4" => FwProfileType.CustomAway,
            _ => throw new Exception($"Failed to parse the status \"{blf.Value}\"")
        };

        return Observable.Return(new IBlf.FwStatusChange(positionIdx, profileType));
    }

    private IObservable<(string FirstName, string LastName)> GetFirstLastNameByNumber(
        string profileGuid,
        string extensionNumber)
    {
        // An unknown number yields null names rather than an error, so the key still appears.
        // Repeated identical names are filtered out before switching to the main scheduler.
        return _extensionService
          .GetExtensionByNumberStream(profileGuid, extensionNumber)
          .Select(extension => extension != null
            ? (FirstName: extension.FirstName, LastName: extension.LastName)
            : (FirstName: (string)null, LastName: (string)null))
          .DistinctUntilChanged()
          .ObserveOn(_schedulerProvider.Main);
    }
}
