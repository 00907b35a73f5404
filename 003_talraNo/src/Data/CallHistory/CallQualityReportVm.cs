using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.CallHistory;

public record CallQualityReportArgs(string ProfileGuid, int CallHistoryRecordId);

public class CallQualityReportVm : ReactiveObject, IActivatableViewModel
{
    public ViewModelActivator Activator { get; } = new();

    public CallQualityReportVm(
        IMyPhoneManager myPhoneManager,
        ICallMonitoringService callMonitoringService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        ILocalizationService localizationService)
    {
        var logger = loggerFactory.Get<CallQualityReportVm>();

        this.WhenActivated(subscriptions =>
        {
            // Each new Args cancels the previous lookup, and a reconnect of the profile
            // re-requests the report. Replay(1) with RefCount shares one request among the three
            // subscribers below and replays the latest result to each.
            var report = this
                .WhenValueChanged(vm => vm.Args)
                .WhereNotNull()
                .SwitchMap(args => myPhoneManager
                    .WhenConnected(args.ProfileGuid)
                    .SwitchMap(_ => callMonitoringService
                        .GetReport(args.ProfileGuid, args.CallHistoryRecordId))
                    .Do(result => logger
                        .LogOperationResult(args, result, nameof(ICallMonitoringService.GetReport))))
                .Replay(1)
                .RefCount();

            // Failures leave Report at its last successful value; only ErrorText reflects them.
            report
                .Where(result => result.IsSuccess())
                .Select(result => result.Value)
                .ToPropertyEx(this, vm => vm.Report)
                .DisposeWith(subscriptions);

            // A success maps to null, so an earlier error message is cleared.
            report
                .Select(result => result.IsFailure()
                    ? localizationService.GetErrorText(result.Error)
                    : null)
                .ToPropertyEx(this, vm => vm.ErrorText)
                .DisposeWith(subscriptions);

            // Until the first result arrives, ShowProgress stays false for 500 ms and then turns
            // true, so fast loads never flash the indicator. Any result switches it to false. It
            // stays false for later Args, because report has already produced a value.
            report
                .Select(_ => true)
                .StartWith(false)
                .SwitchMap(hasValue => hasValue
                    ? RxExtensions.False
                    : RxExtensions.True
                        .Delay(TimeSpan.FromMilliseconds(500), schedulerProvider.Main)
                        .StartWith(false))
                .ToPropertyEx(this, vm => vm.ShowProgress)
                .DisposeWith(subscriptions);
        });
    }

    [Reactive] public CallQualityReportArgs Args { get; set; }

    [ObservableAsProperty] public CallQualityReport Report { get; }

    [ObservableAsProperty] public string ErrorText { get; }

    [ObservableAsProperty] public bool ShowProgress { get; }
}
