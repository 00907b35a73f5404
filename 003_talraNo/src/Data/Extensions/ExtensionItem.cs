using System.Diagnostics.CodeAnalysis;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Extensions.Helpers;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Data.Util.DynamicDataExt;
using _talraNo.Data.Util.DynamicDataExt.UpdatableAdapter;

namespace _talraNo.Data.Extensions;

/// <summary>
/// Wraps one extension for list display; Update pushes new snapshots and every derived property
/// follows them until Dispose.
/// </summary>
public sealed class ExtensionItem : ReactiveObject, IDisposableExt
{
    private readonly InstanceCounter<ExtensionItem> _counter = new();
    private readonly BehaviorSubject<Network.MyPhone.State.Extension> _extSubj;
    private readonly CompositeDisposable _subscriptions = new();
    private readonly bool _isMyExtension;

    public ExtensionItem(string profileGuid,
        Network.MyPhone.State.Extension extension,
        string myNumber,
        IUserPictureService userPictureService,
        IExtensionsService extensionService,
        IObservable<(string CustomName1, string CustomName2)> fwProfileNamesStream,
        IObservable<bool> isFamilyNameFirstStream,
        CommunicationMenuFactory communicationMenuFactory)
    {
        // Ties the instance counter's lifetime to this item so it ends with Dispose.
        _counter.DisposeWith(_subscriptions);

        // Computed once at construction; later updates to the extension never change whether it is
        // the user's own or a bridge.
        var isMyExtension = _isMyExtension = myNumber == extension.FullNumber;
        var isBridge = extension.IsBridge;

        ProfileGuid = profileGuid;
        Number = extension.FullNumber;
        Key = extension.UniqueId;
        FirstName = extension.FirstName;
        LastName = extension.LastName;

        _extSubj = new BehaviorSubject<Network.MyPhone.State.Extension>(extension);

        // The code sets the Name property to be a formatted version of the extension's first and last name.
        _extSubj
            .Select(ext => new { ext.FirstName, ext.LastName })
            .DistinctUntilChanged()
            .CombineLatest(isFamilyNameFirstStream, (name, isFamilyNameFirst) =>
                Contacts.Name.FormatName(isFamilyNameFirst, name.FirstName, name.LastName))
            .ToPropertyEx(this, item => item.Name)
            .DisposeWith(_subscriptions);

        // The number beside the formatted name: the team panel's call and voicemail parameter and its queue label.
        this.WhenAnyValue(item => item.Name)
            .Select(name => (Number, name))
            .ToPropertyEx(this, item => item.NumberNameTuple)
            .DisposeWith(_subscriptions);
        this.WhenAnyValue(item => item.Name)
            .Select(name => $"{name} ({Number})")
            .ToPropertyEx(this, item => item.NameWithExtension)
            .DisposeWith(_subscriptions);

        // The code sets the StatusText property to the current status of the extension.
        fwProfileNamesStream.SwitchMap(fwProfileNames => _extSubj.Select(ext =>
                extensionService.GetExtStatusText(ext.FwProfileType, ext.IsBusy, ext.IsRegistered, ext.IsRinging,
                    ext.CustomStatusText, ext.FwProfileName, fwProfileNames.CustomName1, fwProfileNames.CustomName2)))
            .ToPropertyEx(this, item => item.StatusText)
            .DisposeWith(_subscriptions);

        // The search fields the team filters read (ExtensionItemHelper) follow each snapshot, set at once: the open
        // lists filter an item as it is made.
        _extSubj.Select(ext => new ExtensionFilterInfo(ext.FirstName, ext.LastName, $"{ext.FirstName} {ext.LastName}",
                $"{ext.LastName} {ext.FirstName}", ext.FullNumber, ext.MobileNumber, ext.Email, ext.IsRegistered, ext.IsBusy, ext.BridgeInfo))
            .ToPropertyEx(this, item => item.FilterInfo, scheduler: ImmediateScheduler.Instance)
            .DisposeWith(_subscriptions);

        // The IsFavorite property is a binding to the IsFavorite property of the underlying Extension.
        var isFavorite = _extSubj.Select(ext => ext.IsFavorite).DistinctUntilChanged().Replay(1).RefCount();
        // Replay(1).RefCount shares one DistinctUntilChanged pipeline among the three favorite
        // properties instead of running it three times.
        isFavorite.ToPropertyEx(this, item => item.IsFavorite).DisposeWith(_subscriptions);

        // The CanAddToFavorites property is a computed property that determines whether the extension can be added to the favorites, only if it is not a favorite, not my own extension and not a bridge.
        isFavorite.Select(isFavorite => !isFavorite && !isMyExtension && !isBridge)
            .ToPropertyEx(this, item => item.CanAddToFavorites)
            .DisposeWith(_subscriptions);

        // The CanRemoveFromFavorites property is a computed property that determines whether the extension can be removed from the favorites, only if it is a favorite and not my own extension.
        isFavorite.Select(isFavorite => isFavorite && !isMyExtension)
            .ToPropertyEx(this, item => item.CanRemoveFromFavorites)
            .DisposeWith(_subscriptions);

        // The UserPicture property is a computed property that is determined by the user picture service for the extension.
        userPictureService.GetForExtension(ProfileGuid, _extSubj)
            .ToPropertyEx(this, item => item.UserPicture)
            .DisposeWith(_subscriptions);

        // Depends on Name through WhenValueChanged, so Name's subscription above must already be
        // wired before this runs.
        var ctx = _extSubj
            .CombineLatest(this.WhenValueChanged(item => item.Name), (contact, name) =>
                contact == null
                    ? CallContextCommunicationSource.Empty()
                    : CallContextCommunicationSource.Create(contact, myNumber, name))
            .Replay(1)
            .RefCount();

        // Chat context ignores the formatted name and is rebuilt from each extension snapshot
        // alone.
        var chatCtx = _extSubj
            .Select(ext => ChatContextCommunicationSource.Create(ext, myNumber))
            .Replay(1)
            .RefCount();


        CallMenuVm = communicationMenuFactory.Create(ctx);
        // Menus are activated immediately and deactivated together with the item's other
        // subscriptions.
        CallMenuVm.Activator.Activate().DisposeWith(_subscriptions);

        ChatContextMenuVm = communicationMenuFactory.Create(chatCtx);
        ChatContextMenuVm.Activator.Activate().DisposeWith(_subscriptions);
    }

    public string ProfileGuid { get; }
    public UniqueExtensionId Key { get; }
    public string FirstName { get; private set; }
    public string LastName { get; private set; }

#pragma warning disable CS8618
    [ObservableAsProperty] public string Name { get; }
    [ObservableAsProperty] public UserPictureState UserPicture { get; }
    [ObservableAsProperty] public (string Number, string Name) NumberNameTuple { get; }
    [ObservableAsProperty] public string NameWithExtension { get; }
#pragma warning restore CS8618

    public string Number { get; }

    /// <summary>The extension's own call in the latest snapshot (the team pages' call actions); null when it has none.</summary>
    public Panel.ACallId? DisplayConnectionId => _extSubj.Value.Connection is { } connection ? Panel.ACall.GetId(connection) : null;

#pragma warning disable CS8618
    [ObservableAsProperty] public string StatusText { get; }
    [ObservableAsProperty] public bool IsFavorite { get; }
    [ObservableAsProperty] public ExtensionFilterInfo FilterInfo { get; }
    [ObservableAsProperty] public bool CanAddToFavorites { get; }
    [ObservableAsProperty] public bool CanRemoveFromFavorites { get; }
#pragma warning restore CS8618

    public CallMenuVm CallMenuVm { get; }
    public ChatContextMenuVm ChatContextMenuVm { get; }


    public void Update(Network.MyPhone.State.Extension value)
    {
        // Throws once disposed, since the subscriptions feeding the properties are already gone
        // and the subject would push to nothing.
        ObjectDisposedException.ThrowIf(IsDisposed, nameof(ExtensionItem));
        // Plain fields are refreshed before the subject emits, so handlers reacting to the new
        // snapshot see matching FirstName and LastName.
        UpdateFirstLastNameFields(value);
        _extSubj.OnNext(value);
    }

    private void UpdateFirstLastNameFields(Network.MyPhone.State.Extension value)
    {
        FirstName = value.FirstName;
        LastName = value.LastName;
    }

    /// <summary>
    /// The reason is ignored; this behaves exactly like Dispose().
    /// </summary>
    public void Dispose(string reason) => Dispose();

    public bool IsDisposed { get; private set; }

    public void Dispose()
    {
        _subscriptions.Dispose();
        // The subject itself is not disposed; only the subscriptions are released.
        IsDisposed = true;
    }

    /// <summary>The contact card's contact for the latest snapshot (it stands in no phone book).</summary>
    public Contact CreateFakeContact() => Contact.CreateNewContact(_extSubj.Value, _isMyExtension, ProfileGuid);

    public override string ToString()=> $"{Number} {FirstName} {LastName}";
}
