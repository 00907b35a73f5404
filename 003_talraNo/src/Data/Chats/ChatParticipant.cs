/*
 * Builds chat participants from server chat recipient records and gives them a display name.
 * Create turns one ChatRecipientEx into a ChatParticipant: GetContactFields first settles name,
 * number and extension number by recipient type, then Create collects the non-empty email, number
 * and extension into communication items and picks the number to show. The optional Contact passed
 * in is kept on the record and, when present, takes precedence over the stored name in
 * GetDisplayName.
 */
using System;
using System.Collections.Generic;
using MyPhone.Notifications;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Contacts;
using Contact = _talraNo.Data.Contacts.Contact;
using ContactType = _talraNo.Data.Contacts.ContactType;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats;

public record ChatParticipant(ParticipantId Id, bool IsAgent, ChatRecipientType Type, bool IsMe,
    Contact? Contact, IChatProvider ChatProvider, string? IpAddr, string? MemberGid, string? DisplayName, string? Name,
    string? Number, ReadOnlyList<CommunicationItem> CommunicationItems, bool CanBeDeleted)
{
    /// <summary>
    /// Visitors and outside lines count as external; agents, extensions and bridges do not.
    /// </summary>
    public bool isExternal => Type is ChatRecipientType.Visitor or ChatRecipientType.OutsideLine;

    /// <summary>
    /// Uses the linked contact's own formatting when a contact exists, otherwise the stored
    /// DisplayName, and returns an empty string when both are null, so callers never receive null.
    /// </summary>
    public string GetDisplayName(bool isFamilyNameFirst, bool allowNumber = false)
    {
        return Contact?.Type == ContactType.BridgetExtension
            ? Contact.GetDisplayName(isFamilyNameFirst, allowNumber)
            : Contact?.GetDisplayName(isFamilyNameFirst, allowNumber) ?? DisplayName ?? string.Empty;
    }

    public static ChatParticipant Create(ChatRecipientEx chatRecipientEx, string myNumber,
        INumberSanitizer numberSanitizer, Contact? contact = null)
    {
        var recipient = chatRecipientEx.Recipient;
        (string displayName, string formattedName, string? number, string? extNumber) = GetContactFields(recipient, numberSanitizer);

        // Items are added in the order email, mobile, extension, and empty values are skipped, so
        // the list can be empty.
        var communicationItems = new List<CommunicationItem>();
        if (!string.IsNullOrEmpty(recipient.Email))
            communicationItems.Add(new CommunicationItem(CommunicationType.Email, recipient.Email));
        if (!string.IsNullOrEmpty(number))
            communicationItems.Add(new CommunicationItem(CommunicationType.Mobile, number));
        if (!string.IsNullOrEmpty(extNumber))
            communicationItems.Add(new CommunicationItem(CommunicationType.Extension, extNumber));

        // The extension number wins over the phone number; for example, an extension recipient
        // with ExtNumber 101 and PhoneNumber 5550100 shows 101.
        string? displayNumber = null;
        if (!string.IsNullOrEmpty(extNumber))
            displayNumber = extNumber;
        else if (!string.IsNullOrEmpty(number))
            displayNumber = number;

        // IsMe holds only when the recipient has no bridge number and its extension equals
        // myNumber. The resolved formattedName goes into DisplayName and the original name into
        // Name.
        return new ChatParticipant(new ParticipantId(recipient.IdRecipient), !chatRecipientEx.IsRemoved,
            recipient.RecipientType, (string.IsNullOrEmpty(recipient.BridgeNumber) && recipient.ExtNumber == myNumber),
            contact, IChatProvider.Create(recipient.BridgeNumber, recipient.UserData),
            recipient.IpAddress, recipient.MemberGid, formattedName, displayName, displayNumber,
            communicationItems.ToReadOnlyList(), chatRecipientEx.CanBeDeleted);
    }

    /// <summary>
    /// Returns the original name, the resolved name, the phone number and the extension number.
    /// Only agent, extension and bridge recipients get an extension number.
    /// </summary>
    private static (string displayName, string formattedName, string? number, string? extNumber) GetContactFields(
        ChatRecipient recipient, INumberSanitizer numberSanitizer)
    {
        var name = recipient.Name;
        var originalName = recipient.Name;
        var number = recipient.PhoneNumber;
        string? extNumber = null;

        // BRIVOLIA-418153/010 - try to populate names in various cases
        switch (recipient.RecipientType)
        {
            case ChatRecipientType.Agent:
            case ChatRecipientType.Extension:
            case ChatRecipientType.Bridge:
                extNumber = recipient.ExtNumber;
                break;

            // For an outside line with no name and no number, ExtNumber is used as the number if
            // the sanitizer accepts it as a phone number, otherwise as the name.
            case ChatRecipientType.OutsideLine:
                if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(number))
                {
                    if (numberSanitizer.IsValidPhoneNumber(recipient.ExtNumber))
                        number = recipient.ExtNumber;
                    else
                        name = recipient.ExtNumber;
                }
                break;

            // A nameless visitor is named by email, then phone number, then the literal
            // WebVisitor. The original name also falls back to WebVisitor, so a visitor never has
            // an empty Name.
            case ChatRecipientType.Visitor:
                if (string.IsNullOrEmpty(name))
                {
                    if (!string.IsNullOrEmpty(recipient.Email))
                        name = recipient.Email;
                    else if (!string.IsNullOrEmpty(number))
                        name = number;
                    else
                        name = "WebVisitor";
                }
                if (string.IsNullOrEmpty(originalName)) originalName = "WebVisitor";
                break;
        }

        // Last fallback for any type: an extension recipient with an empty name and ExtNumber 101
        // gets 101 as its resolved name, while its original name stays empty.
        if (string.IsNullOrEmpty(name))
        {
            // BRIVOLIA-418153/010 - if the number has been resolved to an extension number and it's a meet me conference call
            // the number will become the display name of the participant
            if (!string.IsNullOrEmpty(extNumber))
                name = extNumber;
            // if the above conditions are not met and the number is matching a  PSTN number, show as formatted name
            else if (!string.IsNullOrEmpty(number))
                name = number;
        }

        return (originalName, name, number, extNumber);
    }
}
