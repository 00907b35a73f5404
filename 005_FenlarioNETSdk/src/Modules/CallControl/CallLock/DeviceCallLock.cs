/*
 * Takes the call lock on every current connection of a device as one all-or-nothing step and keeps
 * it held while connections come and go. Locks are requested in parallel, and the transport ids
 * that were granted are collected into a published set. If any connection refuses, every lock
 * already taken is released. On success, watchers take the lock on added connections and release
 * it on removed ones until lockReleaseEvent fires. LockHeld turns true on success and false once
 * no locks or connections remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Modules.CallControl.CallLock;

internal class DeviceCallLock : IDeviceCallLock
{
    private readonly IConnectionCallLock connectionCallLock;
    private readonly IDevice device;
    private readonly ILogger logger;
    public IObservable<bool> LockHeld => lockHeldSubj;
    private readonly BehaviorSubject<bool> lockHeldSubj = new BehaviorSubject<bool>(false);
    private readonly BehaviorSubject<HashSet<string>> currentLocks = new BehaviorSubject<HashSet<string>>(new HashSet<string>());
    private readonly Subject<Unit> lockReleaseEvent = new Subject<Unit>();

    public DeviceCallLock(IConnectionCallLock connectionCallLock, IDevice device, ILogger logger)
    {
        this.connectionCallLock = connectionCallLock;
        this.device = device;
        this.logger = logger;
    }

    public IObservable<bool> TryTakeCallLock()
    {
        // Snapshot taken once: the final count check compares against this list, and connections
        // added later are handled by the watcher installed on success.
        var currentConnections = device.CurrentConnections;
        var allAcquiredLocks = new HashSet<string>();
        var transaction = Observable.Defer(() =>
            currentConnections.ToObservable()
                .SelectMany(connection => TakeSingleCallLock(connection)
                    .Catch<string, Exception>(ex =>
                    {
                        logger.WriteException(ex, StackLayer.NetLib);
                        // A failed connection yields an empty id instead of an error, so the
                        // remaining connections are still tried and the transaction can complete.
                        return Observable.Return("");
                    }))
                .Do(result => allAcquiredLocks.Add(result)));

        var hasLockOrNot = transaction
            .TakeLast(1)
            .Select(_ =>
            {
                // empty ids mark connections where the lock could not be taken
                allAcquiredLocks.RemoveWhere(id => string.IsNullOrEmpty(id));
                currentLocks.OnNext(allAcquiredLocks);
                // Example: with three connections and one refusal, {a, b} is left; 2 differs from
                // 3, so both taken locks are released and false is returned.
                if (allAcquiredLocks.Count != currentConnections.Count)
                {
                    ReleaseCallLock();
                    return false;
                }

                lockHeldSubj.OnNext(true);
                return true;
            })
            .ShareLast();

        // Watchers for added and removed connections are installed only after success and run
        // until lockReleaseEvent fires.
        hasLockOrNot.Subscribe(hasLock =>
        {
            if (!hasLock)
            {
                return;
            }

            AcquireLockOnNewConnectionEmit();

            ReleaseLockOnRemovedConnectionEmit();
        });

        return hasLockOrNot;
    }

    private IObservable<string> TakeSingleCallLock(IConnection connection)
    {
        // Deferred so each subscription sends a new request, which is what lets RetryWhen try
        // again; a refused response becomes an SdkUsageException.
        var observable = Observable.Defer(() => connectionCallLock.TryTakeCallLock(connection.Id.TransportId));
        return observable.Select(response =>
            response.Acquired
                ? Observable.Return(response.TransportId)
                : Observable.Throw<string>(new SdkUsageException($"Failed to acquire call lock on connection {connection.Id.TransportId}"))
        ).Switch();
    }

    private void AcquireLockOnNewConnectionEmit()
    {
        device.ConnectionAdded
            .TakeUntil(lockReleaseEvent)
            .Subscribe(newConnection =>
            {
                TakeSingleCallLock(newConnection)
                    .TakeUntil(lockReleaseEvent)
                    .Select(singleLock =>
                    {
                        // The id is added to the published set in place and the set is re-emitted;
                        // a lock still refused after the retries is only logged as a warning.
                        currentLocks.Value.Add(singleLock);
                        currentLocks.OnNext(currentLocks.Value);
                        return Observable.Return(Unit.Default);
                    })
                    .RetryWhen(RxHelpers.ScalingRetryStrategy(3, 500))
                    .Subscribe(
                        Noop.Param,
                        err => logger.Write(
                            "Failed to acquire the call lock on a new connection. Another softphone running an old SDK has most likely acquired this lock. " +
                            $"Full error: {err}.",
                            LogLevel.Warning, StackLayer.NetLib),
                        Noop.Void
                    );
            });
    }

    private void ReleaseLockOnRemovedConnectionEmit()
    {
        device.ConnectionRemoved
            .TakeUntil(lockReleaseEvent)
            .Subscribe(removedConnection => ReleaseSingleCallLock(removedConnection.Id.TransportId));
    }

    /// <summary>
    /// Release call lock on this device and subscriptions that ensure lock reacquisition
    /// </summary>
    public void ReleaseCallLock()
    {
        // Signalling first stops the watchers, so no new lock is taken on an added connection
        // while existing locks are being released.
        lockReleaseEvent.OnNext(Unit.Default);
        // Copied to a list because ReleaseSingleCallLock removes entries from this same set during
        // the loop.
        var allLocks = currentLocks.Value.ToList();
        allLocks.ForEach(connection => ReleaseSingleCallLock(connection));
        currentLocks.Value.Clear();
        currentLocks.OnNext(currentLocks.Value);
    }

    private void ReleaseSingleCallLock(string transportId)
    {
        connectionCallLock.ReleaseCallLock(transportId);
        currentLocks.Value.Remove(transportId);
        currentLocks.OnNext(currentLocks.Value);

        // Once the last lock is gone or the device has no connections left, the watchers are
        // stopped and LockHeld turns false.
        if (currentLocks.Value.Count == 0 || device.CurrentConnections.Count == 0)
        {
            // trigger release event to ensure that observables are disposed
            lockReleaseEvent.OnNext(Unit.Default);

            // push LockHeld flag
            lockHeldSubj.OnNext(false);
        }
    }
}
