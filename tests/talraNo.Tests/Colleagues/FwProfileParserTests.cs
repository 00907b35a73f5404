using _talraNo.Data.FwProfiles;
using Xunit;

namespace talraNo.Tests.Colleagues;

public class FwProfileParserTests
{
    // The PBX names a colleague's forwarding profile; the status shown comes from its type.
    [Theory]
    [InlineData("Available", FwProfileType.Available)]
    [InlineData("Away", FwProfileType.Away)]
    [InlineData("Out of office", FwProfileType.Dnd)]
    [InlineData("Custom 1", FwProfileType.CustomAvailable)]
    [InlineData("Lunch", FwProfileType.CustomAvailable)]
    [InlineData("Custom 2", FwProfileType.CustomAway)]
    [InlineData("Holiday", null)]
    public void ProfileName_GivesTheStatusType(string name, FwProfileType? type)
    {
        var parser = new FwProfileParserImpl(null);

        Assert.Equal(type, parser.ParseType(name));
        if (type is { } t && name != "Lunch")
            Assert.Equal(name, parser.GetInternalName(t)); // the name sent back when the status is chosen
    }
}
