namespace _talraNo.Data.Voicemail
{
    /// <summary>
    /// Pairs a voicemail Id with the new/read state to apply to it.
    /// </summary>
    public record VoicemailToggleParameters(int Id, bool IsNew);
}
