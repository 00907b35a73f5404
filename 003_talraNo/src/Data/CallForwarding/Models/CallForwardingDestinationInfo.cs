namespace _talraNo.Data.CallForwarding.Models
{
    /// <summary>
    /// One selectable forwarding target: its kind and the name shown for it.
    /// </summary>
    public sealed record CallForwardingDestinationInfo(Enums.CallForwardingDestinationType Type, string DisplayName)
    {
    }
}
