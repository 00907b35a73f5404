namespace _BRIVOLIA.Vce.Bindings {

/// <summary>
/// How the engine rates a call's media quality.
/// </summary>
public enum QualityRating {
  eQRNone,
  eQRPoor,
  eQRAverage,
  eQRGood
}

}
