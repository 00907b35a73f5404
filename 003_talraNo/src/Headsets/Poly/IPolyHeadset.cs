/*
 * One Poly headset: its device, command execution and mute control.
 */
namespace _talraNo.Headsets.Poly;

public interface IPolyHeadset
{
    PolyDevice Headset { get; }

    void Execute(PolyCommand command);

    void SetMute(bool isMuted);
}
