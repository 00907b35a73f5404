namespace _BRIVOLIA.Vce.Bindings {

/// <summary>
/// A call's state as the engine reports it; sent as its int value, so the order matches the native one.
/// </summary>
public enum CallStatus {
  eCSInit,
  eCSDialing,
  eCSRinging,
  eCSActive,
  eCSHeldByMe,
  eCSHolding,
  eCSDisconnected
}

}
