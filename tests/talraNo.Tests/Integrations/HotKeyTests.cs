using System.Reactive.Linq;
using System.Reactive.Subjects;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Activation;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Platform;
using _talraNo.Telephony;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.Calls;
using Windows.System;
using Xunit;
using static talraNo.Tests.Calls.CallsHarness;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job 4 through HotKeyManagerImpl as App's container makes it (its startup action, made as the app's start makes them), signed in with calls on stubs/vce
/// (CallsHarness); the main window's key registration and the clipboard are Windows doubles. Turning hotkeys on
/// registers the saved keys in range; each pressed action runs its call command on the calls; dial from clipboard
/// copies and opens the dialer to dial the number; presses while hotkeys are off do nothing.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class HotKeyTests
{
    [Fact]
    public async Task EachHotkeyRunsItsCallCommand()
    {
        var pressed = new Subject<HotKeyOptionType>();
        var keys = Substitute.For<IGlobalHotKeyRegistration>();
        keys.HotKeyPressedStream.Returns(pressed);
        var clipboard = Substitute.For<IClipboard>();
        clipboard.GetTextAsync().Returns("+44 20 7946 0000");
        using var h = await Ready(s => s.AddSingleton(keys).AddSingleton(clipboard));
        var settings = h.Get<ISettingsService>();
        var dialer = h.Get<IDialerModel>();
        var answer = new HotKeySetting(VirtualKey.F9, VirtualKeyModifiers.Control, HotKeyOptionType.AnswerCall);
        var decline = new HotKeySetting(VirtualKey.Escape, VirtualKeyModifiers.Control, HotKeyOptionType.DeclineCall);
        await settings.Save(Harness.Setting<SerializedSettingDescriptor<HotKeySetting>>("HotKeyAnswerCall"), answer);
        await settings.Save(Harness.Setting<SerializedSettingDescriptor<HotKeySetting>>("HotKeyDecline"), decline);
        _ = h.App.GetServices<IStartupActions>().OfType<HotKeyManagerImpl>().Single(); // made as the app's start makes its startup actions
        async Task<ICall> Ringing(string number)
        {
            vce_stub_IncomingCall(h.Extension, number, "");
            await Wait(dialer.CallsItemsStream, items => items.Any(i => i.CanAnswer && i.Number == number));
            return (await h.Calls(c => c.Count == 1))[0];
        }

        var call = await Ringing("310");
        pressed.OnNext(HotKeyOptionType.AnswerCall);
        await settings.Save(Harness.Setting<_talraNo.Data.Settings.BoolSettingDescriptor>("HotKeyEnabled"), true);
        Assert.True(SpinWait.SpinUntil(() => keys.ReceivedCalls().Any(c => c.GetMethodInfo().Name == nameof(keys.RegisterHotKey)), Network.SignInTests.Wait));
        keys.Received(1).RegisterHotKey(answer);
        keys.DidNotReceive().RegisterHotKey(decline); // Escape is not a usable shortcut key
        Assert.Equal(CallStatus.Ringing, (await Wait(call.GetCallStateStream())).Status);

        pressed.OnNext(HotKeyOptionType.AnswerCall);
        await State(call, s => s.Status == CallStatus.Active);
        await Wait(dialer.StateStream, s => s.Mode == DialerMode.InCall); // the dialer shows the answered call
        pressed.OnNext(HotKeyOptionType.HoldResume);
        await State(call, s => s.Status == CallStatus.OnHold);
        pressed.OnNext(HotKeyOptionType.BlindTransfer);
        await Wait(dialer.StateStream, s => s.Mode == DialerMode.Transfer);
        pressed.OnNext(HotKeyOptionType.DeclineCall);
        await h.Calls(c => c.IsEmpty);

        await Ringing("311");
        pressed.OnNext(HotKeyOptionType.DivertToVM);
        await h.Calls(c => c.IsEmpty);
        pressed.OnNext(HotKeyOptionType.CopyFromClipboard);
        Assert.True(SpinWait.SpinUntil(() => h.Navigation.ReceivedCalls().Any(c => c.GetArguments()[1] is CallNavigation { DialOnly: true }), Network.SignInTests.Wait));
        await clipboard.Received(1).InvokeCopyAsync();
        h.Navigation.Received(1).NavigateTo(Arg.Any<string>(), Arg.Is<object>(o => ((CallNavigation)o).Number == "+44 20 7946 0000"), false);
    }

    [Fact]
    public async Task HotkeyChangedWhileHotkeysAreOffIsRegisteredOnlyWhenTurnedOn()
    {
        var keys = Substitute.For<IGlobalHotKeyRegistration>();
        keys.HotKeyPressedStream.Returns(Observable.Never<HotKeyOptionType>());
        using var provider = AppStart.AppContainerTests.BuildFromApp(s => s.AddSingleton(keys));
        var settings = provider.GetRequiredService<ISettingsService>();
        _ = provider.GetServices<IStartupActions>().OfType<HotKeyManagerImpl>().Single();
        var answer = new HotKeySetting(VirtualKey.F9, VirtualKeyModifiers.Control, HotKeyOptionType.AnswerCall);

        await settings.Save(Harness.Setting<SerializedSettingDescriptor<HotKeySetting>>("HotKeyAnswerCall"), answer);
        keys.DidNotReceive().RegisterHotKey(answer); // hotkeys are off: the key is not taken system-wide
        await settings.Save(Harness.Setting<_talraNo.Data.Settings.BoolSettingDescriptor>("HotKeyEnabled"), true);
        keys.Received(1).RegisterHotKey(answer);
    }
}
