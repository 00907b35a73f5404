/*
 * Declares setting a count on the taskbar icon and clearing its message.
 */
namespace _talraNo.Platform;

public interface ITaskBarIcon
{
    void SetCount(int value);

    void CleanMessage();
}
