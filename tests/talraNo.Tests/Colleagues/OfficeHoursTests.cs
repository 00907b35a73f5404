using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Controls;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.OverrideOfficeHours;
using _talraNo.Data.OverrideOfficeHours.UI;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Calls;
using Xunit;
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// Job 7 against the PBX stand-in: a department's office hours overridden and saved; its prompts. The office-hours service
/// and the settings page (OverrideOfficeHoursSettingsVm, with its extension selectors, its REST API prompts and the local
/// prompts folder) are made by App's container, signed in on App's login page (CallsHarness, which doubles navigation: WinUI's
/// Frame). Doubles: Windows only — Explorer, the Downloads folder (shell32).
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class OfficeHoursTests : IDisposable
{
    private readonly string _downloads = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(_downloads, true);

    private Task<CallsHarness> Ready()
    {
        var folders = Substitute.For<ISpecialFolderService>();
        folders.GetPath(default).ReturnsForAnyArgs(OperationResult<string>.Success(_downloads));
        return CallsHarness.Ready(s => s.AddSingleton(folders).AddSingleton(Substitute.For<IExplorerService>()));
    }

    // The page's prompt list, once it passes the check.
    private static Task<AnnouncementPromptItem[]> Listed(OverrideOfficeHoursSettingsVm page, Func<AnnouncementPromptItem[], bool> until) =>
        Observable.Interval(TimeSpan.FromMilliseconds(50)).Select(_ => page.PromptSelector.ItemSource.ToArray()).FirstAsync(until).Timeout(Wait).ToTask();

    [Fact]
    public async Task OverrideADepartmentAsClosedForTwoHours()
    {
        using var app = await Ready();
        var service = app.Get<IOverrideOfficeHoursService>();
        var department = (await service.GetDepartments(app.Profile.Guid).FirstAsync().Timeout(Wait)).Single();
        Assert.Equal(OverridingModeType.Default, department.ModeType);

        await service.Save(app.Profile.Guid, new OfficeHoursForwardingRule(department.Id, OverridingDurationType.TwoHours, OverridingModeType.Closed,
            new ICustomDestination.SendBusy())).FirstAsync().Timeout(Wait);

        department = (await service.GetDepartments(app.Profile.Guid).FirstAsync().Timeout(Wait)).Single();
        Assert.Equal(OverridingModeType.Closed, department.ModeType);
        Assert.InRange(department.OverrideExpiresAt - DateTimeOffset.UtcNow, TimeSpan.FromMinutes(119), TimeSpan.FromHours(2));
    }

    [Fact]
    public async Task TheSettingsPage_PutsTheDepartmentOnBreakForADay()
    {
        using var app = await Ready();
        var page = app.Get<OverrideOfficeHoursSettingsVm>();
        using var active = page.Activator.Activate();

        await Until(page.DepartmentSelector.WhenAnyValue(s => s.SelectedItem), item => item?.Name == "Sales"); // the main group
        // The page has loaded its prompts too before it goes: prompt items made while it goes (AnnouncementPromptItem follows the
        // page's prompt list from its constructor) start the list again, whose request then fails on the disposed app and
        // ends the test host through the disposed page's error subject (an app fault, reported).
        await Listed(page, items => items.Length == 2);
        page.ModeSelector.SelectedItem = page.ModeSelector.ItemSource.Single(m => m.Type == OverridingModeType.Break);
        page.DurationSelector.SelectedItem = page.DurationSelector.ItemSource.Single(d => d.Type == OverridingDurationType.OneDay);
        Assert.True((await page.SaveCommand.Execute().Timeout(Wait)).IsSuccess());

        var department = (await app.Get<IOverrideOfficeHoursService>().GetDepartments(app.Profile.Guid).FirstAsync().Timeout(Wait)).Single();
        Assert.Equal(OverridingModeType.Break, department.ModeType);
        Assert.InRange(department.OverrideExpiresAt - DateTimeOffset.UtcNow, TimeSpan.FromHours(23.9), TimeSpan.FromDays(1));
    }

    /// <summary>
    /// The department prompts on the settings page, from the PBX's REST API (CustomPromptsApiServiceImpl): listed,
    /// a picked file uploaded (then chosen), one deleted once confirmed, one recorded by phone through the call dialog
    /// of the IPromptDialogFactory App's container gives the dialog's scope, as the page answers the interactions.
    /// </summary>
    [Fact]
    public async Task DepartmentPrompts_ListUploadDeleteAndRecordByPhone()
    {
        using var app = await Ready();
        var page = app.Get<OverrideOfficeHoursSettingsVm>();
        var wav = Path.Combine(Path.GetTempPath(), $"opening-{Guid.NewGuid():N}.wav");
        File.WriteAllBytes(wav, new byte[64]);
        page.FilePicker.RegisterHandler(ctx => ctx.SetOutput(wav));
        page.ItemDeletionInteraction.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult(true)));
        page.PromptCallDialog.RegisterHandler(async ctx =>
        {
            // CallPromptDialog: its own scope, its view model from that scope's factory, activated while shown.
            using var scope = app.App.CreateScope();
            var dialog = scope.ServiceProvider.GetRequiredService<IPromptDialogFactory>().CreateOverrideOfficeHoursCallPromptDialogVm();
            using var shown = dialog.Activator.Activate();
            await dialog.CallForGreeting.Execute("welcome");
            ctx.SetOutput(new InteractionResult(dialog.ErrorText == null));
        });
        using var active = page.Activator.Activate();
        Task<AnnouncementPromptItem[]> Listed(Func<AnnouncementPromptItem[], bool> until) => OfficeHoursTests.Listed(page, until);

        await Listed(items => items.Select(item => item.File.FileName).SequenceEqual(["closed.wav", "holiday.wav"]));
        Assert.True((await page.UploadFileCommand.Execute().Timeout(Wait)).IsSuccess());
        await Listed(items => items.Any(item => item.File.FileName == Path.GetFileName(wav) && item.File.IsSelected));
        var holiday = page.PromptSelector.ItemSource.Single(item => item.File.FileName == "holiday.wav").File;
        Assert.True((await page.DeletePromptCommand.Execute(holiday).Timeout(Wait)).IsSuccess());
        var shown = await Listed(items => items.Length == 2 && items.All(item => item.File.FileName != "holiday.wav"));
        Assert.True((await ((ReactiveCommand<System.Reactive.Unit, InteractionResult>)page.CallForPromptCommand).Execute().Timeout(Wait)).IsConfirmed);
        // The page reloads its list after the call (new items); waited for, as in TheSettingsPage_PutsTheDepartmentOnBreakForADay.
        await Listed(items => items.Length == 2 && !items.Intersect(shown).Any());
        File.Delete(wav);
    }
}
