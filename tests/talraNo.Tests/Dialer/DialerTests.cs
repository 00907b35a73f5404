using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.Dialer;

/// <summary>
/// Dialer jobs 8 and 9 through the dialer page's view model, IDialerModel and IInCallButtonsModel as App's
/// container gives them, signed in to stubs/pbx with the EULA accepted and the calls on stubs/vce (CallsHarness).
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class DialerTests : IAsyncLifetime
{
    /// <summary>
    /// These are set in InitializeAsync, which xUnit runs before each test on a fresh instance of
    /// the class.
    /// </summary>
    private CallsHarness _h;
    private IDialerModel _dialer;
    private IInCallButtonsModel _buttons;

    public async Task InitializeAsync()
    {
        _h = await CallsHarness.Ready();
        _dialer = _h.Get<IDialerModel>();
        _buttons = _h.Get<IInCallButtonsModel>();
    }

    public Task DisposeAsync()
    {
        // The null check covers an InitializeAsync that failed before the harness was assigned.
        _h?.Dispose();
        return Task.CompletedTask;
    }

    private async Task<ICall> OnlyCall(CallStatus status)
    {
        // Assert.Single fails if more than one call is present, so a test must wait for the
        // previous call to be gone before it relies on this.
        var call = Assert.Single(await _h.Calls(c => c.Count == 1));
        await CallsHarness.State(call, s => s.Status == status);
        return call;
    }

    /// <summary>With the general settings' plus replacement on ('00' for '+'), as the dialed number goes to the engine.</summary>
    [Fact]
    public async Task ATypedNumberIsCleanedCalledWithThePlusReplacedSavedAndRedialedAndAMissingMicrophoneIsReported()
    {
        // With plus replacement on, a leading "+" becomes "00" in what the engine is asked to
        // call: "+4315550142" is dialed as "004315550142".
        await _h.Get<_BRIVOLIA.Client.Util.Settings.ISettingsService>().Save(Integrations.Harness.Setting<_talraNo.Data.Settings.BoolSettingDescriptor>("ReplacePlusEnabled"), true);
        // The test dials only once calls can be made. Otherwise the command would run before the
        // line is ready.
        await CallsHarness.Wait(_dialer.CanMakeCallsStream, can => can);
        // The dialer page cleans pasted text and dials it (its other parts wait on activation).
        var page = _h.Get<DialerPageVm>();
        // The spaces and the dash are stripped from the pasted text, while the plus is kept.
        page.ValidateAndSetText("+43 1 555-0142");
        Assert.Equal("+4315550142", page.InputNumber);
        page.MakeCall.Execute(null);
        var call = await OnlyCall(CallStatus.Active);
        Assert.Equal("004315550142", (await CallsHarness.Wait(call.GetResolvedCallInfoStream())).Number);
        // The number is saved in its typed form, with "+". The replacement is applied again when
        // the number is dialed.
        Assert.Equal("+4315550142", await _h.Get<IProfileSettingsService>().Load(_h.Profile.Guid, new StringSettingDescriptor("profile.last_dialed_number", "")).FirstAsync().ToTask());
        call.Disconnect(CommandSource.Softphone);
        // The test waits for the call list to empty so that OnlyCall after the redial sees only
        // the new call.
        await _h.Calls(c => c.IsEmpty);

        // Redial uses the saved number and applies the plus replacement again, which gives the
        // same engine number as the first call.
        _dialer.Redial();
        call = await OnlyCall(CallStatus.Active);
        Assert.Equal("004315550142", (await CallsHarness.Wait(call.GetResolvedCallInfoStream())).Number);
        call.Disconnect(CommandSource.Softphone);
        await _h.Calls(c => c.IsEmpty);

        _h.Microphone.OnNext(MicrophoneStatus.NotAvailable);
        // The error stream is subscribed to before MakeCall, so an error raised during the call
        // attempt is not missed.
        var error = _dialer.ErrorsStream.FirstAsync().Timeout(SignInTests.Wait).ToTask();
        _dialer.MakeCall("211");
        Assert.Equal("t_WebRtcNotFoundError/Text", await error);
        // Without a microphone, no call reaches the manager at all.
        Assert.Empty(await _h.Manager.CallsStream.FirstAsync().ToTask());
    }

    [Fact]
    public async Task IncomingCallsAreAnsweredOrDeclinedAndTheAnsweredOneGetsDtmfAndAnAttendedTransferMergedByTheButtons()
    {
        CallsHarness.vce_stub_IncomingCall(_h.Extension, "310", "Carol");
        var first = await OnlyCall(CallStatus.Ringing);
        // The test waits for a row that can be answered and already shows a number, because a row
        // can appear before its number is known.
        var item = Assert.Single(await CallsHarness.Wait(_dialer.CallsItemsStream, items => items.Any(i => i.CanAnswer && i.Number != "")));
        Assert.Equal(("310", true), (item.Number, item.IsRinging));
        _dialer.AnswerCall(first.Id);
        await CallsHarness.State(first, s => s.Status == CallStatus.Active);
        _dialer.SendDtmf('5');
        await _h.Logged("sent '5'");

        CallsHarness.vce_stub_IncomingCall(_h.Extension, "311", "Dan");
        var second = (await _h.Calls(c => c.Count == 2)).Single(c => c != first);
        await CallsHarness.State(second, s => s.Status == CallStatus.Ringing);
        _dialer.DeclineCall(second.Id);
        // Declining the second call leaves the very same first call object in place.
        Assert.Same(first, Assert.Single(await _h.Calls(c => c.Count == 1)));

        _dialer.SelectCall(first.Id);
        // The transfer starts with a consult call to 212 on the selected call. Selection then
        // moves to that consult call.
        await _dialer.PerformAttendedTransfer("212").Timeout(SignInTests.Wait);
        var consult = (await _h.Calls(c => c.Count == 2)).Single(c => c != first);
        await CallsHarness.State(consult, s => s.Status == CallStatus.Active);
        Assert.Equal(consult.Id, (await CallsHarness.Wait(_dialer.SelectedCallStream, c => c != first))?.Id);
        // Merging through the buttons completes the transfer, so both calls leave the list.
        _buttons.PerformAction(InCallAction.MergeCalls);
        await _h.Calls(c => c.IsEmpty);
    }

    /// <summary>The number dialog's view model, while shown, refuses what is no phone number with its message and keeps a good one.</summary>
    [Fact]
    public void TheNumberDialogRefusesABadNumberWithItsMessage()
    {
        var dialog = _h.Get<NumberValidationDialogVm>();
        // Validation runs only while the dialog is activated.
        using var shown = dialog.Activator.Activate();
        string Error() => string.Concat(dialog.GetErrors(nameof(dialog.Number)).Cast<string>());

        dialog.Number = "12x";
        // The test polls because the error appears some time after Number is set, not at once.
        Assert.True(SpinWait.SpinUntil(() => Error() != "", SignInTests.Wait), "no error");
        // A refused number leaves ValidatedNumber empty.
        Assert.Equal(("t_MobileNotValid/Text", ""), (Error(), dialog.ValidatedNumber));

        dialog.Number = "+4930111222";
        Assert.True(SpinWait.SpinUntil(() => Error() == "", SignInTests.Wait), Error());
        Assert.Equal("+4930111222", dialog.ValidatedNumber);
    }

    /// <summary>A call row made for a conference already going on, with its DECT signal shown: the row says so from the start.</summary>
    [Fact]
    public void ACallRowShowsItsCallsConferenceAndSignalFlagsFromTheStart()
    {
        // The row is built directly from a CallItem. Its long list of arguments is positional, so
        // a change to the record's order changes what this row describes.
        var call = new CallItem("c1", "0301234567", "Conf", "", "", "C", "", true, null, null, false, false, true, "", null,
            "Connected", false, false, false, true, true, DateTime.Now, DateTime.Now, SignalLevel.Good, true);
        using var row = _h.Get<ICallItemFactory>().Create(call, Observable.Return(false));
        // ShowSignalLevel is already true when the row is created, with no update needed.
        Assert.Equal((false, true), (row.ShowAddContact, row.ShowSignalLevel));
    }
}
