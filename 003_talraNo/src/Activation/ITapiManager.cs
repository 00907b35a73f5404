/*
 * Declares a TAPI connection manager that also runs startup actions and streams connection state.
 */
namespace _talraNo.Activation;

public interface ITapiManager : IStartupActions
{
    IObservable<bool> ConnectionStateStream { get; }
}
