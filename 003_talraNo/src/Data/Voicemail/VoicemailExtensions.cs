/*
 * Turns a voicemail list item into a download request carrying its id, file name and profile GUID.
 */
using System;
using _talraNo.Data.Voicemail;

namespace _talraNo.Data.Voicemail;

public static class VoicemailExtensions
{
    public static VoicemailDownloadRequest ToDownloadRequest(this VoicemailListItem voicemail)
    {
        // A null item throws ArgumentNullException before any property is read.
        ArgumentNullException.ThrowIfNull(voicemail);
        return new VoicemailDownloadRequest(voicemail.Id, voicemail.FileName, voicemail.ProfileGuid);
    }
}
