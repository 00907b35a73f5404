using System.Reactive;

namespace _talraNo.Activation;
/// <summary>
/// Exposes window activation requests as streams, so subscribers react on their own schedule.
/// </summary>
public interface INotificationManager
{
    IObservable<Unit> BringWindowToFrontStrem { get; }
    IObservable<Unit> NavigateToDialer { get; }

    /// <summary>
    /// Clears what the notifications left on the shell, before the app's services are disposed.
    /// </summary>
    Task ShutdownAsync();
}
