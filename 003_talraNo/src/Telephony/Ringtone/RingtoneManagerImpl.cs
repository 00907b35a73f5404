/*
 * Drives the ringtone player from the mute-ringer setting and the status of every current call. It
 * sends the player a new action only when the chosen action changes.
 */
using System.Collections.Immutable;
using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony.Ringtone;

public class RingtoneManagerImpl : IRingtoneManager
{
	public RingtoneManagerImpl(ICallManager callManager, IRingtonePlayer ringtonePlayer, ISettingsService settingsService)
	{
		IObservable<bool> muteRinger = settingsService.Get(SettingsRegistry.MuteRinger);
		IObservable<IList<CallState>> states = callManager.CallsStream
			.SwitchMap(calls => calls.IsEmpty() ? Observable.Return(ImmutableList<CallState>.Empty) : Observable.CombineLatest(calls.Select(call => call.GetCallStateStream())));

		muteRinger.CombineLatest(states, (muted, states) => (muted, states))
			.Select(settings =>
				{
					var (muted, states) = settings;
					if (muted) return RingtonePlayerImpl.PlayerAction.Stop;

					int ringingCalls = states.Where(call => call.Status is CallStatus.Ringing).Count();
					// Calls with a non-default status count as active. Example: one ringing call
					// plus one other active call gives 1 of 2, so Tweeting, while one ringing call
					// alone gives Ringing.
					int activeCalls = states.Where(call => call.Status != default).Count();

					return ringingCalls == 0 ? RingtonePlayerImpl.PlayerAction.Stop // no ringing calls found
						: ringingCalls == activeCalls ? RingtonePlayerImpl.PlayerAction.Ringing // all calls are ringing - e.g. incoming call
						: ringingCalls > 0 ? RingtonePlayerImpl.PlayerAction.Tweeting // tweet the tweet even if not all calls are ringing - e.g. ring group notifications
						: RingtonePlayerImpl.PlayerAction.Stop;
				})
			.DistinctUntilChanged()
			.Subscribe(ringtonePlayer.Play);
	}
}
