/*
 * Shares one upstream subscription among all concurrent subscribers whose requests map to the same
 * key. Request returns a lazy observable that, on each subscription, looks up or creates a
 * RequestContext in the dictionary and attaches the observer to it. The context starts the request
 * action only for its first observer, then passes every value, error and completion to all
 * attached observers, and replays the latest value to observers that join later. A context
 * finishes when the upstream ends or its last observer unsubscribes; its key is then removed, so
 * the next subscription starts a fresh request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Kernel;

namespace _talraNo.Data.Util
{
    public sealed class RequestMultiplexer<TReq, TKey, TResp>: IDisposable where TKey : IEquatable<TKey>
    {
        private readonly Func<TReq, IObservable<TResp>> _requestAction;
        private readonly Func<TReq, TKey> _keySelector;
        private readonly IAsserts _asserts;
        /// <summary>
        /// Live contexts by key; an entry lasts from its first subscription until the context
        /// finishes or the multiplexer is disposed.
        /// </summary>
        private readonly Dictionary<TKey, RequestContext> _requests = new();
        private bool _disposed;

        public RequestMultiplexer(Func<TReq, IObservable<TResp>> requestAction, Func<TReq, TKey> keySelector, IAsserts asserts)
        {
            _requestAction = requestAction;
            _keySelector = keySelector;
            _asserts = asserts;
        }

        public IObservable<TResp> Request(TReq request)
        {
            {
                ObjectDisposedException.ThrowIf(_disposed, nameof(RequestMultiplexer<TReq, TKey, TResp>));
            }
            return Observable.Create<TResp>(observer =>
            {
                // Checked again here because the returned observable may be subscribed after the
                // multiplexer has been disposed.
                ObjectDisposedException.ThrowIf(_disposed, nameof(RequestMultiplexer<TReq, TKey, TResp>));
                {
                    this._asserts.AssertMainThread();
                }
                // The key is computed per subscription, so subscribing twice to the same returned
                // observable joins one context while that context is alive.
                TKey requestKey = this._keySelector(request);
                RequestContext requestContext = this._requests.GetValueOrDefault(requestKey);
                if (requestContext == null)
                {
                    // The finished callback lets the context remove its own key from the
                    // dictionary.
                    requestContext = new RequestContext(request, requestKey, this._requestAction, this.OnRequestFinished);
                    this._requests.Add(requestKey, requestContext);
                }
                // Attach can deliver values, or even finish the context and remove this key,
                // before it returns.
                return requestContext.Attach(observer);
            });
        }

        public int RequestCount => this._requests.Count;
        /// <summary>
        /// Walks every context on each read.
        /// </summary>
        public int SubscriberCount => this._requests.Select(x => x.Value.ListenersCount).Sum();

        /// <summary>
        /// Contexts are disposed directly, so their finished callback does not run and attached
        /// observers get neither OnCompleted nor OnError.
        /// </summary>
        public void Dispose()
        {
            this._disposed = true;

            var requests = this._requests.Values;
            foreach (var request in requests)
            {
                request.Dispose();
            }

            this._requests.Clear();
        }

        /// <summary>
        /// Reached only from a context's OnRequestFinished.
        /// </summary>
        private void OnRequestFinished(TKey key)
        {
            this._asserts.AssertMainThread();
            this._requests.Remove(key);
        }

        private sealed class RequestContext : IDisposable
        {
            private readonly TReq _request;
            private readonly TKey _key;
            private readonly Func<TReq, IObservable<TResp>> _requestAction;
            private readonly Action<TKey> _finishedAction;
            
            /// <summary>
            /// A linked list lets an observer unsubscribe from inside a callback while
            /// ForeachAllowingRemoval is walking it.
            /// </summary>
            private readonly LinkedList<IObserver<TResp>> _listeners;
            private bool _finished;
            private IDisposable? _subscription;
            /// <summary>
            /// Latest upstream value, replayed to late joiners; None until the first emission.
            /// </summary>
            private Optional<TResp> _lastEmittedValue;

            public RequestContext(TReq _request, TKey _key, Func<TReq, IObservable<TResp>> _requestAction,
                Action<TKey> _finishedAction)
            {
                this._request = _request;
                this._key = _key;
                this._requestAction = _requestAction;
                this._finishedAction = _finishedAction;
                this._listeners = new LinkedList<IObserver<TResp>>();
                this._lastEmittedValue = Optional<TResp>.None;
            }

            public IDisposable Attach(IObserver<TResp> observer)
            {
                if (this._finished)
                {
                    throw new ObjectDisposedException(nameof(RequestContext), "The request is finished");
                }

                // Only the change from zero to one observer starts the upstream request.
                var firstSubscriber = this._listeners.IsEmpty();
                this._listeners.AddLast(observer);

                if (firstSubscriber)
                {
                    this._subscription = this._requestAction(this._request).Subscribe(resp =>
                    {
                        this._lastEmittedValue = resp;
                        ForeachAllowingRemoval(a => a.OnNext(resp));

                    }, err =>
                    {
                        // Observers are notified before finishing, and finishing unsubscribes
                        // upstream and removes the key.
                        ForeachAllowingRemoval(a => a.OnError(err));
                        this.OnRequestFinished();
                    }, () => {
                        ForeachAllowingRemoval(a => a.OnCompleted());
                        this.OnRequestFinished();
                    });
                }
                else if (this._lastEmittedValue.HasValue)
                {
                    observer.OnNext(this._lastEmittedValue.Value);
                }

                // Removing the last observer cancels the shared upstream subscription and removes
                // the key.
                return Disposable.Create(() =>
                {
                    this._listeners.Remove(observer);
                    if (this._listeners.IsEmpty())
                    {
                        this.OnRequestFinished();
                    }
                });
            }

            private void ForeachAllowingRemoval(Action<IObserver<TResp>> action)
            {
                // The next node is captured before the action runs, so removing the current node
                // does not break the walk.
                var subscriber = this._listeners.First;
                while (subscriber != null)
                {
                    var next = subscriber.Next;
                    action(subscriber.Value);
                    subscriber = next;
                }
            }

            public int ListenersCount => this._listeners.Count;

            /// <summary>
            /// Clears listeners without notifying them.
            /// </summary>
            public void Dispose()
            {
                this._finished = true;
                this._subscription?.Dispose();
                this._subscription = null;
                this._listeners.Clear();
            }
            
            private void OnRequestFinished()
            {
                // Makes finishing happen once, even when unsubscriptions arrive after an error or
                // completion has already finished the context.
                if (this._finished)
                {
                    return;
                }
                this.Dispose();
                this._finishedAction(this._key);
            }
        }
    }
}
