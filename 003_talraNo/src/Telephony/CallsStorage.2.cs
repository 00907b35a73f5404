/*
 * Keeps the live calls keyed by id and publishes a fresh immutable snapshot on CallsStream after
 * each change. SIP calls arrive in batches through Update, while remote calls are added one at a
 * time and remove themselves through a disconnect callback. PrependCallData stores call data by
 * number for the length of a subscription, so AddRemoteCall can find it.
 */
using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;

namespace _talraNo.Telephony;

public class CallsStorage
{
    private readonly CallsFactory _factory;
    private readonly Dictionary<string, ICall> _calls = new();
    private readonly BehaviorSubject<ImmutableList<ICall>> _callsSubj = new(ImmutableList<ICall>.Empty);
    private readonly Dictionary<string, CallInitData> _remoteCallInitialData = new();

    public CallsStorage(CallsFactory factory)
    {
        _factory = factory;
        CallsStream = _callsSubj;
    }
    public IObservable<ImmutableList<ICall>> CallsStream { get; }

    public ICall AddRemoteCall(string profileGuid, int lcId, CorrelationId correlationId, string deviceContact)
    {
        // The lookup tries correlationId.Dn first, then CallerId; callInitData is null when
        // neither matches a registered number.
        var callInitData = _remoteCallInitialData.GetValueOrDefault(correlationId.Dn)
            ?? _remoteCallInitialData.GetValueOrDefault(correlationId.CallerId);

        var call = _factory.CreateRemoteCall(profileGuid, lcId, deviceContact, OnRemoteCallDisconnect, callInitData);
        _calls.Add(call.Id, call);
        // Subscribers see the call before Initialize runs; the Add above throws on a duplicate id.
        _callsSubj.OnNext(_calls.Values.ToImmutableList());
        call.Initialize();

        return call;
    }

    public void Update(IEnumerable<ICoreCall> newCalls, IEnumerable<ICoreCall> removedCalls)
    {
        Add(newCalls);
        Remove(removedCalls);
        _callsSubj.OnNext(_calls.Values.ToImmutableList());
    }

    public IObservable<T> PrependCallData<T>(CallInitData callInitData, Func<IObservable<T>> actionWithCallData)
    {
        return Observable.Using<T, IDisposable>(() =>
        {
            // While subscribed, callInitData is stored under its Number and removed on disposal; a
            // later registration for the same number overwrites it.
            _remoteCallInitialData[callInitData.Number] = callInitData;
            return Disposable.Create(() => { _remoteCallInitialData.Remove(callInitData.Number); });
        }, _ => actionWithCallData());
    }

    private void OnRemoteCallDisconnect(string callId)
    {
        var removed = _calls.Remove(callId, out var disposable);
        disposable?.Dispose();

        // An unknown id throws before anything is published.
        if (!removed)
            throw new ArgumentException("Remote call already removed");

        _callsSubj.OnNext(_calls.Values.ToImmutableList());
    }

    private void Add(IEnumerable<ICoreCall> newCalls)
    {
        foreach (var coreCall in newCalls)
        {
            // A duplicate throws mid-batch: earlier additions stay, Remove is skipped, and nothing
            // is published.
            if (_calls.ContainsKey(coreCall.Id))
                throw new ArgumentException("call duplicate detected");

            _calls.Add(coreCall.Id, _factory.CreateSipCall(coreCall));
        }
    }

    private void Remove(IEnumerable<ICoreCall> removedCalls)
    {
        foreach (var coreCall in removedCalls)
        {
            var removed = _calls.Remove(coreCall.Id, out var disposable);
            disposable?.Dispose();
            // A missing id throws; earlier removals stay done and no snapshot is published.
            if (!removed)
                throw new ArgumentException("call already removed");
        }
    }
}
