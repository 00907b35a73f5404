/*
 * Thread-safe list whose every change publishes a fresh copy; new ItemList subscribers first
 * receive the current list.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Core;

internal class ObservableCollection<T> : IObservableCollection<T>
{
    private readonly BehaviorSubject<List<T>> items = new(new List<T>());
    private readonly object gate = new();

    public IObservable<List<T>> ItemList => items.AsObservable();

    public List<T> GetValue()
    {
        lock (gate)
            return new List<T>(items.Value);
    }

    public void Add(T item) => Change(list => list.Add(item));

    /// <summary>
    /// Removing an item that isn't present still publishes an unchanged copy.
    /// </summary>
    public void Remove(T item) => Change(list => list.Remove(item));

    private void Change(Action<List<T>> change)
    {
        List<T> next;
        lock (gate)
        {
            // Changes are applied to a copy under the lock, so a list already handed out is never
            // mutated. Publishing happens after the lock is released, so subscriber code doesn't
            // run while the lock is held.
            next = new List<T>(items.Value);
            change(next);
        }
        items.OnNext(next);
    }
}
