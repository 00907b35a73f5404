using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.UI;

public sealed class DialogManager : IDialogManager
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IDialerModel _dialerModel;

    public DialogManager(ISchedulerProvider schedulerProvider, IProfileRegistry profileRegistry, IDialerModel dialerModel)
    {
        _schedulerProvider = schedulerProvider;
        _profileRegistry = profileRegistry;
        _dialerModel = dialerModel;
        // Subscribing at once keeps the shared stream connected for the life of this manager, so
        // later subscribers join a running stream.
        CloseDialogStream = GetCloseDialogStream();
        CloseDialogStream.Subscribe();
    }

    public IObservable<Unit> CloseDialogStream { get; }

    private IObservable<Unit> GetCloseDialogStream()
    {
        // Switching between profiles with the same Guid, or between two null profiles, does not
        // close dialogs.
        var profileChanged =
            _profileRegistry.GetActiveProfileStream()
                .Select(currentProfile => currentProfile?.Guid)
                .DistinctUntilChanged()
                .SelectUnit();
        // An empty call list never closes dialogs; a non-empty one does only when its call Id
        // sequence hash changes.
        var callListChanged =
            _dialerModel.CallsItemsStream
                .Where(calls => calls.Any())
                .SelectSequenceHashCode(call => call.Id)
                .DistinctUntilChanged()
                .SelectUnit();

        return profileChanged
            .Merge(callListChanged)
            .ObserveOn(_schedulerProvider.Main)
            .Publish()
            .RefCount()
            ;
    }
}
