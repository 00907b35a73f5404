/*
 * Extension methods for LinkedList<T> that walk the nodes from First and read Next before acting
 * on the current node, so the walk can continue even when that node is removed. RemoveIf removes
 * every node whose value matches, and can dispose those values first. Find returns the first
 * matching node.
 */
using System;
using System.Collections.Generic;

namespace _talraNo.Headsets.Fenlario
{
    internal static class LinkedListEx
    {
        public static bool RemoveIf<T>(this LinkedList<T> _this, Func<T, bool> selector, bool disposeRemoved = false)
        {
            var anyRemoved = false;
            var node = _this.First;
            while (node != null)
            {
                var old = node;
                // Next is read before any removal, because a node taken out of the list no longer
                // links to the rest of it.
                node = node.Next;
                if (selector(old.Value))
                {
                    // The value is disposed while its node is still in the list. Values that are
                    // not IDisposable are removed without disposal.
                    if (disposeRemoved && old.Value is IDisposable d)
                    {
                        d.Dispose();
                    }
                    _this.Remove(old);
                    anyRemoved = true;
                }
            }

            // This is false for an empty list or when no value matches.
            return anyRemoved;
        }

        public static LinkedListNode<T> Find<T>(this LinkedList<T> _this, Func<T, bool> selector)
        {
            var node = _this.First;
            while (node != null)
            {
                var old = node;
                node = node.Next;
                if (selector(old.Value))
                {
                    return old;
                }
            }

            // An empty list or a list with no match gives null.
            return null;
        }
    }
}
