using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
namespace _talraNo.UI;

public sealed class ColorSchemeProvider : ReactiveObject, IDisposable
{
    private readonly CompositeDisposable _subscriptions = new();

    public ColorSchemeProvider(IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager)
    {
        // No connected session falls back to Modern, as does a session whose capabilities ask for
        // the modern scheme.
        var sourceStream = profileRegistry.ConnectedSessionOrNullStream(myPhoneManager)
            .Select(session => session != null ? session.Capabilities.ModernStatusColorScheme ? StatusColorScheme.Modern : StatusColorScheme.Classic : StatusColorScheme.Modern)
            .DistinctUntilChanged()
            .Replay(1);

        sourceStream.Connect().DisposeWith(_subscriptions);

        ColorSchemeStream = sourceStream;

        // ColorScheme follows the same replayed stream, so it always agrees with
        // ColorSchemeStream.
        ColorSchemeStream.ToPropertyEx(this, vm => vm.ColorScheme).DisposeWith(_subscriptions);
    }

    public IObservable<StatusColorScheme> ColorSchemeStream { get; }

    [ObservableAsProperty] public StatusColorScheme ColorScheme { get; }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
