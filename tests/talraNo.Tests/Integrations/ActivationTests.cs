using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Reflection;
using System.Runtime.CompilerServices;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform.Windows;
using NSubstitute;
using Xunit;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job 1: a tel: link reaches the dialer. WindowsActivatedEventServiceImpl's constructor subscribes to
/// Program's AppInstance (WinRT), so its link rule (GetProtocolEvent, plain .NET) runs on an instance made
/// without it; the event it gives goes out on LastProtocolEventStream, which ShellVM (activated) turns into
/// the dialer's navigation; DialerPage (Windows-only code-behind) hands that to DialerPageVm.ValidateAndSetText,
/// and the call button dials it through IDialerModel. Everything else ShellVM and DialerPageVm take
/// is a quiet double (Harness.Make).
/// </summary>
public class ActivationTests
{
    [Fact]
    public void TelLinkOpensTheDialerWithTheNumberAndCallDialsIt()
    {
        var service = (WindowsActivatedEventServiceImpl)RuntimeHelpers.GetUninitializedObject(typeof(WindowsActivatedEventServiceImpl));
        var parsed = (IAppActivationEvent)typeof(WindowsActivatedEventServiceImpl).GetMethod("GetProtocolEvent", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(service, [new Uri("tel:+44%2020-7946")]);

        var links = new Subject<IAppActivationEvent>();
        var activation = Substitute.For<IAppActivatedEventService>();
        activation.LastProtocolEventStream.Returns(links);
        var profiles = Substitute.For<IProfileRegistry>();
        profiles.GetActiveProfileStream().Returns(new BehaviorSubject<Profile>(NotificationTests.Me));
        var nav = Substitute.For<INavigationService>();
        var dialer = Substitute.For<IDialerModel>();
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(ImmediateScheduler.Instance);
        var settings = Harness.Settings();
        object[] given = [activation, profiles, nav, dialer, schedulers, Harness.Logs(), settings,
            new NumberSanitizerImpl(settings, new Network.SignInTests.Constants())];
        var shell = Harness.Make<ShellVM>(given);
        shell.Activator.Activate();

        links.OnNext(parsed);

        var navigation = (CallNavigation)nav.ReceivedCalls().Single(c => c.GetMethodInfo().Name == nameof(nav.NavigateTo)).GetArguments()[1];
        Assert.Equal(("+44 20-7946", true), (navigation.Number, navigation.DialOnly));
        var page = Harness.Make<DialerPageVm>(given);
        page.ValidateAndSetText(navigation.Number);
        Assert.Equal("+44207946", page.InputNumber);
        page.ProcessEnterClick(page.InputNumber);
        dialer.Received(1).MakeCall("+44207946", Arg.Any<string>(), null);
    }
}
