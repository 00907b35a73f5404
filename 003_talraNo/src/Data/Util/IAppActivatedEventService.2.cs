/*
 * Declares a stream of the latest protocol activation event.
 */
using System.Reactive.Linq;
using _talraNo.Logic;
using Windows.ApplicationModel.Activation;

namespace _talraNo.Data.Util;

public interface IAppActivatedEventService
{
    IObservable<IAppActivationEvent> LastProtocolEventStream { get; }
}
