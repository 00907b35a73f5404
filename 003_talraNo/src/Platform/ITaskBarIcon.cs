/*
 * Controls the taskbar icon through an integer count setter and a CleanMessage call.
 */
namespace _talraNo.Platform
{
    public interface ITaskBarIcon
    {
        void SetCount(int value);

        void CleanMessage();
    }
}
