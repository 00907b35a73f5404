using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.OverrideOfficeHours;
using _talraNo.Data.OverrideOfficeHours.UI;
using Xunit;
using static talraNo.Tests.Colleagues.SignedIn;

namespace talraNo.Tests.Colleagues;

/// <summary>Job 7 against the PBX stand-in: a department's office hours overridden and saved.</summary>
public class OfficeHoursTests
{
    [Fact]
    public async Task OverrideADepartmentAsClosedForTwoHours()
    {
        using var pbx = await StartAsync();
        var service = new OverrideOfficeHoursServiceImpl(null, pbx.Manager);
        var department = (await service.GetDepartments(Profile).FirstAsync().Timeout(Wait)).Single();
        Assert.Equal(OverridingModeType.Default, department.ModeType);

        await service.Save(Profile, new OfficeHoursForwardingRule(department.Id, OverridingDurationType.TwoHours, OverridingModeType.Closed,
            new ICustomDestination.SendBusy())).FirstAsync().Timeout(Wait);

        department = (await service.GetDepartments(Profile).FirstAsync().Timeout(Wait)).Single();
        Assert.Equal(OverridingModeType.Closed, department.ModeType);
        Assert.InRange(department.OverrideExpiresAt - DateTimeOffset.UtcNow, TimeSpan.FromMinutes(119), TimeSpan.FromHours(2));
    }
}
