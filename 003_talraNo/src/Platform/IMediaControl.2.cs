namespace _talraNo.Platform
{
    /// <summary>
    /// Stops any media that is playing.
    /// </summary>
    public interface IMediaControl
    {
        void StopMedia();
    }
}
