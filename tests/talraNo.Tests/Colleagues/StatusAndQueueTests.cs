/*
 * Drives the own-status, temporary-status, colleague-status and queue-login flows end to end
 * through services taken from the container that CallsHarness.Ready builds after sign-in.
 * KeyLocalization is registered as the text service, so every displayed string can be compared as
 * its key plus its arguments. Each test waits on the services' observable streams with Until and
 * Wait rather than trusting a command's return alone, because the state a command changes only
 * shows up once it is pushed back into the stream. The class shares CallJobsTests' collection, so
 * xUnit never runs it in parallel with the call tests.
 */
using System.Reactive.Linq;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Queues;
using _talraNo.Data.Statuses;
using _talraNo.Data.Statuses.Models;
using _talraNo.Data.Statuses.UI.Enums;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using talraNo.Tests.Calls;
using Xunit;
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// Jobs 3 and 5 against the PBX stand-in: own status, temporary status, a colleague's status, queue login, through the
/// status and queue services and SelectFwProfileDialogVm as App's container makes them (signed in on App's login page: CallsHarness).
/// Double: the texts (App's come from the Windows resource map), here the key and its arguments.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class StatusAndQueueTests
{
    // Formats a key with its arguments, so a test reads what the text was built from.
    private sealed class KeyLocalization : ILocalizationService
    {
        /// <summary>
        /// Returns the key unchanged, so a text without arguments compares equal to its key.
        /// </summary>
        public string GetString(string localizationKey) => localizationKey;
        /// <summary>
        /// Example: key t_SetStatusHeader/Text with argument Bob gives
        /// "t_SetStatusHeader/Text:Bob"; several arguments are joined with '|', which the prefix
        /// check in the first test relies on.
        /// </summary>
        public string GetString(string localizationKey, params object[] formatParams) => $"{localizationKey}:{string.Join("|", formatParams)}";
    }

    /// <summary>
    /// Every test builds its own signed-in harness with the key localization registered and
    /// disposes it through using, so no state carries over between tests.
    /// </summary>
    private static Task<CallsHarness> Ready() => CallsHarness.Ready(s => s.AddSingleton<ILocalizationService>(new KeyLocalization()));

    [Fact]
    public async Task PickAStatus_ThenATemporaryOneWithItsMessage()
    {
        using var app = await Ready();
        var profiles = app.Get<IFwProfilesService>();

        // Waits for the first non-empty profile list, because the stream can emit an empty list
        // before the profiles arrive; Single also asserts there is exactly one Away profile.
        var away = (await profiles.GetFwProfilesStream(app.Profile.Guid).FirstAsync(l => l.Count > 0).Timeout(Wait)).Single(p => p.Type == FwProfileType.Away);
        await profiles.SelectFwProfile(app.Profile.Guid, away.Id).Timeout(Wait); // the shell's status menu picks by id
        // Selecting completes before the list reflects it, so the test waits for an emission in
        // which Away is marked selected; the count then pins the number of profiles offered at 5.
        var list = await Until(profiles.GetFwProfilesStream(app.Profile.Guid), l => l.Any(p => p.IsSelected && p.Type == FwProfileType.Away));
        Assert.Equal(5, list.Count);

        var dnd = list.Single(p => p.Type == FwProfileType.Dnd);
        // Sets Dnd as a temporary status for one hour with a custom message; the outcome is read
        // back through the separate read service, not from this update's result.
        var update = await app.Get<ITemporaryStatusSettingsUpdateService>()
            .Update(app.Profile.Guid, new TemporaryStatusSettings(dnd.Id, TemporaryStatusDurationType.OneHour, "back at three")).Timeout(Wait);
        Assert.True(update.IsSuccess());

        var statuses = app.Get<ITemporaryStatusSettingsService>();
        // The current-status stream can emit failures or a null value before the temporary status
        // lands, so both are skipped.
        var current = await Until(statuses.GetCurrentStatusStream(app.Profile.Guid), r => r.IsSuccess() && r.Value != null);
        // The text is the until-date key with the Dnd label key as its first argument; whatever
        // follows the '|' is left unchecked.
        Assert.StartsWith("t_CurrentStatusUntilDate/Text:t_Dnd/Text|", current.Value);
        // The custom message is stored per profile type, so it is read back under Dnd.
        var message = await statuses.GetCustomStatusMessage(app.Profile.Guid, FwProfileType.Dnd).Timeout(Wait);
        Assert.Equal("back at three", message.Value);
    }

    [Fact]
    public async Task LogOutOfAllQueues_AndAnAgentBackIntoOne()
    {
        using var app = await Ready();
        var queues = app.Get<IQueuesService>();
        // Waiting for LoggedIn first makes sure the stream has its initial value before the state
        // is changed.
        await Until(queues.IsLoggedInStream(app.Profile.Guid), s => s == QueueLoginStatus.LoggedIn);

        await queues.SetLoginStatus(app.Profile.Guid, QueueLoginStatus.LoggedOut).Timeout(Wait);
        await Until(queues.IsLoggedInStream(app.Profile.Guid), s => s == QueueLoginStatus.LoggedOut);
        // Toggling from LoggedOut logs back in; the result is checked through the queue settings
        // stream, which must then report both flags true.
        await queues.ToggleLoginStatus(app.Profile.Guid).Timeout(Wait);
        await Until(app.Get<IQueueSettingsService>().GetSettingsStream(app.Profile.Guid), r => r.Value == new QueueStatusSettings(true, true));

        // The session state gives the raw queue list; Single asserts there is exactly one queue
        // with exactly one agent.
        var session = await app.Get<IMyPhoneManager>().GetSession(app.Profile.Guid).FirstAsync().Timeout(Wait);
        var queue = (await session.State.QueuesStream.FirstAsync()).Items.Single();
        // The per-agent overload logs out only that agent in that queue, which the test sees as
        // the agent's QueueStatus flag turning false.
        await queues.SetLoginStatus(app.Profile.Guid, queue.Id, queue.Agents.Items.Single().Id, QueueLoginStatus.LoggedOut).Timeout(Wait);
        await Until(session.State.QueuesStream, q => !q.Items.Single().Agents.Items.Single().QueueStatus);
    }

    [Fact]
    public async Task SetAColleaguesStatus_FromTheDialog()
    {
        using var app = await Ready();
        var dialog = app.Get<SelectFwProfileDialogVm>();
        // The dialog is activated before its Args are set and stays active until the using scope
        // ends.
        using var shown = dialog.Activator.Activate();
        // Args: the profile guid, the colleague's extension 1001, their display name and their
        // current status Away.
        dialog.Args = new SelectFwProfileDialogVmArgs(app.Profile.Guid, "1001", "Bob", FwProfileType.Away);

        // The label is built asynchronously from Args, so the test waits for it; its
        // key-and-argument form shows it came from the Away label key.
        await Until(dialog.WhenAnyValue(vm => vm.CurrentStatusLabel), label => label == "t_CurrentStatusIs/Text:t_Away/Text");
        Assert.Equal("t_SetStatusHeader/Text:Bob", dialog.Title);
        // Items lists every FwProfileType in enum order, and the colleague's current status is
        // preselected.
        Assert.Equal(Enum.GetValues<FwProfileType>(), dialog.Items.Select(item => item.Type));
        Assert.Equal(FwProfileType.Away, dialog.SelectedItem.Type);

        // ChangeStatus takes the chosen item as its parameter; a success result together with a
        // null Error means the dialog shows no message.
        var result = await dialog.ChangeStatus.Execute(dialog.Items.Single(item => item.Type == FwProfileType.Dnd)).Timeout(Wait);
        Assert.True(result.IsSuccess());
        Assert.Null(dialog.Error);
    }
}
