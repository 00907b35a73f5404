using System.Reactive.Linq;

namespace _talraNo.Data.Contacts;

/// <summary>
/// Record equality compares all four members, so one number can have separate keys per
/// communication type and voicemail flag.
/// </summary>
public sealed record ContactNumberKey(string ContactUniqId, string Number, CommunicationType CommunicationType,
	bool IsVoicemail);
