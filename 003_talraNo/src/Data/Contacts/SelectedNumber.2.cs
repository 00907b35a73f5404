namespace _talraNo.Data.Contacts;

/// <summary>
/// Vmail marks a voicemail number.
/// </summary>
public record SelectedNumber(string Number, bool Vmail);
