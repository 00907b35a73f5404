namespace _talraNo.Data.Network.MyPhone;

/// <summary>
/// Represents addressing type.
/// </summary>
public enum RelativeEndpointType
{
    /// <summary>
    /// Passed to IMyPhoneSession.CreateAbsoluteUri to choose the base; MyPhone is 0.
    /// </summary>
    MyPhone, FQDN
}
