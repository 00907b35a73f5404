using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Microsoft.Extensions.Logging.Abstractions;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Contacts;

/// <summary>
/// Contacts jobs 1, 2, 4, 5 and 6 through ContactServiceImpl (the service the contact pages and the
/// resolver use) on a session signed in to the PBX stand-in's phone book (stubs/pbx/PhoneBook.cs).
/// </summary>
public sealed class PhoneBookTests : IAsyncLifetime
{
    private const string Guid = "profile";
    private static readonly LookupOptions Options = new(false, false, true, true, true, false, false, false, false, false, false,
        LookupOptions.SearchFields.FirstName | LookupOptions.SearchFields.LastName | LookupOptions.SearchFields.OtherNumber, NumberType.None);

    private readonly PbxStandIn _pbx = new();
    private MyPhoneSessionImpl _session;
    private ContactServiceImpl _contacts;

    /// <summary>The app's manager keeps one session per profile; here it is the one signed in.</summary>
    private sealed class OneSession(IMyPhoneSession session) : IMyPhoneManager
    {
        public void SetActivityState(bool active) { }
        public void TriggerReconnectAttempt() { }
        public IObservable<MyPhoneManagerState> StateStream => Observable.Never<MyPhoneManagerState>();
        public IObservable<IMyPhoneSession> GetSession(string profileGuid) => Observable.Return(session);
    }

    public async Task InitializeAsync()
    {
        var registry = SignInTests.NewRegistry();
        var tokens = SignInTests.NewTokenService(registry);
        var log = new SerilogFactory();
        var scheduler = new SchedulerProviderImpl();
        var auth = await tokens.WebClientLogin(_pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password).Timeout(SignInTests.Wait);
        var authData = await new JwtAuthenticator(new HttpClientCore(), registry, null, tokens, log, scheduler)
            .CreateSession(MyPhoneUrlUtils.CreateFromBaseUrl(_pbx.BaseUrl), auth.Token).Timeout(SignInTests.Wait);
        var asserts = (IAsserts)Activator.CreateInstance(typeof(IAsserts).Assembly.GetType("_talraNo.Data.Util.AssertsImpl")!, scheduler, log)!;
        _session = new MyPhoneSessionImpl(Guid, authData, new MyPhoneHttpClient(new HttpClientCore(), NullLogger<MyPhoneHttpClient>.Instance),
            log, scheduler, null, asserts);
        await _session.StatusStream.FirstAsync(s => s == SessionStatus.Connected).Timeout(SignInTests.Wait);
        _contacts = new ContactServiceImpl(new OneSession(_session), null, null,
            new NumberSanitizerImpl(new SettingsServiceImpl(new MemoryStorage()), new NumberSanitizerTests.Constants()));
    }

    public Task DisposeAsync()
    {
        _session?.Dispose();
        _pbx.Dispose();
        return Task.CompletedTask;
    }

    private Task<ContactCreationResult> Save(Contact contact) =>
        _contacts.CreateOrEditContact(new CreateContactParameters(Guid, contact, null)).Timeout(SignInTests.Wait).ToTask();

    private async Task<List<Contact>> Find(string search, int offset = 0, int count = 50) =>
        [.. await _contacts.GetPage(Guid, search, offset, count, ContactsSortOrder.LastName, Options).Timeout(SignInTests.Wait)];

    [Fact]
    public async Task ContactsAreAddedFoundInPagesEditedAndDeleted()
    {
        Assert.Equal(ContactCreationStatus.Success, (await Save(Contact.CreateNewContact(Guid, "+4930111", "Ana", null))).Status);
        Assert.Equal(ContactCreationStatus.Success, (await Save(Contact.CreateNewContact(Guid, "+4930222", "Bob", "bob@example.com"))).Status);

        Assert.Equal(["Ana"], (await Find("", 0, 1)).Select(c => c.FirstName));
        Assert.Equal(["Bob"], (await Find("", 1, 1)).Select(c => c.FirstName));
        var ana = Assert.Single(await Find("30111"));
        Assert.Equal(ContactSource.Sollavex, ana.ContactSource);
        Assert.True(ana.CanModify(false));

        Assert.Equal(ContactCreationStatus.Success, (await Save(ana with { LastName = "Ruiz" })).Status);
        Assert.Equal("Ruiz", Assert.Single(await Find("ana")).LastName);

        await _contacts.DeleteContact(Guid, ana.Id).Timeout(SignInTests.Wait);
        Assert.Empty(await Find("ana"));
        await Assert.ThrowsAnyAsync<Exception>(async () => await _contacts.DeleteContact(Guid, ana.Id).Timeout(SignInTests.Wait));
    }

    [Fact]
    public async Task AFailedAddReportsFailureWithItsError()
    {
        var result = await Save(Contact.CreateNewContact(Guid, "+4930333", null, null));
        Assert.Equal(ContactCreationStatus.Failure, result.Status);
        Assert.NotNull(result.Exception);
    }

    [Fact]
    public async Task NumbersResolveToContactsExactlyInBatchAndById()
    {
        await Save(Contact.CreateNewContact(Guid, "+4930111", "Ana", null));
        var ana = await _contacts.GetExactMatch(Guid, "+4930111", false, true).Timeout(SignInTests.Wait);
        Assert.Equal("Ana", ana.FirstName);
        Assert.Null(await _contacts.GetExactMatch(Guid, "+4930", false, true).Timeout(SignInTests.Wait));

        var batch = await _contacts.GetBatchExactMatch(Guid, ["+4999", "+4930111"]).Timeout(SignInTests.Wait);
        Assert.Equal([null, "Ana"], batch.Select(c => c?.FirstName));

        await _contacts.UpdateContactPicture(Guid, ana.Id, [1, 2, 3]).Timeout(SignInTests.Wait);
        var byId = await _contacts.GetContactById(ana.Id, ana.Type, Guid).FirstAsync().Timeout(SignInTests.Wait);
        Assert.Equal($"/contacts/{ana.Id}.png", byId.PictureUrl?.OriginalString);
    }

    [Fact]
    public async Task ANumberIsBlockedOnce()
    {
        await _contacts.BlockNumber(Guid, "+4930999", "spam").Timeout(SignInTests.Wait);
        await Assert.ThrowsAnyAsync<Exception>(async () => await _contacts.BlockNumber(Guid, "+4930999", "spam").Timeout(SignInTests.Wait));
    }
}
