using System.Reactive.Linq;
using System.Web;
using _talraNo.Data.Conferences;
using _talraNo.Data.Conferences.Calendar;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using DynamicData.Binding;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 6 (schedule from the template, add the calendar entry, view and join) through ScheduleConfVm and ConferenceVm as
/// App's container makes them (over ConferenceServiceImpl, ICalendarServiceImpl and SystemExtensionRepository), each
/// with the shared view model App's ISharedVmStorage makes and activates (SharedScheduleConfVm, SharedConferenceVm),
/// signed in on the login page to the PBX stand-in (CallsHarness; stubs/pbx/Conferences.cs schedules).
/// Doubles: navigation (CallsHarness's), the launcher and explorer (Windows; the test reads all three), the clipboard,
/// and the file dialogs (the page's interaction handlers).
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class ScheduleConfTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory().FullName;

    [Fact]
    public async Task AudioConferenceWritesAnIcsFileAndIsJoinedByNumberAndPin_WebMeetingOpensTheGoogleCalendarLink()
    {
        var launcher = Substitute.For<IAppLauncher>();
        var explorer = Substitute.For<IExplorerService>();
        explorer.OpenFolderAndSelectFile(default, default).ReturnsForAnyArgs(OperationResult.Success());
        using var app = await CallsHarness.Ready(s => s.AddSingleton(launcher).AddSingleton(explorer).AddSingleton(Substitute.For<IClipboard>()));
        var navigation = app.Navigation;
        var provider = app.App;
        var conferences = provider.GetRequiredService<IConferenceService>();
        var vm = provider.GetRequiredService<ScheduleConfVm>();
        var shared = vm.Shared;
        using var active = vm.Activator.Activate();
        vm.CreateIcsFileDialog.RegisterHandler(ctx => ctx.SetOutput(true));
        vm.SaveIcsFilePicker.RegisterHandler(ctx => ctx.SetOutput(Path.Combine(_dir, ctx.Input + ".ics")));

        var template = await shared.WhenValueChanged(s => s.ConfTemplate).FirstAsync(t => t != null).Timeout(SignInTests.Wait);
        shared.ConfName = "Sales";
        shared.CalendarType = CalendarType.Ics;
        await vm.CreateConference.Execute().DefaultIfEmpty().Timeout(SignInTests.Wait);

        // The audio conference takes the template's pin and joins the list; its calendar file is written and shown.
        var conf = (await conferences.GetConferencesStream(app.Profile.Guid).FirstAsync(l => l.Any(c => c.Name == "Sales")).Timeout(SignInTests.Wait))
            .Single(c => c.Name == "Sales");
        Assert.Equal(template.Schedule.Pin, conf.Pin);
        explorer.Received().OpenFolderAndSelectFile(_dir, "Sales.ics");
        var ics = await File.ReadAllTextAsync(Path.Combine(_dir, "Sales.ics"));
        Assert.Contains("SUMMARY:Sales", ics);
        Assert.Contains($"DTSTART:{shared.StartTime!.Value.UtcDateTime:yyyyMMdd'T'HHmmss}Z", ics);
        // No page to go back to: the list opens with the back stack cleared.
        navigation.Received().NavigateTo("_talraNo.Data.Conferences.UI.ConfListPage", null, true);

        // Viewed from the list (ConfListVm.Open hands these args) and joined: the dialer opens with the
        // conference extension and the pin.
        var confVm = provider.GetRequiredService<ConferenceVm>();
        using (confVm.Activator.Activate())
        {
            confVm.Shared.Args = new ConferencePageArgs(conf.ProfileGuid, conf.Id, conf.ScheduleId, conf.Pin);
            CallNavigation dial = null;
            navigation.NavigateTo("_talraNo.Data.Dialer.UI.DialerPage", Arg.Do<CallNavigation>(n => dial = n), false);
            await confVm.Join.Execute().DefaultIfEmpty().Timeout(SignInTests.Wait);
            Assert.Equal("700*" + conf.Pin.Value, dial?.Number);
        }

        // A web meeting: the Google calendar opens prefilled, with the meeting's e-mail text as details.
        vm.SelectedTypeIdx = 1;
        shared.ConfName = "Demo";
        shared.CalendarType = CalendarType.Google;
        await vm.CreateConference.Execute().DefaultIfEmpty().Timeout(SignInTests.Wait);
        var link = (Uri)launcher.ReceivedCalls().Single(c => c.GetMethodInfo().Name == nameof(IAppLauncher.OpenUriInDefaultAppAsync)).GetArguments()[0];
        var query = HttpUtility.ParseQueryString(link.Query);
        Assert.Equal(("calendar.google.com", "Demo"), (link.Host, query["text"]));
        Assert.Contains("/meet/", query["details"]);
    }

    public void Dispose() => Directory.Delete(_dir, true);
}
