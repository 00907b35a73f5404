using _talraNo.Data.Contacts;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using System.Reactive.Linq;
using Xunit;

namespace talraNo.Tests.Calls;

/// <summary>
/// Calls job 6: an incoming call's number is resolved to the contact in the PBX stand-in's phone book (App's
/// CallInfoServiceImpl through ContactResolverImpl on the signed-in session).
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class CallerInfoTests
{
    [Fact]
    public async Task ACallersNumberIsResolvedToTheContactsName()
    {
        using var h = await CallsHarness.Ready();
        var contact = Contact.CreateNewContact(h.Profile.Guid, "+4930111", "Ana", null) with { LastName = "Ruiz" };
        await h.Get<IContactService>().CreateOrEditContact(new CreateContactParameters(h.Profile.Guid, contact, null)).Timeout(Network.SignInTests.Wait);

        CallsHarness.vce_stub_IncomingCall(h.Extension, "+4930111", "");
        var call = (await h.Calls(c => c.Count == 1))[0];
        // An incoming call starts without a number; the engine reports it a moment later, then it is resolved.
        var info = await CallsHarness.Wait(call.GetResolvedCallInfoStream(), i => i.HasContact);

        Assert.Equal(("+4930111", Direction.Incoming, "Ana Ruiz"), (info.Number, info.Direction, info.DisplayName));
        call.Disconnect(CommandSource.Softphone);
    }
}
