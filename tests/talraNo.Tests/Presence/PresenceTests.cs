using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.Helpers;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Panel;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.SharedParkings;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// Presence of the colleagues and the actions on their calls through the services and view models App's container
/// makes, signed in on the login page to stubs/pbx with a team, the EULA accepted (CallsHarness); the PBX pushes its
/// team after MyInfo. Doubles: CallsHarness's (navigation, whose frame is WinUI, microphone, audio devices, log).
/// </summary>
[Collection(nameof(CallJobsTests))]
public class PresenceTests
{
    /// <summary>IExtensionsService (ExtensionsServiceImpl) reads the team and each colleague's status.</summary>
    [Fact]
    public async Task TeamShowsTheColleaguesWithTheirPresence()
    {
        using var app = await CallsHarness.Ready(PresenceHarness.Team);
        var (extensions, profile) = (app.Get<IExtensionsService>(), app.Profile.Guid);

        var team = await extensions.GetExtensionsStream(profile).FirstAsync(list => list.Count == 6).Timeout(SignInTests.Wait);
        Assert.Equal(new[] { app.Extension, "1001", "1002", "1003", "1004", "1005" }.Order(), team.Select(ext => ext.FullNumber).Order());
        Assert.Equal(ExtensionStatusType.Busy, extensions.GetExtStatusType(team.Single(ext => ext.Number == "1002")));
        Assert.Equal(ExtensionStatusType.Ringing, extensions.GetExtStatusType(team.Single(ext => ext.Number == "1005")));

        var away = await extensions.GetExtensionStatusStream(profile, "1003").FirstAsync(status => status != null).Timeout(SignInTests.Wait);
        Assert.Equal(ExtensionStatusType.Dnd, away.Type);
        Assert.Equal("t_Dnd/Text", away.Message.StatusText);
        var offline = await extensions.GetExtensionStatusStream(profile, "1004", string.Empty).FirstAsync(status => status != null).Timeout(SignInTests.Wait);
        Assert.Equal(ExtensionStatusType.Unknown, offline.Type);
        var mine = await extensions.GetMyExtensionStatusStream(profile).FirstAsync(status => status != null).Timeout(SignInTests.Wait);
        Assert.Equal(($"{app.Extension}, t_Available/Text", ExtensionStatusType.Available), (mine.Message.StatusText, mine.Type));

        await extensions.MarkAsFavorite(profile, "1001", true).Timeout(SignInTests.Wait);
    }

    /// <summary>The team page's sources as App registers them (ExtensionsItemSource, GroupFilterItemSource: singletons) and its filter rule.</summary>
    [Fact]
    public async Task TeamListFiltersByGroupSearchAndRegistration()
    {
        using var app = await CallsHarness.Ready(PresenceHarness.Team);
        var provider = app.App;
        var source = provider.GetRequiredService<ExtensionsItemSource>();

        // The items' properties follow their extension on the scheduler that made them: polled until all are set.
        var team = await Observable.Interval(TimeSpan.FromMilliseconds(50)).Select(_ => source.ItemSource.Items.ToArray())
            .FirstAsync(items => items.Length == 6 && items.All(item => item.FilterInfo != null && item.StatusText != null)).Timeout(SignInTests.Wait);
        // The group filters as the team page offers them: all, then the PBX's group.
        var groups = provider.GetRequiredService<GroupFilterItemSource>();
        var filters = await groups.FiltersStream.FirstAsync(list => list.Count == 2).Timeout(SignInTests.Wait);
        Assert.Equal(["t_GroupsAll/Text", "Team"], filters.Select(filter => filter.DisplayName));
        var group = new GroupFilterItem(filters.Single(filter => filter.Type == GroupFilterType.Group), FilterSelectionType.UserChoice);
        var otherGroup = new GroupFilterItem(new GroupFilter(new GroupFilterId(string.Empty, 99), "Other", GroupFilterType.Group), FilterSelectionType.None);
        string[] Shown(string search, bool showUnregistered, GroupFilterItem filter) =>
            team.Where(ExtensionItemHelper.CreateFilter(search, showUnregistered, filter)).Select(item => item.Number).Order().ToArray();

        Assert.Equal(new[] { app.Extension, "1001", "1002", "1003", "1004", "1005" }.Order(), Shown("", true, group));
        Assert.Equal(new[] { app.Extension, "1001", "1002", "1003", "1005" }.Order(), Shown("", false, null));
        Assert.Equal(["1002"], Shown("cole ben", true, group));
        Assert.Empty(Shown("", true, otherGroup));
        Assert.Equal("t_Dnd/Text", team.Single(item => item.Number == "1003").StatusText);
    }

    /// <summary>
    /// The manager panel's actions on a colleague's call (ExtensionsActiveCallsHandler) and its commands
    /// (ActiveCallActionsVm) through App's ICallManager, which sends a colleague's call's requests through
    /// LocalConnectionServiceImpl to the stand-in; the parking through ISharedParkingService.
    /// </summary>
    [Fact]
    public async Task ManagerPanelActsOnAColleaguesCall()
    {
        using var app = await CallsHarness.Ready(PresenceHarness.Team);
        var (provider, navigation, profile) = (app.App, app.Navigation, app.Profile.Guid);
        navigation.ClearReceivedCalls(); // the sign-in's own navigation
        var handler = provider.GetRequiredService<ExtensionsActiveCallsHandler>();

        // Ben (1002) talks to an outside caller: call 7 on the stand-in.
        ActiveCallActions actions = null;
        for (var tries = 0; actions == null && tries < 100; tries++)
            actions = await handler.GetActiveCallActions(profile, new ACallId(7, null)).Delay(TimeSpan.FromMilliseconds(100)).Timeout(SignInTests.Wait);

        Assert.NotNull(actions);
        Assert.Null(actions.Pickup);
        Assert.Equal(["Ben Cole", "Outside Caller"], new[] { actions.Drop, actions.BargeIn }.Select(a => a.Lc.Owner.DisplayName).Append(actions.Transfer.Single().Lc.Other.DisplayName).Distinct().Order());
        Assert.NotNull(actions.Listen);
        Assert.NotNull(actions.QualityReport);

        // The manager panel's commands on that call: barging in opens the dialer; a connected call cannot be
        // picked up, so nothing opens.
        var vm = provider.GetRequiredService<ActiveCallActionsVm>();
        await ((ReactiveCommand<ActiveCallAction, Unit>)vm.Pickup).Execute(actions.BargeIn).DefaultIfEmpty().Timeout(SignInTests.Wait);
        navigation.DidNotReceiveWithAnyArgs().NavigateTo(default);
        await ((ReactiveCommand<ActiveCallAction, Unit>)vm.BargeIn).Execute(actions.BargeIn).Timeout(SignInTests.Wait);
        navigation.ReceivedWithAnyArgs(1).NavigateTo(default);

        // Parked on the shared parking (which the BLF's parking keys read), then taken back.
        var parkings = provider.GetRequiredService<ISharedParkingService>().GetSharedParkingsStream(profile).Select(list => list.Single());
        await ((ReactiveCommand<ActiveCallAction, Unit>)vm.Park).Execute(actions.BargeIn).Timeout(SignInTests.Wait);
        var lobby = await parkings.FirstAsync(parking => parking.WaitingCalls.Count == 1).Timeout(SignInTests.Wait);
        Assert.Equal(("SP1", "Outside Caller"), (lobby.Number, lobby.WaitingCalls.Single().Other.DisplayName));
        await ((ReactiveCommand<ActiveCallAction, Unit>)vm.Unpark).Execute(actions.BargeIn with { Lc = lobby.WaitingCalls.Single() }).Timeout(SignInTests.Wait);
        await parkings.FirstAsync(parking => parking.WaitingCalls.Count == 0).Timeout(SignInTests.Wait);
    }

    /// <summary>The ranking rule alone (no session): a pure function of ExtensionsServiceImpl.</summary>
    [Theory]
    [InlineData(FwProfileType.Dnd, true, false, true, ExtensionStatusType.Unknown)]
    [InlineData(FwProfileType.Dnd, true, true, true, ExtensionStatusType.Ringing)]
    [InlineData(FwProfileType.Dnd, true, true, false, ExtensionStatusType.Busy)]
    [InlineData(FwProfileType.CustomAway, false, true, false, ExtensionStatusType.CustomAway)]
    [InlineData(null, false, true, false, ExtensionStatusType.Unknown)]
    public void StatusTypeRanksRegistrationRingingBusyThenProfile(FwProfileType? profile, bool busy, bool registered, bool ringing, ExtensionStatusType expected)
    {
        var extensions = new ExtensionsServiceImpl(Substitute.For<IMyPhoneManager>(), PresenceHarness.Keys, new FwProfileParserImpl(PresenceHarness.Keys));
        Assert.Equal(expected, extensions.GetExtStatusType(profile, busy, registered, ringing));
    }
}
