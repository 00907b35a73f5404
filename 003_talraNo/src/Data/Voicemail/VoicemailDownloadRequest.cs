/*
 * Record holding the id, file name and profile GUID needed to download a voicemail.
 */
namespace _talraNo.Data.Voicemail;

public record VoicemailDownloadRequest(int Id, string FileName, string ProfileGuid);
