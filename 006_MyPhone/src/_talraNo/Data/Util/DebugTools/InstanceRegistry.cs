/*
 * Process-wide singleton holding registered Counters in a DynamicData source list, exposed
 * read-only so subscribers see counters as they are added.
 */
using DynamicData;

namespace _talraNo.Data.Util.DebugTools;

public sealed class InstanceRegistry
{
    public static readonly InstanceRegistry Instance = new InstanceRegistry();
    private readonly SourceList<Counter> _counters = new();

    private InstanceRegistry()
    {
        Counters = _counters.AsObservableList();
    }

    public IObservableList<Counter> Counters { get; }

    public void Register(Counter counter)
    {
        _counters.Add(counter);
    }
}
