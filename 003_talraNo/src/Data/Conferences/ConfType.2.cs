namespace _talraNo.Data.Conferences
{
    /// <summary>
    /// Mixed is the third kind beside Audio and WebMeeting.
    /// </summary>
    public enum ConfType
    {
        Audio = 0,
        WebMeeting = 1,
        Mixed = 2
    }
}
