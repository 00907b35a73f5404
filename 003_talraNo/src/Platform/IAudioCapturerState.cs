namespace _talraNo.Platform;

/// <summary>
/// What the audio capturer reports: recording started, stopped with the recorded file, or failed.
/// </summary>
public interface IAudioCapturerState
{
    public record Recording : IAudioCapturerState;

    public record Stop(string filePath) : IAudioCapturerState;

    public record Error(Exception ex) : IAudioCapturerState;
}
