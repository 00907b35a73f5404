/*
 * Single-method contract for stopping media.
 */
namespace _talraNo.Platform;

public interface IMediaControl
{
    void StopMedia();
}
