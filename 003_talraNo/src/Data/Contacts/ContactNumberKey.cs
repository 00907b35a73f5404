/*
 * Value key for one contact number of a given communication type.
 */
namespace _talraNo.Data.Contacts;

public sealed record ContactNumberKey(string ContactUniqId, string Number, CommunicationType CommunicationType, bool IsVoicemail = false);
