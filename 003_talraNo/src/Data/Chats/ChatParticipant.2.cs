/*
 * Turns a server chat recipient into an immutable participant record. Create calls
 * GetContactFields to fill in a missing name, phone number or extension according to the recipient
 * type. It then builds the communication items, picks a unique Number and decides whether the
 * participant is the local user. GetDisplayName prefers the name of a linked contact over these
 * derived fields.
 */
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using Serilog;

namespace _talraNo.Data.Chats
{
    public record ChatParticipant(
        ParticipantId Id,
        bool IsAgent, 
        ChatRecipientType Type,
        bool IsMe,
        Contact? Contact, 
        IChatProvider ChatProvider,
        string IpAddr, 
        string MemberGid, 
        string? Name, 
        string? Number,
        ReadOnlyList<CommunicationItem> CommunicationItems, 
        bool CanBeDeleted)
    {
        /// <summary>
        /// True for both external and anonymous recipients; local, bridge and system recipients
        /// count as internal.
        /// </summary>
        public bool isExternal => Type is ChatRecipientType.CRTExternal or ChatRecipientType.CRTAnonymous;
        /// <summary>
        /// Falls back from the contact's display name to the derived Name and then to an empty
        /// string, so callers never get null.
        /// </summary>
        public string GetDisplayName(
            bool isFamilyNameFirst,
            bool allowNumber = false) => Contact?.GetDisplayName(isFamilyNameFirst, allowNumber) ?? Name ?? string.Empty;

        public static ChatParticipant Create(
            ChatRecipientEx chatRecipientEx,
            string myNumber,
            INumberSanitizer numberSanitizer,
            Contact? contact = null)
        {
            var (name, phoneNumber, extNumber) = GetContactFields(chatRecipientEx.Recipient, numberSanitizer);
            
            // Items are added in the order email, mobile, extension, and empty values are skipped,
            // so the list may be empty.
            var communicationItems = new List<CommunicationItem>();
            if (!string.IsNullOrEmpty(chatRecipientEx.Recipient.Email))
                communicationItems.Add(new CommunicationItem(CommunicationType.Email, chatRecipientEx.Recipient.Email));
            if (!string.IsNullOrEmpty(phoneNumber))
                communicationItems.Add(new CommunicationItem(CommunicationType.Mobile, phoneNumber));
            if (!string.IsNullOrEmpty(extNumber))
                communicationItems.Add(new CommunicationItem(CommunicationType.Extension, extNumber));

            // The extension wins over the phone number. For example, extension "101" with a phone
            // number gives "101", a phone number alone gives that number, and neither gives null.
            string? uniqueId = !string.IsNullOrEmpty(extNumber) ? extNumber : !string.IsNullOrEmpty(phoneNumber) ? phoneNumber : null;
            
            // IsMe holds only when the recipient has no bridge number and its extension equals
            // myNumber, so a bridged user with the same extension is not treated as the local
            // user.
            return new ChatParticipant(
                new ParticipantId(chatRecipientEx.Recipient.IdRecipient),
                IsAgent: !chatRecipientEx.IsRemoved,
                chatRecipientEx.Recipient.RecipientType,
                string.IsNullOrEmpty(chatRecipientEx.Recipient.BridgeNumber) && chatRecipientEx.Recipient.ExtNumber == myNumber,
                contact,
                IChatProvider.Create(chatRecipientEx.Recipient.BridgeNumber, chatRecipientEx.Recipient.UserData),
                chatRecipientEx.Recipient.IpAddress, 
                chatRecipientEx.Recipient.MemberGid, 
                Name: name, 
                Number: uniqueId, 
                CommunicationItems: communicationItems.ToReadOnlyList(),
                chatRecipientEx.CanBeDeleted);
        }
        
        /// <summary>
        /// The extension is returned only for local, bridge and system recipients and stays null
        /// for every other type.
        /// </summary>
        private static (string name, string phoneNumber, string extNumber) GetContactFields(
            ChatRecipient recipient, 
            INumberSanitizer numberSanitizer)
        {
            string name = recipient.Name;
            string phoneNumber = recipient.PhoneNumber;
            string extNumber = null;
            switch (recipient.RecipientType) {
                case ChatRecipientType.CRTLocal:
                case ChatRecipientType.CRT3cxBridge:
                case ChatRecipientType.CRTSystem:
                    extNumber = recipient.ExtNumber;
                    break;
                case ChatRecipientType.CRTExternal:
                    // An external recipient with neither a name nor a phone number has its raw
                    // ExtNumber reused: as the phone number if the sanitizer accepts it, otherwise
                    // as the name.
                    if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(phoneNumber))
                    {
                        if (numberSanitizer.IsValidPhoneNumber(recipient.ExtNumber))
                        {
                            phoneNumber = recipient.ExtNumber;
                        }
                        else
                        {
                            name = recipient.ExtNumber;
                        }
                    }
                    break;
                case ChatRecipientType.CRTAnonymous:
                    // An anonymous recipient without a name is named by its email, then its phone
                    // number, and last by the literal "WebVisitor".
                    if (string.IsNullOrEmpty(name))
                    {
                        if (!string.IsNullOrEmpty(recipient.Email))
                        {
                            name = recipient.Email;
                        }
                        else if (!string.IsNullOrEmpty(phoneNumber))
                        {
                            name = phoneNumber;
                        }
                        else
                        {
                            name = "WebVisitor";
                        }
                    }
                    break;
            }


            // Last fallback for every type: extension, then phone number. The name can still be
            // null or empty when both are missing.
            if (string.IsNullOrEmpty(name))
            {
                if (!string.IsNullOrEmpty(extNumber))
                {
                    name = extNumber;
                }
                else if (!string.IsNullOrEmpty(phoneNumber))
                {
                    name = phoneNumber;
                }
            }
            return (name, phoneNumber, extNumber);
        }
    }
}
