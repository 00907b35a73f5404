using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Controls.ExtensionSelectors;
using _talraNo.Data.Contacts;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.OverrideOfficeHours;
using _talraNo.Data.OverrideOfficeHours.UI;
using IProfileRegistry = _talraNo.Data.Profiles.IProfileRegistry;
using ProfileRecord = _talraNo.Data.Profiles.Profile;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Xapi;
using _talraNo.Platform;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Presence;
using Xunit;
using talraNo.Tests.Presence;
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>Job 7 against the PBX stand-in: a department's office hours overridden and saved.</summary>
public class OfficeHoursTests
{
    [Fact]
    public async Task OverrideADepartmentAsClosedForTwoHours()
    {
        using var pbx = await Start();
        var service = new OverrideOfficeHoursServiceImpl(null, pbx.Manager);
        var department = (await service.GetDepartments(pbx.Profile).FirstAsync().Timeout(Wait)).Single();
        Assert.Equal(OverridingModeType.Default, department.ModeType);

        await service.Save(pbx.Profile, new OfficeHoursForwardingRule(department.Id, OverridingDurationType.TwoHours, OverridingModeType.Closed,
            new ICustomDestination.SendBusy())).FirstAsync().Timeout(Wait);

        department = (await service.GetDepartments(pbx.Profile).FirstAsync().Timeout(Wait)).Single();
        Assert.Equal(OverridingModeType.Closed, department.ModeType);
        Assert.InRange(department.OverrideExpiresAt - DateTimeOffset.UtcNow, TimeSpan.FromMinutes(119), TimeSpan.FromHours(2));
    }

    [Fact]
    public async Task TheSettingsPage_PutsTheDepartmentOnBreakForADay()
    {
        using var pbx = await Start();
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(System.Reactive.Concurrency.Scheduler.Default);
        var profiles = Substitute.For<IProfileRegistry>();
        profiles.GetActiveProfileStream().Returns(Observable.Return(
            new ProfileRecord(pbx.Profile, "me", "100", null, null, null, null, null, 0, null, default, null, null, true, null, null)));
        RegularExtensionSelectorVm regular = new(pbx.Log, schedulers, profiles, pbx.Manager, Substitute.For<IUserPictureService>(),
            Substitute.For<INameFormatService>(), PresenceHarness.Keys, Substitute.For<IContactService>(), Substitute.For<ISettingsService>());
        SystemExtensionSelectorVm system = new(pbx.Log, schedulers, profiles, pbx.Manager, Substitute.For<IUserPictureService>(),
            Substitute.For<INameFormatService>(), Substitute.For<IContactService>(), PresenceHarness.Keys, Substitute.For<ISettingsService>());
        var service = new OverrideOfficeHoursServiceImpl(Substitute.For<ICustomPromptsApiService>(), pbx.Manager);
        var page = new OverrideOfficeHoursSettingsVm(schedulers, pbx.Log, pbx.Asserts, PresenceHarness.Keys, profiles, pbx.Manager, service,
            Substitute.For<IPathProvider>(), Substitute.For<IFileManager>(), Substitute.For<IExplorerService>(),
            Substitute.For<INavigationService>(), regular, system);
        using var active = page.Activator.Activate();

        await Until(page.DepartmentSelector.WhenAnyValue(s => s.SelectedItem), item => item?.Name == "Sales"); // the main group
        page.ModeSelector.SelectedItem = page.ModeSelector.ItemSource.Single(m => m.Type == OverridingModeType.Break);
        page.DurationSelector.SelectedItem = page.DurationSelector.ItemSource.Single(d => d.Type == OverridingDurationType.OneDay);
        Assert.True((await page.SaveCommand.Execute().Timeout(Wait)).IsSuccess());

        var department = (await service.GetDepartments(pbx.Profile).FirstAsync().Timeout(Wait)).Single();
        Assert.Equal(OverridingModeType.Break, department.ModeType);
        Assert.InRange(department.OverrideExpiresAt - DateTimeOffset.UtcNow, TimeSpan.FromHours(23.9), TimeSpan.FromDays(1));
    }
}
