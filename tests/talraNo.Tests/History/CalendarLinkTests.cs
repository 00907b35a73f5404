/*
 * Builds each web calendar link for one meeting and parses its query string. The test checks the
 * host, the title and body under each calendar's own keys, and the start and end times converted
 * to UTC. One calendar takes both times in a single "dates" value; the others use startdt and
 * enddt.
 */
using System.Web;
using _talraNo.Data.Conferences.Calendar;
using Xunit;

namespace talraNo.Tests.History;

// Job 6 (add the calendar entry): the web calendars open as links prefilled with the meeting.
public class CalendarLinkTests
{
    /// <summary>
    /// 10:00 and 11:30 at +02:00 are 08:00Z and 09:30Z, the values asserted below. The angle
    /// brackets in the title exercise the replacement checked below.
    /// </summary>
    private static readonly CalendarEventData Meeting = new("Sales <weekly>", "Dial 800, pin 1234",
        new DateTimeOffset(2026, 12, 14, 10, 0, 0, TimeSpan.FromHours(2)),
        new DateTimeOffset(2026, 12, 14, 11, 30, 0, TimeSpan.FromHours(2)));

    [Theory]
    [InlineData("google", "calendar.google.com", "text", "details")]
    [InlineData("outlook", "outlook.live.com", "subject", "body")]
    [InlineData("m365", "outlook.office.com", "subject", "body")]
    public void LinkCarriesTitleDetailsAndUtcTimes(string calendar, string host, string titleKey, string bodyKey)
    {
        var uri = calendar switch
        {
            "google" => ExternalCalendarHelpers.GetGoogleCalendarUrl(Meeting),
            "outlook" => ExternalCalendarHelpers.GetOutlookCalendarUrl(Meeting),
            _ => ExternalCalendarHelpers.GetOffice365CalendarUrl(Meeting)
        };
        // ParseQueryString undoes percent-encoding, so the assertions compare plain text.
        var query = HttpUtility.ParseQueryString(uri.Query);

        Assert.Equal(host, uri.Host);
        // Angle brackets would be read as markup by the calendar page.
        Assert.Equal("Sales ˂weekly˃", query[titleKey]);
        Assert.Equal("Dial 800, pin 1234", query[bodyKey]);
        if (calendar == "google")
            Assert.Equal("20261214T080000Z/20261214T093000Z", query["dates"]);
        else
            Assert.Equal(("20261214T080000Z", "20261214T093000Z"), (query["startdt"], query["enddt"]));
    }
}
