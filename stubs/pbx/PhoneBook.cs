// PBX stand-in: the phone book. Keeps the contacts the client adds, edits and deletes
// (RequestUpdateContact), finds them by name, company or number (RequestLookupContact), by exact
// number (RequestExactMatch, RequestBatchExactMatch) and by id (RequestGetContactById), stores a
// contact's picture, and keeps the numbers the client blocks (RequestBlockPhoneNumber). A lookup
// that includes extensions (ExtIncluded) also finds the PBX's extensions: with --Pbx:Team=on the
// user and the colleagues of Presence.cs's team, as local users. A lookup sorts what it finds as its
// SortBy asks (first name, last name, number; the app asks no other) before it takes the page
// (Offset, Count); without SortBy the contacts stay in the book's order (by id).
// The handlers join Handlers.ById when the stand-in starts.
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ProtoBuf;

namespace Pbx;

public static class PhoneBook
{
    private static readonly object Gate = new();
    private static readonly SortedDictionary<int, Contact> Book = new();
    private static readonly HashSet<string> Blocked = new();
    private static int _lastId;

    [ModuleInitializer]
    internal static void Join()
    {
        Handlers.ById[104] = Lookup;
        Handlers.ById[120] = Update;
        Handlers.ById[193] = call => ExactMatch(call.Request.ExactMatchRequest).ToGm();
        Handlers.ById[529] = BatchExactMatch;
        Handlers.ById[194] = ById;
        Handlers.ById[562] = Block;
    }

    private static IEnumerable<string> Numbers(Contact c) =>
        new[] { c.Number, c.ExtensionNumber, c.AddressNumberOrData0, c.AddressNumberOrData1, c.AddressNumberOrData3,
                c.AddressNumberOrData4, c.AddressNumberOrData6, c.AddressNumberOrData7, c.AddressNumberOrData9 }
            .Where(n => n.Length > 0);

    private static GenericMessage Lookup(PbxRequest call)
    {
        var request = call.Request.LookupContact;
        var input = request.Input.Trim();
        var result = new ResponseLookup();
        lock (Gate)
        {
            var found = Book.Values.Concat(request.ExtIncluded ? Extensions(call.Pbx) : []).Where(c => input.Length == 0
                || new[] { c.FirstName, c.LastName, c.Company }.Any(s => s.Contains(input, StringComparison.OrdinalIgnoreCase))
                || Numbers(c).Any(n => n.Contains(input, StringComparison.Ordinal))).ToList();
            if (request.ShouldSerializeSortBy())
                found = Sorted(found, request.SortBy).ToList();
            result.TotalCount = found.Count;
            result.Entries.AddRange(found.Skip(request.Offset).Take(request.Count).Select(c => Serializer.DeepClone(c)));
        }
        return result.ToGm();
    }

    private static IEnumerable<Contact> Sorted(List<Contact> found, SortContactsBy sortBy)
    {
        var names = StringComparer.CurrentCultureIgnoreCase;
        return sortBy switch
        {
            SortContactsBy.FirstName => found.OrderBy(c => c.FirstName, names).ThenBy(c => c.LastName, names),
            SortContactsBy.LastName => found.OrderBy(c => c.LastName, names).ThenBy(c => c.FirstName, names),
            SortContactsBy.Number => found.OrderBy(c => Numbers(c).FirstOrDefault(), StringComparer.Ordinal),
            _ => found
        };
    }

    private static IEnumerable<Contact> Extensions(PbxState pbx) =>
        !Environment.GetCommandLineArgs().Contains("--Pbx:Team=on") ? [] : Presence.Team(pbx).Items[0].Members.Items.Select(m => new Contact
        {
            Id = m.Id, ContactType = ContactType.LocalUser, DnType = DnType.Extension, ExtensionNumber = m.ExtensionNumber,
            FirstName = m.FirstName, LastName = m.LastName, AddressNumberOrData5 = m.EmailAddress
        });

    private static GenericMessage Update(PbxRequest call)
    {
        var request = call.Request.UpdateContact;
        var contact = request.NewContact;
        lock (Gate)
        {
            if (request.Action == ActionType.Deleted)
                return Handlers.Ack(Book.Remove(contact.Id), "No such contact");
            if (request.Action == ActionType.Updated && !Book.ContainsKey(contact.Id))
                return Handlers.Ack(false, "No such contact");
            if (request.Action == ActionType.Updated && contact.FirstName.Length == 0 && contact.LastName.Length == 0
                && contact.Company.Length == 0 && !Numbers(contact).Any())
            {
                // A picture change: only the id and the image come.
                Book[contact.Id].ContactImage = request.ImageContent is { Length: > 0 } ? $"/contacts/{contact.Id}.png" : string.Empty;
                return Handlers.Ack(true);
            }
            if (contact.FirstName.Length == 0 && contact.LastName.Length == 0 && contact.Company.Length == 0)
                return Handlers.Ack(false, "A contact needs a name or a company");

            var stored = Serializer.DeepClone(contact);
            if (request.Action == ActionType.Inserted)
                stored.Id = ++_lastId;
            // Contacts the client adds are kept in the PBX's own phone book.
            if (stored.AddedBy == ContactAddedByEnum.Feature)
                stored.AddedBy = ContactAddedByEnum.ABSollavex;
            if (request.ImageContent is { Length: > 0 })
                stored.ContactImage = $"/contacts/{stored.Id}.png";
            else if (Book.TryGetValue(stored.Id, out var old))
                stored.ContactImage = old.ContactImage;
            Book[stored.Id] = stored;
        }
        return Handlers.Ack(true);
    }

    private static ResponseExactMatch ExactMatch(RequestExactMatch request)
    {
        lock (Gate)
        {
            var found = Book.Values.FirstOrDefault(c => Numbers(c).Contains(request.Number));
            return new ResponseExactMatch { Contact = found is null ? null : Serializer.DeepClone(found) };
        }
    }

    private static GenericMessage BatchExactMatch(PbxRequest call)
    {
        var result = new ResponseBatchExactMatch();
        result.Results.AddRange(call.Request.BatchExactMatch.ToSearchs.Select(ExactMatch));
        return result.ToGm();
    }

    private static GenericMessage ById(PbxRequest call)
    {
        lock (Gate)
        {
            return new ResponseExactMatch
            {
                Contact = Book.TryGetValue(call.Request.GetContactById.Id, out var c) ? Serializer.DeepClone(c) : null
            }.ToGm();
        }
    }

    private static GenericMessage Block(PbxRequest call)
    {
        var number = call.Request.BlockPhoneNumber.Number.Trim();
        if (number.Length == 0)
            return Handlers.Ack(false, "No number to block");
        lock (Gate)
            return Handlers.Ack(Blocked.Add(number), "The number is blocked already");
    }
}
