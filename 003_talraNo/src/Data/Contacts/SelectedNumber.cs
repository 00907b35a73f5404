/*
 * Pairs an optional phone number with a voicemail flag.
 */
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Contacts;

public record SelectedNumber(string? Number, bool Vmail);
