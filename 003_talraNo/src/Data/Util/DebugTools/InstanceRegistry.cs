/*
 * Keeps one Counter per tracked type in a process-wide registry and exposes them as a change
 * stream of Row snapshots sorted by Tag.
 */
using DynamicData;
using System.Reactive.Linq;

namespace _talraNo.Data.Util.DebugTools;

public class InstanceRegistry
{
    public static readonly InstanceRegistry Instance = new();

    private readonly SourceList<Counter> counters = new();

    private class Comparer : IComparer<Counter?>
    {
        public int Compare(Counter? x, Counter? y)
        {
            return string.Compare(x?.Tag, y?.Tag);
        }
    }

    private InstanceRegistry()
    {
        var comp = new Comparer();
        var sorted = counters.Connect().Sort(comp);
        // Counter raises no change events, so each row is refreshed every 500 ms. Because the
        // second argument to Transform is true, the transform re-runs on each refresh and produces
        // a fresh Row with the current numbers.
        var withTimer =
            sorted.AutoRefreshOnObservable((Counter row) =>
                Observable.Interval(TimeSpan.FromMilliseconds(500)));
        var trans = withTimer.Transform(counter => new Row(counter.Tag, counter.Created, counter.Disposed, counter.Alive), true)
            .DistinctValues(x => x);
        Counters = trans;
    }

    public IObservable<IChangeSet<Row>> Counters { get; }


    public void Register(Counter counter)
    {
        counters.Add(counter);
    }

    public record Row(string Tag, int Created, int Disposed, int Alive);
}

public class Counter
{
    private string tag;

    public Counter(string tag)
    {
        this.tag = tag;
    }

    public int OnCreate() => ++Created;

    public void OnDispose() => ++Disposed;

    public string Tag => tag;

    /// <summary>
    /// For example, 5 created and 2 disposed gives 3 alive.
    /// </summary>
    public int Alive => Created - Disposed;
    public int Created { get; private set; }
    public int Disposed { get; private set; }
}
