using _talraNo.Platform;

namespace _talraNo.Platform.Windows;

public class WindowsMediaControl : IMediaControl
{
    /// <summary>
    /// Playback is stopped by emulating the media Stop key instead of calling a playback API.
    /// </summary>
    public void StopMedia()
    {
        KeyPressEmulator.MediaStop();
    }
}
