using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.Contacts;

/// <summary>
/// The contacts page (ContactsPageVm as App's container makes it, signed in on the login page to stubs/pbx: CallsHarness) lists the
/// phone book in the user's name order: by first name, and by last name once the PBX's name order puts last names first.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class ContactsOrderTests
{
    [Fact]
    public async Task TheContactsPageListsThePhoneBookByFirstAndThenByLastName()
    {
        using var app = await CallsHarness.Ready();
        var provider = app.App;
        var main = new EventLoopScheduler(); // one UI thread, as the dispatcher: the list is read where it is bound (left running: the app's timers may still post to it after the test)
        provider.GetRequiredService<ISchedulerProvider>().Main.Returns(main);
        var contacts = provider.GetRequiredService<IContactService>();
        foreach (var (first, last, number) in new[] { ("Bob", "Young", "+4930222"), ("Cleo", "Adams", "+4930333"), ("Ana", "Zorn", "+4930111") })
            await contacts.CreateOrEditContact(new CreateContactParameters(app.Profile.Guid,
                Contact.CreateNewContact(app.Profile.Guid, number, first, null) with { LastName = last }, null)).Timeout(SignInTests.Wait);
        var page = provider.GetRequiredService<ContactsPageVm>();
        using var active = page.Activator.Activate();
        Task<string[]> Shown(string[] names) => Observable.Interval(TimeSpan.FromMilliseconds(50), main)
            .Select(_ => page.Items.Select(item => item.ContactCardArgument.FirstName).ToArray()).FirstAsync(shown => shown.SequenceEqual(names)).Timeout(SignInTests.Wait).ToTask();

        await Shown(["Ana", "Bob", "Cleo"]);
        using (var http = new HttpClient())
            (await http.PostAsync(new Uri(app.Pbx.BaseUrl, "_pbx/last-first?on=true"), null)).EnsureSuccessStatusCode();
        await Shown(["Cleo", "Bob", "Ana"]);
    }
}
