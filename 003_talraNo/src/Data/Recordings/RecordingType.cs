/*
 * Recording list filter: All is 0, the default, and Personal is 1.
 */
namespace _talraNo.Data.Recordings;

public enum RecordingType
{
    All = 0,
    Personal = 1
}
