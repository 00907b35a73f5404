/*
 * Runs the phone book end to end: contacts are created, paged, searched, edited, deleted and
 * resolved through the container's services, and the contact pages' view models are driven as the
 * UI would drive them. InitializeAsync builds a fresh signed-in harness per test with the
 * clipboard and mail launcher replaced by NSubstitute substitutes, so the tests can assert what
 * was copied or mailed, and DisposeAsync tears it down. View models update their lists and labels
 * asynchronously, so the tests poll with Until or wait on streams instead of reading state
 * straight after a command. Every wait uses SignInTests.Wait as its timeout, so a hang fails the
 * test rather than blocking the run.
 */
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Platform;
using _talraNo.Telephony.Core;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using Xunit;

namespace talraNo.Tests.Contacts;

/// <summary>
/// Contacts jobs 1 to 7 through the contact pages' view models, ContactServiceImpl, the number selector, the
/// add-error dialog's view model and ContactResolverImpl as App's container makes them, signed in on the login page
/// to the PBX stand-in's phone book (stubs/pbx/PhoneBook.cs): CallsHarness, whose engine places the card's call.
/// Doubled beside CallsHarness's: the Windows clipboard and the mail client (IAppLauncher).
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class PhoneBookTests : IAsyncLifetime
{
    /// <summary>
    /// Lookup options shared by every page query in these tests, searching by first name, last name
    /// and other number.
    /// </summary>
    private static readonly LookupOptions Options = new(false, false, true, true, true, false, false, false, false, false, false,
        LookupOptions.SearchFields.FirstName | LookupOptions.SearchFields.LastName | LookupOptions.SearchFields.OtherNumber, NumberType.None);

    private readonly IClipboard _clipboard = Substitute.For<IClipboard>();
    private readonly IAppLauncher _mail = Substitute.For<IAppLauncher>();
    private CallsHarness _app;
    private IContactService _contacts;
    private string Guid => _app.Profile.Guid;

    /// <summary>
    /// Registering the substitutes as singletons before the container is built means the view
    /// models receive these instances, so their received calls can be checked.
    /// </summary>
    public async Task InitializeAsync()
    {
        _app = await CallsHarness.Ready(s => s.AddSingleton(_clipboard).AddSingleton(_mail));
        _contacts = _app.Get<IContactService>();
    }

    public Task DisposeAsync()
    {
        // _app is null if InitializeAsync failed before it was set, hence the null check.
        _app?.Dispose();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Creates or edits in one call; the single result is turned into a task with a timeout so
    /// tests can await it.
    /// </summary>
    private Task<ContactCreationResult> Save(Contact contact) =>
        _contacts.CreateOrEditContact(new CreateContactParameters(Guid, contact, null)).Timeout(SignInTests.Wait).ToTask();

    /// <summary>
    /// Fetches one page sorted by last name; offset and count page through the sorted list, so
    /// offset 1 with count 1 yields the second contact.
    /// </summary>
    private async Task<List<Contact>> Find(string search, int offset = 0, int count = 50) =>
        [.. await _contacts.GetPage(Guid, search, offset, count, ContactsSortOrder.LastName, Options).Timeout(SignInTests.Wait)];

    [Fact]
    public async Task ContactsAreAddedFoundInPagesEditedAndDeleted()
    {
        Assert.Equal(ContactCreationStatus.Success, (await Save(Contact.CreateNewContact(Guid, "+4930111", "Ana", null))).Status);
        Assert.Equal(ContactCreationStatus.Success, (await Save(Contact.CreateNewContact(Guid, "+4930222", "Bob", "bob@example.com"))).Status);

        // Pages of one: offset 0 holds the first contact in sort order and offset 1 the second.
        Assert.Equal(["Ana"], (await Find("", 0, 1)).Select(c => c.FirstName));
        Assert.Equal(["Bob"], (await Find("", 1, 1)).Select(c => c.FirstName));
        // A digit fragment of the number finds the contact, and a contact made here comes from the
        // Sollavex source and is modifiable.
        var ana = Assert.Single(await Find("30111"));
        Assert.Equal(ContactSource.Sollavex, ana.ContactSource);
        Assert.True(ana.CanModify(false));

        // Editing goes through the same save path with a record copy; the unchanged first name
        // still finds the contact.
        Assert.Equal(ContactCreationStatus.Success, (await Save(ana with { LastName = "Ruiz" })).Status);
        Assert.Equal("Ruiz", Assert.Single(await Find("ana")).LastName);

        await _contacts.DeleteContact(Guid, ana.Id).Timeout(SignInTests.Wait);
        Assert.Empty(await Find("ana"));
        // Deleting an id that no longer exists errors rather than completing.
        await Assert.ThrowsAnyAsync<Exception>(async () => await _contacts.DeleteContact(Guid, ana.Id).Timeout(SignInTests.Wait));
    }

    [Fact]
    public async Task AFailedAddReportsFailureWithItsError()
    {
        // A contact with a number but no first name and no e-mail is refused: the result is
        // Failure and carries the exception instead of throwing.
        var result = await Save(Contact.CreateNewContact(Guid, "+4930333", null, null));
        Assert.Equal(ContactCreationStatus.Failure, result.Status);
        Assert.NotNull(result.Exception);
    }

    [Fact]
    public async Task AFailedAddIsRetriedFromTheErrorDialog()
    {
        // The failed result is built by hand with a TimeoutException as its cause, so the dialog
        // is tested without a real failure.
        var failed = new ContactCreationResult(ContactCreationStatus.Failure,
            new CreateContactParameters(Guid, Contact.CreateNewContact(Guid, "+4930444", "Cleo", null), null), new TimeoutException());
        var dialog = _app.Get<ContactAddErrorDialogVm>();
        // Errors are set before activation; the dialog lists one item per failed result.
        dialog.SetErrors([failed]);
        using var active = dialog.Activator.Activate();
        Assert.Equal(ContactCreationStatus.Failure, Assert.Single(dialog.Items).Status);

        // Retry emits twice, Retrying then Success, each time a one-item list; ToList gathers the
        // whole sequence, so the await returns only once the command completes.
        var outcomes = await dialog.Retry.Execute(failed).ToList().Timeout(SignInTests.Wait);
        Assert.Equal([ContactCreationStatus.Retrying, ContactCreationStatus.Success], outcomes.Select(o => Assert.Single(o).Status));
        Assert.Equal(ContactCreationStatus.Success, Assert.Single(dialog.Items).Status);
        // The retry really saved the contact.
        Assert.Single(await Find("Cleo"));
    }

    [Fact]
    public async Task NumbersResolveToContactsExactlyInBatchAndById()
    {
        await Save(Contact.CreateNewContact(Guid, "+4930111", "Ana", null));
        var resolver = _app.Get<IContactResolver>();
        // The exact number resolves to its contact, while the prefix "+4930" resolves to null, so
        // matching is not by prefix.
        var ana = await resolver.ResolveNumber(Guid, "+4930111", false, true, Scheduler.Default).Timeout(SignInTests.Wait);
        Assert.Equal("Ana", ana.GetDisplayName(false));
        Assert.Null(await resolver.ResolveNumber(Guid, "+4930", false, true, Scheduler.Default).Timeout(SignInTests.Wait));

        // Duplicate numbers collapse into one key, so three inputs give two entries, and an
        // unknown number maps to null rather than being left out.
        var batch = await resolver.ResolveNumbers(Guid, ["+4999", "+4930111", "+4999"], Scheduler.Default).Timeout(SignInTests.Wait);
        Assert.Equal(2, batch.Count);
        Assert.Null(batch["+4999"]);
        Assert.Equal(ana.UniqueId, batch["+4930111"].UniqueId);

        // After a picture upload, the contact read by id carries a picture URL made from its id
        // with a .png name.
        await _contacts.UpdateContactPicture(Guid, ana.Id, [1, 2, 3]).Timeout(SignInTests.Wait);
        var byId = await _contacts.GetContactById(ana.Id, ana.Type, Guid).FirstAsync().Timeout(SignInTests.Wait);
        Assert.Equal($"/contacts/{ana.Id}.png", byId.PictureUrl?.OriginalString);
    }

    /// <summary>
    /// Polls a condition every 50 ms until it holds, failing on timeout; used for view-model state
    /// that has no stream to await.
    /// </summary>
    private static Task Until(Func<bool> done) =>
        Observable.Interval(TimeSpan.FromMilliseconds(50)).FirstAsync(_ => done()).Timeout(SignInTests.Wait).ToTask();

    [Fact]
    public async Task TheContactsPageListsThePhoneBookAndSearchesByNameAndNumber()
    {
        await Save(Contact.CreateNewContact(Guid, "+4930111", "Ana", null));
        await Save(Contact.CreateNewContact(Guid, "+4930222", "Bob", null));
        var page = _app.Get<ContactsPageVm>();
        using var active = page.Activator.Activate();

        // The rows' names follow the name order the app reads after the rows are made.
        await Until(() => page.Items.Count == 2 && page.Items.All(i => i.DisplayName != null));
        Assert.Equal(["Ana", "Bob"], page.Items.Select(i => i.DisplayName));
        // Setting SearchText runs the query again and replaces the list, so the wait looks for
        // exactly one matching row.
        page.SearchText = "bob";
        await Until(() => page.Items.Count == 1 && page.Items[0].DisplayName == "Bob");
        // A digit fragment of the number searches as well.
        page.SearchText = "30111";
        await Until(() => page.Items.Count == 1 && page.Items[0].DisplayName == "Ana");
    }

    [Fact]
    public async Task TheContactsPageLoadsEveryPageWhenMoreIsAskedForTwiceQuickly()
    {
        // 65 contacts make two full pages of 30 and a final page of 5.
        for (var i = 0; i < 65; i++)
            await Save(Contact.CreateNewContact(Guid, $"+4931{i:D3}", $"P{i:D2}", null));
        var page = _app.Get<ContactsPageVm>();
        using var active = page.Activator.Activate();
        // Activation loads only the first page of 30 rows.
        await Until(() => page.Items.Count == 30);

        // Scrolling on asks for the third page of 30 before the second has come.
        page.LoadMore.Execute(null);
        page.LoadMore.Execute(null);
        // Both requests must be honoured for all 65 rows to arrive.
        await Until(() => page.Items.Count == 65);
    }

    [Fact]
    public async Task TheAddContactPageAddsEditsAndDeletesAContact()
    {
        // Each form comes fresh from the container with the profile guid set.
        AddContactPageVm Form()
        {
            var form = _app.Get<AddContactPageVm>();
            form.Guid = Guid;
            return form;
        }

        var add = Form();
        add.FirstName = "Ivo";
        add.Mobile = "+4930777";
        // Add returns a list of results, here a single Success.
        Assert.Equal(ContactCreationStatus.Success, Assert.Single(await add.Add.Execute().Timeout(SignInTests.Wait)).Status);
        var ivo = Assert.Single(await Find("Ivo"));
        Assert.Equal([new CommunicationItem(CommunicationType.Mobile, "+4930777")], ivo.CommunicationItems);

        // A fresh form given the existing Id and UniqueId works on that contact, so Update changes
        // it rather than adding a new one.
        var edit = Form();
        (edit.Id, edit.UniqueId, edit.FirstName, edit.LastName, edit.Mobile) = (ivo.Id, ivo.UniqueId, ivo.FirstName, "Lenz", "+4930777");
        Assert.Equal(ContactCreationStatus.Success, (await edit.Update.Execute().Timeout(SignInTests.Wait)).Status);
        Assert.Equal("Lenz", Assert.Single(await Find("Ivo")).LastName);

        // The deletion confirmation is answered yes, so Delete goes ahead.
        edit.ItemDeletionInteraction.RegisterHandler(ask => ask.SetOutput(new _talraNo.Data.Util.InteractionResult(true)));
        await edit.Delete.Execute().Timeout(SignInTests.Wait);
        Assert.Empty(await Find("Ivo"));
        // The three form commands led to three back navigations in all.
        _app.Navigation.Received(3).GoBack();
    }

    [Fact]
    public async Task TheContactPageCallsChatsAndMailsTheContact()
    {
        await Save(Contact.CreateNewContact(Guid, "+4930666", "Eva", "eva@example.com"));
        var eva = Assert.Single(await Find("Eva"));
        var card = _app.Get<ContactPageVm>();
        using var active = card.Activator.Activate();
        // OnContact loads the card, whose labels fill asynchronously, hence the wait for both name
        // and edit mode.
        card.OnContact(eva);

        await Until(() => card.DisplayName == "Eva" && card.EditMode == EditMode.Modify);
        Assert.Equal(("+4930666", "eva@example.com", false), (card.Number, card.Email, card.ChatLabel));
        // The call is placed on the line with the card's number and name (the button is enabled once the dialer can call).
        await CallsHarness.Wait(card.CallCommand.CanExecute, can => can);
        // The command's parameter is the number to call; the call placed carries that number and
        // the card's display name.
        await card.CallCommand.Execute(card.Number).Timeout(SignInTests.Wait);
        Assert.Equal(new CallInitData("+4930666", "Eva"), Assert.Single(await CallsHarness.Wait(_app.Get<ICore>().GetCallsStream(), calls => calls.Count == 1)).InitData);
        // The mobile number is chatted with by SMS: the PBX offers no SMS provider, so the number is confirmed in the shell's
        // dialog (answered Ok, as its handler does) and the provider page opens for it.
        using var confirm = _app.Get<IGlobalDialogsVm>().ToE164NumberDialog
            .RegisterHandler(ask => ask.SetOutput(new ComplexContentDialogResult<string>(DialogResult.Ok, ask.Input)));
        card.StartChat.Execute(null);
        const string providerPage = "_talraNo.Data.Chats.UI.ChatProviderPage";
        // Navigation happens asynchronously, so the test polls the substitute's received calls
        // until one targets the provider page, then checks its exact arguments.
        await Until(() => _app.Navigation.ReceivedCalls().Any(c => providerPage.Equals(c.GetArguments().FirstOrDefault())));
        _app.Navigation.Received(1).NavigateTo(providerPage, new ChatProviderPageArgs(Guid, "+4930666"), false);
        card.SendEmailCommand.Execute(card.Email);
        // The address goes to the launcher unchanged.
        await _mail.Received().LaunchEmailClientAsync("eva@example.com");
    }

    [Fact]
    public async Task TheContactPageCopiesARowsNumberOrAddress()
    {
        await Save(Contact.CreateNewContact(Guid, "+4930444", "Ida", "ida@example.com"));
        var ida = Assert.Single(await Find("Ida"));
        // The card as App's container makes it; double: the Windows clipboard.
        var card = _app.Get<ContactPageVm>();
        using var active = card.Activator.Activate();
        card.OnContact(ida);

        // Each row's menu item hands the page's copy command the row's value, a number or an e-mail address alike.
        await Until(() => card.CommunicationItems?.Count == 2);
        foreach (var row in card.CommunicationItems)
        {
            card.CopyCommand.Execute(row.Item.Value);
        }
        // Copying is asynchronous; once two clipboard calls have arrived, one must be the number
        // and the other the address.
        await Until(() => _clipboard.ReceivedCalls().Count() == 2);
        await _clipboard.Received().SetTextAsync("+4930444");
        await _clipboard.Received().SetTextAsync("ida@example.com");
    }

    [Fact]
    public async Task TheNumberSelectorListsTheNumbersOfFoundContactsAndPublishesThePickedOne()
    {
        await Save(Contact.CreateNewContact(Guid, "+4930555", "Dora", null));
        var selector = _app.Get<NumberSelectorVm>();
        using var active = selector.Activator.Activate();
        // Subscribed before the search starts so a quick pick is not missed; null values emitted
        // before the pick are skipped.
        var picked = selector.WhenAnyValue(vm => vm.SelectedNumber).Where(n => n != null).FirstAsync().Timeout(SignInTests.Wait).ToTask();

        selector.SearchText = "Dora";
        // Items fill only after the search runs, so the test polls until the list is non-empty.
        await Observable.Interval(TimeSpan.FromMilliseconds(50)).FirstAsync(_ => selector.Items.Count > 0).Timeout(SignInTests.Wait);
        var item = Assert.Single(selector.Items);
        Assert.Equal(("+4930555", "Dora", false), (item.GetItemNumber(), item.Name, item.IsVMail));
        // Setting the selected number publishes it through SelectedNumber, which the earlier
        // subscription is waiting on.
        selector.SetSelectedNumber(new SelectedNumber(item.GetItemNumber(), item.IsVMail));
        Assert.Equal(new SelectedNumber("+4930555", false), await picked);
    }

    [Fact]
    public async Task TheBlockOptionIsOfferedAndANumberIsBlockedOnce()
    {
        var block = _app.Get<BlockNumberVm>();
        using var active = block.Activator.Activate();
        block.NumberBlockInteraction.RegisterHandler(ask => ask.SetOutput(new _talraNo.Data.Util.InteractionResult(true)));
        string error = null;
        // Keeps the last error message from the stream so it can be checked after the second
        // block.
        using var errors = block.ErrorMessageStream.Subscribe(e => error = e);
        // Offered as the PBX's system parameters allow it (AllowBlockCalls).
        await Until(() => block.OptionEnabled);
        // The first block returns the blocked number.
        Assert.Equal("+4930999", await block.BlockNumber.Execute("+4930999").Timeout(SignInTests.Wait));
        // Blocking the same number again may complete with no value, which DefaultIfEmpty absorbs,
        // and the error stream then reports a message.
        await block.BlockNumber.Execute("+4930999").DefaultIfEmpty().Timeout(SignInTests.Wait);
        Assert.NotNull(error);
    }
}
