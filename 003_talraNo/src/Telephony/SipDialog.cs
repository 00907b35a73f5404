namespace _talraNo.Telephony;

/// <summary>
/// Value equality covers all three strings, so two dialogs match only when pickup info and both
/// party fields agree.
/// </summary>
public sealed record SipDialog(string PickupInfo, string OtherPartyCid, string OtherPartyCn)
{
}
