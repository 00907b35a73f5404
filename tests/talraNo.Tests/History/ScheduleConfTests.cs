using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Web;
using _talraNo.Data.Conferences;
using _talraNo.Data.Conferences.Calendar;
using _talraNo.Data.Conferences.Factories;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Extensions.Repositories;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using DynamicData.Binding;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 6 (schedule from the template, add the calendar entry, view and join) through ScheduleConfVm,
/// SharedScheduleConfVm, ConferenceVm and SharedConferenceVm over ConferenceServiceImpl,
/// ICalendarServiceImpl and SystemExtensionRepository (as App.xaml.cs registers them), signed in to
/// the PBX stand-in (stubs/pbx/Conferences.cs schedules). Doubles: navigation, the launcher and
/// explorer (Windows), the file dialogs (the page's interaction handlers).
/// </summary>
public sealed class ScheduleConfTests : IDisposable
{
    private readonly PbxStandIn _pbx = new();
    private readonly string _dir = Directory.CreateTempSubdirectory().FullName;
    private PresenceHarness _app;

    [Fact]
    public async Task AudioConferenceWritesAnIcsFileAndIsJoinedByNumberAndPin_WebMeetingOpensTheGoogleCalendarLink()
    {
        _app = await PresenceHarness.SignIn(_pbx);
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(System.Reactive.Concurrency.Scheduler.Default);
        var resolver = Substitute.For<IContactResolver>();
        resolver.ResolveNumbers(default, default).ReturnsForAnyArgs(Observable.Return<IReadOnlyDictionary<string, Contact>>(new Dictionary<string, Contact>()));
        resolver.ResolveEmails(default, default).ReturnsForAnyArgs(Observable.Return<IReadOnlyDictionary<string, Contact>>(new Dictionary<string, Contact>()));
        var conferences = (IConferenceService)Activator.CreateInstance(
            typeof(IConferenceService).Assembly.GetType("_talraNo.Data.Conferences.ConferenceServiceImpl")!,
            _app.Manager, PresenceHarness.Keys, resolver, null, null, new ActiveConferenceServiceImpl(_app.Manager),
            new SystemExtensionRepository(_app.Manager, _app.Registry, null), schedulers);
        var navigation = Substitute.For<INavigationService>();
        var shared = new SharedScheduleConfVm(_app.Log, navigation, conferences, _app.Registry, _app.Manager, Substitute.For<IConfParticipantItemFactory>());
        var storage = Substitute.For<ISharedVmStorage>();
        storage.Get<SharedScheduleConfVm>().Returns(shared);
        var constants = Substitute.For<IConstantProvider>();
        constants.UserAgentAppName.Returns("talraNo");
        constants.Version.Returns("2.0");
        var launcher = Substitute.For<IAppLauncher>();
        var explorer = Substitute.For<IExplorerService>();
        explorer.OpenFolderAndSelectFile(default, default).ReturnsForAnyArgs(OperationResult.Success());
        var vm = new ScheduleConfVm(schedulers, _app.Log, navigation, storage, conferences, PresenceHarness.Keys, launcher,
            Substitute.For<IClipboard>(), new ICalendarServiceImpl(constants), explorer, _app.Asserts);
        using var sharedActive = shared.Activator.Activate();
        using var active = vm.Activator.Activate();
        vm.CreateIcsFileDialog.RegisterHandler(ctx => ctx.SetOutput(true));
        vm.SaveIcsFilePicker.RegisterHandler(ctx => ctx.SetOutput(Path.Combine(_dir, ctx.Input + ".ics")));

        var template = await shared.WhenValueChanged(s => s.ConfTemplate).FirstAsync(t => t != null).Timeout(SignInTests.Wait);
        shared.ConfName = "Sales";
        shared.CalendarType = CalendarType.Ics;
        await vm.CreateConference.Execute().DefaultIfEmpty().Timeout(SignInTests.Wait);

        // The audio conference takes the template's pin and joins the list; its calendar file is written and shown.
        var conf = (await conferences.GetConferencesStream(_app.Profile).FirstAsync(l => l.Any(c => c.Name == "Sales")).Timeout(SignInTests.Wait))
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
        var view = new SharedConferenceVm(conferences, _app.Log, Substitute.For<IConfParticipantItemFactory>(), new ActiveConferenceServiceImpl(_app.Manager), navigation);
        storage.Get<SharedConferenceVm>().Returns(view);
        var confVm = new ConferenceVm(conferences, schedulers, _app.Log, Substitute.For<IClipboard>(), storage, navigation, launcher,
            PresenceHarness.Keys, new ActiveConferenceServiceImpl(_app.Manager), _app.Asserts);
        using (view.Activator.Activate())
        using (confVm.Activator.Activate())
        {
            view.Args = new ConferencePageArgs(conf.ProfileGuid, conf.Id, conf.ScheduleId, conf.Pin);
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

    public void Dispose()
    {
        _app?.Dispose();
        _pbx.Dispose();
        Directory.Delete(_dir, true);
    }
}
