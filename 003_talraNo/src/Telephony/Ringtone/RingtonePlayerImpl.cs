/*
 * Plays a looping ringing or tweeting sound through one media player in response to requested
 * actions. Each action is pushed through a subject to a single subscriber that starts or pauses
 * playback. The output device and volume follow settings streams for the whole lifetime of the
 * object.
 */
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Serilog;
using System.Reactive.Linq;
using Windows.Devices.Enumeration;
using Windows.Media.Core;
using Windows.Media.Playback;

namespace _talraNo.Telephony.Ringtone
{
    public class RingtonePlayerImpl : IRingtonePlayer
    {
        private readonly ILogger _log;

        public enum PlayerAction { Ringing, Tweeting, Stop }

        private readonly string RINGING = "ms-appx:///Assets/Audio/ringtone.wav";
        private readonly string TWEETING = "ms-appx:///Assets/Audio/tweeting.wav";

        /// <summary>
        /// AutoPlay means that assigning a Source starts playback, and looping keeps it going until
        /// a Stop. With the command manager disabled, system media controls do not drive this
        /// player.
        /// </summary>
        private readonly MediaPlayer _player = new()
        {
            AutoPlay = true,
            IsLoopingEnabled = true,
            AudioCategory = MediaPlayerAudioCategory.Alerts,
            CommandManager = { IsEnabled = false },
        };

        private readonly System.Reactive.Subjects.Subject<PlayerAction> _actionSubj = new();

        public RingtonePlayerImpl(ILoggerFactory loggerFactory, IAudioDeviceSource audioDeviceSource, ISettingsService settingsService)
        {
            _log = loggerFactory.Get<RingtonePlayerImpl>();

            // The subscriber runs synchronously on the thread that calls Play. Stop only pauses,
            // and the next Ringing or Tweeting replaces the source.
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
                    default:
                        // Thrown inside the subject's OnNext, this reaches the caller of Play.
                        throw new InvalidDataException("Unknown player action");
                }
            });

            // A failed assignment is logged, and the player keeps its previous device.
            audioDeviceSource.SelectedRingerAudioDevice.Subscribe((DeviceInformation selectedAudio) =>
            {
                try { _player.AudioDevice = selectedAudio; }
                catch (Exception ex) { _log.Error(ex, "AudioDevice assignment failed"); }
            });

            settingsService
                .Get(SettingsRegistry.RingerVolume)
                .Subscribe((float volume) =>
                {
                    try { _player.Volume = volume; }
                    catch (Exception ex) { _log.Error(ex, "Ringer volume failed"); }
                });
        }

        public void Play(PlayerAction action) => _actionSubj.OnNext(action);

        private void StartRinging()
        {
            // The category is set before the source, so the new sound starts under the right
            // category.
            _player.AudioCategory = MediaPlayerAudioCategory.Alerts;
            Init(RINGING);
        }

        private void StartTweeting()
        {
            _player.AudioCategory = MediaPlayerAudioCategory.Other;
            Init(TWEETING);
        }

        /// <summary>
        /// If creating the URI or source fails, the error is logged and the player keeps whatever
        /// source it had.
        /// </summary>
        private void Init(string ringtone)
        {
            try
            {
                Uri uri = new Uri(ringtone);
                _player.Source = MediaSource.CreateFromUri(uri);
            }
            catch (Exception ex)
            {
                _log.Error(ex, "RingtonePlayerImpl initialization failed");
            }
        }
    }
}
