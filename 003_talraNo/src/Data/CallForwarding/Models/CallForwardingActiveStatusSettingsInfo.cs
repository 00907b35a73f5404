using _talraNo.Data.CallForwarding.Enums;

namespace _talraNo.Data.CallForwarding.Models
{
    /// <summary>
    /// Settings that apply while a forwarding status is active; internal and external destinations
    /// are held separately for the no-answer and busy-or-unregistered cases.
    /// </summary>
    public sealed record CallForwardingActiveStatusSettingsInfo(
      int NoAnswerTimeout,
      string NoAnswerInternalDestination,
      string NoAnswerExternalDestination,
      string BusyOrUnregisteredInternalDestination,
      string BusyOrUnregisteredExternalDestination,
      bool EnableMobileRinging,
      bool AcceptMultipleCalls)
    {
    }
}
