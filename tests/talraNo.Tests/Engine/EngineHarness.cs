using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using _talraNo.Data.License;
using _talraNo.Data.Util;
using System.Reflection;
using _talraNo.Telephony.Core;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace talraNo.Tests.Engine;

/// <summary>
/// The engine core as App.xaml.cs registers it (VceLogSink, VceEngineImpl, CoreImpl) on the
/// stubs/vce stand-in. Logging, asserts and the licence state are the test's: their app
/// implementations need the settings layer, which does not compile yet.
/// </summary>
sealed class EngineHarness : IDisposable, ILogEventSink, IAsserts, ILicenseService
{
    [DllImport("VceBindings")] public static extern int vce_stub_IncomingCall(string extension, string number, string name);
    [DllImport("VceBindings")] public static extern void vce_stub_AddAccount(string user, string password);

    public readonly ConcurrentQueue<LogEvent> Log = new();
    public readonly ConcurrentQueue<string> AssertFailures = new();
    public readonly BehaviorSubject<bool> LicenseAccepted = new(false);
    public readonly ICore Core;
    readonly ServiceProvider _provider;
    readonly ISchedulerProvider _schedulers = new SchedulerProviderImpl();
    readonly Logger _logger;

    public EngineHarness()
    {
        _logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(this).CreateLogger();
        _provider = new ServiceCollection()
            .AddSingleton(_schedulers)
            .AddSingleton(LoggerFactory.Create(_logger))
            .AddSingleton<IAsserts>(this)
            .AddSingleton<ILicenseService>(this)
            .AddSingleton<VceLogSink>()
            .AddSingleton<IVceEngine, VceEngineImpl>()
            .AddSingleton<ICore, CoreImpl>()
            .BuildServiceProvider();
        Core = _provider.GetRequiredService<ICore>();
    }

    public static ILine.Config Account(string extension, string password = "secret", bool withRemote = true) => new(
        "profile-" + extension, extension, "User " + extension, extension, password, "pin",
        withRemote ? ReadOnlyList<ILine.RemoteHost>.Create(new ILine.RemoteHost("localhost", 5060)) : ReadOnlyList<ILine.RemoteHost>.Empty,
        DtmfType.Rfc2833, ReadOnlyList<string>.Create("PCMU", "G722"), ReadOnlyList<string>.Empty);

    public static VceEngineConfig EngineConfig => new(5062, true, 1.0f, true, 200, "talraNo-tests", false, false);

    /// <summary>Starts the engine with a line, accepting the EULA as the app does, and waits for the state.</summary>
    public async Task Start(ILine.Config line, Func<CoreState, bool> until = null)
    {
        Core.SetEngineConfig(EngineConfig);
        Core.SetLineConfig(line);
        LicenseAccepted.OnNext(true);
        await Wait(Core.GetStateStream(), until ?? (s => s.Registered));
    }

    /// <summary>
    /// The first value that passes, handed over on the task pool: the engine thread and the stand-in's
    /// thread (the test's main scheduler runs inline) must not run the test on. The shared wait, as a
    /// cold start on a loaded machine takes longer than the step itself.
    /// </summary>
    public static Task<T> Wait<T>(IObservable<T> stream, Func<T, bool> until = null)
    {
        var first = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        stream.Where(until ?? (_ => true)).FirstAsync().Timeout(Network.SignInTests.Wait).Subscribe(first.SetResult, first.SetException);
        return first.Task;
    }

    public static Task<CallState> WaitState(ICoreCall call, Func<CallState, bool> until) =>
        Wait(call.GetCallStateStream(), until);

    /// <summary>Waits until what was asked of the engine thread so far has run.</summary>
    public void SyncVce() => Observable.Start(() => { }, _schedulers.Vce).Wait();

    public bool Logged(string text) => Log.Any(e => e.RenderMessage().Contains(text));

    public void Dispose()
    {
        Core.Destroy();
        // Destroy runs on the engine thread; wait for it so lines are gone before the next test.
        SyncVce();
        _provider.Dispose();
    }

    // Test logging: every event lands in Log.
    public void Emit(LogEvent logEvent) => Log.Enqueue(logEvent);

    // Thread asserts as the app makes them, recorded instead of logged.
    public void AssertMainThread() { }
    public void AssertVceThread() { if (!_schedulers.IsVceThread()) AssertFailures.Enqueue("not vce thread"); }
    public void AssertSingleThread() { }
    public void NeverHappens(string message) => AssertFailures.Enqueue(message);
    public void NeverHappens(Exception error, string message) => AssertFailures.Enqueue(message);
    public void Assert(Func<bool> action, string message) { }

    // The licence state: the test accepts it as the EULA page would.
    public IObservable<string> GetLicenceText() => Observable.Return("");
    public IObservable<System.Reactive.Unit> AcceptLicense() => Observable.Start(() => LicenseAccepted.OnNext(true));
    public IObservable<System.Reactive.Unit> DeclineLicense() => Observable.Start(() => LicenseAccepted.OnNext(false));
    public IObservable<bool> LicenseAcceptedStream => LicenseAccepted;
}

/// <summary>
/// ILoggerFactory over the test's logger. A proxy, because InstanceCounter (in its signature) is
/// defined both in the app and in 006_MyPhone, so the test cannot name it.
/// </summary>
public class LoggerFactory : DispatchProxy
{
    ILogger _logger;

    public static ILoggerFactory Create(ILogger logger)
    {
        var factory = DispatchProxy.Create<ILoggerFactory, LoggerFactory>();
        ((LoggerFactory)(object)factory)._logger = logger;
        return factory;
    }

    protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
    {
        "GetForNative" => _logger,
        "CloseAndFlush" => null,
        _ => _logger.ForContext(method.GetGenericArguments()[0]),
    };
}
