namespace _talraNo.Data.Conferences.Calendar
{
    /// <summary>
    /// Meeting details shared by the online calendar links and the calendar file.
    /// </summary>
    public record CalendarEventData(string Title, string Description, DateTimeOffset StartDate, DateTimeOffset EndDate)
    {
    }
}
