using CommunityToolkit.Common;
using DynamicData;
using DynamicData.Binding;
using _talraNo.Controls;
using _talraNo.Data.Conferences.Factories;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Unit = System.Reactive.Unit;

namespace _talraNo.Data.Conferences
{
    public class AddConfParticipantsVm : BaseReactiveActivatableVm
    {
        /// <summary>
        /// Number item states are refreshed before the item becomes SelectedItem, so the number
        /// selection view opens with current selections.
        /// </summary>
        public void StartNumberSelection(AddConfParticipantsItem item)
        {
            item.UpdateNumberItemsState();
            SelectedItem = item;
        }

        public void FinishNumberSelection()
        {
            SelectedItem = null;
        }

        [Reactive]
        public AddConfParticipantsVmArgs Args { get; set; }

        [ObservableAsProperty]
        public bool NumberSelectionMode { get; }

        [Reactive]
        public AddConfParticipantsItem SelectedItem { get; private set; }

        [Reactive]
        public string SearchText { get; set; }

        [ObservableAsProperty]
        public bool ShowAddNumberItem { get; }

        [ObservableAsProperty]
        public string AddNumberItemText { get; }

        public ReadOnlyObservableCollection<AddConfParticipantsItem> Items => _contactItems;

        public ReadOnlyObservableCollection<SelectedParticipantItem> SelectedItems => _selectedItems;

        public ReactiveCommand<AddConfParticipantsItem, Unit> UnselectContact { get; }
        public ReactiveCommand<Unit, Unit> LoadMore { get; }
        public ReactiveCommand<Unit, Unit> ApplyChanges { get; }
        public ReactiveCommand<Unit, Unit> AddRawNumber { get; }
        public ReactiveCommand<AddConfParticipantsItem, Unit> SelectContact { get; }
        public ReactiveCommand<SelectedParticipantItem, Unit> UnselectParticipant { get; }
        public ReactiveCommand<NumberSelectItem, Unit> ToggleNumberSelection { get; }

        private IObservable<IChangeSet<AddConfParticipantsItem>> CreateContactItemsStream(
            out ReadOnlyObservableCollection<AddConfParticipantsItem> items
        )
        {
            // Each new tracker rebuilds the whole contact list from scratch; Switch drops the
            // previous list so items never mix trackers. Contacts without any communication item
            // are filtered out because they cannot be picked.
            return _numberSelectionTrackerStream
                .Select(
                    selectionTracker =>
                        _contactListSource
                            .ContactsStream
                            .Filter(contactItem => contactItem.CommunicationItems.IsNotEmpty())
                            .Transform(contact =>
                            {
                                // The contact is trimmed before the list item is built, so the
                                // list item only ever offers numbers or emails valid for the
                                // current mode.
                                Contact tweakedContact = TweakContact(selectionTracker, selectionTracker.Settings.Mode, contact);
                                return new AddConfParticipantsItem(
                                    _contactListItemFactory.Create(
                                        tweakedContact,
                                        selectionTracker: null
                                    ),
                                    selectionTracker
                                );
                            })
                            .DisposeMany()
                )
                .Switch()
                .ObserveOn(SchedulerProvider.Main)
                .Bind(out items, 25)
                .OnErrorShowDialogAndComplete(this, "Items");
        }

        /// <summary>
        /// In EmailsOnly mode, keeps only email items unless the contact already has exactly one
        /// item and it is an email, in which case the contact is returned unchanged. In other
        /// modes, a contact with more than one item drops its emails except ones already selected,
        /// so an earlier pick stays visible. A contact with a single item is never trimmed outside
        /// EmailsOnly.
        /// </summary>
        private static Contact TweakContact(NumberSelectionTracker tracker, ContactFiltrationMode filtrationMode, Contact contact)
        {
            if (filtrationMode == ContactFiltrationMode.EmailsOnly)
            {
                CommunicationItem? communicationItem = contact.CommunicationItems.Count == 1 ? contact.CommunicationItems[0] : null;
                if (communicationItem is null || communicationItem.Type != CommunicationType.Email)
                {
                    return contact with
                    {
                        CommunicationItems = contact.CommunicationItems.Where(c => c.Type == CommunicationType.Email).ToReadOnlyList()
                    };
                }
            }
            else if (contact.CommunicationItems.Count > 1)
            {
                if (contact.CommunicationItems.Any(ci => ci.Type == CommunicationType.Email))
                {
                    return contact with
                    {
                        CommunicationItems = contact
                            .CommunicationItems.Where(c => c.Type != CommunicationType.Email || tracker.IsSelected(contact, c))
                            .ToReadOnlyList(),
                    };
                }
            }

            return contact;
        }

        /// <summary>
        /// Keyed by participant Id, so the same participant appears once even if the tracker emits
        /// it again.
        /// </summary>
        private IObservable<IChangeSet<SelectedParticipantItem, string>> CreateSelectedItemsStream(
            out ReadOnlyObservableCollection<SelectedParticipantItem> selectedItems
        )
        {
            return _numberSelectionTrackerStream.SwitchMap(numberSelectionTracker => numberSelectionTracker.ItemsStream)
                .ToChangeSetStream(selectedParticipant => selectedParticipant.Id)
                .Transform(_selectedParticipantItemFactory.Create)
                .DisposeMany()
                .Bind(out selectedItems, 25, true);
        }

        private ReactiveCommand<Unit, Unit> CreateApplyChangesCommand()
        {
            // Applies the picks of the current tracker to the current manager exactly once, then
            // navigates back only after the change stream completes. The command is enabled only
            // while the tracker reports selected items.
            return CreateDisposableCommand<Unit>(
                () =>
                    _numberSelectionTrackerStream
                        .Take(1)
                        .Zip(_participantMgrStream.Take(1), (tracker, mgr) => mgr.ApplyChange(tracker.Items))
                        .Switch()
                        .ConcatWithAction(() => _navigationService.GoBack())
                        .OnErrorShowDialogAndComplete(this, "Items"),
                _numberSelectionTrackerStream.SwitchMap(x => x.HasSelectedItemsStream)
            );
        }

        private ReactiveCommand<Unit, Unit> CreateAddRawNumberCommand()
        {
            return CreateDisposableCommand<Unit>(() =>
            {
                // Takes one tracker snapshot; the command completes rather than staying
                // subscribed.
                return _numberSelectionTrackerStream
                    .Take(1)
                    .SwitchMap(selectionTracker =>
                    {
                        // SearchText is read when the command runs, not when it was created, so it
                        // reflects what the user typed last.
                        string input = SearchText;
                        string sanitizedNumber = _numberSanitizer.SanitizeNumber(input);
                        bool isEmail = IsEmail(input);
                        IObservable<Contact?> contactResolveStream;

                        if (isEmail)
                        {
                            if (selectionTracker.Settings.Mode == ContactFiltrationMode.NumbersOnly)
                            {
                                // An email typed in NumbersOnly mode is silently ignored and
                                // SearchText stays as typed.
                                return Observable.Return(Unit.Default);
                            }

                            contactResolveStream = _profileRegistry
                                .GetActiveProfileGuidStream()
                                .Take(1)
                                .SwitchMap(profileGuid =>
                                {
                                    return profileGuid is not null
                                        ? _contactResolver.ResolveEmail(profileGuid, input)
                                        : Observable.Return<Contact?>(null);
                                });
                        }
                        else if (_numberSanitizer.IsValidPhoneNumber(sanitizedNumber))
                        {
                            if (selectionTracker.Settings.Mode == ContactFiltrationMode.EmailsOnly)
                            {
                                // A phone number typed in EmailsOnly mode is likewise ignored.
                                return Observable.Return(Unit.Default);
                            }

                            contactResolveStream = _profileRegistry
                                .GetActiveProfileGuidStream()
                                .Take(1)
                                .SwitchMap(profileGuid =>
                                {
                                    return profileGuid is not null
                                        ? _contactResolver.ResolveNumber(profileGuid, input)
                                        : Observable.Return<Contact?>(null);
                                });
                        }
                        else
                        {
                            // Input that is neither an email nor a valid number produces no value,
                            // so SearchText is not cleared.
                            return Observable.Empty<Unit>();
                        }

                        // A resolve failure is logged and treated as no match, so the raw input is
                        // still added.
                        return contactResolveStream
                            .OnErrorReturnItem(null, e => Logger.Error(e, "Failed to resolve the input"))
                            .CombineLatest(_numberSelectionTrackerStream,
                                (contact, numberSelectionTracker) => new { contact, numberSelectionTracker })
                            .Do(combinedInfo =>
                            {
                                // Unmatched input gets a fixed type: Email for email,
                                // Business for a number.
                                var communicationType = isEmail ? CommunicationType.Email : CommunicationType.Business;

                                if (combinedInfo.contact is null)
                                {
                                    // When we can't find a contact, we create a fake one
                                    combinedInfo.numberSelectionTracker.Select(
                                        new CommunicationItem(communicationType, input)
                                    );
                                    return;
                                }

                                // Compares sanitized forms, so a typed number matches a stored one
                                // written with different formatting, and the existing contact
                                // entry is selected instead of a duplicate raw one.
                                CommunicationItem? existingCommunicationItem = combinedInfo.contact.CommunicationItems.FirstOrDefault(ci =>
                                    _numberSanitizer.SanitizeNumber(ci.Value) == sanitizedNumber
                                );
                                if (existingCommunicationItem is not null)
                                {
                                    combinedInfo.numberSelectionTracker.Select(combinedInfo.contact, existingCommunicationItem);
                                    return;
                                }

                                combinedInfo.numberSelectionTracker.Select(new CommunicationItem(communicationType, input));
                            })
                            .SelectUnit()
                            .Do(_ => SearchText = string.Empty)
                            .OnErrorShowDialogAndComplete(this, "Add raw number");
                    });
            }, null);
        }

        private ReactiveCommand<AddConfParticipantsItem, Unit> CreateSelectContactCommand()
        {
            // Disabled items are a no-op. A single-number item toggles that number in place; an
            // item with several numbers opens number selection mode instead.
            return CreateDisposableCommand<AddConfParticipantsItem, Unit>(
                item =>
                    _numberSelectionTrackerStream.Select(numberSelectionTracker =>
                    {
                        if (!item.IsEnabled)
                        {
                            return Unit.Default;
                        }

                        if (item.NumberItems.Length == 1)
                        {
                            // Only one number, so we toggle it directly
                            Contact contact = item.ContactItem.ContactCardArgument;
                            CommunicationItem number = item.NumberItems[0].CommunicationItem;

                            if (numberSelectionTracker.IsSelected(contact, number))
                            {
                                numberSelectionTracker.Unselect(contact, number);
                            }
                            else
                            {
                                numberSelectionTracker.Select(contact, number);
                            }

                            return Unit.Default;
                        }

                        // Multiple numbers, so we enable the selection mode
                        StartNumberSelection(item);
                        return Unit.Default;
                    })
            );
        }

        private ReactiveCommand<SelectedParticipantItem, Unit> CreateUnselectParticipantCommand()
        {
            return CreateDisposableCommand<SelectedParticipantItem, Unit>(
                item => _numberSelectionTrackerStream.Select(numberSelectionTracker =>
                {
                    numberSelectionTracker.Unselect(item.SelectedParticipant);
                    return Unit.Default;
                })
            );
        }

        /// <summary>
        /// Not bound to the tracker; flips the item's own IsSelected, and disabled items are
        /// ignored.
        /// </summary>
        private static ReactiveCommand<NumberSelectItem, Unit> CreateToggleNumberSelectionCommand()
        {
            return ReactiveUI.ReactiveCommand.Create<NumberSelectItem>(item =>
            {
                if (!item.IsEnabled)
                {
                    return;
                }

                item.IsSelected = !item.IsSelected;
            });
        }

        /// <summary>
        /// Removes every pick belonging to the contact, not just one number.
        /// </summary>
        private ReactiveCommand<AddConfParticipantsItem, Unit> CreateUnselectContactCommand()
        {
            return CreateDisposableCommand<AddConfParticipantsItem, Unit>(
                item => _numberSelectionTrackerStream.Select(numberSelectionTracker =>
                {
                    numberSelectionTracker.Unselect(item.ContactItem.ContactCardArgument);
                    return Unit.Default;
                })
            );
        }

        private readonly ReadOnlyObservableCollection<AddConfParticipantsItem> _contactItems;
        private readonly ReadOnlyObservableCollection<SelectedParticipantItem> _selectedItems;
        private readonly INavigationService _navigationService;
        private readonly IContactResolver _contactResolver;
        private readonly IProfileRegistry _profileRegistry;
        private readonly INumberSanitizer _numberSanitizer;
        private readonly ISelectedParticipantItemFactory _selectedParticipantItemFactory;
        private readonly ContactListItemFactory _contactListItemFactory;
        private readonly ContactListSource _contactListSource;
        private readonly IConnectableObservable<NumberSelectionTracker> _numberSelectionTrackerStream;
        private readonly IConnectableObservable<IConfParticipantManager> _participantMgrStream;

        public AddConfParticipantsVm(
            ISharedVmStorage sharedVmStorage,
            INavigationService navigationService,
            ISelectedParticipantItemFactory selectedParticipantItemFactory,
            ContactListItemFactory contactListItemFactory,
            ContactListSource contactListSource,
            IContactResolver contactResolver,
            IProfileRegistry profileRegistry,
            INumberSanitizer numberSanitizer,
            ILocalizationService localizationService,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory,
            IAsserts asserts
        ) : base(schedulerProvider, loggerFactory.Get<AddConfParticipantsVm>(), asserts)
        {
            _navigationService = navigationService;
            _selectedParticipantItemFactory = selectedParticipantItemFactory;
            _contactListItemFactory = contactListItemFactory;
            _contactListSource = contactListSource;
            _contactResolver = contactResolver;
            _profileRegistry = profileRegistry;
            _numberSanitizer = numberSanitizer;
            // Takes only the first navigation's args, so the participant manager is fixed for the
            // lifetime of this view model. Replay(1) lets every consumer share one manager instead
            // of resolving it again per subscriber, also the commands that read it later, but
            // nothing flows until Connect is called on activation.
            _participantMgrStream = this.WhenAnyValue(vm => vm.Args).WhereNotNull()
                .Take(1)
                .Select(args =>
                {
                    IConfParticipantManager participantMgr = args.ExistingConference
                        ? sharedVmStorage.Get<SharedConferenceVm>()
                        : sharedVmStorage.Get<SharedScheduleConfVm>();
                    return participantMgr;
                })
                .Replay(1);

            // Only the first non-null selection settings value is used to build a single tracker
            // per manager; later settings changes do not replace the tracker, so existing picks
            // survive them. Replay(1) keeps one shared tracker so items, selected list and commands
            // all act on the same instance.
            _numberSelectionTrackerStream = _participantMgrStream
                .Select(mgr =>
                    mgr.GetContactSelectionSettingsStream()
                        .WhereNotNull()
                        .Take(1)
                        .Select(settings => new NumberSelectionTracker(settings))
                )
                .Switch()
                .Replay(1);

            LoadMore = CreateDisposableCommand<Unit>(() => RxExtensions.EmptyFromAction(_contactListSource.NextPage));

            // A null manager means adding participants is not allowed here, and activation reacts
            // to this by navigating back.
            var addingNotPermittedStream = _participantMgrStream
                .Where(participantMgr => participantMgr == null)
                .SelectUnit();

            ApplyChanges = CreateApplyChangesCommand();
            AddRawNumber = CreateAddRawNumberCommand();
            SelectContact = CreateSelectContactCommand();
            UnselectParticipant = CreateUnselectParticipantCommand();
            ToggleNumberSelection = CreateToggleNumberSelectionCommand();
            UnselectContact = CreateUnselectContactCommand();
            var selectedItemsStream = CreateSelectedItemsStream(out _selectedItems);
            var itemsStream = CreateContactItemsStream(out _contactItems);

            this.WhenActivated((CompositeDisposable subscriptions) =>
            {
                // The manager stream must be connected before or together with the tracker stream,
                // since the tracker is derived from it; both connections end when the view
                // deactivates.
                _participantMgrStream.Connect().DisposeWith(subscriptions);
                _numberSelectionTrackerStream.Connect().DisposeWith(subscriptions);
                selectedItemsStream
                    .Subscribe()
                    .DisposeWith(subscriptions);
                itemsStream.Subscribe().DisposeWith(subscriptions);
                addingNotPermittedStream.Subscribe(_ => _navigationService.GoBack()).DisposeWith(subscriptions);

                // The contact list context is rebuilt when the EmailsOnly flag changes or
                // SearchText settles for 300 ms, so fast typing does not re-query each keystroke.
                // Null SearchText is skipped, so nothing is queried until text is set once.
                IObservable<(bool onlyEmails, string searchText)> combineLatest = _participantMgrStream
                    .SwitchMap(mgr => mgr.GetContactSelectionSettingsStream().Select(settings => settings?.Mode == ContactFiltrationMode.EmailsOnly))
                    .DistinctUntilChanged()
                    .CombineLatest(
                        this
                            .WhenValueChanged(vm => vm.SearchText)
                            .WhereNotNull()
                            .Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Main),
                        (onlyEmails, searchText) => (onlyEmails, searchText)
                    );

                combineLatest.Subscribe(data =>
                    {
                        ContactListContext contactListContext = ContactListContext.ConfParticipantContext(data.searchText, data.onlyEmails);
                        contactListSource.SetContext(contactListContext);
                    }).DisposeWith(subscriptions);

                this.WhenValueChanged(vm => vm.SelectedItem)
                    .Select(selectedItem => selectedItem is not null)
                    .DistinctUntilChanged()
                    .ToPropertySollavex(this, vm => vm.NumberSelectionMode)
                    .DisposeWith(subscriptions);

                // The add item shows for any email, or for text that sanitizes to a valid phone
                // number; empty or null text hides it.
                IObservable<bool> enabledStream = this
                    .WhenValueChanged(vm => vm.SearchText)
                    .Select(searchText =>
                    {
                        if (string.IsNullOrEmpty(searchText))
                        {
                            return false;
                        }

                        if (IsEmail(searchText))
                        {
                            return true;
                        }

                        string sanitizedNumber = numberSanitizer.SanitizeNumber(searchText);
                        return numberSanitizer.IsValidPhoneNumber(sanitizedNumber);
                    });

                enabledStream.ToPropertySollavex(this, vm => vm.ShowAddNumberItem).DisposeWith(subscriptions);

                IObservable<string> addItemStream = this.WhenValueChanged(vm => vm.SearchText).WhereNotNull();

                var label = addItemStream
                    .Select(searchText =>
                    {
                        // Emails are shown as typed, numbers in sanitized form, e.g. the label
                        // shows what will be matched.
                        string labelText = IsEmail(searchText) ? searchText : numberSanitizer.SanitizeNumber(searchText);
                        return localizationService.GetString("t_RawAddParticipant/Text", labelText);
                    });
                label.ToPropertySollavex(this, vm => vm.AddNumberItemText).DisposeWith(subscriptions);
            });
        }

        // The check CommunityToolkit.Common's string IsEmail makes.
        private static bool IsEmail(string str) => System.Text.RegularExpressions.Regex.IsMatch(str,
            @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }
}
