/*
 * Keeps the profile list in memory, loads it once from secure settings, writes it back after
 * changes, and exposes both the list and the active profile as replayed streams. AddProfile,
 * RemoveProfile and ToggleActiveProfile only push requests into subjects. CreateProfilesStream
 * merges those requests into one ordered action stream and folds each action over the loaded list
 * with Merge, RemoveProfile or ToggleProfile. Each of those returns a new immutable list and a
 * changed flag. The resulting list stream is shared, kept alive from the constructor, and feeds
 * both a throttled JSON save and the active-profile projection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using _talraNo.Data.Util;
using Serilog;
using DynamicData;

namespace _talraNo.Data.Profiles;

public partial class ProfileRegistryImpl : IProfileRegistry
{
    /// <summary>
    /// Settings key for the JSON array of profiles, used for both loading and saving.
    /// </summary>
    private const string SETTINGS_STORAGE_KEY = "Profiles";
    private readonly ILogger _log;
    private readonly IProfileParser _profileParser;
    private readonly ISecureSettingsService _settingsService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IObservable<ImmutableList<Profile>> _profilesStream;
    private readonly IObservable<Profile?> _activeProfileStream;
    private readonly Subject<AddProfileRequest> _addProfileSubject = new();
    private readonly Subject<string> _removeProfileSubject = new();
    private readonly Subject<string> _toggleProfileSubject = new();

    public ProfileRegistryImpl(
        IProfileParser profileParser,
        ISecureSettingsService secureSettings,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Get<ProfileRegistryImpl>();
        _profileParser = profileParser;
        _settingsService = secureSettings;
        _schedulerProvider = schedulerProvider;
        
        // Replay(1).RefCount shares one loading-and-folding chain among all subscribers, and hands
        // each new subscriber the current list at once.
        _profilesStream = CreateProfilesStream()
            .DistinctUntilChanged(ProfilesListComparer.Instance)
            .Replay(bufferSize: 1)
            .RefCount();
        
        // This subscription is never disposed, so the ref count never drops to zero and the chain,
        // including the initial load, runs from construction on.
        _profilesStream.Subscribe(profiles => _log.Debug("All profiles: {@AllProfiles}", profiles));

        // Bursts of changes collapse into one save. For example, three toggles within 500 ms write
        // only the last list. The freshly loaded list also reaches this pipeline, so it is written
        // back once. ConcatMap runs saves one after another, and the handler logs a failed save.
        _profilesStream
            .Throttle(TimeSpan.FromMilliseconds(500), schedulerProvider.Single)
            .DistinctUntilChanged()
            .ConcatMap(profiles => SaveProfiles(profiles).OnErrorComplete(e => _log.Error(e, "Failed to save profiles")))
            .Subscribe();

        // Null when no profile is active. ProfileComparer suppresses re-emitting an unchanged
        // active profile after unrelated list edits.
        _activeProfileStream = _profilesStream
            .Select(profiles => profiles.FirstOrDefault(profile => profile.IsActive))
            .DistinctUntilChanged(ProfileComparer.Instance)
            .Replay(bufferSize: 1)
            .RefCount();
    }

    public void AddProfile(string xmlText, bool activateProfile)
    {
        _addProfileSubject.OnNext(new AddProfileRequest(xmlText, activateProfile));
    }

    public void RemoveProfile(string GUID)
    {
        _removeProfileSubject.OnNext(GUID);
    }

    public void ToggleActiveProfile(string GUID)
    {
        _toggleProfileSubject.OnNext(GUID);
    }

    public IObservable<Profile?> GetActiveProfileStream()
    {
        return _activeProfileStream;
    }

    public IObservable<ImmutableList<Profile>> GetProfilesStream()
    {
        return _profilesStream;
    }

    /// <summary>
    /// Adds the profile or replaces the one with the same GUID, keeping at most the chosen profile
    /// active when activate is set. Returns whether the list changed.
    /// </summary>
    private static bool Merge(
        ImmutableList<Profile> oldProfiles,
        Profile newProfile,
        bool activate,
        out ImmutableList<Profile> updatedProfiles)
    {
        bool exists = oldProfiles.Any(p => p.GUID == newProfile.GUID);

        if (!exists)
        {
            Profile newProfileCopy = newProfile;
            // A new profile goes to the front. For example, adding C with activate to [A(active),
            // B] gives [C(active), A, B].
            if (activate)
            {
                newProfileCopy = newProfile with { IsActive = true };
            }
            
            updatedProfiles = oldProfiles
                .Select(profile => profile.IsActive && activate 
                    ? profile with { IsActive = false } 
                    : profile)
                .Prepend(newProfileCopy)
                .ToImmutableList();
            return true;
        }
        
        // Replacement keeps the profile's position. It stays active if it was active or activate
        // is set, and other profiles are switched off only when activate is set.
        updatedProfiles = oldProfiles.Select(profile =>
        {
            if (profile.GUID == newProfile.GUID)
            {
                return activate || profile.IsActive
                    ? newProfile with { IsActive = true }
                    : newProfile;
            }

            return activate && profile.IsActive
                ? profile with { IsActive = false }
                : profile;
        }).ToImmutableList();

        // Record equality detects a no-op update, such as re-adding identical settings without
        // activation.
        return !updatedProfiles.SequenceEqual(oldProfiles);
    }

    private static bool RemoveProfile(
        ImmutableList<Profile> profiles,
        string guid,
        out ImmutableList<Profile> updatedProfiles)
    {
        // True when no profile has this GUID.
        bool allMatch = profiles.All(p => p.GUID != guid);

        if (allMatch)
        {
            // Returning the same list instance lets the list comparer drop the result as
            // unchanged.
            updatedProfiles = profiles;
            return false;
        }

        updatedProfiles = profiles.Where(p => p.GUID != guid).ToImmutableList();
        return true;
    }

    /// <summary>
    /// Flips the profile with this GUID and switches every other profile off, so at most one stays
    /// active. Toggling active A in [A(active), B] leaves none active. Toggling B gives [A,
    /// B(active)]. The flag reports only whether the GUID matched, and the returned list has the
    /// others set inactive either way.
    /// </summary>
    private static bool ToggleProfile(
        ImmutableList<Profile> profiles,
        string profileGuid,
        out ImmutableList<Profile> updatedProfiles)
    {
        bool wasChanged = false;
        updatedProfiles = profiles.Select(p =>
        {
            if (p.GUID == profileGuid)
            {
                wasChanged = true;
                return p with { IsActive = !p.IsActive };
            }

            return p.IsActive ? p with { IsActive = false } : p;
        }).ToImmutableList();

        return wasChanged;
    }

    /// <summary>
    /// Reads the stored text once and turns it into a list, running the subscription on the single
    /// scheduler.
    /// </summary>
    private IObservable<ImmutableList<Profile>> LoadProfiles() => _settingsService
        .Get(SETTINGS_STORAGE_KEY, string.Empty)
        .Take(1)
        .SelectMany(Deserialize)
        .Do(profiles => _log.Information("Loaded {ProfilesNumber} profile(s)", profiles.Count))
        .SubscribeOn(_schedulerProvider.Single);

    private IObservable<Unit> SaveProfiles(ImmutableList<Profile> profiles) => Serialize(profiles)
        .SwitchMap(serializedProfiles => _settingsService.Save(SETTINGS_STORAGE_KEY, serializedProfiles))
        .SubscribeOn(_schedulerProvider.Single);

    /// <summary>
    /// Any failure becomes an empty list, including malformed JSON or a null text throwing inside
    /// the async body. A JSON null literal also becomes an empty list through the null-coalescing
    /// fallback.
    /// </summary>
    private static IObservable<ImmutableList<Profile>> Deserialize(string? text) => Observable
        .FromAsync(async Task<ImmutableList<Profile>>(token) =>
        {
            await using var stream = new MemoryStream(Encoding.UTF8.GetBytes(text!));
            return await JsonSerializer.DeserializeAsync<ImmutableList<Profile>>(
                stream,
                JsonSerializerOptions.Default,
                token) ?? ImmutableList<Profile>.Empty;
        })
        .OnErrorReturnItem(ImmutableList<Profile>.Empty);

    private static IObservable<string> Serialize(ImmutableList<Profile> profiles) => Observable
        .FromAsync(async Task<string>(token) =>
        {
            await using var stream = new MemoryStream();
            await JsonSerializer.SerializeAsync(stream, profiles, JsonSerializerOptions.Default, token);
            // GetBuffer returns the whole backing array, which can be longer than the data, so
            // only the first Length bytes are decoded.
            return Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
        });

    private IObservable<ImmutableList<Profile>> CreateProfilesStream()
    {
        IObservable<ImmutableList<Profile>> loadedProfilesStream = LoadProfiles();
        // ConcatMap parses add requests one at a time in arrival order. A parse failure is logged,
        // and that request yields no action.
        var addOrUpdateStream = _addProfileSubject.ConcatMap(
            request => _profileParser
                .Parse(request.XmlConfig)
                .Select(profile => new AddOrUpdate(profile, request.Activate))
                .OnErrorComplete(error => _log.Error(error, "Failed to parse or add/update profile")));
        IObservable<IProfilesAction> toggleStream = _toggleProfileSubject.Select(guid => new Toggle(guid));
        IObservable<IProfilesAction> removeStream = _removeProfileSubject.Select(GUID => new Remove(GUID));
        // Connected at once so requests made before loading finishes are kept and folded in order.
        IConnectableObservable<IProfilesAction> actionsStream =
            Observable.Merge(addOrUpdateStream, removeStream, toggleStream).Replay();
        // A plain Replay() keeps every action, so the folding subscriber, which attaches only
        // after loading, still sees requests made earlier.
        actionsStream.Connect();

        // Once the stored list arrives, actions are folded over it. StartWith emits the loaded
        // list before any action's result. The final DistinctUntilChanged drops results equal to
        // the previous list, and values are delivered on the main scheduler.
        return loadedProfilesStream
            .Take(1)
            .SelectMany(loadedProfiles =>
                actionsStream
                    .Scan(new ProfilesState(loadedProfiles, false), (state, action) =>
                    {
                        bool changed = false;
                        ImmutableList<Profile> newProfiles;
                        switch (action)
                        {
                            case AddOrUpdate x:
                                changed = Merge(state.Profiles, x.Profile, x.Activate, out newProfiles);
                                break;
                            case Remove x:
                                changed = RemoveProfile(state.Profiles, x.GUID, out newProfiles);
                                break;
                            case Toggle x:
                                changed = ToggleProfile(state.Profiles, x.GUID, out newProfiles);
                                break;
                            // Covers InitialValue and any other action type by keeping the list as
                            // it is.
                            default:
                                newProfiles = state.Profiles;
                                break;
                        }
                        
                        return new ProfilesState(newProfiles, changed);
                    }).Select(state => state.Profiles)
                .StartWith(loadedProfiles))
            .DistinctUntilChanged(ProfilesListComparer.Instance)
            .ObserveOn(_schedulerProvider.Main);
    }

    /// <summary>
    /// One fold step's state: the list, and whether the action that produced it changed it.
    /// </summary>
    private sealed record ProfilesState(ImmutableList<Profile> Profiles, bool Changed);

    /// <summary>
    /// Raw add request, holding XML that has not been parsed yet.
    /// </summary>
    private sealed record AddProfileRequest(string XmlConfig, bool Activate);

    private sealed record AddOrUpdate(Profile Profile, bool Activate) : IProfilesAction;

    private sealed record Remove(string GUID) : IProfilesAction;

    private sealed record Toggle(string GUID) : IProfilesAction;

    private sealed record InitialValue : IProfilesAction;

    /// <summary>
    /// Treats two lists as equal when they have the same profiles in the same order under
    /// ProfileComparer, so no-op edits do not re-emit.
    /// </summary>
    private class ProfilesListComparer : IEqualityComparer<ImmutableList<Profile>?>
    {
        public static readonly ProfilesListComparer Instance = new();
    
        public bool Equals(ImmutableList<Profile>? x, ImmutableList<Profile>? y)
        {
            if (x == null && y == null) return true;
            if (x == null || y == null) return false;

            // Fast reference comparison first
            if (ReferenceEquals(x, y)) return true;
        
            // Full content comparison
            return x.SequenceEqual(y, ProfileComparer.Instance);
        }

        public int GetHashCode([DisallowNull] ImmutableList<Profile> obj)
        {
            // Equal lists always have equal counts, so the count is a valid, though coarse, hash.
            return obj.Count;
        }
    }

    private class ProfileComparer : IEqualityComparer<Profile>
    {
        public static readonly ProfileComparer Instance = new();
    
        /// <summary>
        /// Two nulls are equal. Otherwise the members are compared one by one, with collection
        /// members compared by content.
        /// </summary>
        public bool Equals(Profile? x, Profile? y)
        {
            if (x == null && y == null) return true;
            if (x == null || y == null) return false;

            // Records compare by value first
            if (x.Equals(y)) return true;
        
            // Compare all relevant properties
            return x.GUID == y.GUID &&
                   x.Name == y.Name &&
                   x.Number == y.Number &&
                   x.AuthUser == y.AuthUser &&
                   x.AuthPassword == y.AuthPassword &&
                   x.MyPhoneUrls.SequenceEqual(y.MyPhoneUrls) &&
                   x.Domains.SequenceEqual(y.Domains) &&
                   x.TunnelPwd == y.TunnelPwd &&
                   x.TunnelPort == y.TunnelPort &&
                   x.ReprovisioningUrls.SequenceEqual(y.ReprovisioningUrls) &&
                   x.DtmfType == y.DtmfType &&
                   x.AudioCodecs.SequenceEqual(y.AudioCodecs) &&
                   x.ExtAudioCodecs.SequenceEqual(y.ExtAudioCodecs) &&
                   x.IsActive == y.IsActive &&
                   x.VoicemailNumber == y.VoicemailNumber &&
                   x.RefreshToken == y.RefreshToken &&
                   x.ServerVersion == y.ServerVersion;
        }

        public int GetHashCode([DisallowNull] Profile obj)
        {
            // All three hashed members are also compared in Equals, so profiles that are equal
            // always hash alike.
            return HashCode.Combine(obj.GUID, obj.Name, obj.Number);
        }
    }
}
