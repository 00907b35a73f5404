using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Panel;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using DynamicData;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// Manager panel: PanelNavigationManagerImpl lists the views from the session (App: IPanelNavigationManager)
/// from stubs/pbx's call queue. (The selection is delivered on RxApp's main thread scheduler, which
/// reaches for WinRT's dispatcher on Linux and so is not followed here.)
/// </summary>
public class ManagerPanelTests
{
    [Fact]
    public async Task ViewsFillFromTheSession()
    {
        using var pbx = new PbxStandIn(PresenceHarness.Team);
        using var app = await PresenceHarness.SignIn(pbx);
        using var settings = new SettingsService(new MemoryStorageProvider());
        var keys = PresenceHarness.Keys;
        var navigation = new PanelNavigationManagerImpl(keys, app.Manager, app.Scheduler, settings, app.Asserts, app.Log, app.Registry);
        var views = await navigation.NavigationItems.Connect().ToCollection().FirstAsync(items => items.Count == 5).Timeout(SignInTests.Wait);
        Assert.Equal(["800 Support", "t_AllCallsMode/Text", "t_OperatorMode/Text", "t_QueueCalls/Text", "t_Team/Text"], views.Select(v => v.Translation).Order());

    }
}
