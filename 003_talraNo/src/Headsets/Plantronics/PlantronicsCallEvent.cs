/*
 * Headset call event pairing a Plantronics state with its headset-side call id, plus the on-call
 * state filter.
 */
using System.Diagnostics.CodeAnalysis;

namespace _talraNo.Headsets.Plantronics
{
    public record PlantronicsCallEvent(Interop.Plantronics.CallState State, int Id)
    {
        /// <summary>
        /// Mute, terminate and resume states are excluded, so they are filtered out of the on-call
        /// streams and the state dictionary.
        /// </summary>
        public static bool IsOnCallState(Interop.Plantronics.CallState state)
        {
            return state
                is Interop.Plantronics.CallState.CallState_AcceptCall
                or Interop.Plantronics.CallState.CallState_HoldCall
                or Interop.Plantronics.CallState.CallState_CallInProgress
                or Interop.Plantronics.CallState.CallState_CallRinging
                or Interop.Plantronics.CallState.CallState_CallEnded
                or Interop.Plantronics.CallState.CallState_CallIdle
                or Interop.Plantronics.CallState.CallState_RejectCall;
        }
    }
}
