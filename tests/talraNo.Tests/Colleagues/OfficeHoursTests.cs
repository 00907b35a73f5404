using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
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
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>Job 7 against the PBX stand-in: a department's office hours overridden and saved; its prompts.</summary>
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

    /// <summary>
    /// The department prompts on the settings page, from the PBX's REST API (CustomPromptsApiServiceImpl): listed,
    /// a picked file uploaded (then chosen), one deleted once confirmed, one recorded by phone through
    /// PromptDialogFactory's call dialog, as the page answers the interactions.
    /// </summary>
    [Fact]
    public async Task DepartmentPrompts_ListUploadDeleteAndRecordByPhone()
    {
        using var pbx = await Start();
        var ui = pbx.UiSchedulers;
        var service = new OverrideOfficeHoursServiceImpl(new CustomPromptsApiServiceImpl(
            new BaseXapiServiceImpl(new _talraNo.Data.Network.Http.HttpClientCore(), pbx.Manager, pbx.Tokens, pbx.Scheduler)), pbx.Manager);
        var store = Substitute.For<IFileManager>();
        store.GetFileStatusStream(default).ReturnsForAnyArgs(Observable.Return(_talraNo.Data.Util.Wrappers.OperationResult<DownloadFileStatus>.Success(DownloadFileStatus.ReadyForDownloading)));
        RegularExtensionSelectorVm regular = new(pbx.Log, ui, pbx.Registry, pbx.Manager, Substitute.For<IUserPictureService>(),
            Substitute.For<INameFormatService>(), PresenceHarness.Keys, Substitute.For<IContactService>(), Substitute.For<ISettingsService>());
        SystemExtensionSelectorVm system = new(pbx.Log, ui, pbx.Registry, pbx.Manager, Substitute.For<IUserPictureService>(),
            Substitute.For<INameFormatService>(), Substitute.For<IContactService>(), PresenceHarness.Keys, Substitute.For<ISettingsService>());
        var page = new OverrideOfficeHoursSettingsVm(ui, pbx.Log, pbx.Asserts, PresenceHarness.Keys, pbx.Registry, pbx.Manager, service,
            Substitute.For<IPathProvider>(), store, Substitute.For<IExplorerService>(), Substitute.For<INavigationService>(), regular, system);
        using var dialogs = new _talraNo.Controls.PromptDialogFactory(ui, PresenceHarness.Keys, pbx.Log, pbx.Asserts, null, null, pbx.Registry, pbx.Manager, service,
            new _talraNo.Data.Greeting.UI.PromptWizardVm(ui, pbx.Log, pbx.Asserts));
        var wav = Path.Combine(Path.GetTempPath(), $"opening-{Guid.NewGuid():N}.wav");
        File.WriteAllBytes(wav, new byte[64]);
        page.FilePicker.RegisterHandler(ctx => ctx.SetOutput(wav));
        page.ItemDeletionInteraction.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult(true)));
        page.PromptCallDialog.RegisterHandler(async ctx =>
        {
            var dialog = dialogs.CreateOverrideOfficeHoursCallPromptDialogVm();
            await dialog.CallForGreeting.Execute("welcome");
            ctx.SetOutput(new InteractionResult(dialog.ErrorText == null));
        });
        using var active = page.Activator.Activate();
        Task<AnnouncementPromptItem[]> Listed(Func<AnnouncementPromptItem[], bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(50))
            .Select(_ => page.PromptSelector.ItemSource.ToArray()).FirstAsync(until).Timeout(Wait).ToTask();

        await Listed(items => items.Select(item => item.File.FileName).SequenceEqual(["closed.wav", "holiday.wav"]));
        Assert.True((await page.UploadFileCommand.Execute().Timeout(Wait)).IsSuccess());
        await Listed(items => items.Any(item => item.File.FileName == Path.GetFileName(wav) && item.File.IsSelected));
        var holiday = page.PromptSelector.ItemSource.Single(item => item.File.FileName == "holiday.wav").File;
        Assert.True((await page.DeletePromptCommand.Execute(holiday).Timeout(Wait)).IsSuccess());
        await Listed(items => items.Length == 2 && items.All(item => item.File.FileName != "holiday.wav"));
        Assert.True((await ((ReactiveCommand<System.Reactive.Unit, InteractionResult>)page.CallForPromptCommand).Execute().Timeout(Wait)).IsConfirmed);
        File.Delete(wav);
    }
}
