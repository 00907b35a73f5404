/*
 * Tracks a three-state selection (unselected, selected, indeterminate) over items of type T. Each
 * item is mapped to a value, and that value to a key, which keys a cache of Box entries. An item
 * with no entry counts as unselected, and the Box flag tells indeterminate from selected. Two
 * observable caches expose the state: the boxes themselves, and the same entries projected to
 * plain values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;


namespace _talraNo.UI
{
    public class SelectionTracker<T, TKey, TVal> : ISelectionTracker<T>
           where TKey : IEquatable<TKey>
    {
        private readonly DynamicData.SourceCache<Box, TKey> _selection;
        private readonly Func<TVal, TKey> _getKeyFunc;
        private readonly Func<T, TVal> _getValFunc;

        public SelectionTracker(Func<TVal, TKey> getKeyFunc, Func<T, TVal> getValFunc)
        {
            // The key comes from the wrapped value, so calling Select and then Indeterminate on
            // one item replaces its entry instead of adding a second.
            _selection = new DynamicData.SourceCache<Box, TKey>(box => getKeyFunc(box.Value));
            _getKeyFunc = getKeyFunc;
            _getValFunc = getValFunc;

            ThreeWaySelectedItems = _selection.AsObservableCache();

            // Built from the box cache, so it follows its changes; indeterminate entries appear
            // here too.
            SelectedItems = ThreeWaySelectedItems.Connect().Transform(box => box.Value).AsObservableCache();
        }

        public void SetPreselectedItems(IEnumerable<Box> preselectedValues)
        {
            _selection.Edit(updater =>
            {
                // Entries with matching keys are overwritten, and all other entries are kept.
                updater.AddOrUpdate(preselectedValues);
            });
        }


        public DynamicData.IObservableCache<TVal, TKey> SelectedItems { get; }

        public DynamicData.IObservableCache<Box, TKey> ThreeWaySelectedItems { get; }

        public bool? IsSelected(T item)
        {
            var entry = _selection.Lookup(GetKey(item));
            if (!entry.HasValue)
                return false;
            // Indeterminate yields null and selected yields true.
            return entry.Value.IsIndeterminate ? (bool?)null : true;
        }

        public void Select(T item)
        {
            _selection.AddOrUpdate(new Box(GetVal(item), false));
        }

        public void Indeterminate(T item)
        {
            _selection.AddOrUpdate(new Box(GetVal(item), true));
        }


        public void Unselect(T item)
        {
            _selection.Remove(GetKey(item));
        }

        private TVal GetVal(T item)
        {
            return _getValFunc(item);
        }

        private TKey GetKey(T item)
        {
            return _getKeyFunc(GetVal(item));
        }
        public record struct Box(TVal Value, bool IsIndeterminate)
        {
        }
    }
}
