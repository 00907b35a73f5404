/*
 * Checks how Contact builds names and initials, which contacts may be edited, and the call menu
 * for a bridged colleague, all on values built inside the test. Make builds a Contact with fixed
 * ids and the given names, source and type. An extension type adds ExtensionInfo, which is how a
 * case turns a contact into a queue or an extension.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using Xunit;

namespace talraNo.Tests.Contacts;

public class ContactRulesTests
{
    /// <summary>
    /// The defaults give an own personal contact with no extension and no numbers, so each case
    /// changes only what it tests.
    /// </summary>
    private static Contact Make(string first, string last, string company = "", ContactSource source = ContactSource.Sollavex,
        ContactType type = ContactType.Personal, NumberType? extType = null, params CommunicationItem[] items) =>
        new("guid", 1, "1-2", first, last, company, "", "", null, null, source, type,
            extType is { } t ? new ExtensionInfo(new UniqueExtensionId("", 2), false, t, "800", "", "800", "") : null, items.ToReadOnlyList(), true);

    /// <summary>
    /// Each row holds a contact, the family-first flag, the expected name and the expected
    /// initials. With family first, Ana Ruiz becomes "Ruiz, Ana" with initials "R A". With no names
    /// the company is shown, and then the first number, which gives no initials. A queue whose two
    /// names match shows its name once.
    /// </summary>
    public static TheoryData<Contact, bool, string, string> Names => new()
    {
        { Make("Ana", "Ruiz"), true, "Ruiz, Ana", "R A" },
        { Make("", "", "Acme"), false, "Acme", "A" },
        { Make("", "", items: new CommunicationItem(CommunicationType.Mobile, "+4912345")), false, "+4912345", "" },
        { Make("Sales", "Sales", extType: NumberType.Queue), false, "Sales", "S" },
        { Make("Sales", "Sales", extType: NumberType.Extension), false, "Sales Sales", "S S" },
    };

    [Theory]
    [MemberData(nameof(Names))]
    public void DisplayNameFallsBackToCompanyThenNumber(Contact contact, bool familyFirst, string name, string initials)
    {
        Assert.Equal(name, contact.GetDisplayName(familyFirst, allowNumber: true));
        Assert.Equal(initials, contact.GetInitials(familyFirst));
    }

    /// <summary>
    /// A CRM contact stays read-only even when company edits are permitted, and so does an own
    /// personal contact that is an extension.
    /// </summary>
    [Theory]
    [InlineData(ContactSource.Sollavex, ContactType.Personal, false, false, true)]
    [InlineData(ContactSource.Sollavex, ContactType.Company, false, false, false)]
    [InlineData(ContactSource.Sollavex, ContactType.Company, true, false, true)]
    [InlineData(ContactSource.Crm, ContactType.Personal, true, false, false)]
    [InlineData(ContactSource.Sollavex, ContactType.Personal, true, true, false)]
    public void OnlyOwnPersonalOrPermittedCompanyContactsCanBeModified(ContactSource source, ContactType type, bool canModifyCompany, bool isExtension, bool expected)
    {
        var contact = Make("Ana", "Ruiz", source: source, type: type, extType: isExtension ? NumberType.Extension : null);
        Assert.Equal(expected, contact.CanModify(canModifyCompany));
    }

    [Fact]
    public void NewContactIsAnEditablePersonalEntryThatDoesNotExistYet()
    {
        var contact = Contact.CreateNewContact("guid", "+4912345", "Ana", "ana@example.com");
        Assert.False(contact.Exists);
        Assert.True(contact.CanModify(false));
        // The items keep the order of the arguments: mobile before email.
        Assert.Equal([CommunicationType.Mobile, CommunicationType.Email], contact.CommunicationItems.Select(i => i.Type));
    }

    [Fact]
    public void ABridgedColleaguesCallMenuDialsTheirNumbersWithTheBridgePrefixOnce()
    {
        var colleague = new Extension(7, "101", "9101", "555123", "Ana", "Ruiz", "", true, false, false, false, null, "", "", null,
            new BridgeInfo("B1", "9", ReadOnlyList<GroupInfo>.Empty), null, true);
        var source = CallContextCommunicationSource.Create(colleague, "100");
        var menu = CallMenuVm.CreateCallMenuItem(NSubstitute.Substitute.For<ILocalizationService>(), source.CommunicationItems, "Ana", source.BridgePrefix);
        // The menu holds exactly two numbers, each starting with the bridge prefix "9" only once.
        // ToCall is the first part of each item's tuple.
        Assert.Equal(["9101", "9555123"], menu.Select(item => (((string ToCall, string))item.DataContext).ToCall));
    }
}
