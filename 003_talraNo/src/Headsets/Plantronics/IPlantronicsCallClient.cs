/*
 * Adds a stream of headset call events to the call-control commands.
 */
namespace _talraNo.Headsets.Plantronics;

public interface IPlantronicsCallClient : IPlantronicsCallControl
{
    IObservable<PlantronicsCallEvent> CallEventStream { get; }
}
