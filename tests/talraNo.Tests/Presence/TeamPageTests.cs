using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.UI;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Panel;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.Settings;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// Job 1 through TeamPageVm (App: transient) with its child view models as App registers them, signed in
/// to stubs/pbx with a team. Doubles: navigation, the mail client (IAppLauncher), chat creation and the chat
/// providers (Chats' area), the dialer and the call manager (unused here), the main window.
/// </summary>
public class TeamPageTests
{
    [Fact]
    public async Task ColleaguesWithPresence_FilteredByGroup_AndTheirActions()
    {
        using var pbx = new PbxStandIn(PresenceHarness.Team);
        using var app = await PresenceHarness.SignIn(pbx);
        using var settings = new SettingsService(new MemoryStorageProvider());
        var (ui, keys, log, asserts) = (app.UiSchedulers, PresenceHarness.Keys, app.Log, app.Asserts);
        using var main = new EventLoopScheduler(); // one UI thread, as the dispatcher: the lists are read where they are bound
        ui.Main.Returns(main);
        var names = Substitute.For<INameFormatService>();
        names.IsFamilyNameFirstStream.Returns(Observable.Return(false));
        var chats = Substitute.For<IChatService>();
        chats.GetChatAllowedStream(default).ReturnsForAnyArgs(Observable.Return(true));
        chats.GetChatProvidersStream(default).ReturnsForAnyArgs(Observable.Return(ReadOnlyList<ChatProvider>.Empty));
        var calls = Substitute.For<ICallManager>();
        calls.AllCallInfoStream.Returns(Observable.Return(ReadOnlyList<AllCallInfo>.Empty));
        var (navigation, mail, createChat) = (Substitute.For<INavigationService>(), Substitute.For<IAppLauncher>(), Substitute.For<ICreateChatService>());
        createChat.CreateChat(default).ReturnsForAnyArgs(Observable.Return(Unit.Default));
        var lcs = new LocalConnectionServiceImpl(app.Manager, Substitute.For<INumberSanitizer>());
        var lcResolve = new LcResolveService(names, keys, app.Manager);
        var panel = new PanelNavigationManagerImpl(keys, app.Manager, ui, settings, asserts, log, app.Registry);
        ActiveCallActionsVm CallActions() => new(ui, log, lcs, navigation, calls, Substitute.For<IDialerModel>());
        var fwProfiles = app.FwProfiles;
        using var items = new ExtensionsItemSource(app.Registry, app.Manager, app.Extensions, Substitute.For<IUserPictureService>(), names,
            settings, app.Scheduler, new CommunicationMenuFactory(keys, app.Registry, chats));
        using var groups = new GroupFilterItemSource(app.Manager, app.Registry, app.Scheduler, keys, asserts);
        using var profileSettings = new ProfileSettingsService(new MemoryStorageProvider(), new XorProtector());
        var actions = new ExtensionActionsVm(ui, log, asserts, keys, navigation, app.Extensions, createChat, mail);
        var vm = new TeamPageVm(log, ui, settings, app.Registry, profileSettings, navigation, asserts, items, groups,
            new TeamContextMenuVm(new ExtensionsActiveCallsHandler(app.Registry, app.Manager, keys, ui, lcResolve, asserts, log, calls), CallActions()),
            CallActions(), new ExtensionControlVm(fwProfiles, app.Registry, ui, log, asserts, app.Manager, names, navigation, Substitute.For<IAppWindowManager>()),
            actions, new ActiveCallsVM(new ActiveCallsHandler(app.Registry, app.Manager, keys, ui, lcResolve, panel, asserts, log, calls), CallActions(), ui, app.Manager, panel, calls));
        using var active = vm.Activator.Activate();
        Task<ExtensionItem[]> Shown(Func<ExtensionItem[], bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(50), main)
            .Select(_ => vm.ExtensionItems.ToArray()).FirstAsync(until).Timeout(SignInTests.Wait).ToTask();

        // The registered colleagues (the filter hides 1004, not registered) with their presence.
        var team = await Shown(list => list.Length == 5 && list.All(item => item.StatusText != null));
        Assert.Equal(["1000", "1001", "1002", "1003", "1005"], team.Select(item => item.Number).Order());
        Assert.Equal("t_Dnd/Text", team.Single(item => item.Number == "1003").StatusText);
        var anna = team.Single(item => item.Number == "1001");

        // Call, voicemail, e-mail and chat from a colleague.
        ((ReactiveCommand<(string, string), Unit>)actions.Dial).Execute((anna.Number, anna.Name)).Subscribe();
        ((ReactiveCommand<(string, string), Unit>)actions.LeaveVoicemail).Execute((anna.Number, anna.Name)).Subscribe();
        navigation.Received(1).NavigateTo(Arg.Any<string>(), Arg.Is<CallNavigation>(n => n.Number == "1001" && !n.Voicemail), false);
        navigation.Received(1).NavigateTo(Arg.Any<string>(), Arg.Is<CallNavigation>(n => n.Number == "1001" && n.Voicemail), false);
        await ((ReactiveCommand<string, Unit>)actions.SendEmail).Execute(anna.CallMenuVm.Email);
        await mail.Received(1).LaunchEmailClientAsync("1001@pbx.test");
        await ((ReactiveCommand<CreateChatParameters, Unit>)actions.CreateChat).Execute((CreateChatParameters)anna.ChatContextMenuVm.FirstChatMenuItemParameters);
        createChat.Received(1).CreateChat(Arg.Is<CreateChatParameters>(p => p.ProfileGuid == app.Profile));

        // A favourite: the PBX puts her in the user's favourites group, which the filter then offers; chosen, only she is shown.
        await ((ReactiveCommand<ExtensionItem, Unit>)actions.AddToFavorites).Execute(anna).DefaultIfEmpty();
        // The filters then change (a Favorites filter is added), so the list is cleared and refilled: wait past the empty list.
        await Shown(list => list.SingleOrDefault(item => item.Number == "1001")?.IsFavorite == true);
        var selector = vm.ExtensionFilterVm.FilterSelector;
        var favorites = await Observable.Interval(TimeSpan.FromMilliseconds(50), main).Select(_ => selector.ItemSource.FirstOrDefault(f => f.Type == GroupFilterType.Favorites))
            .FirstAsync(f => f != null).Timeout(SignInTests.Wait);
        selector.SelectedItem = favorites;
        await Shown(list => list.Select(item => item.Number).SequenceEqual(["1001"]));
        selector.SelectedItem = selector.ItemSource.Single(f => f.Type == GroupFilterType.Group);
        await Shown(list => list.Length == 5);
    }
}
