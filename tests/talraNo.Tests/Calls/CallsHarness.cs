using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Recordings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.Engine;

namespace talraNo.Tests.Calls;

/// <summary>
/// ICallManager as App.xaml.cs registers it (CallsFactory, CallsStorage, CallManagerImpl, the local
/// connection, phone control and remote call services) over the engine core of EngineHarness on
/// stubs/vce. Doubles: the session manager (no PBX session: the softphone calls need none), caller
/// info (CallerInfoTests has CallInfoServiceImpl; the double passes the engine's number and name
/// through), recordings, the Windows audio device source and the phone selector.
/// </summary>
sealed class CallsHarness : IDisposable
{
    public readonly EngineHarness Engine = new();
    public readonly ICallManager Manager;
    public readonly IAudioDeviceSource Audio = Substitute.For<IAudioDeviceSource>();
    public readonly BehaviorSubject<ReadOnlyList<MediaDevice>> DefaultDevices = new(ReadOnlyList<MediaDevice>.Empty);
    public readonly BehaviorSubject<AudioConfig> SavedDevices = new(new AudioConfig(MediaDeviceDescriptor.Default, MediaDeviceDescriptor.Default));
    readonly ServiceProvider _provider;

    public CallsHarness()
    {
        var myPhone = Substitute.For<IMyPhoneManager>();
        myPhone.GetSession(default).ReturnsForAnyArgs(Observable.Return<IMyPhoneSession>(null));
        var info = Substitute.For<ICallInfoService>();
        info.CreateCallInfoStream(default, default, default, default, default).ReturnsForAnyArgs(c =>
            c.ArgAt<IObservable<CoreCallInfo>>(3).Select(i => new CallInfo(i.Direction, i.Number, false, DisplayName: i.Name)));
        var phones = Substitute.For<IPhoneDeviceSelector>();
        phones.SelectedDeviceStream.Returns(Observable.Return<PhoneDevice>(null));
        Audio.DefaultDevicesStream.Returns(DefaultDevices);
        Audio.AudioDevicesConfigStream.Returns(SavedDevices);
        Audio.DevicesListUpdatedStream.Returns(Observable.Never<System.Reactive.Unit>());

        _provider = new ServiceCollection()
            .AddSingleton(Engine.Core)
            .AddSingleton<IAsserts>(Engine)
            .AddSingleton<ISchedulerProvider>(new SchedulerProviderImpl())
            .AddSingleton<_talraNo.Data.Util.ILoggerFactory>(new SerilogFactory())
            .AddSingleton(myPhone)
            .AddSingleton(info)
            .AddSingleton(phones)
            .AddSingleton(Audio)
            .AddSingleton(Substitute.For<IRecordingService>())
            .AddSingleton(Substitute.For<_talraNo.Data.Dialer.INumberSanitizer>())
            .AddSingleton(Substitute.For<IConstantProvider>())
            .AddSingleton(Substitute.For<ILocalizationService>())
            .AddSingleton<IRemoteCallsSource, RemoteCallsSourceImpl>()
            .AddSingleton<CallsFactory>()
            .AddSingleton<CallsStorage>()
            .AddSingleton<IPhoneControlService, PhoneControlServiceImpl>()
            .AddSingleton<ILocalConnectionService, LocalConnectionServiceImpl>()
            .AddSingleton<ICallManager, CallManagerImpl>()
            .BuildServiceProvider();
        Manager = _provider.GetRequiredService<ICallManager>();
    }

    /// <summary>The manager's calls once they pass.</summary>
    public Task<System.Collections.Immutable.ImmutableList<ICall>> Calls(Func<System.Collections.Immutable.ImmutableList<ICall>, bool> until) =>
        EngineHarness.Wait(Manager.CallsStream, until);

    public static Task<CallState> State(ICall call, Func<CallState, bool> until) => EngineHarness.Wait(call.GetCallStateStream(), until);

    public void Dispose()
    {
        _provider.Dispose();
        Engine.Dispose();
    }
}
