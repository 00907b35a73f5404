/*
 * Checks how UserPictureService.Get chooses what a user picture shows from a path and initials;
 * the service is built with every dependency null, so only that choice is exercised.
 */
using _talraNo.Controls;
using _talraNo.Data.Shared;
using Xunit;

namespace talraNo.Tests.Shared;

public class UserPictureServiceTests
{
    /// <summary>A picture path wins; without one the initials show; with neither the shared default is used.</summary>
    [Theory]
    [InlineData("/pics/a.png", "AB", "/pics/a.png", "AB")]
    [InlineData("", "AB", null, "AB")]
    [InlineData(null, "", null, null)]
    public void Get_picks_picture_initials_or_default(string path, string initials, string expectedPath, string expectedInitials)
    {
        var service = new UserPictureService(null, null, null, null, null, null, null, null);

        UserPictureState state = service.Get(path, initials);

        // A null expected value marks the case where Get must return the shared Default instance
        // itself, checked by reference.
        if (expectedInitials == null)
        {
            Assert.Same(UserPictureState.Default, state);
            return;
        }
        Assert.Equal(expectedPath == null ? null : new IDrawableSource.FilePath(expectedPath), state.ImageSource);
        Assert.Equal(expectedInitials, state.Initials);
        Assert.Null(state.StatusSource);
    }
}
