using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.CallHistory;
using _talraNo.Data.CallHistory.UI;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony.Core;
using Microsoft.Extensions.DependencyInjection;
using MyPhone.Notifications;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Jobs 1 and 2 through CallHistoryPageVm as App's container makes it (with CallHistoryServiceImpl,
/// CallHistoryMissedCallManager, BlockNumberVm, ExtensionActionsVm, CallHistoryFilterSelectorVm and the contact and chat
/// services), signed in on the login page to the PBX stand-in (CallsHarness), which keeps the call log, the queue calls and
/// the missed-call count (stubs/pbx/History.cs). The call back goes on to DialerPageVm and the app's call engine (stubs/vce).
/// Doubles: navigation (CallsHarness's; the test reads it), the clipboard and the launcher (Windows); the main scheduler is
/// one thread of the test class's, as the dispatcher.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class CallHistoryTests
{
    /// <summary>The UI thread, as the dispatcher: it lives as long as the process, since the app's singletons outlive a test.</summary>
    private static readonly EventLoopScheduler Main = new();
    private ICallHistoryMissedCallManager _missed;
    private string _profile;
    private CallHistoryPageVm _vm;

    private static void WindowsDoubles(IServiceCollection s) =>
        s.AddSingleton(Substitute.For<IClipboard>()).AddSingleton(Substitute.For<IAppLauncher>());

    /// <summary>The page from the app's container, shown and opened by the user.</summary>
    private async Task<IDisposable> OpenPage(IServiceProvider app, string profile)
    {
        app.GetRequiredService<ISchedulerProvider>().Main.Returns(Main);
        (_missed, _profile) = (app.GetRequiredService<ICallHistoryMissedCallManager>(), profile);
        _vm = app.GetRequiredService<CallHistoryPageVm>();
        var active = _vm.Activator.Activate();
        // The user opens the page once the PBX has told the missed calls (CallHistoryPage.Refresh).
        await MissedCount(12);
        _vm.RefreshData();
        return active;
    }

    /// <summary>The list is bound on the main scheduler, so it is read there until it fits.</summary>
    private async Task<CallHistoryItem[]> Items(Func<CallHistoryItem[], bool> until)
    {
        for (var end = System.DateTime.UtcNow + SignInTests.Wait; System.DateTime.UtcNow < end; await Task.Delay(50))
            if (await Observable.Start(() => _vm.Items.ToArray(), Main).ToTask() is var items && until(items))
                return items;
        throw new TimeoutException();
    }

    private Task<int> MissedCount(int count) =>
        _missed.GetMissedRegularCallsCountStream(_profile).FirstAsync(n => n == count).Timeout(SignInTests.Wait).ToTask();

    [Fact]
    public async Task OpensOnMissedAndResetsTheCounter_PagesAbandonedDealtWithAndDeletes()
    {
        using var h = await CallsHarness.Ready(WindowsDoubles);
        using var active = await OpenPage(h.App, h.Profile.Guid);

        // Twelve missed calls not yet seen: the page opens on them, and that marks them seen.
        var missed = await Items(items => items.Length == 12);
        Assert.Equal(CallHistoryRecordType.Missed, _vm.CallHistoryFilterSelector.SelectedItem?.Type);
        Assert.All(missed, item => Assert.Equal(CallHistoryRecordType.Missed, item.Type));
        await MissedCount(0);

        _vm.CallHistoryFilterSelector.SelectItem(CallHistoryRecordType.Any);
        var all = await Items(items => items.Length == 30 && items[0].Number == "2036");
        _vm.LoadMore.Execute().Subscribe();
        await Items(items => items.Length == 36 && items[^1].Number == "2001");

        _vm.DeleteInteraction.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult(true)));
        var delete = (ReactiveCommand<CallHistoryItem, Unit>)_vm.Delete;
        await delete.Execute(all[0]).Timeout(SignInTests.Wait);
        await Items(items => items.Length == 30 && items[0].Number == "2035");

        _vm.CallHistoryFilterSelector.SelectItem(CallHistoryRecordType.Abandoned);
        var abandoned = await Items(items => items.Length == 2 && items.All(i => i.Type == CallHistoryRecordType.Abandoned));
        await ((ReactiveCommand<CallHistoryItem, Unit>)_vm.MarkAsDealt).Execute(abandoned[1]).Timeout(SignInTests.Wait);
        Assert.Equal(QueueCallDealStatus.Dealt, abandoned[1].QueueDealStatus);
        await delete.Execute(abandoned[0]).Timeout(SignInTests.Wait);
        // Reloaded from the PBX: the other queue call is left, dealt with.
        var left = Assert.Single(await Items(items => items.Length == 1 && items[0].Id == abandoned[1].Id));
        Assert.Equal(QueueCallDealStatus.Dealt, left.QueueDealStatus);

        _vm.CallHistoryFilterSelector.SelectItem(CallHistoryRecordType.Any);
        await Items(items => items.Length == 30);
        Assert.True(_vm.IsDeleteAllAllowed);
        _vm.DeleteAllInteraction.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult(true)));
        await ((ReactiveCommand<Unit, Unit>)_vm.DeleteAll).Execute().Timeout(SignInTests.Wait);
        await Items(items => items.Length == 0);
    }

    [Fact]
    public async Task CallBackOpensTheDialerWithTheNumber()
    {
        using var h = await CallsHarness.Ready(WindowsDoubles);
        using var active = await OpenPage(h.App, h.Profile.Guid);
        var item = (await Items(items => items.Length == 12))[0];
        CallNavigation opened = null;
        h.Navigation.NavigateTo("_talraNo.Data.Dialer.UI.DialerPage", Arg.Do<CallNavigation>(n => opened = n), false);

        // A click on the row (CallHistoryPage.ListView_ItemClick).
        _vm.MakeCall.Execute((item.Number, item.Name));
        Assert.Equal(("2036", false, false), (opened?.Number, opened?.Voicemail, opened?.DialOnly));

        // The dialer page hands a call navigation to its view model (DialerPage.OnNavigatedTo): the engine places the call.
        await CallsHarness.Wait(h.Get<IDialerModel>().CanMakeCallsStream, can => can);
        h.Get<DialerPageVm>().RequestMakeCall(opened.Number, opened.Name);
        var call = Assert.Single(await CallsHarness.Wait(h.Get<ICore>().GetCallsStream(), calls => calls.Count == 1));
        Assert.Equal(new CallInitData("2036", item.Name), call.InitData);
    }
}
