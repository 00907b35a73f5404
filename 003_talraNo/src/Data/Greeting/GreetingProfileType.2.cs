namespace _talraNo.Data.Greeting
{
    /// <summary>
    /// Default is zero; the two custom kinds come after the fixed statuses.
    /// </summary>
    public enum GreetingProfileType
    {
        Default = 0,
        Available = 1,
        Away = 2,
        Dnd = 3,
        CustomAvailable = 4,
        CustomAway = 5
    }
}
