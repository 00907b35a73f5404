using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.UI;
using _talraNo.Data.Util;
using _talraNo.Platform;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.AppStart;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// Job 1 through the team page's TeamPageVm as App's container makes it (its item sources, child view models, chat and
/// call services), signed in on the login page to stubs/pbx with a team, the EULA accepted (CallsHarness).
/// Doubles: CallsHarness's (navigation, whose frame is WinUI, microphone, audio devices, log) and the mail client (IAppLauncher); the UI scheduler is one event loop.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class TeamPageTests
{
    [Fact]
    public async Task ColleaguesWithPresence_FilteredByGroup_AndTheirActions()
    {
        // One UI thread, as the dispatcher, from the app's start (on BuildFromApp's double of ISchedulerProvider): the lists are read
        // where they are bound. Left running: the app's timers may still post to it after the test.
        var (main, mail) = (new EventLoopScheduler(), Substitute.For<IAppLauncher>());
        using var app = await CallsHarness.Ready(s =>
        {
            AppContainerTests.Double<ISchedulerProvider>(s).Main.Returns(main);
            s.AddSingleton(mail);
        }, PresenceHarness.Team, "--Pbx:ChatIsEnabled=true");
        var (provider, navigation) = (app.App, app.Navigation);
        var vm = provider.GetRequiredService<TeamPageVm>();
        var actions = vm.ExtensionActionsVm;
        using var active = vm.Activator.Activate();
        Task<ExtensionItem[]> Shown(Func<ExtensionItem[], bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(50), main)
            .Select(_ => vm.ExtensionItems.ToArray()).FirstAsync(until).Timeout(SignInTests.Wait).ToTask();

        // The registered colleagues (the filter hides 1004, not registered) with their presence.
        var team = await Shown(list => list.Length == 5 && list.All(item => item.StatusText != null));
        Assert.Equal(new[] { app.Extension, "1001", "1002", "1003", "1005" }.Order(), team.Select(item => item.Number).Order());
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
        navigation.Received(1).NavigateTo("_talraNo.Data.Chats.UI.ChatMessagesPage", Arg.Is<ChatMessagesPageArgs>(p => p.ProfileGuid == app.Profile.Guid), false);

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

        // A dropped session comes back while the page is open: the new session's colleagues are listed.
        await app.Pbx.DropSessionsAsync();
        await Shown(list => list.Length == 5 && !list.Intersect(team).Any());
    }

    [Fact]
    public async Task MakeCallAndLeaveVoicemail_PlaceTheCall()
    {
        using var app = await CallsHarness.Ready(PresenceHarness.Team);
        var actions = app.App.GetRequiredService<TeamPageVm>().ExtensionActionsVm;

        actions.MakeCall.Execute(("1001", "Anna"));
        actions.LeaveVoicemail.Execute(("1001", "Anna"));
        app.Navigation.Received(1).NavigateTo(Arg.Any<string>(), Arg.Is<CallNavigation>(n => n.Number == "1001" && !n.Voicemail && !n.DialOnly), false);
        app.Navigation.Received(1).NavigateTo(Arg.Any<string>(), Arg.Is<CallNavigation>(n => n.Number == "1001" && n.Voicemail && !n.DialOnly), false);
    }
}
