/*
 * Streams whether auto-start can change and its current status; SetStatusAsync sets the status.
 */
namespace _talraNo.Data.Settings;

public interface IAutoStartupService
{
    IObservable<bool> CanChangeStatusStream { get; }

    IObservable<bool> CurrentStatusStream { get; }

    Task SetStatusAsync(bool status);
}
