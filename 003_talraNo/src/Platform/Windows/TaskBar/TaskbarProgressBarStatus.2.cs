/*
 * Progress bar states; each one except NoProgress is a single bit.
 */
namespace _talraNo.Platform.Windows.TaskBar;

public enum TaskbarProgressBarStatus
{
    NoProgress = 0x0,
    Indeterminate = 0x1,
    Normal = 0x2,
    Error = 0x4,
    Paused = 0x8
}
