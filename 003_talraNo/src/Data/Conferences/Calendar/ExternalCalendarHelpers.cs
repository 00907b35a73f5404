using System.Collections.Specialized;
using System.Web;
using _talraNo.Data.Util;

namespace _talraNo.Data.Conferences.Calendar;

/// <summary>
/// Builds links that open a prefilled new-event page in common online calendars.
/// </summary>
public class ExternalCalendarHelpers
{
    public static Uri GetGoogleCalendarUrl(CalendarEventData data)
    {
        UriBuilder builder = new UriBuilder("https://calendar.google.com/calendar/u/0/r/eventedit");

        // Parsing an empty string gives an empty collection whose ToString URL-encodes the values.
        NameValueCollection query = HttpUtility.ParseQueryString(string.Empty);
        query["text"] = ReplaceTagCharsWithUnicode(data.Title);
        query["details"] = ReplaceTagCharsWithUnicode(data.Description);

        string start = DateTimeUtils.FormatGoogleCalendar(data.StartDate);
        string end = DateTimeUtils.FormatGoogleCalendar(data.EndDate);
        // The dates parameter takes start and end joined by a slash.
        query["dates"] = $"{start}/{end}";
        
        builder.Query = query.ToString();
        return builder.Uri;
    }

    /// <summary>
    /// Angle brackets become look-alike modifier letters so the calendar page does not treat title
    /// or description text as markup.
    /// </summary>
    private static string ReplaceTagCharsWithUnicode(string text)
    {
        return text.Replace('<', '˂').Replace('>', '˃');
    }
    
    public static Uri GetOutlookCalendarUrl(CalendarEventData eventData)
    {
        return SetupMicrosoftCalendarEvent("https://outlook.live.com/calendar/0/action/compose", eventData);
    }

    public static Uri GetOffice365CalendarUrl(CalendarEventData eventData)
    {
        return SetupMicrosoftCalendarEvent("https://outlook.office.com/calendar/0/action/compose", eventData);
    }

    /// <summary>
    /// The Outlook and Office 365 pages take the same parameters and differ only in base URL.
    /// </summary>
    private static Uri SetupMicrosoftCalendarEvent(string baseUrl, CalendarEventData data)
    {
        UriBuilder builder = new UriBuilder(baseUrl);
        NameValueCollection query = HttpUtility.ParseQueryString(string.Empty);
        query["subject"] = ReplaceTagCharsWithUnicode(data.Title);
        query["body"] = ReplaceTagCharsWithUnicode(data.Description);
        // The same date format as the Google link is used for these pages.
        query["startdt"] = DateTimeUtils.FormatGoogleCalendar(data.StartDate);
        query["enddt"] = DateTimeUtils.FormatGoogleCalendar(data.EndDate);
        builder.Query = query.ToString();
        return builder.Uri;
    }
}
