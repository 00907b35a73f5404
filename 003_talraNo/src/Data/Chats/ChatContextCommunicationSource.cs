/*
 * Builds the list of ways to reach a chat partner, together with a flag telling whether that
 * partner is the local user. The reactive Create watches a contact stream and a number stream and
 * rebuilds the result each time either emits. It prefers the contact, then falls back to a bare
 * number, and otherwise yields an empty result. The other factories build the record directly from
 * an extension, a contact or a raw number, comparing against the caller's own number to set IsMe.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace _talraNo.Data.Chats;

public record ChatContextCommunicationSource(
    bool IsMe,
    ReadOnlyList<ChatCommunicationItem> ChatCommuncationItems)
{
    public static IObservable<ChatContextCommunicationSource> Create(
        IObservable<Contact> contactStream,
        IObservable<string> numberStream,
        string myNumber)
    {
        // CombineLatest emits nothing until both streams have produced a value; after that, every
        // new value from either stream re-runs the selector with the latest value of the other.
        return Observable.CombineLatest(contactStream, numberStream, (contact, number) =>
        {
            // Определение режима отображения
            if (contact != null)
            {
                // Показываем контакт, если он есть
                return Create(contact, myNumber);
            }

            if (number != null)
            {
                // Показываем телефон в том случае, если мы не знаем контакта,
                // но знаем телефон
                return Create(number, myNumber);
            }

            return Empty();
        });
    }

    /// <summary>
    /// The extension item always comes first; a Mobile item is added only when MobileNumber is
    /// non-empty, so an extension with MobileNumber "" yields one item and otherwise two.
    /// </summary>
    public static ChatContextCommunicationSource Create(Extension extension, string myNumber)
    {
        var chatCommItem = new ChatCommunicationItem(CommunicationType.Extension,
                                                     extension.ToChatParty());

        return new(extension.FullNumber == myNumber,
                   string.IsNullOrEmpty(extension.MobileNumber)
                       ? ReadOnlyList<ChatCommunicationItem>.Create(chatCommItem)
                       : ReadOnlyList<ChatCommunicationItem>.Create(chatCommItem,
                                             new ChatCommunicationItem(CommunicationType.Mobile,
                                                                       new ChatParty(extension.MobileNumber,
                                                                                     string.Empty))));
    }

    public static ChatContextCommunicationSource Create(Contact contact, string myNumber)
    {
        // When ExtensionInfo is null the comparison becomes null == myNumber, so IsMe is false
        // unless myNumber is also null.
        return Create(contact, contact.ExtensionInfo?.Extension == myNumber);
    }

    public static ChatContextCommunicationSource Create(Contact contact, bool isMyNumber)
    {
        // System contacts get no communication items at all, though IsMe is still taken from
        // isMyNumber.
        var chatCommItems = contact.IsSystem() ?
            ReadOnlyList<ChatCommunicationItem>.Empty :
            contact.CommunicationItems.Select(communication =>
            {
                // Extension entries take their party from the contact's extension info; when that
                // info is missing they fall through and use the raw value with an empty name, like
                // every other type.
                if (communication.Type is CommunicationType.Extension &&
                    contact.ExtensionInfo is not null)
                {
                    return new ChatCommunicationItem(communication.Type,
                                                     contact.ExtensionInfo.ToChatParty());
                }

                return new ChatCommunicationItem(communication.Type,
                                                 new ChatParty(communication.Value, string.Empty));
            }).ToReadOnlyList();

        return new(isMyNumber, chatCommItems);
    }

    public static ChatContextCommunicationSource Create(string number, string myNumber)
    {
        // A raw number is always offered as a single Mobile item.
        return new(number == myNumber,
                   ReadOnlyList<ChatCommunicationItem>.Create(new ChatCommunicationItem(CommunicationType.Mobile,
                                                                                        new ChatParty(number,
                                                                                                      string.Empty))));
    }

    public static ChatContextCommunicationSource Empty()
    {
        return new(false, ReadOnlyList<ChatCommunicationItem>.Empty);
    }
}
