namespace _BRIVOLIA.Vce.Bindings {

/// <summary>
/// How Line.BargeIn joins another call: speaking to both parties, listening only, or speaking to
/// the local party only. Sent as its int value, so the order matches the native one.
/// </summary>
public enum BargeInType {
  BARGE_IN,
  LISTEN,
  WHISPER
}

}
