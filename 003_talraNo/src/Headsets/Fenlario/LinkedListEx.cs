/*
 * Extension methods for LinkedList<T> that walk the nodes from First to last and test each value
 * with a predicate, either removing every match or returning the first one.
 */
using System.Collections.Generic;

namespace _talraNo.Headsets.Fenlario
{
    internal static class LinkedListEx
    {
        public static bool RemoveIf<T>(this LinkedList<T> _this, System.Func<T, bool> selector, bool disposeRemoved = false)
        {
            bool removed = false;
            var node = _this.First;
            while (node != null)
            {
                // Next is read before the node can be removed, so the walk still reaches the rest
                // of the list after Remove.
                var next = node.Next;
                if (selector(node.Value))
                {
                    if (disposeRemoved && node.Value is System.IDisposable d)
                        d.Dispose();
                    _this.Remove(node);
                    removed = true;
                }
                node = next;
            }
            return removed;
        }

        /// <summary>
        /// Returns the first node whose value matches, or null when nothing matches or the list is
        /// empty.
        /// </summary>
        public static LinkedListNode<T> Find<T>(this LinkedList<T> _this, System.Func<T, bool> selector)
        {
            var node = _this.First;
            while (node != null)
            {
                var next = node.Next;
                if (selector(node.Value))
                    return node;
                node = next;
            }
            return null;
        }
    }
}
