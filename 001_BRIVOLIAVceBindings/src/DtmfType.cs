namespace _BRIVOLIA.Vce.Bindings {

/// <summary>
/// How Call.SendDtmf sends a tone; only SIP INFO is used.
/// </summary>
public enum DtmfType {
  eDtmfInfo
}

}
