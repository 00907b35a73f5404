/*
 * Checks Name.FormatName and FormatInitials: family-first puts the last name first after a comma,
 * an empty part drops out with its separator, and initials take each part's first letter, so
 * "(Ana)" gives "A".
 */
using _talraNo.Data.Contacts;
using Xunit;

namespace talraNo.Tests.Contacts;

public class NameTests
{
    [Theory]
    [InlineData(false, "Ana", "Ruiz", "Ana Ruiz", "A R")]
    [InlineData(true, "Ana", "Ruiz", "Ruiz, Ana", "R A")]
    [InlineData(true, "", "Ruiz", "Ruiz", "R")]
    [InlineData(false, "Ana", "", "Ana", "A")]
    [InlineData(false, "(Ana)", "", "(Ana)", "A")]
    public void NameAndInitialsFollowTheFamilyFirstSetting(bool familyFirst, string first, string last, string name, string initials)
    {
        Assert.Equal(name, Name.FormatName(familyFirst, first, last));
        Assert.Equal(initials, Name.FormatInitials(familyFirst, first, last));
    }
}
