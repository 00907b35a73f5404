using System.Reactive.Linq;
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Calls;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.Contacts;

/// <summary>
/// A colleague's contact card through ContactPageVm as App makes it (App's container, signed in on the login page to
/// stubs/pbx with a team: CallsHarness): setting the colleague's status and opening their forwarding rules follow the user's
/// group rights (--Pbx:GroupManager) and the PBX version (editing another's forwarding from 20.0.6). Double: navigation
/// (CallsHarness's).
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class ColleagueCardTests
{
    [Fact]
    public async Task AColleaguesCardSetsTheirStatusAndOpensTheirForwardingOnlyWithTheUsersGroupRights()
    {
        using (var member = await Card.OpenColleague(PresenceHarness.Team))
        {
            // Once the card has the colleague and the user's rights, a plain group member is offered neither.
            await CallsHarness.Wait(member.Vm.ExtensionControlVm.WhenAnyValue(vm => vm.GroupPermissions), permissions => permissions != null);
            await CallsHarness.Wait(member.Vm.WhenAnyValue(vm => vm.Contact), contact => contact != null);
            await Task.Delay(500);
            Assert.False(member.Vm.CanSetStatus);
            Assert.False(member.Vm.CanChangeFwRules);
            Assert.Null(member.Vm.SetStatusArgs);
        }

        using var manager = await Card.OpenColleague(PresenceHarness.Team, "--Pbx:GroupManager=true", "--Pbx:Version=20.0.6.0");
        var vm = manager.Vm;
        // The four follow one computation; each is set on its own, so the card is read once all have come.
        await CallsHarness.Wait(vm.WhenAnyValue(v => v.CanSetStatus, v => v.CanChangeFwRules, v => v.SetStatusArgs, v => v.EditFwProfilesArgs,
            (set, edit, setArgs, editArgs) => set && edit && setArgs != null && editArgs != null), ready => ready);
        Assert.Equal((manager.App.Profile.Guid, "1001"), (vm.SetStatusArgs.ProfileGuid, vm.SetStatusArgs.ExtensionNumber));
        Assert.Contains("Anna", vm.SetStatusArgs.Name);

        // The set-status link asks the page for the dialog with that colleague's args.
        SelectFwProfileDialogVmArgs asked = null;
        using var dialog = vm.ExtensionControlVm.SetStatusInteraction.RegisterHandler(ctx =>
        {
            asked = ctx.Input;
            ctx.SetOutput(new InteractionResult(true));
        });
        await vm.ExtensionControlVm.ShowSetStatusDialog.Execute(vm.SetStatusArgs).Timeout(Network.SignInTests.Wait);
        Assert.Equal(vm.SetStatusArgs, asked);

        // The forwarding link opens the colleague's forwarding page.
        await vm.ExtensionControlVm.EditFwProfiles.Execute(vm.EditFwProfilesArgs).Timeout(Network.SignInTests.Wait);
        manager.App.Navigation.Received(1).NavigateTo("_talraNo.Data.CallForwarding.UI.CombinedEditCallFwPage",
            new CombinedEditCallFwPageVmArgs(manager.App.Profile.Guid, "1001", vm.EditFwProfilesArgs.FwProfile), false);
    }

    private sealed record Card(CallsHarness App, ContactPageVm Vm, IDisposable Active) : IDisposable
    {
        public static async Task<Card> OpenColleague(params string[] pbxSettings)
        {
            var app = await CallsHarness.Ready(pbxSettings);
            var vm = app.Get<ContactPageVm>();
            var active = vm.Activator.Activate();
            // The team lists open a colleague's card with the contact their item makes (ExtensionItem.CreateFakeContact).
            var anna = await CallsHarness.Wait(app.Get<IExtensionsService>().GetExtensionByNumberStream(app.Profile.Guid, "1001"), ext => ext != null);
            vm.OnContact(Contact.CreateNewContact(anna, false, app.Profile.Guid));
            return new Card(app, vm, active);
        }

        public void Dispose()
        {
            Active.Dispose();
            App.Dispose();
        }
    }
}
