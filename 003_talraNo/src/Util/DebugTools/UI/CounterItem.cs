namespace _talraNo.Util.DebugTools.UI;

/// <summary>
/// Per-tag live-object counts; the record holds only the values, so nothing here ties Alive to
/// Created minus Disposed.
/// </summary>
public record CounterItem(string Tag, int Created, int Disposed, int Alive, int Active, int Uncollected);
