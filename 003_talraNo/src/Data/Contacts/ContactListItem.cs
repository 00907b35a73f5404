/*
 * Row view model for one contact in a list. The constructor turns the contact and several input
 * streams into observable properties for display name, picture, number with status, and edit
 * permission. It also builds the call and chat menus and, when a selection tracker is given, keeps
 * the tracker in step with the row's selection. A caller-supplied selector picks the shown number.
 * Every subscription and activation goes into one composite disposable, so Dispose tears down the
 * whole row.
 */
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Util;
using _talraNo.Data.Extensions;
using _talraNo.Data.Shared;
using _talraNo.UI;
using _talraNo.Data.Util.DebugTools;
using System;
using System.ComponentModel;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using System.Reactive;
using System.Reactive.Concurrency;

namespace _talraNo.Data.Contacts;

public sealed class ContactListItem: ReactiveObject, IDisposable
{
    /// <summary>
    /// Holds every subscription, the instance counter and both menu activations, so one Dispose
    /// releases them all.
    /// </summary>
    private readonly CompositeDisposable      _subscriptions   = new CompositeDisposable();
    private readonly InstanceCounter<ContactListItem> _instanceCounter = new InstanceCounter<ContactListItem>();
    
    private readonly ISelectionTracker<ContactListItem>? _selectionTracker;

    public string Id { get; }

    [ObservableAsProperty]
    public string? DisplayName { get; }

    [ObservableAsProperty]
    public UserPictureState UserPicture { get; } = null!;

    [ObservableAsProperty]
    public string NumberAndStatus { get; } = string.Empty;
    
    public string Number { get; } = string.Empty;
    
    public bool CanCopyNumber { get; }
    
    public bool CanEditBeforeCall { get; }

    [ObservableAsProperty]
    public bool CanEdit { get; }

    public Data.Contacts.Contact ContactCardArgument { get; }

    [ReactiveUI.Fody.Helpers.Reactive]
    public bool? IsSelected { get; set; }
    
    public ICommand Select { get; }

    private readonly string _companyPhonebookName = string.Empty;
    
    private readonly UserPictureState _notificationState;
    private readonly string           _contactCardDepartment;
    private readonly bool             _contactCardIsPortrait;

    /// <summary>
    /// Takes the first non-email item, or else the first item. With an email followed by a mobile
    /// entry, the mobile value is shown, copyable and editable. With only an email, the email is
    /// shown, and it can be neither copied nor edited. With no items, the result is an empty string
    /// with both flags false.
    /// </summary>
    public static SelectedDisplayNumber DefaultNumberSelector(Contact contact)
    {
        var number = contact.CommunicationItems.FirstOrDefault(ci => ci.Type != CommunicationType.Email) ??
                     contact.CommunicationItems.ElementAtOrDefault(0);
        
        var numberString = number?.Value ?? string.Empty;
        
        var canCopy = !string.IsNullOrEmpty(number?.Value) && number.Type != CommunicationType.Email;
        
        var canEdit = !string.IsNullOrEmpty(number?.Value) &&
                      number.Type is CommunicationType.Extension or CommunicationType.Business or CommunicationType.Business2 or CommunicationType.Home or CommunicationType.Home2 or CommunicationType.Mobile or CommunicationType.Mobile2 or CommunicationType.Other;

        return new SelectedDisplayNumber(numberString, canCopy, canEdit);
    }

    /// <summary>
    /// Three SMS numbers produce the localized text built from the first number and the count 2.
    /// One number is shown as it is, and none gives an empty string.
    /// </summary>
    public static SelectedDisplayNumber SmsNumberSelector(Contact contact, ILocalizationService localizationService)
    {
        var numbers = contact.GetSmsCommunicationItems();

        if (numbers.Count > 1)
        {
            return SelectedDisplayNumber.CreateSmsSelected(localizationService.GetString(
                "t_AvailableSmsNumbers/Text",
                numbers[0].Value,
                numbers.Count - 1)); 
        }

        if (numbers.Count == 1)
        {
            return SelectedDisplayNumber.CreateSmsSelected(numbers[0].Value);
        }

        return SelectedDisplayNumber.CreateSmsSelected(string.Empty);
    }

    public ContactListItem(
        Data.Contacts.Contact                     contact,
        ISelectionTracker<ContactListItem>?       selectionTracker,
        IExtensionsService                        extensionsService,
        IUserPictureService                       userPictureService,
        IObservable<bool>                         canModifyCompanyPhonebookStream,
        IObservable<bool>                         isFamilyNameFirstStream,
        Func<Contact, SelectedDisplayNumber>      numberSelector,
        CommunicationMenuFactory communicationMenuFactory)
    {
        Id               = contact.UniqueId;
        ContactCardArgument = contact;
        _instanceCounter.DisposeWith(_subscriptions);
            
        _selectionTracker  = selectionTracker;

        // Without a tracker, IsSelected stays null and no selection changes are forwarded.
        if (_selectionTracker != null)
        {
            // Seeds the value from the tracker so the row starts out matching it.
            IsSelected = _selectionTracker.IsSelected(this);

            // Pushes each value change back to the tracker: null marks the row indeterminate, true
            // selects it, false unselects it.
            this.WhenValueChanged(item => item.IsSelected)
                .Subscribe(isSelected =>
                {
                    if (isSelected == null)
                    {
                        _selectionTracker.Indeterminate(this);
                    }
                    else if (isSelected == true)
                    {
                        _selectionTracker.Select(this);
                    }
                    else
                    {
                        _selectionTracker.Unselect(this);
                    }
                })
                .DisposeWith(_subscriptions);
        }

        // The display name is recomputed whenever the name-order setting emits.
        isFamilyNameFirstStream
            .Select(isFamilyNameFirst => contact.GetDisplayName(isFamilyNameFirst))
            .ToPropertyEx(this, vm => vm.DisplayName)
            .DisposeWith(_subscriptions);

        // Replay(1) with RefCount shares one picture subscription between the two properties
        // below, and a late subscriber still gets the latest picture.
        var userPictureStream = userPictureService.GetForContact(contact).Replay(1).RefCount();
        
        userPictureStream.ToPropertyEx(this, vm => vm.UserPicture)
                   .DisposeWith(_subscriptions);

        var number = numberSelector(contact);
        
        // Appends the extension status when the picture carries one. For example, number 201 with
        // status Away gives "201, Away".
        userPictureStream
            .Select(userPicture => userPicture.StatusSource is IStatusImageSource.ExtStatus extStatus
                ? number.Number + ", " + extStatus.Status.Message.Status
                : number.Number)
            .ToPropertyEx(this, vm => vm.NumberAndStatus)
            .DisposeWith(_subscriptions);

        Number        = number.Number;
        CanCopyNumber = number.CanCopy;
        CanEditBeforeCall = number.CanEditBeforeCall;
        // Edit permission follows the company phonebook stream through the contact's own CanModify
        // check.
        canModifyCompanyPhonebookStream.Select(contact.CanModify)
            .ToPropertyEx(this, item => item.CanEdit)
            .DisposeWith(_subscriptions);
        
        CallMenuVm = communicationMenuFactory.Create(CallContextCommunicationSource.Create(extensionsService, contact));
        // The menus are activated here and deactivated when the subscriptions are disposed.
        CallMenuVm.Activator.Activate().DisposeWith(_subscriptions);

        ChatContextMenuVm = communicationMenuFactory.Create(Observable.Return(ChatContextCommunicationSource.Create(contact, contact.ExtensionInfo?.IsMe == true)));
        ChatContextMenuVm.Activator.Activate().DisposeWith(_subscriptions);

        // Toggles only a definite selection; an indeterminate (null) value stays null.
        Select = ReactiveCommand.Create(() => { IsSelected = IsSelected is null ? null : !IsSelected.Value; });

    }

    public CallMenuVm CallMenuVm { get; }

    public ChatContextMenuVm ChatContextMenuVm { get; }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
