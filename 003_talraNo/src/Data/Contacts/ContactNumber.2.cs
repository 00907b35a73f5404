/*
 * Flattens a contact's phone numbers into ContactNumber records and wraps each one in a reactive
 * item that can be updated in place by key. ToItems makes the records. ContactNumberItem copies
 * one record into bindable properties and keeps a user-picture state in step with its initials and
 * picture URL. That picture subscription is disposed together with the item.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Contacts;

public record ContactNumber(
    string ProfileGuid,
    string Name,
    string Initials,
    string Number,
    Uri? PictureUri,
    string Key,
    string ExtensionNumber,
    bool IsVMail
)
{
    /// <summary>
    /// Name and initials are computed once per contact. Only regular-number items are kept, and
    /// with addVMails each plain Number entry gets a second voicemail twin. Example: UniqueId "c1"
    /// and number "100" give the keys "c1100" and "c1100-vmail".
    /// </summary>
    public static IEnumerable<ContactNumber> ToItems(string profileGuid, Contact contact, bool isFamilyNameFirst,
        bool addVMails, ReadOnlyList<CommunicationType>? typesFilter = null)
    {
        var name = contact.GetDisplayName(isFamilyNameFirst);
        var initials = contact.GetInitials(isFamilyNameFirst);
        return contact.CommunicationItems.Where(ci => ci.Type.IsRegularNumber()).SelectMany(ci =>
        {
            var number = new ContactNumber(profileGuid, name, initials, ci.Value, contact.PictureUrl,
                contact.UniqueId + ci.Value, contact.ExtensionInfo?.Extension ?? string.Empty, false);
            if (addVMails && ci.Type == CommunicationType.Number)
                return new[] { number, number with { Key = number.Key + "-vmail", IsVMail = true } };
            return new[] { number };
        });
    }
}

public sealed class ContactNumberItem : ReactiveObject, _talraNo.Data.Util.DynamicDataExt.UpdatableAdapter.IUpdatableItem<ContactNumber, string>
{
    private readonly CompositeDisposable _subscriptions = new();
    private readonly InstanceCounter<ContactNumberItem> _counter = new();

    public ContactNumberItem(string profileGuid, IUserPictureService userPictureService,
        ContactNumber contactNumber)
    {
        _counter.DisposeWith(_subscriptions);

        Number = string.Empty;
        Key = contactNumber.Key;
        Name = contactNumber.Name;
        Initials = contactNumber.Initials;
        Number = contactNumber.Number;
        PictureUrl = contactNumber.PictureUri;
        IsVMail = contactNumber.IsVMail;

        // The picture follows the Initials and PictureUrl properties, so Update also refreshes it;
        // null initials are passed as an empty string.
        userPictureService.Get(
            profileGuid,
            contactNumber.ExtensionNumber,
            this.WhenValueChanged(item => item.Initials).Select(initials => initials ?? string.Empty), 
            this.WhenValueChanged(item => item.PictureUrl)
            ).ToPropertyEx(this, vm => vm.UserPicture).DisposeWith(_subscriptions);
    }

    [Reactive] public string Name { get; set; }
    [Reactive] public string Initials { get; set; }
    [Reactive] public string Number { get; set; }
    [Reactive] public Uri? PictureUrl { get; set; }
    [ObservableAsProperty] public UserPictureState? UserPicture { get; }
    public bool IsVMail { get; }
    public string Key { get; }
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Equality and the hash use only Number, Name and PictureUrl, so a voicemail twin equals its
    /// base item, and the two methods stay consistent with each other.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj is not ContactNumberItem other)
            return false;
        return Number == other.Number && Name == other.Name && PictureUrl == other.PictureUrl;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Name, Number, PictureUrl);
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }

    /// <summary>
    /// Key and IsVMail are fixed at construction. Only the displayed fields change here, which
    /// raises property change notifications and drives the picture again.
    /// </summary>
    public void Update(ContactNumber contactNumber)
    {
        Name = contactNumber.Name;
        Initials = contactNumber.Initials;
        Number = contactNumber.Number;
        PictureUrl = contactNumber.PictureUri;
    }

    public void Dispose(string reason)
    {
        IsDisposed = true;
        _subscriptions.Dispose();
    }
}
