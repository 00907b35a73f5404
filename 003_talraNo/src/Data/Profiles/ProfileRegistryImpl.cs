/*
 * Keeps the profile list in secure settings and applies add, remove and toggle requests to it
 * strictly one at a time. Public methods push requests onto subjects, which are merged into one
 * replayed action stream. A single Scan folds that stream over the list loaded at start. The
 * resulting raw list is shared and replayed, and it feeds the converted profile list, the active
 * profile and a throttled save. Because the constructor subscribes to these shared streams and
 * never unsubscribes, loading and folding begin at construction and stay running.
 */
using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _BRIVOLIA.Client.Util.Settings;
using Serilog;
using System.Text;
using System.Text.Json;
using _talraNo.Data.Util;

namespace _talraNo.Data.Profiles;

public class ProfileRegistryImpl : IProfileRegistry
{
    /// <summary>
    /// Single settings key under which the whole list is stored as one JSON string.
    /// </summary>
    private const string SETTINGS_STORAGE_KEY = "Profiles";

    private readonly ILogger _log;

    private readonly IProfileParser _profileParser;
    private readonly ISecureSettingsService _settingsService;
    private readonly ISchedulerProvider _schedulerProvider;

    /// <summary>
    /// Requests enter here; CreateProfilesStream subscribes to all three during construction, so
    /// calls made right after construction are not lost.
    /// </summary>
    private readonly Subject<AddProfileRequest> _addProfileSubject = new();
    private readonly Subject<string> _removeProfileSubject = new();
    private readonly Subject<string> _toggleProfileSubject = new();
    /// <summary>
    /// Replayed latest raw list; the list source for the other two streams, for saving and for
    /// token lookups.
    /// </summary>
    private readonly IObservable<ImmutableList<RawProfile>> _rawProfilesStream;
    private readonly IObservable<ReadOnlyList<Profile>> _profilesStream;
    private readonly IObservable<Profile> _activeProfileStream;

    public ProfileRegistryImpl(IProfileParser profileParser, ISecureSettingsService secureSettings, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Get<ProfileRegistryImpl>();

        _profileParser = profileParser;
        _settingsService = secureSettings;
        _schedulerProvider = schedulerProvider;

        // Replay(1).RefCount lets every subscriber share one load and one fold, and a late
        // subscriber gets the current list at once.
        _rawProfilesStream = CreateProfilesStream()
            .Replay(1)
            .RefCount();

        _profilesStream = _rawProfilesStream
            .Select(rawProfiles => rawProfiles.Select(Convert).ToReadOnlyList())
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        // Besides logging, this never-disposed subscription keeps the RefCount chain connected for
        // the registry's lifetime.
        _profilesStream.Subscribe(profiles => { _log.Debug("All profiles: {@AllProfiles}", profiles); });

        // A burst of changes within 500 ms yields one save of the last list: three toggles 100 ms
        // apart give one write 500 ms after the third. The list as loaded also passes through and
        // is written back once unless a change follows within the window. ConcatMap runs saves one
        // after another, and OnErrorComplete ends only the failing save, so later saves still run.
        _rawProfilesStream.Throttle(TimeSpan.FromMilliseconds(500), schedulerProvider.Single)
            .DistinctUntilChanged()
            .ConcatMap(profiles => SaveProfiles(profiles).OnErrorComplete(e => { _log.Error(e, "Failed to save profiles"); }))
            .Subscribe();

        // The first profile with IsActive set counts as active; FirstOrDefault's default is
        // emitted when none is.
        _activeProfileStream = _profilesStream
            .Select(profiles => profiles.FirstOrDefault(profile => profile.IsActive))
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

    /// <summary>
    /// Returns at once; parsing happens later in CreateProfilesStream, and a parse failure is only
    /// logged.
    /// </summary>
    public void AddProfile(string xmlText, bool activateProfile)
    {
        _addProfileSubject.OnNext(new AddProfileRequest(xmlText, activateProfile));
    }

    public void RemoveProfile(string profileGuid)
    {
        _removeProfileSubject.OnNext(profileGuid);
    }

    public void ToggleActiveProfile(string profileGuid)
    {
        _toggleProfileSubject.OnNext(profileGuid);
    }

    public IObservable<Profile> GetActiveProfileStream() => _activeProfileStream;

    public IObservable<ReadOnlyList<Profile>> GetProfilesStream() => _profilesStream;

    /// <summary>
    /// Take(1) on the replayed stream yields the current list, or waits for the load. The result is
    /// null when no profile has the given Guid.
    /// </summary>
    public IObservable<string?> GetSavedRefreshToken(string profileGuid)
    {
        return _rawProfilesStream
            .Take(1)
            .Select(profiles => profiles.FirstOrDefault(p => p.Guid == profileGuid)?.RefreshToken);
    }

    /// <summary>
    /// Copies every field and turns each collection into a ReadOnlyList for the public Profile
    /// type.
    /// </summary>
    private static Profile Convert(RawProfile rawProfile)
    {
        return new Profile(rawProfile.Guid, rawProfile.Name, rawProfile.Number, rawProfile.AuthUser, rawProfile.AuthPassword,
            rawProfile.MyPhoneUrls.ToReadOnlyList(),
            rawProfile.Domains.ToReadOnlyList(), rawProfile.TunnelPwd, rawProfile.TunnelPort, rawProfile.ReprovisioningUrls.ToReadOnlyList(), rawProfile.DtmfType, rawProfile.AudioCodecs.ToReadOnlyList(),
            rawProfile.ExtAudioCodecs.ToReadOnlyList(), rawProfile.IsActive, rawProfile.VoicemailNumber, rawProfile.ServerVersion
        );
    }

    /// <summary>
    /// An unknown Guid is prepended, so newest profiles come first. A known Guid is replaced in
    /// place and stays active if it was active. With activate, every other active profile is
    /// cleared: adding C to [A*, B] gives [C*, A, B]. The return value is whether the result
    /// differs from the input element by element.
    /// </summary>
    private static bool Merge(ImmutableList<RawProfile> oldProfiles, RawProfile newProfile, bool activate,
        out ImmutableList<RawProfile> updatedProfiles)
    {
        if (oldProfiles.All(p => p.Guid != newProfile.Guid))
        {
            var profileToSave = newProfile;
            if (activate)
            {
                profileToSave = newProfile with { IsActive = true };
            }

            updatedProfiles = oldProfiles.Select(profile =>
            {
                if (profile.IsActive && activate)
                {
                    return profile with { IsActive = false };
                }

                return profile;
            }).Prepend(profileToSave).ToImmutableList();
        }
        else
        {
            updatedProfiles = oldProfiles.Select(profile =>
            {
                if (profile.Guid == newProfile.Guid)
                {
                    if (activate || profile.IsActive)
                    {
                        return newProfile with { IsActive = true };
                    }
                    return newProfile;
                }

                if (activate && profile.IsActive)
                {
                    return profile with { IsActive = false };
                }

                return profile;
            }).ToImmutableList();
        }

        return !updatedProfiles.SequenceEqual(oldProfiles);
    }

    /// <summary>
    /// An unknown Guid returns the same list instance and false.
    /// </summary>
    private static bool RemoveProfile(ImmutableList<RawProfile> profiles, string guid, out ImmutableList<RawProfile> updatedProfiles)
    {
        if (profiles.All(p => p.Guid != guid))
        {
            updatedProfiles = profiles;
            return false;
        }

        updatedProfiles = profiles.Where(p => p.Guid != guid).ToImmutableList();
        return true;
    }

    /// <summary>
    /// Flips the target and clears every other active profile, so toggling B on [A*, B] gives [A,
    /// B*], and toggling B again gives [A, B].
    /// </summary>
    private static bool ToggleProfile(ImmutableList<RawProfile> profiles, string profileGuid, out ImmutableList<RawProfile> updatedProfiles)
    {
        var wasChanged = false;
        updatedProfiles = profiles.Select(p =>
        {
            if (p.Guid == profileGuid)
            {
                wasChanged = true;
                return p with { IsActive = !p.IsActive };
            }

            if (p.IsActive)
            {
                return p with { IsActive = false };
            }

            return p;
        }).ToImmutableList();
        // Read only after ToImmutableList has run the lazy Select over every element; before that
        // the lambda would not have set the flag.
        return wasChanged;
    }

    /// <summary>
    /// Reads the stored string once and parses it; the subscription runs on the Single scheduler.
    /// </summary>
    private IObservable<ImmutableList<RawProfile>> LoadProfiles()
    {
        return _settingsService
            .Get(SETTINGS_STORAGE_KEY, string.Empty)
            .Take(1)
            .SelectMany(Deserialize)
            .Do(profiles =>
            {
                _log.Information("Loaded {ProfilesNumber} profile(s)",
                    profiles.Count);
            })
            .SubscribeOn(_schedulerProvider.Single);
    }

    /// <summary>
    /// Serialize emits one string, which is then handed to the settings service under the same key
    /// that LoadProfiles reads.
    /// </summary>
    private IObservable<Unit> SaveProfiles(ImmutableList<RawProfile> profiles)
    {
        return Serialize(profiles)
            .SwitchMap(serializedProfiles => _settingsService.Save(SETTINGS_STORAGE_KEY, serializedProfiles))
            .SubscribeOn(_schedulerProvider.Single);
    }

    /// <summary>
    /// Any read or parse failure becomes an empty list instead of an error, and entries without a
    /// Guid are dropped, so the fold only ever sees keyed profiles.
    /// </summary>
    private static IObservable<ImmutableList<RawProfile>> Deserialize(string text)
    {
        return Observable.FromAsync(async token =>
        {
            await using MemoryStream stream = new(Encoding.UTF8.GetBytes(text));

            var jsonProfiles = await JsonSerializer.DeserializeAsync(stream, ProfileJsonContext.Default.ProfileList, token);

            return jsonProfiles?.Where(p => !string.IsNullOrEmpty(p.Guid)).ToImmutableList() ?? ImmutableList<RawProfile>.Empty;
        }).OnErrorReturnItem(ImmutableList<RawProfile>.Empty);
    }

    /// <summary>
    /// GetBuffer avoids a copy, but the buffer can be longer than the data, so only the first
    /// Length bytes are decoded.
    /// </summary>
    private static IObservable<string> Serialize(ImmutableList<RawProfile> profiles)
    {
        return Observable.FromAsync(async token =>
        {
            await using MemoryStream stream = new();

            await JsonSerializer.SerializeAsync(stream, profiles,
                ProfileJsonContext.Default.ProfileList, token);

            return Encoding.UTF8.GetString(stream.GetBuffer(), 0,
                (int)stream.Length);
        });
    }

    private IObservable<ImmutableList<RawProfile>> CreateProfilesStream()
    {
        var profilesStream = LoadProfiles();

        // ConcatMap parses requests one at a time in arrival order; a failed parse completes only
        // that inner sequence, so later requests still go through.
        var extractActions = _addProfileSubject
            .ConcatMap<AddProfileRequest, AddOrUpdate>(request =>
            {
                return _profileParser.Parse(request.XmlConfig)
                    .Select(profile => new AddOrUpdate(profile, request.Activate))
                    .OnErrorComplete(error => { _log.Error(error, "Failed to parse or add/update profile"); });
            });

        var toggleProfileAction = _toggleProfileSubject.Select(guid => new Toggle(guid));
        var removeProfileAction = _removeProfileSubject.Select(guid => new Remove(guid));

        // Connected at once so requests made before loading finishes are kept and folded in order.
        var actionsStream = new IObservable<IProfilesAction>[] { extractActions, removeProfileAction, toggleProfileAction }.Merge<IProfilesAction>().Replay();
        actionsStream.Connect();

        // Take(1) folds over exactly one loaded list; lists reach subscribers on the Main
        // scheduler, and consecutive identical list instances are dropped.
        return profilesStream
            .Take(1)
            .SelectMany(loadedProfiles =>
            {
                // All list changes go through this single Scan, so actions from different subjects
                // are applied one after another to the latest list. The loaded list goes out as the
                // Scan's answer to InitialValue, merged in after the actions are listened to, so a
                // profile added as soon as the list is seen is not lost.
                return actionsStream
                    .Merge(Observable.Return<IProfilesAction>(new InitialValue()))
                    .Scan(new ProfilesState(loadedProfiles, false), (state, action) =>
                    {
                        var changed = false;
                        ImmutableList<RawProfile> profiles;

                        switch (action)
                        {
                            case AddOrUpdate(var profile, var activate):
                                changed = Merge(state.Profiles, profile, activate, out profiles);
                                break;
                            case Remove(var guid):
                                changed = RemoveProfile(state.Profiles, guid, out profiles);
                                break;
                            case Toggle(var guid):
                                changed = ToggleProfile(state.Profiles, guid, out profiles);
                                break;
                            // Catches InitialValue and returns the list unchanged; Scan never
                            // emits its seed, so this step is what publishes the loaded list.
                            default:
                                profiles = state.Profiles;
                                break;
                        }

                        // Changed is recorded but never read; the list is emitted either way, and
                        // a no-op Remove returns the same instance, which the later
                        // DistinctUntilChanged drops.
                        return new ProfilesState(profiles, changed);
                    })
                    .Select(state => state.Profiles);
            })
            .DistinctUntilChanged()
            .ObserveOn(_schedulerProvider.Main);
    }

    // Our representation of a single update to the profile list.
    private interface IProfilesAction;

    /// <summary>
    /// Holds a profile that has already been parsed, so the fold never parses XML itself.
    /// </summary>
    private sealed record AddOrUpdate(RawProfile Profile, bool Activate) : IProfilesAction;

    private sealed record Remove(string Guid) : IProfilesAction;

    private sealed record Toggle(string Guid) : IProfilesAction;

    /// <summary>
    /// Carries no data; it only triggers one emission of the current list.
    /// </summary>
    private sealed record InitialValue : IProfilesAction;

    /// <summary>
    /// Holds the fold's state between actions: the current list and whether the last step changed
    /// it.
    /// </summary>
    private sealed record ProfilesState(ImmutableList<RawProfile> Profiles, bool Changed);

    /// <summary>
    /// Holds the raw XML text until the parser runs in CreateProfilesStream.
    /// </summary>
    private sealed record AddProfileRequest(string XmlConfig, bool Activate);
}
