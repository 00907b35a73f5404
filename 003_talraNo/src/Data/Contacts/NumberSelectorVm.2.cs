/*
 * Turns typed search text into a live, bindable list of contact numbers for the active profile.
 * When the view activates, the active profile id is combined with the voicemail flag, and each new
 * pair cancels the previous pipeline and starts a fresh one. GetItemsStream throttles SearchText,
 * pairs it with the name-order setting, requests contact pages, accumulates them and flattens each
 * contact into number entries. The result is keyed, then bound into _target through an adapter
 * that creates ContactNumberItem instances, and Items exposes that collection read-only.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using _talraNo.Data.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DynamicDataExt.UpdatableAdapter;

namespace _talraNo.Data.Contacts;

public class NumberSelectorVm : ReactiveObject, IActivatableViewModel
{
    public ReadOnlyObservableCollection<ContactNumberItem> Items { get; }
    public ViewModelActivator Activator { get; }

    readonly IUserPictureService _userPictureService;
    readonly IProfileRegistry _profileRegistry;
    readonly INameFormatService _nameFormatService;
    readonly ISchedulerProvider _schedulerProvider;
    readonly IContactService _contactService;
    readonly ObservableCollectionExtended<ContactNumberItem> _target;
    readonly ILogger _log;

    public NumberSelectorVm(
        IProfileRegistry profileRegistry,
        IContactService contactService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        IExtensionsService extensionsService)
    {
        Activator = new ViewModelActivator();
        _target = new ObservableCollectionExtended<ContactNumberItem>();

        SearchText = string.Empty;

        _log = loggerFactory.Get<NumberSelectorVm>();
        _userPictureService = userPictureService;
        _profileRegistry = profileRegistry;
        _contactService = contactService;
        _nameFormatService = nameFormatService;
        _schedulerProvider = schedulerProvider;
        Items = new ReadOnlyObservableCollection<ContactNumberItem>(_target);

        this.WhenActivated(delegate(CompositeDisposable subscriptions)
        {
            // SwitchMap drops the old inner subscription whenever the profile or voicemail flag
            // changes, so results for a previous profile stop reaching _target; an empty profile
            // id yields an empty stream and leaves _target untouched.
            profileRegistry.GetActiveProfileStreamGuid().CombineLatest(
                this.WhenValueChanged(vm => vm.AddVoicemailItems).DistinctUntilChanged()
            ).SwitchMap<(string guid, bool addVMails), Unit>(delegate((string guid, bool addVMails) guidAndVMails)
            {
                var (text, addVoicemails) = guidAndVMails;

                if (string.IsNullOrEmpty(text))
                    return Observable.Empty<Unit>();

                // A new adapter is built per profile so every created item carries that profile
                // id.
                var updatableAdapter = new UpdatableCollectionAdapter<ContactNumber, string, ContactNumberItem>(
                    new UpdateItemFactory(text, _userPictureService), 25);

                return GetItemsStream(text, addVoicemails).ToChangeSetStream(x => x.Key)
                    .BindUpdatable(_target, updatableAdapter).Select(_ => Unit.Default);

            }).Subscribe().DisposeWith(subscriptions);

            // Added after the pipeline subscription, so on deactivation the binding is torn down
            // before the items still held in _target are disposed.
            Disposable.Create(() => _target.DisposeAll()).DisposeWith(subscriptions);
            return;
        });
    }

    IObservable<ReadOnlyList<ContactNumber>> GetItemsStream(string guid, bool addVMails)
    {
        var defaultItem = ReadOnlyList<ContactNumber>.Empty;
        if (string.IsNullOrEmpty(guid))
            return Observable.Return(defaultItem);

        // Throttle emits only after 300 ms without further edits, so typing "ann" quickly sends
        // one request rather than three; empty text short-circuits to an empty list with no
        // request.
        return this.WhenValueChanged(vm => vm.SearchText).Throttle(TimeSpan.FromMilliseconds(300), _schedulerProvider.Main, false)
            .CombineLatest(_nameFormatService.CreateIsFamilyFirstStream(guid)).SwitchMap(
                delegate((string searchText, bool isFamilyNameFirstMode) data)
                {
                    var (searchText, isFamilyNameFirst) = data;
                    if (searchText.IsNullOrEmpty())
                        return Observable.Return(defaultItem);

                    var lookupContext = RequestLookupContext.DialerFilter;
                    if (isFamilyNameFirst)
                        lookupContext = lookupContext with { IsFamilyNameFirst = true };

                    // Failures are logged and replaced by an empty batch; Scan appends each
                    // emitted batch, so batches of 20 and 5 give a 25-contact list, and the whole
                    // accumulated list is flattened again on every emission.
                    return _contactService.GetSearchPage(searchText, SEARCH_ITEMS, guid, lookupContext)
                        .OnErrorReturnItem(ImmutableList<Contact>.Empty, e => _log.Error(e, "get contacts request failed"))
                        .Scan(ImmutableList<Contact>.Empty, (acc, contacts) => acc.AddRange(contacts))
                        .Select(contacts => contacts.SelectMany(contact => ContactNumber.ToItems(guid, contact, isFamilyNameFirst, addVMails)).ToReadOnlyList());
                }).DistinctUntilChanged();
    }

    [Reactive]
    public string SearchText { get; set; }

    [Reactive]
    public bool AddVoicemailItems { get; set; }
    /// <summary>
    /// Count passed to GetSearchPage for each search.
    /// </summary>
    const int SEARCH_ITEMS = 20;
}
