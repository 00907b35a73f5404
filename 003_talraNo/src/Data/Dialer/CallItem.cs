using _talraNo.Telephony;

namespace _talraNo.Data.Dialer;

/// <summary>
/// Represents and item in the <see cref="CallListViewModel.Calls"/>.
/// </summary>
/// <param name="Number">
/// The number of the contact
/// </param>
/// <param name="Name">The name of the remote connection at the point of the offer of the call.</param>
/// <param name="ResolvedName">
/// This is a name resolved from Phonebook or CRM. If not resolved, it is the same as Name.
/// </param>
/// <param name="Initials">The initials of the contact, if resolved.</param>
/// <param name="Facilities">
/// The name of the line, extensions, facilities group, the call is coming in on. This can also be the name of the
/// park, parking call control name. 
/// </param>
/// <param name="ContactResolved">
/// Indicates if the contact has been resolved. If it were to match more than 1 contact in contact sources
/// (Crm, Phonebook, Directory) it would mean it is not resolved.
/// </param>
/// <param name="PicturePath">The path of the profile download Uri on disk to use when loading a profile picture.</param>
/// <param name="CrmUrl">The url of the CRM contact to download the profile picture from.</param>
/// <param name="PictureUrl">The url of the profile picture.</param>
/// <param name="IsCrmContact">Indicates the contact is a CRM contact.</param>
/// <param name="IsPhoneBookContact">Indicates the contact is a phone book contact entry.</param>
/// <param name="Status">
/// A string representing the state of the call/connection of the call control. Valid states are as follows:
///	- Dialing
///	- Ringing
///	- Held
///	- Connected	
/// Any other states not mentioned above will use the state: End.
/// </param>
/// <param name="IsRinging">If the call control is in a ringing state.</param>
/// <param name="HasContact">If the call control has a contact associated.</param>
/// <param name="IsSelected">If the item is selected in the list.</param>
/// <param name="CreateTime">The time the call was created.</param>
/// <param name="ActivationTime">The time the call was activated.</param>
/// <param name="SignalLevel">The signal level of a DECT white phone if placed at a DECT base.</param>
/// <param name="ShowSignalLevel">Determines if we show the signal level.</param>
/// <param name="IsConferenceCall">
/// Indicates if the call item is actually representing a conference, and not a remote end that has been placed in
/// a connection.
/// </param>
/// <param name="Screening">The screening information of the call. </param>
/// <param name="CanAnswer">Indicates if this call can be answered right now.</param>
public sealed record CallItem(string Id, string Number, string Name, string ResolvedName, string LocalConnectionName,
    string Initials, string Facilities, bool ContactResolved, string? PicturePath, Uri? PictureUrl, bool IsCrmContact,
    bool IsPhoneBookContact, bool IsConferenceCall, string Screening, Uri? CrmUrl, string Status, bool IsRinging,
    bool CanAnswer, bool HasContact, bool IsSelected, bool IsExternalLineCall, DateTime CreateTime,
    DateTime? ActivationTime, SignalLevel? SignalLevel, bool ShowSignalLevel);
