/*
 * Wraps one call history record as a reactive row view-model. The constructor copies the record's
 * fixed fields, then derives Name, UserPicture and CanEditContact from the supplied streams as
 * ReactiveUI output properties. It also builds a call menu and a chat context menu, each fed by
 * streams of the item's own contact, number and, for calls, name. Every subscription and menu
 * activation is added to one composite disposable, so Dispose tears them all down together.
 * CanEditContact is false when the record has no contact; otherwise it follows whether that
 * contact can be modified under the current phonebook permission.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Serilog;
using Serilog.Events;
using Action = System.Action;

namespace _talraNo.Data.CallHistory;

public sealed class CallHistoryItem : ReactiveObject, IDisposable
{
    private readonly InstanceCounter<CallHistoryItem> _counter = new();
    private readonly CompositeDisposable _subscriptions = new();

    public CallHistoryItem(
        string profileGuid,
        ILocalizationService localizationService,
        IUserPictureService userPictureService,
        CallHistoryRecord recent,
        CommunicationMenuFactory communicationMenuFactory,
        IObservable<bool> isFamilyNameFirstStream,
        IObservable<bool> canModifyCompanyPhonebookStream,
        string myExtension)
    {
        Id = recent.Id;
        Number = recent.PartyNumber;
        StartTime = recent.StartTime;
        // A record without a computed duration becomes an empty string, so Duration is never null.
        Duration = recent.Duration ?? String.Empty;
        Type = recent.Type;
        Contact = recent.PartyContact;

        // Name is recomputed each time the family-name-first setting emits.
        isFamilyNameFirstStream
            .Select(
                familyNameFirst =>
                {
                    var nameOrEmptyStr = DidNumberTools.GetDisplayName(localizationService, recent.PartyNumber, recent.PartyName, recent.PartyContact, familyNameFirst);
                    // When the best display name is just the number itself, Name is empty rather
                    // than repeating Number.
                    return nameOrEmptyStr != Number ? nameOrEmptyStr : String.Empty;
                })
            .ToPropertyEx(this, item => item.Name)
            .DisposeWith(_subscriptions);

        UserPictureServiceExt.GetForContact(userPictureService, Contact)
            .ToPropertyEx(this, item => item.UserPicture)
            .DisposeWith(_subscriptions);

        (Contact != null ? canModifyCompanyPhonebookStream
               .Select(Contact.CanModify)
               .DistinctUntilChanged() : Observable.Return(false))
            .ToPropertyEx(this, item => item.CanEditContact)
            .DisposeWith(_subscriptions);

        // Contact and Number have no setters, so their streams carry the construction values,
        // while Name follows the name-order setting. Replay(1).RefCount shares one upstream
        // subscription among the menu's subscribers and gives late subscribers the latest context.
        IObservable<CallContextCommunicationSource> callCtxStream = CallContextCommunicationSource.Create(
                this.WhenValueChanged(item => item.Contact),
                this.WhenValueChanged(item => item.Number),
                this.WhenValueChanged(item => item.Name),
                myExtension)
            .Replay(1)
            .RefCount();
        this.CallMenuVm = communicationMenuFactory.Create(callCtxStream);
        // The menu is activated here, not by a view, so it is live from construction until the
        // item is disposed.
        this.CallMenuVm.Activator.Activate().DisposeWith(_subscriptions);

        // Same sharing as the call context, but without Name.
        IObservable<ChatContextCommunicationSource> chatCtxStream = ChatContextCommunicationSource.Create(
                this.WhenValueChanged(item => item.Contact),
                this.WhenValueChanged(item => item.Number),
                myExtension)
            .Replay(1)
            .RefCount();
        this.ChatContextMenuVm = communicationMenuFactory.Create(chatCtxStream);
        this.ChatContextMenuVm.Activator.Activate().DisposeWith(_subscriptions);

        _counter.DisposeWith(_subscriptions);
    }

    public int Id { get; }

    /// <summary>
    /// ReactiveUI.Fody weaves the helper that ToPropertyEx assigns; the value stays default until
    /// the first emission.
    /// </summary>
    [ObservableAsProperty]
    public string Name { get; }

    [ObservableAsProperty]
    public UserPictureState UserPicture { get; }

    public string Number { get; }

    public string StartTime { get; }

    public string Duration { get; }

    public CallHistoryRecordType Type { get; }

    [ObservableAsProperty]
    public bool CanEditContact { get; }

    public Contact Contact { get; }

    public CallMenuVm CallMenuVm { get; }

    public ChatContextMenuVm ChatContextMenuVm { get; }

    public void Dispose()
    {
        // Disposing the composite releases every property helper, both menu activations and the
        // counter; a repeated Dispose does nothing more.
        _subscriptions.Dispose();
    }
}
