using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.UI;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.AppStart;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// Job 1 through the team page's TeamPageVm as App's container makes it (AppContainerTests.BuildFromApp: its item
/// sources, child view models, chat and call services), signed in to stubs/pbx with a team as PresenceHarness does.
/// Doubles: navigation (its frame is WinUI) and the mail client (IAppLauncher); the UI scheduler is one event loop.
/// </summary>
public class TeamPageTests
{
    [Fact]
    public async Task ColleaguesWithPresence_FilteredByGroup_AndTheirActions()
    {
        using var pbx = new PbxStandIn(PresenceHarness.Team, "--Pbx:ChatIsEnabled=true");
        using var app = await PresenceHarness.SignIn(pbx);
        var (navigation, mail) = (Substitute.For<INavigationService>(), Substitute.For<IAppLauncher>());
        using var provider = AppContainerTests.BuildFromApp(s => s.AddSingleton(app.Manager).AddSingleton<IProfileRegistry>(app.Registry)
            .AddSingleton(navigation).AddSingleton(mail));
        using var main = new EventLoopScheduler(); // one UI thread, as the dispatcher: the lists are read where they are bound
        provider.GetRequiredService<ISchedulerProvider>().Main.Returns(main);
        var vm = provider.GetRequiredService<TeamPageVm>();
        var actions = vm.ExtensionActionsVm;
        using var active = vm.Activator.Activate();
        Task<ExtensionItem[]> Shown(Func<ExtensionItem[], bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(50), main)
            .Select(_ => vm.ExtensionItems.ToArray()).FirstAsync(until).Timeout(SignInTests.Wait).ToTask();

        // The registered colleagues (the filter hides 1004, not registered) with their presence.
        var team = await Shown(list => list.Length == 5 && list.All(item => item.StatusText != null));
        Assert.Equal(["1000", "1001", "1002", "1003", "1005"], team.Select(item => item.Number).Order());
        Assert.Equal("t_Dnd/Text", team.Single(item => item.Number == "1003").StatusText);
        var anna = team.Single(item => item.Number == "1001");

        // Call, voicemail, e-mail and chat from a colleague: the chat is made at the PBX and its page opens.
        ((ReactiveCommand<(string, string), Unit>)actions.Dial).Execute((anna.Number, anna.Name)).Subscribe();
        ((ReactiveCommand<(string, string), Unit>)actions.LeaveVoicemail).Execute((anna.Number, anna.Name)).Subscribe();
        navigation.Received(1).NavigateTo(Arg.Any<string>(), Arg.Is<CallNavigation>(n => n.Number == "1001" && !n.Voicemail), false);
        navigation.Received(1).NavigateTo(Arg.Any<string>(), Arg.Is<CallNavigation>(n => n.Number == "1001" && n.Voicemail), false);
        await ((ReactiveCommand<string, Unit>)actions.SendEmail).Execute(anna.CallMenuVm.Email);
        await mail.Received(1).LaunchEmailClientAsync("1001@pbx.test");
        var chatWithAnna = await anna.ChatContextMenuVm.WhenAnyValue(menu => menu.FirstChatMenuItemParameters).FirstAsync(p => p != null).Timeout(SignInTests.Wait);
        await ((ReactiveCommand<CreateChatParameters, Unit>)actions.CreateChat).Execute((CreateChatParameters)chatWithAnna).Timeout(SignInTests.Wait);
        navigation.Received(1).NavigateTo("_talraNo.Data.Chats.UI.ChatMessagesPage", Arg.Is<ChatMessagesPageArgs>(p => p.ProfileGuid == app.Profile), false);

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
