/*
 * Plays looping alert sounds through a single MediaPlayer in response to actions passed to Play,
 * and keeps that player on the selected audio output. Play only forwards the action into a
 * subject. The subject's subscriber sets a new source, replacing any sound already playing, or
 * pauses the player.
 */
using System.Reactive.Subjects;
using Windows.Media.Core;
using Windows.Media.Playback;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Serilog;

namespace _talraNo.Telephony.Ringtone;

public class RingtonePlayerImpl : IRingtonePlayer
{
	private readonly ILogger _log;

	private readonly string RINGING = "ms-appx:///Assets/Audio/ringtone.wav";
	private readonly string TWEETING = "ms-appx:///Assets/Audio/tweeting.wav";

	/// <summary>
	/// AutoPlay and looping mean that setting Source alone starts a repeating sound. The command
	/// manager is disabled so the system media controls are not tied to this player.
	/// </summary>
	private readonly MediaPlayer _player = new MediaPlayer { AutoPlay = true, IsLoopingEnabled = true, AudioCategory = MediaPlayerAudioCategory.Alerts, CommandManager = { IsEnabled = false } };

	private readonly Subject<PlayerAction> _actionSubj = new Subject<PlayerAction>();

	public RingtonePlayerImpl(ILoggerFactory loggerFactory, IAudioDeviceSource audioDeviceSource)
	{
		_log = loggerFactory.Get<RingtonePlayerImpl>();

		_actionSubj.Subscribe(action =>
		{
			switch (action)
			{
				case PlayerAction.Ringing:
					StartRinging();
					break;
				case PlayerAction.Tweeting:
					StartTweeting();
					break;
				case PlayerAction.Stop:
					_player.Pause();
					break;
				// The exception is raised inside the subscriber, so it reaches whoever called
				// Play.
				default:
					throw new InvalidDataException("Unknown player action");
			}
		});

		audioDeviceSource.SelectedAudioDevice.Subscribe(selectedAudio =>
		{
			try
			{
				_player.AudioDevice = selectedAudio;
			}
			catch (Exception ex)
			{
				_log.Error(ex, "AudioDevice assignment failed");
			}
		});
	}

	public void Play(PlayerAction action) => _actionSubj.OnNext(action);

	private void StartRinging() => Init(RINGING);

	private void StartTweeting() => Init(TWEETING);

	private void Init(string ringtone)
	{
		try
		{
			var ringtoneUri = new Uri(ringtone);
			_player.Source = MediaSource.CreateFromUri(ringtoneUri);
		}
		catch (Exception ex)
		{
			_log.Error(ex, "RingtonePlayerImpl initialization failed");
		}
	}

	public enum PlayerAction
	{
		Ringing,
		Tweeting,
		Stop
	}
}
