using System;
using System.Linq;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Monitoring {
    internal sealed class CallMonitoringService(
            IProfileRegistry profileRegistry,
            IMyPhoneManager myPhoneManager,
            ILocalizationService localizationService
        ) : ICallMonitoringService {
        private readonly IProfileRegistry _profileRegistry = profileRegistry;
        private readonly IMyPhoneManager _myPhoneManager = myPhoneManager;
        private readonly ILocalizationService _localizationService = localizationService;

        public IObservable<QualityMonitoringStatus> CreateMonitoringEnabledStream(string profileGuid) {
            return _profileRegistry.ConnectedSessionOrNullStream(_myPhoneManager)
                .SwitchMap(session => {
                    if (session == null) return Observable.Return(QualityMonitoringStatus.Unknown);
                    return session.State.MyInfoStream
                        .Select(myInfo => myInfo.MonitorExpiration?.IsEmpty() ?? true
                            ? QualityMonitoringStatus.Disabled
                            : QualityMonitoringStatus.Enabled);
                })
                .DistinctUntilChanged();
        }

        public IObservable<OperationResult> SetMonitoring(string profileGuid, TimeSpan? period) {
            return _profileRegistry.ConnectedSessionOrError(_myPhoneManager)
                .SwitchMap(session => session.State.MyInfoStream.Take(1)
                    .SwitchMap(myInfo => {
                        RequestMonitor request = new() {
                            Days = period?.Days ?? 0,
                            Dn = myInfo.Number
                        };
                        return session.PerformRequest(request.ToGm());
                    }))
                .ToOperationResult();
        }

        public IObservable<OperationResult<CallQualityReport>> GetReport(string profileGuid, int callHistoryRecordId) {
            return _profileRegistry.ConnectedSessionOrError(_myPhoneManager)
                .SwitchMap(session => {
                    GenericMessage gmRequest = new RequestCallQualityReport { CallId = callHistoryRecordId }.ToGm();
                    return session.PerformRequest(gmRequest)
                        .Select(gm => {
                            ResponseCallQualityReport? cqReport = gm.CallQualityReport;
                            if (cqReport == null)
                                throw new RequestFailedException(gmRequest.MessageId, $"Unexpected response [{gm.MessageId}]");
                            // The last quality entry is taken as the report; an empty list becomes
                            // a localized not-found error.
                            QualityReport report = cqReport.Qualities.LastOrDefault() ??
                                                    throw new LocalizedException("t_QMonitorRecNotFound/Text", "No qualities found");
                            return new CallQualityReport(GetSummaryString(report.Summary, report.Party1.Number, report.Party2.Number),
                                GetOverallScore(report.Mos));
                        });
                })
                .ToOperationResultWithValue();
        }

        private string GetSummaryString(Quality quality, string me, string other) {
            return quality switch {
                Quality.UNKNOWN => _localizationService.GetString("t_CQSummaryUnknown/Text"),
                Quality.OK => _localizationService.GetString("t_CQSummaryAllGood/Text"),
                Quality.WS_PACKET_LOSS => _localizationService.GetString("t_CQSummaryToP1/Text", me),
                Quality.WP_PACKET_LOSS => _localizationService.GetString("t_CQSummaryFromP1/Text", me),
                Quality.WSP_PACKET_LOSS => _localizationService.GetString("t_CQSummaryP1andPbx/Text", me),
                Quality.PS_PACKET_LOSS => _localizationService.GetString("t_CQSummaryToP1/Text", other),
                Quality.PW_PACKET_LOSS => _localizationService.GetString("t_CQSummaryFromP1/Text", other),
                Quality.PWS_PACKET_LOSS => _localizationService.GetString("t_CQSummaryP1andPbx/Text", other),
                Quality.S_PACKET_LOSS => _localizationService.GetString("t_CQSummaryToPbx/Text", me, other),
                Quality.W_PACKET_LOSS => _localizationService.GetString("t_CQSummaryFromPbx/Text", me, other),
                Quality.WMS_PACKET_LOSS => _localizationService.GetString("t_CQSummaryFromToPbX/Text", me, other),
                _ => throw new ArgumentOutOfRangeException(nameof(quality), quality, "Unknown Quality enum value")
            };
        }

        private string GetOverallScore(float overallScore) {
            string str;
            // Score bands: at most 0.1 is unknown, then poor up to 3.1, low up to 3.5, medium up
            // to 3.8, high up to 4.2, and excellent above; e.g. 3.6 gives medium.
            if (overallScore <= 0.1)
                str = "t_CQScoreUnknown/Text";
            else if (overallScore <= 3.1)
                str = "t_CQScorePoor/Text";
            else if (overallScore <= 3.5)
                str = "t_CQScoreLow/Text";
            else if (overallScore <= 3.8)
                str = "t_CQScoreMedium/Text";
            else
                str = overallScore <= 4.2 ? "t_CQScoreHigh/Text" : "t_CQScoreExcellent/Text";

            return _localizationService.GetString(str);
        }
    }
}
