/*
 * Declares auto-startup control through streams for whether the status can change and what it is,
 * plus an async setter.
 */
using System.Threading.Tasks;

namespace _talraNo.Data.Settings;

public interface IAutoStartupService
{
    IObservable<bool> CanChangeStatusStream { get; }
    IObservable<bool> CurrentStatusStream { get; }

    Task SetStatusAsync(bool status);
}
