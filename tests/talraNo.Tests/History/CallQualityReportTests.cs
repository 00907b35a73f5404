using System.Reactive.Linq;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Util;
using DynamicData.Binding;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 3 through CallQualityReportVm and CallMonitoringService (as App.xaml.cs registers them) over a
/// signed-in session: the PBX stand-in keeps a report for each connected call of its log (stubs/pbx/History.cs).
/// </summary>
public sealed class CallQualityReportTests : IDisposable
{
    private readonly PbxStandIn _pbx = new();
    private PresenceHarness _app;

    [Fact]
    public async Task ConnectedCallShowsItsReport_MissedCallShowsNotFound()
    {
        _app = await PresenceHarness.SignIn(_pbx);
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(System.Reactive.Concurrency.Scheduler.Default);
        var monitoring = (ICallMonitoringService)System.Activator.CreateInstance(
            typeof(ICallMonitoringService).Assembly.GetType("_talraNo.Data.Monitoring.CallMonitoringService")!,
            _app.Registry, _app.Manager, PresenceHarness.Keys);
        var vm = new CallQualityReportVm(_app.Manager, monitoring, schedulers, _app.Log, PresenceHarness.Keys);
        using var active = vm.Activator.Activate();

        vm.Args = new CallQualityReportArgs(_app.Profile, 1);
        var report = await vm.WhenValueChanged(v => v.Report).FirstAsync(r => r != null).Timeout(SignInTests.Wait);
        Assert.Equal(new CallQualityReport("t_CQSummaryAllGood/Text", "t_CQScoreExcellent/Text"), report);
        Assert.Null(vm.ErrorText);

        vm.Args = new CallQualityReportArgs(_app.Profile, 3);
        Assert.Equal("t_QMonitorRecNotFound/Text",
            await vm.WhenValueChanged(v => v.ErrorText).FirstAsync(e => e != null).Timeout(SignInTests.Wait));
        Assert.Same(report, vm.Report);
    }

    public void Dispose()
    {
        _app?.Dispose();
        _pbx.Dispose();
    }
}
