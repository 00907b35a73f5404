using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.CallHistory;
using _talraNo.Data.CallHistory.UI;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform;
using MyPhone.Notifications;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Jobs 1 and 2 through CallHistoryPageVm with the services App.xaml.cs gives it (CallHistoryServiceImpl,
/// CallHistoryMissedCallManager, BlockNumberVm, ExtensionActionsVm, CallHistoryFilterSelectorVm) over a
/// signed-in session; the PBX stand-in keeps the call log, the queue calls and the missed-call count
/// (stubs/pbx/History.cs). Doubles: navigation, clipboard, chats, pictures, phonebook permissions.
/// </summary>
public sealed class CallHistoryTests : IDisposable
{
    private readonly PbxStandIn _pbx = new();
    private readonly EventLoopScheduler _main = new();
    private readonly INavigationService _navigation = Substitute.For<INavigationService>();
    private PresenceHarness _app;
    private CallHistoryMissedCallManager _missed;
    private CallHistoryPageVm _vm;

    private async Task<IDisposable> OpenPage()
    {
        _app = await PresenceHarness.SignIn(_pbx);
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(_main);
        var contacts = Substitute.For<IContactService>();
        contacts.CanModifyCompanyPhonebookStream(default).ReturnsForAnyArgs(Observable.Return(false));
        var chats = Substitute.For<ICreateChatService>();
        var chat = Substitute.For<IChatService>();
        chat.GetChatAllowedStream(default).ReturnsForAnyArgs(Observable.Return(false));
        _missed = new CallHistoryMissedCallManager(_app.Registry, _app.Manager);
        _vm = new CallHistoryPageVm(schedulers, _app.Log, _app.Asserts, PresenceHarness.Keys, _app.Registry,
            new CallHistoryServiceImpl(_app.Manager, PresenceHarness.Keys, contacts), _missed, contacts,
            new NameFormatServiceImpl(_app.Registry, _app.Manager), Substitute.For<IUserPictureService>(), _app.Extensions,
            new CommunicationMenuFactory(PresenceHarness.Keys, _app.Registry, chat), _navigation,
            Substitute.For<IClipboard>(), chats, new CallHistoryFilterSelectorVm(PresenceHarness.Keys),
            new BlockNumberVm(contacts, _app.Registry, _app.Manager, schedulers, _app.Log, PresenceHarness.Keys, _app.Asserts),
            new ExtensionActionsVm(schedulers, _app.Log, _app.Asserts, PresenceHarness.Keys, _navigation, _app.Extensions,
                chats, Substitute.For<IAppLauncher>()));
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
            if (await Observable.Start(() => _vm.Items.ToArray(), _main).ToTask() is var items && until(items))
                return items;
        throw new TimeoutException();
    }

    private Task<int> MissedCount(int count) =>
        _missed.GetMissedRegularCallsCountStream(_app.Profile).FirstAsync(n => n == count).Timeout(SignInTests.Wait).ToTask();

    [Fact]
    public async Task OpensOnMissedAndResetsTheCounter_PagesAbandonedDealtWithAndDeletes()
    {
        using var active = await OpenPage();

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
        using var active = await OpenPage();
        var item = (await Items(items => items.Length == 12))[0];
        CallNavigation opened = null;
        _navigation.NavigateTo("_talraNo.Data.Dialer.UI.DialerPage", Arg.Do<CallNavigation>(n => opened = n), false);

        // A click on the row (CallHistoryPage.ListView_ItemClick).
        _vm.MakeCall.Execute((item.Number, item.Name));
        Assert.Equal(("2036", false, false), (opened?.Number, opened?.Voicemail, opened?.DialOnly));

        // The dialer page hands a call navigation to its view model (DialerPage.OnNavigatedTo).
        var dialer = Substitute.For<IDialerModel>();
        new DialerPageVm(_app.Scheduler, _app.Log, _app.Asserts, null, dialer, null, PresenceHarness.Keys, null, null, null,
            null, _app.Registry, null, null, null, null, null).RequestMakeCall(opened.Number, opened.Name);
        dialer.Received().MakeCall("2036", item.Name, null);
    }

    public void Dispose()
    {
        _vm?.Dispose();
        _app?.Dispose();
        _pbx.Dispose();
        _main.Dispose();
    }
}
