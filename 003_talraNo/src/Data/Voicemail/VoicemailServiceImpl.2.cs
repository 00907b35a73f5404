/*
 * Turns the profile's voicemail box into a live, searchable list of display records, and sends
 * delete, play and heard-state requests through the phone manager. The list stream filters the box
 * by the search text and skips a list equal to the previous one. It then resolves caller numbers
 * to contacts and builds one record per voicemail, falling back to the voicemail's own contact
 * data when the lookup finds nothing. Through SwitchMap, each new box snapshot or lookup result
 * cancels any record build still running. Each command method wraps one request, or one request
 * per ID for deletion, and maps the replies to Unit.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Voicemail;

public class VoicemailServiceImpl : IVoicemailService
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ILocalizationService _localizationService;
    private readonly IContactResolver _contactResolver;
    private readonly IContactService _contactService;

    private readonly ILogger _log;

    public VoicemailServiceImpl(
        IMyPhoneManager myPhoneManager,
        ILocalizationService localizationService,
        IContactResolver contactResolver,
        IContactService contactService,
        ILoggerFactory loggerFactory)
    {
        _myPhoneManager = myPhoneManager;
        _localizationService = localizationService;
        _contactResolver = contactResolver;
        _contactService = contactService;
        // The logger is used only to report failed number lookups.
        _log = loggerFactory.Get<VoicemailServiceImpl>();
    }

    public IObservable<ImmutableList<VoicemailRecord>> GetVoicemailsStream(string profileGuid, string searchText)
    {
        // A missing info or voicemail box gives an empty list. Empty search text keeps every item.
        // Otherwise an item matches when its caller name or caller ID contains the text, ignoring
        // case, so "ann" matches "Anna".
        return _myPhoneManager
            .MyInfoOrNullStream(profileGuid)
            .Select(myInfo => 
                myInfo?.VoiceMailBox == null
                    ? ReadOnlyList<MyPhone.Notifications.VoiceMail>.Empty
                    : searchText.IsEmpty()
                        ? myInfo.VoiceMailBox.Items.ToReadOnlyList()
                        : myInfo.VoiceMailBox.Items.Where(
                                voicemails => voicemails.CallerName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase)
                                              || voicemails.CallerId.Contains(searchText, StringComparison.InvariantCultureIgnoreCase))
                            .ToReadOnlyList()
            )
            .DistinctUntilChanged()
            .SwitchMap(items =>
            {
                // Handles the empty case first, so no lookup is made and subscribers get an empty
                // list at once.
                if (items.IsEmpty())
                {
                    return Observable.Return(ImmutableList<VoicemailRecord>.Empty);
                }

                // Blank caller IDs are left out of the lookup. A failed lookup is logged and
                // replaced by an empty map, so records still appear, just without resolved
                // contacts.
                var calledNumberStream = _contactResolver.ResolveNumbers(profileGuid, items.Select(x => x.CallerId).Where(x => x.IsNotEmpty()))
                    .OnErrorReturnItem(new Dictionary<string, Contact>(), e => _log.Error(e, "Failed to resolve vmail numbers"));
                // Each new contact map rebuilds the records, dropping any build still waiting on
                // the previous map.
                return calledNumberStream.SwitchMap(resolvedNumbers => CreateVmailRecords(profileGuid, items, resolvedNumbers));
            })
            .Select(items => items.ToImmutableList());
    }

    public IObservable<string> GetVoicemailNumber(string profileGuid, string extension)
    {
        // Reads the system parameters only once per connected session and appends the extension to
        // the dial code, so code "*9" and extension "100" give "*9100".
        return _myPhoneManager
            .ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session => session.State.SystemParametersStream
                .Take(1)
                .Select(sysParams => sysParams.VmailDialCode + extension));
    }

    public IObservable<Unit> DeleteVoicemails(string profileGuid, ImmutableList<int> voicemailRecordIds)
    {
        // Sends one delete request per ID at the same time and emits a single Unit once all have
        // finished. An empty ID list completes without emitting, and one failed request fails the
        // whole stream.
        return voicemailRecordIds
            .Select(id =>
            {
                var vmail = new MyPhone.Notifications.RequestDeleteVoiceMail { Id = id };
                return _myPhoneManager.Request(profileGuid, vmail.ToGm()).Select(_ => Unit.Default);
            })
            .Merge()
            .TakeLast(1); 
    }

    public IObservable<Unit> RequestPlayVoiceMail(string profileGuid, int voicemailId)
    {
        var cmd = new MyPhone.Notifications.RequestPlayVoiceMail { Id = voicemailId };
        return _myPhoneManager
            .Request(profileGuid, cmd.ToGm()).Select(_ => Unit.Default);
    }

    public IObservable<Unit> MarkAsHeard(string profileGuid, int voicemailId, bool isHeard)
    {
        var cmd = new MyPhone.Notifications.RequestSetVoiceMailHeard
        {
            Id = voicemailId,
            IsHeard = isHeard
        };

        return _myPhoneManager
            .Request(profileGuid, cmd.ToGm())
            .Select(_ => Unit.Default);
    }

    private IObservable<IList<VoicemailRecord>> CreateVmailRecords(
        string profileGuid,
        ReadOnlyList<MyPhone.Notifications.VoiceMail> items,
        IReadOnlyDictionary<string, Contact> resolvedNumbers)
    {
        // Returns an empty list directly instead of zipping no streams.
        if (items.IsEmpty())
        {
            return Observable.Return(ImmutableList<VoicemailRecord>.Empty);
        }
        
        return items
            .Select(rec =>
            {
                var callerId = rec.CallerId;
                // A caller ID that starts with '-' is looked up and stored with '*' instead, so
                // "-12" becomes "*12".
                if (callerId.StartsWith('-'))
                {
                    callerId = "*" + callerId[1..];
                }
                
                var contact = resolvedNumbers.GetValueOrDefault(callerId);

                // A resolved contact wins. Otherwise the voicemail's own contact is converted, and
                // with neither the record gets a null contact.
                var contactInfoStream = contact != null
                    ? Observable.Return(contact)
                    : (rec.CallerContact != null 
                        ? _contactService.Convert(profileGuid, rec.CallerContact)
                        : Observable.Return<Contact?>(null));

                return contactInfoStream
                    .Select(contact =>
                    {
                        // The receive time is shown as a long local date, and the duration in
                        // milliseconds as seconds or minutes, so 90000 ms is 90 seconds before
                        // formatting.
                        var ret = new VoicemailRecord(profileGuid, 
                            rec.Id,
                            rec.CallerName,
                            callerId,
                            contact,
                            rec.ReceivedAt.ToDateTime().ToLocalTime().FormatLong(),
                            TimeSpan.FromMilliseconds(rec.Duration).FormatSecOrMin(_localizationService),
                            rec.IsNew,
                            rec.Transcription,
                            rec.Filename);
                        return ret;
                    });
            })
            .Zip();
    }
}
