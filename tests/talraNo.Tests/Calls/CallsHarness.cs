using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Runtime.InteropServices;
using _talraNo.Data.License;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using talraNo.Tests.AppStart;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Calls;

/// <summary>
/// The app as its user starts it: App's own container (AppContainerTests.BuildFromApp), signed in on the login
/// page to a PBX stand-in of its own (stubs/pbx) and the EULA accepted; the app hands the call engine (stubs/vce)
/// its configuration and line. Doubled beside BuildFromApp's Windows parts: the navigation (the XAML frame), the
/// microphone permission and audio devices (a speaker and a microphone unless the test gives others), and the log, which the test reads (the app's file log
/// keeps fatal entries only). Each harness has an extension of its own: the stand-in's lines are the process's.
/// </summary>
sealed class CallsHarness : IDisposable, ILogEventSink
{
    [DllImport("VceBindings")] public static extern int vce_stub_IncomingCall(string extension, string number, string name);
    [DllImport("VceBindings")] public static extern void vce_stub_AddAccount(string user, string password);

    static int _count;
    public readonly string Extension = $"{Interlocked.Increment(ref _count)}{Environment.ProcessId}";
    public readonly ConcurrentQueue<LogEvent> Log = new();
    public readonly BehaviorSubject<MicrophoneStatus> Microphone = new(MicrophoneStatus.Available);
    public readonly IAudioDeviceSource Audio = Substitute.For<IAudioDeviceSource>();
    public readonly BehaviorSubject<ReadOnlyList<MediaDevice>> DefaultDevices = new(ReadOnlyList<MediaDevice>.Create(
        new MediaDevice("spk", "Speakers", MediaDeviceDirection.Playback, MediaDeviceType.Default),
        new MediaDevice("mic", "Mic", MediaDeviceDirection.Capture, MediaDeviceType.Default)));
    public readonly BehaviorSubject<AudioConfig> SavedDevices = new(new AudioConfig(MediaDeviceDescriptor.Default, MediaDeviceDescriptor.Default));
    public readonly INavigationService Navigation = Substitute.For<INavigationService>();
    public readonly ServiceProvider App;
    public readonly ICallManager Manager;
    public PbxStandIn Pbx { get; private set; }
    public Profile Profile { get; private set; }

    /// <summary>The app started, before sign-in; <paramref name="doubles"/> adds the test's own Windows doubles.</summary>
    public CallsHarness(Action<IServiceCollection> doubles = null)
    {
        var microphone = Substitute.For<IMicrophoneService>();
        microphone.GetStatusStream().Returns(Microphone);
        Audio.DefaultDevicesStream.Returns(DefaultDevices);
        Audio.AudioDevicesConfigStream.Returns(SavedDevices);
        Audio.DevicesListUpdatedStream.Returns(Observable.Never<System.Reactive.Unit>());
        var logger = new LoggerConfiguration().MinimumLevel.Information().WriteTo.Sink(this).CreateLogger();
        App = AppContainerTests.BuildFromApp(s =>
        {
            s.AddSingleton(Navigation).AddSingleton(microphone).AddSingleton(Audio).AddSingleton(LoggerFactory.Create(logger));
            doubles?.Invoke(s);
        });
        Manager = Get<ICallManager>();
    }

    /// <summary>Signed in with the EULA accepted, the line registered.</summary>
    public static Task<CallsHarness> Ready(params string[] pbxSettings) => Ready(null, pbxSettings);

    public static async Task<CallsHarness> Ready(Action<IServiceCollection> doubles, params string[] pbxSettings)
    {
        var h = new CallsHarness(doubles);
        try
        {
            await h.SignIn(pbxSettings);
            await h.AcceptEula();
            return h;
        }
        catch
        {
            h.Dispose();
            throw;
        }
    }

    public T Get<T>() => App.GetRequiredService<T>();

    /// <summary>Signs in on the login page to a PBX stand-in started with these settings; its profile becomes the active one.</summary>
    public async Task SignIn(params string[] pbxSettings)
    {
        Pbx = new PbxStandIn([$"--Pbx:Extension={Extension}", $"--Pbx:AuthId=auth{Extension}", .. pbxSettings]);
        var login = Get<LoginPageVm>();
        using (login.Activator.Activate())
        {
            (login.Host, login.Login, login.Password) = (Pbx.Host, PbxStandIn.Username, PbxStandIn.Password);
            await login.SignIn.CanExecute.FirstAsync(can => can).Timeout(Network.SignInTests.Wait);
            Assert.True((await login.SignIn.Execute().Timeout(Network.SignInTests.Wait)).IsSuccess());
            Profile = await Wait(Get<IProfileRegistry>().GetActiveProfileStream(), p => p?.Number == Extension);
        }
    }

    /// <summary>Accepts the EULA as its page does and waits for the line to register and the PBX session to connect.</summary>
    public async Task AcceptEula()
    {
        await Get<ILicenseService>().AcceptLicense();
        await Wait(Get<ICore>().GetStateStream(), s => s.Registered);
        await Wait(Get<IMyPhoneManager>().ConnectedSessionOrNullStream(Profile.Guid), session => session != null);
    }

    /// <summary>
    /// The first value that passes, handed over on the task pool: the engine thread and the stand-in's thread
    /// must not run the test on. The shared wait, as a cold start on a loaded machine takes longer than the step.
    /// </summary>
    public static Task<T> Wait<T>(IObservable<T> stream, Func<T, bool> until = null)
    {
        var first = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        stream.Where(until ?? (_ => true)).FirstAsync().Timeout(Network.SignInTests.Wait).Subscribe(first.SetResult, first.SetException);
        return first.Task;
    }

    /// <summary>The manager's calls once they pass.</summary>
    public Task<ImmutableList<ICall>> Calls(Func<ImmutableList<ICall>, bool> until) => Wait(Manager.CallsStream, until);

    public static Task<CallState> State(ICall call, Func<CallState, bool> until) => Wait(call.GetCallStateStream(), until);

    /// <summary>Waits until a log line holds the text (the engine's lines come through VceLogSink).</summary>
    public Task Logged(string text) =>
        Wait(Observable.Interval(TimeSpan.FromMilliseconds(20)).StartWith(0), _ => Log.Any(e => e.RenderMessage().Contains(text)));

    public void Emit(LogEvent logEvent) => Log.Enqueue(logEvent);

    /// <summary>Ends the calls and the engine as the app's exit does, then the app and its PBX.</summary>
    public void Dispose()
    {
        Manager.Shutdown();
        // Destroy runs on the engine thread; wait for it so the line is gone before the next test.
        Observable.Start(() => { }, Get<ISchedulerProvider>().Vce).Wait();
        App.Dispose();
        Pbx?.Dispose();
    }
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
