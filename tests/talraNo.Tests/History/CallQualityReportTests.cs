using System.Reactive.Linq;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Profiles;
using DynamicData.Binding;
using Microsoft.Extensions.DependencyInjection;
using talraNo.Tests.AppStart;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 3 through CallQualityReportVm as App's container makes it (AppContainerTests.BuildFromApp, with its
/// CallMonitoringService) over a session signed in to the PBX stand-in, which keeps a report for each connected
/// call of its log (stubs/pbx/History.cs).
/// </summary>
public sealed class CallQualityReportTests
{
    [Fact]
    public async Task ConnectedCallShowsItsReport_MissedCallShowsNotFound()
    {
        using var pbx = new PbxStandIn();
        using var app = await PresenceHarness.SignIn(pbx);
        using var provider = AppContainerTests.BuildFromApp(s => s.AddSingleton(app.Manager).AddSingleton<IProfileRegistry>(app.Registry));
        var vm = provider.GetRequiredService<CallQualityReportVm>();
        using var active = vm.Activator.Activate();

        vm.Args = new CallQualityReportArgs(app.Profile, 1);
        var report = await vm.WhenValueChanged(v => v.Report).FirstAsync(r => r != null).Timeout(SignInTests.Wait);
        Assert.Equal(new CallQualityReport("t_CQSummaryAllGood/Text", "t_CQScoreExcellent/Text"), report);
        Assert.Null(vm.ErrorText);

        vm.Args = new CallQualityReportArgs(app.Profile, 3);
        Assert.Equal("t_QMonitorRecNotFound/Text",
            await vm.WhenValueChanged(v => v.ErrorText).FirstAsync(e => e != null).Timeout(SignInTests.Wait));
        Assert.Same(report, vm.Report);
    }
}
