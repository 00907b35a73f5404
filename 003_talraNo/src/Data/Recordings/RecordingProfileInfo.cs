/*
 * Immutable record naming a recording's owning profile by GUID, domain and extension.
 */
namespace _talraNo.Data.Recordings;

public sealed record RecordingProfileInfo(string Guid, string Domain, string ExtensionNumber);
