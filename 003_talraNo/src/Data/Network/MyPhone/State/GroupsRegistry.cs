/*
 * Keeps the latest group snapshot for each bridge, taken from Groups messages, and turns them into
 * a reactive, flattened set of Extension records. Merge stores, merges or removes a bridge
 * snapshot and signals an update. That signal immediately recomputes BridgesInfoStream. It also
 * goes through DebounceStart with a 500 ms window on the Single scheduler, which triggers
 * OnBridgeUpdate to rebuild the extensions. The rebuilt extensions are diffed into a cache keyed
 * by unique id, and two caches derived from it serve Lookup and Resolve. Most members assert
 * single-threaded access.
 */
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using DynamicData;
using DynamicData.Kernel;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace _talraNo.Data.Network.MyPhone.State;

public sealed class GroupsRegistry
{
    private readonly IAsserts _asserts;
    private readonly IFwProfileParser _fwProfileParser;

    /// <summary>
    /// Last accepted snapshot per bridge number; read by BridgesInfoStream, GetBridgePrefix and
    /// OnBridgeUpdate.
    /// </summary>
    private readonly Dictionary<string, Groups> _bridges = [];
    private readonly Subject<Unit> _updatedBridgeSubj = new();

    /// <summary>
    /// Only this cache is edited directly; the two keyed caches below are filled from it by the
    /// pipelines in the constructor.
    /// </summary>
    private readonly SourceCache<Extension, UniqueExtensionId> _extensions = new(ext => ext.UniqueId);
    /// <summary>
    /// Holds only bridge extensions (IsBridge filter), keyed by bridge number plus local number, so
    /// the same local number on two bridges gives two keys.
    /// </summary>
    private readonly SourceCache<Extension, ExtensionBridgeNumber> _bridgeExtensionsByNumber =
        new(ext => new ExtensionBridgeNumber(ext.BridgeInfo.BridgeNumber, ext.Number));
    private readonly SourceCache<Extension, string> _extensionsByNumber = new(ext => ext.FullNumber);
    /// <summary>
    /// Starts empty so a new subscriber receives the current flattened list at once.
    /// </summary>
    private readonly BehaviorSubject<ReadOnlyList<Extension>> _extensionsSubj = new(ReadOnlyList<Extension>.Empty);

    public GroupsRegistry(
        ISchedulerProvider schedulerProvider,
        IAsserts asserts,
        IFwProfileParser fwProfileParser,
        bool useVoicemailAvailability,
        CompositeDisposable subscriptions)
    {
        _asserts = asserts;
        _fwProfileParser = fwProfileParser;
        AllExtensionsStream = _extensionsSubj;
        ExtensionsSource = _extensions.AsObservableCache();
        ExtensionsToNumberSource = _extensionsByNumber.AsObservableCache();
        _extensions
            .Connect()
            .ChangeKey(ext => ext.FullNumber)
            .PopulateInto(_extensionsByNumber);
        _extensions
            .Connect()
            .Filter(extensions => extensions.IsBridge)
            .ChangeKey(ext => new ExtensionBridgeNumber(ext.BridgeInfo.BridgeNumber, ext.Number))
            .PopulateInto(_bridgeExtensionsByNumber);

        // StartWith lets the first subscriber see the current bridges before any Merge.
        // Replay(1).RefCount shares one projection and replays the latest list. Unlike the
        // extensions, this recomputes on every signal without debouncing.
        BridgesInfoStream = _updatedBridgeSubj.StartWith(Unit.Default)
            .Select(_ => _bridges.Values.Select(bridge =>
            {
                var bridgeGroup = bridge.Items.Select(group => GroupInfo.Create(group.Id, group.Name, bridge.RemotePbx, group.CurrentGroupHours, group.OverrideExpiresAt, group.Members.Items.IsNotEmpty())).ToReadOnlyList();
                return new BridgeInfo(bridge.BridgeNumber, bridge.Prefix, bridgeGroup);
            }).ToReadOnlyList())
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
        // The subscription's lifetime is tied to the caller's CompositeDisposable; the extension
        // caches change only through this path.
        _updatedBridgeSubj
            .DebounceStart(TimeSpan.FromMilliseconds(500), schedulerProvider.Single)
            .Subscribe(_ => OnBridgeUpdate(useVoicemailAvailability))
            .DisposeWith(subscriptions);
    }

    public IObservableCache<Extension, UniqueExtensionId> ExtensionsSource { get; }

    public IObservableCache<Extension, string> ExtensionsToNumberSource { get; }

    public IObservable<ReadOnlyList<Extension>> AllExtensionsStream { get; }

    public IObservable<ReadOnlyList<BridgeInfo>> BridgesInfoStream { get; }

    [SuppressMessage("Performance", "CA1851:Possible multiple enumerations of \'IEnumerable\' collection", Justification = "False alert.")]
    public Extension Lookup(string number)
    {
        _asserts.AssertSingleThread();
        // Returns null when no extension has this full number.
        return _extensionsByNumber.Lookup(number).ValueOrDefault()!;
    }

    public Extension Lookup(ExtensionBridgeNumber extensionBridgeNumber)
    {
        _asserts.AssertSingleThread();
        return _bridgeExtensionsByNumber.Lookup(extensionBridgeNumber).ValueOrDefault()!;
    }

    public IObservable<Extension> Resolve(string number)
    {
        _asserts.AssertSingleThread();
        var resolved = Lookup(number);
        // A known number emits the extension once and completes. Otherwise it emits null first,
        // then the first value WatchValue gives for that key. For example, Resolve("105") before
        // its bridge arrives yields null and later the extension.
        return resolved != null ? Observable.Return(resolved) : _extensionsByNumber.WatchValue(number).Take(1).StartWith(default(Extension)!);
    }

    public IObservable<Extension> Resolve(ExtensionBridgeNumber extensionBridgeNumber)
    {
        _asserts.AssertSingleThread();
        var resolved = Lookup(extensionBridgeNumber);
        return resolved != null ? Observable.Return(resolved) : _bridgeExtensionsByNumber.WatchValue(extensionBridgeNumber).Take(1).StartWith(default(Extension)!);
    }

    public void Merge(Groups msg)
    {
        _asserts.AssertSingleThread();

        var id = msg.BridgeNumber;
        var bridge = _bridges.GetValueOrDefault(id);
        // Updated or Deleted for a bridge that never had a FullUpdate is dropped without raising an update.
        if (bridge == null && msg.Action != ActionType.FullUpdate) return;
        if (msg.Action == ActionType.FullUpdate)
        {
            // FullUpdate replaces the whole bridge snapshot. Updated merges into the stored one.
            _bridges[id] = msg;
        }
        else if (msg.Action == ActionType.Updated && bridge != null)
        {
            // The result of the snapshot's own Merge replaces the stored snapshot.
            var merged = bridge.Merge(msg);
            _bridges[id] = merged;
        }
        else if (msg.Action == ActionType.Deleted && bridge != null)
        {
            _bridges.Remove(msg.BridgeNumber);
        }

        // Raised for every accepted message, including deletes, so both consumers see removals.
        _updatedBridgeSubj.OnNext(Unit.Default);
    }

    public IObservable<string?> GetBridgePrefix(string bridgeNumber)
    {
        // Re-reads on each flattened-list emission rather than on Merge, so a new prefix appears
        // only after OnBridgeUpdate runs. Yields null while the bridge is unknown, and repeated
        // values are suppressed.
        return _extensionsSubj
            .SelectUnit()
            .StartWith(Unit.Default)
            .Select(_ => _bridges.GetValueOrDefault(bridgeNumber)?.Prefix)
            .DistinctUntilChanged()
            .Do(_ => _asserts.AssertSingleThread());
    }

    private void OnBridgeUpdate(bool useVoicemailAvailability)
    {
        var flat = FlattenGroups(_bridges, useVoicemailAvailability);
        // EditDiff makes the cache match the flat list, using == to decide whether an item with
        // the same key changed; ids missing from the list are removed.
        _extensions.EditDiff(flat, (x, y) => x == y);
        _extensionsSubj.OnNext(flat);
    }

    private ReadOnlyList<Extension> FlattenGroups(IDictionary<string, Groups> bridges, bool useVoicemailAvailability)
    {
        // Grouping by member Id happens inside each bridge. A member in three groups of one bridge
        // becomes one Extension listing those three groups, while the same Id on two bridges
        // yields two Extensions.
        return bridges.Values
            .SelectMany(bridge =>
                bridge.Items.SelectMany(group =>
                    group.Members.Items.Select(member => (member, group, bridge))
                )
                .GroupBy(x => x.member.Id)
            )
            .Select(groupsMember =>
            {
                // The first occurrence supplies the member fields and the bridge.
                var (member, _, _) = groupsMember.First();
                var allMemberGroups = groupsMember.Select(x =>
                    GroupInfo.Create(x.group.Id, x.group.Name, x.bridge.RemotePbx, x.group.CurrentGroupHours, x.group.OverrideExpiresAt, x.group.Members.Items.IsNotEmpty())).ToReadOnlyList();

                var ext = groupsMember.First();
                var bridgeInfo = new BridgeInfo(ext.bridge.BridgeNumber, ext.bridge.Prefix, allMemberGroups);

                // Across all occurrences, takes the first connection owned by this extension
                // number whose other party name does not start with "Barge In"; it is null if
                // there is none.
                var connection = groupsMember
                    .SelectMany(gMember => gMember.member?.Connections?.Items ?? new List<LocalConnection>())
                    .Where(lc => lc.OwnerType == DnType.Extension &&
                                 lc.OwnerDn == member.ExtensionNumber &&
                                 !lc.OtherPartyDisplayName.StartsWith("Barge In", StringComparison.Ordinal))
                    .Select(LocalConnectionServiceImpl.Convert)
                    .FirstOrDefault();

                // Example: prefix "12" and extension "105" give "12105"; an empty prefix gives
                // "105".
                var bridgedNumber = bridgeInfo.BridgePrefix.IsEmpty()
                    ? member.ExtensionNumber
                    : bridgeInfo.BridgePrefix + member.ExtensionNumber;

                // While a temporary status change is active, the override status and profile
                // replace the current ones.
                var (status, profile, presenceMessage) = member.StatusTemporarilyChanged
                    ? (member.OverrideCurrentStatus, _fwProfileParser.ParseType(member.OverrideCurrentProfileInternalName), member.OverrideCurrentProfile)
                    : (member.CurrentStatus, _fwProfileParser.ParseType(member.CurrentProfileInternalName), member.CurrentProfile);
                // The last argument is true when voicemail availability is not used; otherwise it
                // follows VmailEnabled.
                return new Extension(
                    member.Id,
                    member.ExtensionNumber,
                    bridgedNumber,
                    member.MobileNumber,
                    member.FirstName,
                    member.LastName,
                    member.EmailAddress,
                    member.IsRegistered,
                    member.IsBusy,
                    member.IsRinging,
                    member.IsAIAgent,
                    profile,
                    presenceMessage,
                    status,
                    member.ContactImage.ToUri(),
                    bridgeInfo,
                    connection,
                    !useVoicemailAvailability || member.VmailEnabled);
            })
            .ToReadOnlyList();
    }
}
