/*
 * Progress bar states. NoProgress is zero and every other member is a single distinct bit.
 */
namespace _talraNo.Platform.Windows.TaskBar
{
    public enum TaskbarProgressBarStatus
    {
        NoProgress = 0x00000000,
        Indeterminate = 0x00000001,
        Normal = 0x00000002,
        Error = 0x00000004,
        Paused = 0x00000008,
    }
}
