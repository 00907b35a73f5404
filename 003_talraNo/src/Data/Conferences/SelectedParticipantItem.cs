using DynamicData;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shared;
using _talraNo.Data.Util.DebugTools;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace _talraNo.Data.Conferences;

/// <summary>
/// View model for one picked participant, pairing its title and picture; dispose it to end the
/// title and picture streams.
/// </summary>
public sealed class SelectedParticipantItem : ReactiveObject, IDisposable
{
    private readonly InstanceCounter<SelectedParticipantItem>       _counter = new InstanceCounter<SelectedParticipantItem>();
    private readonly CompositeDisposable                            _subscriptions = new CompositeDisposable();

    public SelectedParticipantItem(
        SelectedParticipant                    selectedParticipant,
        IUserPictureService                    userPictureService,
        INameFormatService                     nameFormatService)
    {
        // The counter joins the subscriptions, so disposing the item also disposes the counter.
        _counter.DisposeWith(_subscriptions);

        SelectedParticipant = selectedParticipant;

        // ToPropertyEx backs the Fody-generated getter; the subscription stays live until Dispose.
        userPictureService.GetForContact(selectedParticipant.Contact)
            .ToPropertyEx(this, item => item.UserPicture)
            .DisposeWith(_subscriptions);

        (selectedParticipant.Contact == null
            ? Observable.Return(selectedParticipant.Items[0].Value)
            : nameFormatService.IsFamilyNameFirstStream
                .Select(isFamilyNameFirst => selectedParticipant.Contact.GetDisplayName(isFamilyNameFirst)))
            .ToPropertyEx(this, item => item.Title)
            .DisposeWith(_subscriptions);
    }

    public SelectedParticipant SelectedParticipant { get; }

    [ObservableAsProperty]
    public string Title { get; }
    
    [ObservableAsProperty] 
    public UserPictureState UserPicture { get; }

    public void Dispose() => _subscriptions.Dispose();
}
