using System;
using System.Collections.Immutable;
using System.Linq;
using _talraNo.Data.Dialer;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using NSubstitute;
using Serilog;

namespace talraNo.Tests.Headsets;

/// <summary>
/// The app's services as App.xaml.cs registers them, where they build (SchedulerProviderImpl);
/// ICallManager and its ICall are doubles while CallManagerImpl does not compile, ICallSelector
/// (the newest call) while CallSelectorImpl does not, IAsserts because AssertsImpl is internal.
/// </summary>
internal sealed class AppDoubles
{
    private sealed class Logs : ILoggerFactory
    {
        private readonly ILogger _log = new LoggerConfiguration().CreateLogger();
        public ILogger Get<T>() => _log;
        public ILogger GetForInstance<T>(InstanceCounter<T> instanceCounter) where T : class => _log;
        public ILogger GetForNative() => _log;
        public void CloseAndFlush() { }
    }

    public readonly ILoggerFactory Logger = new Logs();
    public readonly ISchedulerProvider Schedulers = new SchedulerProviderImpl();
    public readonly IAsserts Asserts = Substitute.For<IAsserts>();
    public readonly ICallSelector Selector = Substitute.For<ICallSelector>();
    public readonly ICallManager CallManager = Substitute.For<ICallManager>();
    public readonly BehaviorSubject<ImmutableList<ICall>> Calls = new(ImmutableList<ICall>.Empty);

    public AppDoubles()
    {
        CallManager.CallsStream.Returns(Calls);
        CallManager.AllCallInfoStream.Returns(Observable.Return(ReadOnlyList<AllCallInfo>.Empty));
        Selector.SelectedCallStream.Returns(Calls.Select(calls => calls.LastOrDefault()).DistinctUntilChanged());
    }

    /// <summary>A call in the app: its state is set by the test as the call engine would.</summary>
    public (ICall Call, BehaviorSubject<CallState> State) AddCall(string id, CallStatus status, Direction direction = Direction.Incoming)
    {
        var state = new BehaviorSubject<CallState>(new CallState(status, false, false, false));
        var call = Substitute.For<ICall>();
        call.Id.Returns(id);
        call.GetCallStateStream().Returns(state);
        call.GetResolvedCallInfoStream().Returns(Observable.Return(new CallInfo(direction, "100", false, DisplayName: "Ann")));
        call.When(c => c.ToggleMute()).Do(_ => state.OnNext(state.Value with { IsMuted = !state.Value.IsMuted }));
        Calls.OnNext(Calls.Value.Add(call));
        return (call, state);
    }

    public static void Eventually(Action check)
    {
        for (var i = 0; ; i++)
        {
            try { check(); return; }
            catch (Exception) when (i < 100) { Thread.Sleep(50); }
        }
    }
}
