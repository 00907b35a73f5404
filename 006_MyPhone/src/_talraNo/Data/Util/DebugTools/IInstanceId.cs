/*
 * Declared without an access modifier, so the interface is internal. It exposes a string Tag and
 * an int InstanceId.
 */
namespace _talraNo.Data.Util.DebugTools
{
    interface IInstanceId
    {
        string Tag { get; }

        int InstanceId { get; }
    }
}
