using System.Reactive.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Conferences;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Voicemail;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;
using NSubstitute;
using talraNo.Tests.Calls;
using talraNo.Tests.Contacts;
using talraNo.Tests.Engine;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.Dialer;

/// <summary>
/// Dialer jobs 8 and 9 through the dialer page's view model, DialerModelImpl and IncallButtonsModelImpl with the services App.xaml.cs gives it (CallSelectorImpl,
/// DialerStateServiceImpl over ContactResolverImpl, ProfileSettingsService, NumberSanitizerImpl), the
/// profile signed in to stubs/pbx and the calls of CallsHarness on stubs/vce. Doubles: microphone,
/// phone device selector (this client), voicemail, conferences and navigation.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class DialerTests : IAsyncLifetime
{
    private readonly PbxStandIn _pbx = new();
    private readonly CallsHarness _calls = new();
    private readonly BehaviorSubject<MicrophoneStatus> _mic = new(MicrophoneStatus.Available);
    private readonly ProfileSettingsService _profileSettings = new(new MemoryStorageProvider(), new XorProtector());
    private PresenceHarness _app;
    private DialerModelImpl _dialer;
    private IncallButtonsModelImpl _buttons;
    private NumberSanitizerImpl _sanitizer;
    private ICallInfoService _infos;

    public async Task InitializeAsync()
    {
        _app = await PresenceHarness.SignIn(_pbx);
        // CallsHarness's caller-info double gives no capabilities: an incoming ringing call can be
        // answered, a connected one takes tones and transfers.
        var provider = (IServiceProvider)typeof(CallsHarness).GetField("_provider", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(_calls)!;
        _infos = provider.GetService<ICallInfoService>();
        _infos.CreateCallCapabilitiesStream(default, default, default, default, default).ReturnsForAnyArgs(c =>
            c.ArgAt<IObservable<CallState>>(3).Select(s => CallCapabilities.Empty with
            {
                CanAnswer = s.Status == CallStatus.Ringing, CanSendDtmf = true, CanTransfer = true, CanAttTransfer = true
            }));
        await _calls.Engine.Start(EngineHarness.Account("120"));
        _calls.DefaultDevices.OnNext(ReadOnlyList<MediaDevice>.Create(
            new MediaDevice("spk", "Speakers", MediaDeviceDirection.Playback, MediaDeviceType.Default),
            new MediaDevice("mic", "Mic", MediaDeviceDirection.Capture, MediaDeviceType.Default)));
        var sanitizer = _sanitizer = new NumberSanitizerImpl(new SettingsServiceImpl(new MemoryStorage()), new NumberSanitizerTests.Constants());
        var contacts = new ContactServiceImpl(_app.Manager, null, PresenceHarness.Keys, sanitizer);
        var resolver = new ContactResolverImpl(_app.Manager, contacts, _app.Registry, _app.Log, _app.Scheduler, new CallInfoRefresherImpl(), _app.Asserts);
        var selector = new CallSelectorImpl(_calls.Manager, _app.Log);
        _buttons = new IncallButtonsModelImpl(selector);
        var state = new DialerStateServiceImpl(selector, resolver, _app.Scheduler, _app.Log, _app.Registry, _app.Extensions,
            new NameFormatServiceImpl(_app.Registry, _app.Manager));
        var microphone = Substitute.For<IMicrophoneService>();
        microphone.GetStatusStream().Returns(_mic);
        var phones = Substitute.For<IPhoneDeviceSelector>();
        phones.SelectedDeviceStream.Returns(Observable.Return<PhoneDevice>(null));
        _dialer = new DialerModelImpl(_app.Log, _calls.Manager, selector, state, microphone, PresenceHarness.Keys, _app.Registry,
            Substitute.For<IVoicemailService>(), _profileSettings, phones, Substitute.For<IConferenceService>(),
            Substitute.For<INavigationService>(), sanitizer);
    }

    public Task DisposeAsync()
    {
        _calls.Dispose();
        _app?.Dispose();
        _pbx.Dispose();
        return Task.CompletedTask;
    }

    private async Task<ICall> OnlyCall(CallStatus status)
    {
        var call = Assert.Single(await _calls.Calls(c => c.Count == 1));
        await CallsHarness.State(call, s => s.Status == status);
        return call;
    }

    [Fact]
    public async Task ATypedNumberIsCleanedCalledSavedAndRedialedAndAMissingMicrophoneIsReported()
    {
        await EngineHarness.Wait(_dialer.CanMakeCallsStream, can => can);
        // The dialer page cleans pasted text and dials it (its other parts wait on activation).
        var page = new DialerPageVm(_app.Scheduler, _app.Log, _app.Asserts, _buttons, _dialer, _sanitizer, PresenceHarness.Keys, null,
            null, null, null, _app.Registry, null, null, _infos, null, null);
        page.ValidateAndSetText("2 1-0");
        Assert.Equal("210", page.InputNumber);
        page.MakeCall.Execute(null);
        var call = await OnlyCall(CallStatus.Active);
        Assert.Equal("210", (await EngineHarness.Wait(call.GetResolvedCallInfoStream())).Number);
        Assert.Equal("210", await _profileSettings.Load(_app.Profile, new StringSettingDescriptor("profile.last_dialed_number", "")).FirstAsync().ToTask());
        call.Disconnect(CommandSource.Softphone);
        await _calls.Calls(c => c.IsEmpty);

        _dialer.Redial();
        call = await OnlyCall(CallStatus.Active);
        Assert.Equal("210", (await EngineHarness.Wait(call.GetResolvedCallInfoStream())).Number);
        call.Disconnect(CommandSource.Softphone);
        await _calls.Calls(c => c.IsEmpty);

        _mic.OnNext(MicrophoneStatus.NotAvailable);
        var error = _dialer.ErrorsStream.FirstAsync().Timeout(SignInTests.Wait).ToTask();
        _dialer.MakeCall("211");
        Assert.Equal("t_WebRtcNotFoundError/Text", await error);
        Assert.Empty(await _calls.Manager.CallsStream.FirstAsync().ToTask());
    }

    [Fact]
    public async Task IncomingCallsAreAnsweredOrDeclinedAndTheAnsweredOneGetsDtmfAndAnAttendedTransferMergedByTheButtons()
    {
        EngineHarness.vce_stub_IncomingCall("120", "310", "Carol");
        var first = await OnlyCall(CallStatus.Ringing);
        var item = Assert.Single(await EngineHarness.Wait(_dialer.CallsItemsStream, items => items.Any(i => i.CanAnswer && i.Number != "")));
        Assert.Equal(("310", true), (item.Number, item.IsRinging));
        _dialer.AnswerCall(first.Id);
        await CallsHarness.State(first, s => s.Status == CallStatus.Active);
        _dialer.SendDtmf('5');
        await EngineHarness.Wait(Observable.Interval(TimeSpan.FromMilliseconds(20)), _ => _calls.Engine.Logged("sent '5'"));

        EngineHarness.vce_stub_IncomingCall("120", "311", "Dan");
        var second = (await _calls.Calls(c => c.Count == 2)).Single(c => c != first);
        await CallsHarness.State(second, s => s.Status == CallStatus.Ringing);
        _dialer.DeclineCall(second.Id);
        Assert.Same(first, Assert.Single(await _calls.Calls(c => c.Count == 1)));

        _dialer.SelectCall(first.Id);
        await _dialer.PerformAttendedTransfer("212").Timeout(SignInTests.Wait);
        var consult = (await _calls.Calls(c => c.Count == 2)).Single(c => c != first);
        await CallsHarness.State(consult, s => s.Status == CallStatus.Active);
        Assert.Equal(consult.Id, (await EngineHarness.Wait(_dialer.SelectedCallStream, c => c != first))?.Id);
        _buttons.PerformAction(InCallAction.MergeCalls);
        await _calls.Calls(c => c.IsEmpty);
    }
}
