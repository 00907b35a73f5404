/*
 * Provides call quality monitoring through the connected phone session: a stream telling whether
 * monitoring is enabled, a command turning it on for a number of days, and a per-call quality
 * report. Each method resolves the session from the profile registry and switches to the latest
 * one, so work tied to an older session is dropped. Reports and scores are turned into localized
 * strings through the localization service, and the first party of a report is treated as this
 * user.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using MyPhone.Notifications.Extensions;
using Notifications = MyPhone.Notifications;

namespace _talraNo.Data.Monitoring;

internal sealed class CallMonitoringService : ICallMonitoringService
{
	private IProfileRegistry     _profileRegistry;
	private IMyPhoneManager      _myPhoneManager;
	private ILocalizationService _localizationService;

	public CallMonitoringService(IProfileRegistry profileRegistry,
	                             IMyPhoneManager myPhoneManager,
	                             ILocalizationService localizationService)
	{
		_profileRegistry     = profileRegistry;
		_myPhoneManager      = myPhoneManager;
		_localizationService = localizationService;
	}

	/// <summary>
	/// Monitoring counts as enabled when MyInfo carries a MonitorExpiration that is not empty, and
	/// a missing or empty one means disabled. DistinctUntilChanged drops repeats, so a run of
	/// MyInfo updates that all show monitoring on emits Enabled once.
	/// </summary>
	public IObservable<QualityMonitoringStatus> CreateMonitoringEnabledStream(string profileGuid)
	{
		// While no session is connected the stream reports Unknown. SwitchMap then follows only
		// the current session's MyInfoStream.
		return _profileRegistry.ConnectedSessionOrNullStream(_myPhoneManager)
		                       .SwitchMap(session => session is null
			                                  ? Observable.Return(QualityMonitoringStatus.Unknown)
			                                  : session.State.MyInfoStream.Select(myInfo
				                                               => myInfo.MonitorExpiration is {
					                                               } monitoring
					                                                  && !monitoring.IsEmpty()
					                                                  ? QualityMonitoringStatus.Enabled
					                                                  : QualityMonitoringStatus.Disabled))
		                       .DistinctUntilChanged();
	}

	/// <summary>
	/// Sends a RequestMonitor for this user's own number, taken from MyInfo. The period is reduced
	/// to its whole-days component: 36 hours gives 1, 12 hours gives 0, and a null period also
	/// sends 0.
	/// </summary>
	public IObservable<OperationResult> SetMonitoring(string profileGuid, TimeSpan? period)
	{
		// Take(1) uses only the current MyInfo, so each subscription sends one request instead of
		// one per later MyInfo update. The result is then wrapped by ToOperationResult.
		return _profileRegistry.ConnectedSessionOrError(_myPhoneManager)
		                       .SwitchMap(session => session.State
		                                                    .MyInfoStream.Take(1)
		                                                    .SwitchMap(myInfo
			                                                               => session.PerformRequest(new Notifications.RequestMonitor
			                                                                                         {
				                                                                                         Days = period?.Days ?? 0,
				                                                                                         Dn   = myInfo.Number
			                                                                                         }
				                                                                                         .ToGm())))
		                       .ToOperationResult();
	}

	/// <summary>
	/// Requests the quality record for one call history entry, sending its id as CallId, and turns
	/// the response into a CallQualityReport of two localized strings.
	/// </summary>
	public IObservable<OperationResult<CallQualityReport>> GetReport(string profileGuid, int callHistoryRecordId)
	{
		return _profileRegistry.ConnectedSessionOrError(_myPhoneManager)
		                       .SwitchMap(session =>
		                                  {
			                                  // The request is kept in a variable so its MessageId
			                                  // can be named when the response turns out to be the
			                                  // wrong kind.
			                                  var gmRequest = new Notifications.RequestCallQualityReport
				                                  {
					                                  CallId = callHistoryRecordId
				                                  }
				                                  .ToGm();

			                                  return session.PerformRequest(gmRequest)
			                                                .Select(gm =>
			                                                        {
				                                                        var responseCallQualityReport
					                                                        = gm.CallQualityReport;

				                                                        // A response without a CallQualityReport fails with
				                                                        // RequestFailedException, quoting the request id and
				                                                        // the received message id.
				                                                        if (responseCallQualityReport is null)
				                                                        {
					                                                        throw new
						                                                        RequestFailedException(gmRequest
							                                                        .MessageId,
							                                                        $"Unexpected response [{gm.MessageId}]");
				                                                        }

				                                                        // When several qualities are returned only the last
				                                                        // is used. An empty list throws a LocalizedException
				                                                        // keyed to a not-found message.
				                                                        var report
					                                                        = responseCallQualityReport.Qualities
					                                                                                   .LastOrDefault()
					                                                          ?? throw new
						                                                          LocalizedException("t_QMonitorRecNotFound/Text"
						                                                                           ,
						                                                                             "No qualities found");

				                                                        // Party1 is passed as this user's number and Party2
				                                                        // as the other party's, matching the parameter order
				                                                        // of GetSummaryString.
				                                                        return new
					                                                        CallQualityReport(
					                                                        GetSummaryString(report
						                                                        .Summary,
						                                                        report
							                                                        .Party1
							                                                        .Number,
						                                                        report
							                                                        .Party2
							                                                        .Number),
					                                                        GetOverallScore(report
						                                                        .Mos));
			                                                        });
		                                  })
		                       .ToOperationResultWithValue();
	}

	/// <summary>
	/// The Party values reuse the You keys but insert the other party's number. The Pbx keys
	/// take both numbers, this user's first. An unlisted value throws, and the report request then
	/// fails.
	/// </summary>
	private string GetSummaryString(Notifications.Quality quality, string me, string other)
	{
		// UnknownQuality and AllGood take no number, so the me and other arguments are only read
		// by the remaining cases.
		return quality switch
		       {
			       Notifications.Quality.UnknownQuality => _localizationService.GetString("t_CQSummaryUnknown/Text"),
			       Notifications.Quality.AllGood => _localizationService.GetString("t_CQSummaryAllGood/Text"),
			       Notifications.Quality.NetworkToYou => _localizationService.GetString("t_CQSummaryToP1/Text", me),
			       Notifications.Quality.NetworkFromYou => _localizationService.GetString("t_CQSummaryFromP1/Text", me),
			       Notifications.Quality.NetworkYouAndPbx => _localizationService.GetString("t_CQSummaryP1andPbx/Text", me),
			       Notifications.Quality.NetworkToParty => _localizationService.GetString("t_CQSummaryToP1/Text", other),
			       Notifications.Quality.NetworkFromParty => _localizationService.GetString("t_CQSummaryFromP1/Text", other),
			       Notifications.Quality.NetworkPartyAndPbx => _localizationService.GetString("t_CQSummaryP1andPbx/Text", other),
			       Notifications.Quality.ToPBx => _localizationService.GetString("t_CQSummaryToPbx/Text", me, other),
			       Notifications.Quality.FromPbx => _localizationService.GetString("t_CQSummaryFromPbx/Text", me, other),
			       Notifications.Quality.FromToPbx => _localizationService.GetString("t_CQSummaryFromToPbX/Text", me, other),
			       _ => throw new ArgumentOutOfRangeException(nameof(quality),
			                                                  quality,
			                                                  "Unknown Quality enum value")
		       };
	}

	/// <summary>
	/// Maps a MOS value to a rating key using inclusive upper bounds checked in order: 0.1 or
	/// below, including zero, is unknown; 3.0 is poor; exactly 3.5 is low; 3.7 is medium; 4.0 is
	/// high; anything above 4.2, such as 4.5, is excellent.
	/// </summary>
	private string GetOverallScore(float overallScore)
	{
		var key = overallScore switch
		          {
			          <= 0.1f => "t_CQScoreUnknown/Text",
			          <= 3.1f => "t_CQScorePoor/Text",
			          <= 3.5f => "t_CQScoreLow/Text",
			          <= 3.80f => "t_CQScoreMedium/Text",
			          <= 4.20f => "t_CQScoreHigh/Text",
			          _ => "t_CQScoreExcellent/Text"
		          };

		// Only the rating word is returned, and the numeric score itself is not included in the
		// text.
		return _localizationService.GetString(key);
	}
}
