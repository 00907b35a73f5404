using System.Reactive.Subjects;
using System.Reflection;
using System.Runtime.CompilerServices;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.License;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform.Windows;
using _talraNo.Telephony;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.Calls;
using Xunit;
using static talraNo.Tests.Calls.CallsHarness;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job 1: a tel: link reaches the dialer and is dialed. WindowsActivatedEventServiceImpl's constructor subscribes
/// to Program's AppInstance (WinRT), so its link rule (GetProtocolEvent, plain .NET) runs on an instance made
/// without it; the event it gives goes out on LastProtocolEventStream, which App's ShellVM (activated) turns into the
/// dialer's navigation; DialerPage (Windows-only code-behind) hands that to DialerPageVm.ValidateAndSetText, and the
/// call button dials it: a call on stubs/vce, signed in (CallsHarness).
/// </summary>
[Collection(nameof(CallJobsTests))]
public class ActivationTests
{
    [Fact]
    public async Task TelLinkOpensTheDialerWithTheNumberAndCallDialsIt()
    {
        var service = (WindowsActivatedEventServiceImpl)RuntimeHelpers.GetUninitializedObject(typeof(WindowsActivatedEventServiceImpl));
        var parsed = (IAppActivationEvent)typeof(WindowsActivatedEventServiceImpl).GetMethod("GetProtocolEvent", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(service, [new Uri("tel:+44%2020-7946")]);
        var links = new Subject<IAppActivationEvent>();
        var activation = Substitute.For<IAppActivatedEventService>();
        activation.LastProtocolEventStream.Returns(links);
        // The shell reads the EULA text from the package (Windows only): SecondStartTests' stand-in for it.
        using var h = await Ready(s => s.AddSingleton(activation).AddSingleton<ILicenseService>(sp =>
            new AppStart.SecondStartTests.PackageEula(ActivatorUtilities.CreateInstance<LicenseServiceImpl>(sp))));

        using (h.Get<ShellVM>().Activator.Activate())
            links.OnNext(parsed);

        var navigation = (CallNavigation)h.Navigation.ReceivedCalls().Select(c => c.GetArguments().ElementAtOrDefault(1)).Single(a => a is CallNavigation);
        Assert.Equal(("+44 20-7946", true), (navigation.Number, navigation.DialOnly));
        var page = h.Get<DialerPageVm>();
        page.ValidateAndSetText(navigation.Number);
        Assert.Equal("+44207946", page.InputNumber);
        page.ProcessEnterClick(page.InputNumber);
        var call = (await h.Calls(c => c.Count == 1))[0];
        Assert.Equal("+44207946", (await Wait(call.GetResolvedCallInfoStream())).Number);
        call.Disconnect(CommandSource.Softphone);
    }
}
