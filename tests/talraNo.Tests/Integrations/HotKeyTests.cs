using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Activation;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Platform;
using NSubstitute;
using Windows.System;
using Xunit;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job 4 through HotKeyManagerImpl as App registers it (the Windows key registration, dialer and in-call
/// buttons are doubles): turning hotkeys on registers the saved keys in range; each pressed action runs its
/// call command on the selected or answerable call; dial from clipboard copies and dials the number;
/// presses while hotkeys are off do nothing.
/// </summary>
public class HotKeyTests
{
    [Fact]
    public async Task EachHotkeyRunsItsCallCommand()
    {
        var settings = Harness.Settings();
        var keys = Substitute.For<IGlobalHotKeyRegistration>();
        var pressed = new Subject<HotKeyOptionType>();
        keys.HotKeyPressedStream.Returns(pressed);
        var dialer = Substitute.For<IDialerModel>();
        dialer.StateStream.Returns(Observable.Return(DialerState.Empty with { Mode = DialerMode.InCall }));
        dialer.CallsItemsStream.Returns(Observable.Return(new[] { Call("1", canAnswer: false, selected: false), Call("2", canAnswer: true, selected: true) }));
        dialer.SetDialerAction(default).ReturnsForAnyArgs(Observable.Return(Unit.Default));
        var buttons = Substitute.For<IInCallButtonsModel>();
        var clipboard = Substitute.For<IClipboard>();
        clipboard.GetTextAsync().Returns("+44 20 7946 0000");
        var nav = Substitute.For<INavigationService>();
        var answer = new HotKeySetting(VirtualKey.F9, VirtualKeyModifiers.Control, HotKeyOptionType.AnswerCall);
        var decline = new HotKeySetting(VirtualKey.Escape, VirtualKeyModifiers.Control, HotKeyOptionType.DeclineCall);
        await settings.Save(Harness.Setting<SerializedSettingDescriptor<HotKeySetting>>("HotKeyAnswerCall"), answer);
        await settings.Save(Harness.Setting<SerializedSettingDescriptor<HotKeySetting>>("HotKeyDecline"), decline);
        _ = new HotKeyManagerImpl(settings, Harness.Logs(), nav, dialer, keys, buttons, clipboard, new NumberSanitizerImpl(settings, new Network.SignInTests.Constants()));

        pressed.OnNext(HotKeyOptionType.AnswerCall);
        await settings.Save(Harness.Setting<_talraNo.Data.Settings.BoolSettingDescriptor>("HotKeyEnabled"), true);
        await Until(() => keys.ReceivedCalls().Any(c => c.GetMethodInfo().Name == nameof(keys.RegisterHotKey)));
        keys.Received(1).RegisterHotKey(answer);
        keys.DidNotReceive().RegisterHotKey(decline); // Escape is not a usable shortcut key
        dialer.DidNotReceiveWithAnyArgs().AnswerCall(default);

        foreach (var action in new[] { HotKeyOptionType.AnswerCall, HotKeyOptionType.DeclineCall, HotKeyOptionType.DivertToVM,
                     HotKeyOptionType.HoldResume, HotKeyOptionType.BlindTransfer, HotKeyOptionType.CopyFromClipboard })
            pressed.OnNext(action);
        await Until(() => nav.ReceivedCalls().Any(c => c.GetArguments()[1] is CallNavigation { DialOnly: true }));

        dialer.Received(1).AnswerCall("2");
        dialer.Received(1).DeclineCall("2");
        dialer.Received(1).DivertCall("2");
        buttons.Received(1).PerformAction(InCallAction.ToggleHold);
        dialer.Received(1).SetDialerAction(DialerAction.Transfer);
        await clipboard.Received(1).InvokeCopyAsync();
        nav.Received(1).NavigateTo(Arg.Any<string>(), Arg.Is<object>(o => ((CallNavigation)o).Number == "+44 20 7946 0000"), false);
    }

    private static CallItem Call(string id, bool canAnswer, bool selected) => new(id, "300", "Carol", "Carol Smith", "", "CS", "", true,
        null, null, false, false, false, "", null, "", canAnswer, canAnswer, false, selected, false, DateTime.Now, null, null, false);

    private static async Task Until(Func<bool> done)
    {
        for (var i = 0; i < 200 && !done(); i++) await Task.Delay(50);
        Assert.True(done());
    }
}
