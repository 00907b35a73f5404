/*
 * Builds a live, position-ordered list of BLF entries for a profile from the SharedBlfs XML in its
 * MyPhone info. GetBlfsStream watches that XML and parses each new string. ParseBlfs deserializes
 * it, and Convert turns each entry into its own IBlf stream. Entries that need a display name
 * follow the extension service, and entries that do not emit once. The per-entry streams are
 * combined, and FillGaps lays them into a list indexed by position, padding unused slots with
 * IBlf.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;

namespace _talraNo.Data.Shell.BLF
{
    /// <summary>
    /// Get all blfs from SharedBlfs xml.
    /// That includes filling the gaps up to the highest position with empty BLFs, regardless of whether they are set in the PBX.
    /// Position of blfs is trusted to the order it comes from the PBX
    /// </summary>
    public class BlfServiceImpl : IBlfService
    {
        private readonly IMyPhoneManager _manager;
        private readonly IBlfSerializer _blfSerializer;
        private readonly IExtensionsService _extensionService;
        private readonly ISchedulerProvider _schedulerProvider;

        public BlfServiceImpl(IMyPhoneManager manager,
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
        /// Get stream of BLFs from my info
        /// </summary>
        /// <param name="profileGuid"></param>
        /// <returns><see cref="IObservable{T}"/> of <see cref="ReadOnlyList{T}"/> of <see cref="IBlf"/></returns>
        public IObservable<ReadOnlyList<IBlf>> GetBlfsStream(string profileGuid)
        {
            // A null info or missing SharedBlfs becomes an empty string. DistinctUntilChanged then
            // skips re-parsing when the same XML arrives again.
            return _manager.MyInfoOrNullStream(profileGuid)
                       .Select(myInfo => myInfo?.SharedBlfs ?? string.Empty)
                       .DistinctUntilChanged()
                       .SwitchMap(blfXml => !blfXml.IsEmpty() ? ParseBlfs(profileGuid, blfXml)
                                                              : Observable.Return(ReadOnlyList<IBlf>.Empty))
                       .DistinctUntilChanged();
        }

        /// <summary>
        /// From a list of <see cref="XmlBlf"/> convert to list of <see cref="IBlf"/>
        /// </summary>
        /// <param name="profileGuid"></param>
        /// <param name="blfXml"></param>
        /// <returns><see cref="IObservable{T}"/> of list of <see cref="IBlf"/></returns>
        private IObservable<ReadOnlyList<IBlf>> ParseBlfs(string profileGuid, string blfXml)
        {
            // Deserialize throws when the text does not produce an XmlBlfsList, so malformed XML
            // surfaces as an exception here.
            XmlBlfsList xmlBlfs = _blfSerializer.Deserialize(blfXml);
            if (xmlBlfs.Blfs == null || xmlBlfs.Blfs.Length == 0)
            {
                return Observable.Return(ReadOnlyList<IBlf>.Empty);
            }

            // CombineLatest over the entry streams emits only after every entry has emitted at
            // least once. After that, FillGaps re-runs with the latest values whenever any entry
            // changes, for example when a contact name updates.
            return xmlBlfs.Blfs.Select(blf => Convert(profileGuid, blf))
                          .CombineLatest(FillGaps);
        }

        private ReadOnlyList<IBlf> FillGaps(IList<IBlf> blfs)
        {
            // MaxBy returns null only for an empty list, which ParseBlfs already rules out.
            IBlf? maxIndex = blfs.MaxBy(blf => blf.PositionIdx);
            if (maxIndex == null)
            {
                return ReadOnlyList<IBlf>.Empty;
            }

            // The list length is the highest position plus one. For entries at positions 0, 2 and
            // 4, the maximum is 4, giving 5 slots, and slots 1 and 3 keep IBlf.Empty.
            int maxPositionIndex = maxIndex.PositionIdx + 1;
            List<IBlf> result = new(maxPositionIndex);
            for (int i = 0; i < maxPositionIndex; i++)
            {
                // Fill all with empty blf items
                result.Add(new IBlf.Empty(i));
            }

            // Set all known blfs
            foreach (IBlf blf in blfs)
            {
                // Each entry overwrites the placeholder at its position. If two entries share a
                // position, the later one wins.
                result[blf.PositionIdx] = blf;
            }

            return result.ToReadOnlyList();
        }

        /// <summary>
        /// Convert <see cref="XmlBlf"/> to <see cref="IBlf"/>
        /// </summary>
        /// <param name="profileGuid"></param>
        /// <param name="blf"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private IObservable<IBlf> Convert(string profileGuid, XmlBlf blf)
        {
            // BlfNo is one-based, so "1" becomes index 0. int.Parse throws when BlfNo is not a
            // whole number.
            int positionIndex = int.Parse(blf.BlfNo) - 1;
            // An unrecognised BlfType throws, which fails the whole parse rather than skipping the
            // entry.
            return blf.BlfType switch
            {
                "Line" => Observable.Return<IBlf>(new IBlf.Line(positionIndex)),
                "BLF" => ConvertAsBlf(profileGuid, positionIndex, blf),
                "SpeedDial" => ConvertAsSpeedDial(profileGuid, positionIndex, blf),
                "CustomSpeedDial" => ConvertAsCustomSpeedDial(positionIndex, blf),
                "SharedParking" => ConvertAsSharedParking(positionIndex, blf),
                "QueueLogin" => ConvertAsQueueLogin(positionIndex, blf),
                "ProfileStatus" => ConvertAsFwStatusChange(positionIndex, blf),
                _ => throw new Exception("Unknown BLF type \"" + blf.BlfType + "\"")
            };
        }

        /// <summary>
        /// Convert as <see cref="IBlf"/> of type <see cref="IBlf.Blf"/>
        /// </summary>
        /// <param name="profileGuid"></param>
        /// <param name="positionIdx"></param>
        /// <param name="blf"></param>
        /// <returns></returns>
        private IObservable<IBlf> ConvertAsBlf(string profileGuid, int positionIdx, XmlBlf blf)
        {
            string number = blf.Value;

            // The number is resolved to a name through the extension service, and a new IBlf.Blf
            // is emitted each time that name changes. Missing names become empty strings.
            return GetFirstLastNameByNumber(profileGuid, number)
                .DistinctUntilChanged()
                .Select(name => new IBlf.Blf(positionIdx, number, name.Item1 ?? string.Empty, name.Item2 ?? string.Empty, profileGuid));
        }

        /// <summary>
        /// Convert as <see cref="IBlf"/> of type <see cref="IBlf.SpeedDial"/>
        /// </summary>
        /// <param name="profileGuid"></param>
        /// <param name="positionIdx"></param>
        /// <param name="blf"></param>
        /// <returns></returns>
        private IObservable<IBlf> ConvertAsSpeedDial(string profileGuid, int positionIdx, XmlBlf blf)
        {
            string number = blf.Value;

            return GetFirstLastNameByNumber(profileGuid, number)
                .DistinctUntilChanged()
                .Select(name => new IBlf.SpeedDial(positionIdx, number, name.Item1 ?? string.Empty, name.Item2 ?? string.Empty));
        }

        /// <summary>
        /// Convert as <see cref="IBlf"/> of type <see cref="IBlf.SpeedDial"/>
        /// </summary>
        /// <param name="positionIdx"></param>
        /// <param name="blf"></param>
        /// <returns></returns>
        private static IObservable<IBlf> ConvertAsCustomSpeedDial(int positionIdx, XmlBlf blf)
        {
            // Value holds up to three newline-separated lines: number, first name and last name,
            // each trimmed. For "101\nA\nB" the result is number "101" with names "A" and "B".
            // "101" alone leaves both names empty.
            string[] parts = blf.Value.Split("\n", StringSplitOptions.TrimEntries);

            string number = parts.Length > 0 ? parts[0] : string.Empty;
            string firstName = parts.Length > 1 ? parts[1] : string.Empty;
            string lastName = parts.Length > 2 ? parts[2] : string.Empty;

            return Observable.Return<IBlf>(new IBlf.SpeedDial(positionIdx, number, firstName, lastName));
        }

        /// <summary>
        /// Convert as <see cref="IBlf"/> of type <see cref="IBlf.SharedParkingBlf"/>
        /// </summary>
        /// <param name="positionIdx"></param>
        /// <param name="blf"></param>
        /// <returns></returns>
        private static IObservable<IBlf> ConvertAsSharedParking(int positionIdx, XmlBlf blf)
        {
            return Observable.Return<IBlf>(new IBlf.SharedParkingBlf(positionIdx, blf.Value));
        }

        /// <summary>
        /// Convert as <see cref="IBlf"/> of type <see cref="IBlf.AgentQueueLogin"/>
        /// </summary>
        /// <param name="positionIdx"></param>
        /// <param name="blf"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private static IObservable<IBlf> ConvertAsQueueLogin(int positionIdx, XmlBlf blf)
        {
            // The login state comes from Id, not Value, and any Id other than the two known
            // markers throws.
            bool isLoggedIn = blf.Id switch
            {
                "LOGGEDINQUEUE" => true,
                "LOGGEDOUTQUEUE" => false,
                _ => throw new Exception("Failed to parse the status"),
            };

            return Observable.Return<IBlf>(new IBlf.AgentQueueLogin(positionIdx, isLoggedIn));
        }

        /// <summary>
        /// Convert as <see cref="IBlf"/> of type <see cref="IBlf.FwStatusChange"/>
        /// </summary>
        /// <param name="positionIdx"></param>
        /// <param name="blf"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private static IObservable<IBlf> ConvertAsFwStatusChange(int positionIdx, XmlBlf blf)
        {
            // Value carries a code from "0" to "4" mapped to a profile type here, and any other
            // value throws with the value in the message.
            var profileType = blf.Value switch
            {
                "0" => FwProfileType.Available,
                "1" => FwProfileType.Away,
                "2" => FwProfileType.Dnd,
                "3" => FwProfileType.CustomAvailable,
                "4" => FwProfileType.CustomAway,
                _ => throw new Exception("Failed to parse the status \"" + blf.Value + "\""),
            };
            return Observable.Return<IBlf>(new IBlf.FwStatusChange(positionIdx, profileType));
        }

        /// <summary>
        /// A null extension maps to a pair of nulls, so callers still get a value. ObserveOn
        /// delivers the names on the main scheduler from _schedulerProvider.
        /// </summary>
        private IObservable<(string?, string?)> GetFirstLastNameByNumber(string profileGuid, string extensionNumber)
        {
            return _extensionService.GetExtensionByNumberStream(profileGuid, extensionNumber)
                                    .Select(extension => extension != null ? (extension.FirstName, extension.LastName) : ((string?)null, (string?)null))
                                    .DistinctUntilChanged()
                                    .ObserveOn(_schedulerProvider.Main);
        }
    }
}
