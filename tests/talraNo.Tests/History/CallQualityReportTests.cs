using System.Reactive.Linq;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Monitoring;
using DynamicData.Binding;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 3 through CallQualityReportVm as App's container makes it (with its CallMonitoringService), signed in on the
/// login page to the PBX stand-in (CallsHarness), which keeps a report for each connected call of its log
/// (stubs/pbx/History.cs).
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class CallQualityReportTests
{
    [Fact]
    public async Task ConnectedCallShowsItsReport_MissedCallShowsNotFound()
    {
        using var app = await CallsHarness.Ready();
        var vm = app.Get<CallQualityReportVm>();
        using var active = vm.Activator.Activate();

        vm.Args = new CallQualityReportArgs(app.Profile.Guid, 1);
        var report = await vm.WhenValueChanged(v => v.Report).FirstAsync(r => r != null).Timeout(SignInTests.Wait);
        Assert.Equal(new CallQualityReport("t_CQSummaryAllGood/Text", "t_CQScoreExcellent/Text"), report);
        Assert.Null(vm.ErrorText);

        vm.Args = new CallQualityReportArgs(app.Profile.Guid, 3);
        Assert.Equal("t_QMonitorRecNotFound/Text",
            await vm.WhenValueChanged(v => v.ErrorText).FirstAsync(e => e != null).Timeout(SignInTests.Wait));
        Assert.Same(report, vm.Report);
    }
}
