namespace _talraNo.Data.Dialer.UI;
/// <summary>
/// A record, so navigations with equal fields compare equal.
/// </summary>
public sealed record CallNavigation(string Name, string Number, bool Voicemail, bool DialOnly);
