namespace _talraNo.Data.CallForwarding.Models
{
    /// <summary>
    /// Identifies the extension being edited together with its profile and mobile number.
    /// </summary>
    public sealed record CallForwardingCurrentExtensionInfo(string ProfileGuid, string Extension, string MobileNumber)
    {
    }
}
