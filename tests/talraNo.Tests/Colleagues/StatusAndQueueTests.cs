using System.Reactive.Linq;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Profiles;
using _talraNo.Data.Queues;
using _talraNo.Data.Statuses;
using _talraNo.Data.Statuses.Models;
using _talraNo.Data.Statuses.UI.Enums;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using talraNo.Tests.AppStart;
using Xunit;
using talraNo.Tests.Presence;
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// Jobs 3 and 5 against the PBX stand-in: own status, temporary status, a colleague's status, queue login, through the
/// status and queue services and SelectFwProfileDialogVm as App's container makes them (signed in as PresenceHarness does).
/// Double: the texts (App's come from the Windows resource map), here the key and its arguments.
/// </summary>
public class StatusAndQueueTests
{
    // Formats a key with its arguments, so a test reads what the text was built from.
    private sealed class KeyLocalization : ILocalizationService
    {
        public string GetString(string localizationKey) => localizationKey;
        public string GetString(string localizationKey, params object[] formatParams) => $"{localizationKey}:{string.Join("|", formatParams)}";
    }

    private static ServiceProvider App(PresenceHarness pbx) => AppContainerTests.BuildFromApp(s => s.AddSingleton(pbx.Manager)
        .AddSingleton<IProfileRegistry>(pbx.Registry).AddSingleton<ILocalizationService>(new KeyLocalization()));

    [Fact]
    public async Task PickAStatus_ThenATemporaryOneWithItsMessage()
    {
        using var pbx = await Start();
        using var app = App(pbx);
        var profiles = app.GetRequiredService<IFwProfilesService>();

        var away = (await profiles.GetFwProfilesStream(pbx.Profile).FirstAsync(l => l.Count > 0).Timeout(Wait)).Single(p => p.Type == FwProfileType.Away);
        await profiles.SelectFwProfile(pbx.Profile, away.Id).Timeout(Wait); // the shell's status menu picks by id
        var list = await Until(profiles.GetFwProfilesStream(pbx.Profile), l => l.Any(p => p.IsSelected && p.Type == FwProfileType.Away));
        Assert.Equal(5, list.Count);

        var dnd = list.Single(p => p.Type == FwProfileType.Dnd);
        var update = await app.GetRequiredService<ITemporaryStatusSettingsUpdateService>()
            .Update(pbx.Profile, new TemporaryStatusSettings(dnd.Id, TemporaryStatusDurationType.OneHour, "back at three")).Timeout(Wait);
        Assert.True(update.IsSuccess());

        var statuses = app.GetRequiredService<ITemporaryStatusSettingsService>();
        var current = await Until(statuses.GetCurrentStatusStream(pbx.Profile), r => r.IsSuccess() && r.Value != null);
        Assert.StartsWith("t_CurrentStatusUntilDate/Text:t_Dnd/Text|", current.Value);
        var message = await statuses.GetCustomStatusMessage(pbx.Profile, FwProfileType.Dnd).Timeout(Wait);
        Assert.Equal("back at three", message.Value);
    }

    [Fact]
    public async Task LogOutOfAllQueues_AndAnAgentBackIntoOne()
    {
        using var pbx = await Start();
        using var app = App(pbx);
        var queues = app.GetRequiredService<IQueuesService>();
        await Until(queues.IsLoggedInStream(pbx.Profile), s => s == QueueLoginStatus.LoggedIn);

        await queues.SetLoginStatus(pbx.Profile, QueueLoginStatus.LoggedOut).Timeout(Wait);
        await Until(queues.IsLoggedInStream(pbx.Profile), s => s == QueueLoginStatus.LoggedOut);
        await queues.ToggleLoginStatus(pbx.Profile).Timeout(Wait);
        await Until(app.GetRequiredService<IQueueSettingsService>().GetSettingsStream(pbx.Profile), r => r.Value == new QueueStatusSettings(true, true));

        var queue = (await pbx.Session.State.QueuesStream.FirstAsync()).Items.Single();
        await queues.SetLoginStatus(pbx.Profile, queue.Id, queue.Agents.Items.Single().Id, QueueLoginStatus.LoggedOut).Timeout(Wait);
        await Until(pbx.Session.State.QueuesStream, q => !q.Items.Single().Agents.Items.Single().QueueStatus);
    }

    [Fact]
    public async Task SetAColleaguesStatus_FromTheDialog()
    {
        using var pbx = await Start();
        using var app = App(pbx);
        var dialog = app.GetRequiredService<SelectFwProfileDialogVm>();
        using var shown = dialog.Activator.Activate();
        dialog.Args = new SelectFwProfileDialogVmArgs(pbx.Profile, "1001", "Bob", FwProfileType.Away);

        await Until(dialog.WhenAnyValue(vm => vm.CurrentStatusLabel), label => label == "t_CurrentStatusIs/Text:t_Away/Text");
        Assert.Equal("t_SetStatusHeader/Text:Bob", dialog.Title);
        Assert.Equal(Enum.GetValues<FwProfileType>(), dialog.Items.Select(item => item.Type));
        Assert.Equal(FwProfileType.Away, dialog.SelectedItem.Type);

        var result = await dialog.ChangeStatus.Execute(dialog.Items.Single(item => item.Type == FwProfileType.Dnd)).Timeout(Wait);
        Assert.True(result.IsSuccess());
        Assert.Null(dialog.Error);
    }
}
