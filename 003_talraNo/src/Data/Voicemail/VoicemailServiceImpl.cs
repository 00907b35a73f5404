using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Aggregation;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Contacts;
using Contact = _talraNo.Data.Contacts.Contact;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;

namespace _talraNo.Data.Voicemail;

public class VoicemailServiceImpl : IVoicemailService
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ILocalizationService _localizationService;
    private readonly IContactResolver _contactResolver;
    private readonly ISchedulerProvider _schedulerProvider;

    public VoicemailServiceImpl(
        IMyPhoneManager myPhoneManager,
        ILocalizationService localizationService,
        IContactResolver contactResolver,
        ISchedulerProvider schedulerProvider
    )
    {
        _myPhoneManager = myPhoneManager;
        _localizationService = localizationService;
        _contactResolver = contactResolver;
        _schedulerProvider = schedulerProvider;
    }

    private IObservable<IReadOnlyDictionary<string, Contact?>> ResolveAllVmailNumbers(string profileGuid, IEnumerable<VoiceMail> items)
    {
        var allNumbers = items.SelectMany(GetValidNumbers);
        return _contactResolver.ResolveNumbers(profileGuid, numbers: allNumbers);
    }

    /// <summary>
    /// Emits 0 while there is no connected session. SwitchMap drops the previous session's count on
    /// reconnect. Batch groups cache changes over one second on the main scheduler, so the count is
    /// recomputed at most about once per second.
    /// </summary>
    public IObservable<int> CreateNewVoiceMailCountStream(string profileGuid)
    {
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session =>
            {
                if (session is null) return Observable.Return(0);
                return session.State.VoicemailsRegistry.VMailsCache.Connect()
                    .Batch(TimeSpan.FromSeconds(1), _schedulerProvider.Main)
                    .Filter(x => x.IsNew)
                    .Count();
            });
    }

    public IObservable<IChangeSet<VoicemailRecord, int>> CreateVMailRecordStream(string profileGuid)
    {
        // Select followed by Switch means a new session replaces the previous record stream. No
        // session gives an empty stream, so nothing is emitted until one connects.
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .Select(session =>
            {
                if (session is null) return Observable.Empty<IChangeSet<VoicemailRecord, int>>();
                // Resolves every number in the current cache snapshot first. The returned
                // dictionary is unused: its emission only starts the cache subscription, and each
                // further emission restarts it.
                return ResolveAllVmailNumbers(profileGuid, session.State.VoicemailsRegistry.VMailsCache.Items)
                    .Select(_ => session.State.VoicemailsRegistry.VMailsCache.Connect()
                        .TransformAsync(async rec =>
                        {
                            var cleanedNumber = rec.CallerId;
                            // A nonstandard format that needs to be handled like this. Making it
                            // `*callerId` despite being displayed as `-callerId`. To fit as much
                            // possible values in callerId that may be provided by the back-end
                            if (cleanedNumber.StartsWith('-')) cleanedNumber = "*" + cleanedNumber.Substring(1);
                            // The lookup and the stored record both use the rewritten number, e.g.
                            // "-123" becomes "*123".
                            var contact = await _contactResolver.ResolveNumber(profileGuid, cleanedNumber);
                            return VoicemailRecord.Create(profileGuid, cleanedNumber, rec, contact);
                        }))
                    .Switch();
            })
            .Switch();
    }

    /// <summary>
    /// Get a voicemail number for the extension.
    /// <para>
    /// If it can't fetch system parameters, then it returns an error stream with the underlying exception.
    /// </para>
    /// </summary>
    public IObservable<string> GetVoicemailNumber(string profileGuid, string extension)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                // Take(1) reads only the current parameters and then completes, so later changes
                // are not picked up. E.g. dial code "*7" with extension "100" gives "*7100".
                return session.State.SystemParametersStream
                    .Take(1)
                    .Select(sysParams => sysParams.VmailDialCode + extension);
            });
    }

    /// <summary>
    /// Tries to delete the specified list of voicemails. The result is a new stream,
    /// that's going to emit a `Unit` once all the passed in IDs have been requested for deletion.
    /// <para>
    /// If it can't resolve the MyPhone back-end connection, it returns an error stream
    /// with the underlying exception.
    /// </para>
    /// </summary>
    public IObservable<Unit> DeleteVoicemails(string profileGuid, ImmutableList<int> voicemailRecordIds)
    {
        // Merge sends all requests at once, and TakeLast(1) emits a single Unit only after all of
        // them complete. An empty list completes without emitting, and any failed request errors
        // the whole stream.
        return voicemailRecordIds
            .Select(id =>
            {
                var request = new RequestDeleteVoiceMail { Id = id };
                return _myPhoneManager.Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
            })
            .Merge()
            .TakeLast(1);
    }

    /// <summary>
    /// Tries to play a voicemail, resolved by the given voicemail Id.
    /// Returns a stream with a `Unit` item, once it receives a resulting
    /// `GenericMessage`.
    /// <para>
    /// If it can't resolve the MyPhone back-end connection, it returns an error stream
    /// with the underlying exception.
    /// </para>
    /// </summary>
    public IObservable<Unit> RequestPlayVoiceMail(string profileGuid, int voicemailId)
    {
        var request = new RequestPlayVoiceMail { Id = voicemailId };
        return _myPhoneManager.Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
    }
    
    /// <summary>
    /// Tries to mark a voicemail, resolved by the given voicemail Id,
    /// as heard or not heard. Returns a stream with a `Unit` item,
    /// once it receives a resulting `GenericMessage`.
    /// <para>
    /// If it can't resolve the MyPhone back-end connection, it returns an error stream
    /// with the underlying exception.
    /// </para>
    /// </summary>
    public IObservable<Unit> MarkAsHeard(string profileGuid, int voicemailId, bool isHeard)
    {
        var request = new RequestSetVoiceMailHeard { Id = voicemailId, IsHeard = isHeard };
        return _myPhoneManager.Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
    }

    private static IEnumerable<string> GetValidNumbers(VoiceMail item)
    {
        // CallerId is always included, even when empty. GroupBox and HeardBy are included only
        // when non-empty.
        yield return item.CallerId;
        if (!item.GroupBox.IsNullOrEmpty()) yield return item.GroupBox;
        if (!item.HeardBy.IsNullOrEmpty()) yield return item.HeardBy;
    }
}
