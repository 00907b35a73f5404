/*
 * Turns a call party into an observable display label. ResolveParty chooses a lookup path from the
 * party type. LookupContactName resolves a contact by number once the name-order preference is
 * known. GetName then merges the resulting name with the party number, and
 * AppendPersonalContactInformation can add a personal contact's name after a given name.
 */
using System.Reactive;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using _talraNo.Telephony.LocConnection;
using DynamicData;
namespace _talraNo.Data.Panel;

public class LcResolveService
{
    private IContactResolver _contactResolver;
    private INameFormatService _nameFormatService;
    private ILocalizationService _localizationService;


    public LcResolveService(IContactResolver _contactResolver, INameFormatService _nameFormatService, ILocalizationService _localizationService)
    {
        this._contactResolver = _contactResolver;
        this._nameFormatService = _nameFormatService;
        this._localizationService = _localizationService;
    }

    public IObservable<string> ResolveParty(string profileGuid, Party party)
    {
        IObservable<string> observableName;
        if(party.Type == NumberType.SpecialMenu)
        {
            // For a SpecialMenu party, a Dn that differs from Number wraps the looked-up name in
            // the localized voicemail call-to text; otherwise a fixed localized special-menu label
            // is used.
            if(party.Dn != party.Number)
            {
                observableName = LookupContactName(profileGuid, party.Number, party.Name, party.Type, party.Dn).Select((resolvedName) =>
                {
                    return _localizationService.GetString("t_VoicemailCallTo/Text", resolvedName);
                });
            }
            else
            {
                observableName = Observable.Return(_localizationService.GetString("t_SpecialMenu/Text"));
            }
        }
        else
        {
            observableName = LookupContactName(profileGuid, party.Number, party.Name, party.Type, party.Dn);
        }
        // Every branch passes through GetName: "Alice" with number "101" gives "Alice 101", a name
        // equal to the number gives the number alone, and two empty values give the localized
        // unknown text.
        return observableName.Select((name) => GetName(name, party.Number));
    }

    private string GetName(string name, string number)
    {
        if(name.IsEmpty() && number.IsEmpty())
        {
            name = _localizationService.GetString("t_Unknown/Text");
        }
        else if(name.IsEmpty())
        {
            name = number;
        }
        else if(number.IsEmpty())
        {
            // With no number, the name is returned unchanged.
            return name;
        }
        else if(number != name)
        {
            name += " " + number;
        }
        else
        {
            name = number;
        }

        return name;

    }

    private IObservable<string> LookupContactName(string profileGuid, string num, string defaultName, NumberType dnType, string dn)
    {
        // Take(1) uses only the first name-order value, so later preference changes do not trigger
        // a new lookup. An error anywhere in the chain is replaced by defaultName.
        var contactName = _nameFormatService.IsFamilyNameFirstStream.Take(1).SwitchMap((isLastFirst) =>
        {
            // For ExternalLine parties, the Dn is resolved instead of the party number.
            var resolveNumber = dnType == NumberType.ExternalLine ? dn : num;
            return _contactResolver.ResolveNumber(profileGuid, resolveNumber).Select((Contact contact) =>
            {
                // Without a default name, the contact's display name is used, or the empty
                // defaultName when no contact matched.
                if(!defaultName.IsNotEmpty())
                {
                    return contact != null ? contact.GetDisplayName(isLastFirst) : defaultName;
                }

                return AppendPersonalContactInformation(defaultName, contact, isLastFirst);
            });

        }).OnErrorReturnItem(defaultName);
        return contactName;
    }

    /// <summary>
    /// Returns "displayName:personalName" only for a Personal contact with a non-empty display
    /// name, for example "Reception" and "Bob" give "Reception:Bob"; otherwise it returns
    /// displayName as given.
    /// </summary>
    private static string AppendPersonalContactInformation(string displayName, Contact? contact, bool isLastFirst)
    {
        if(contact == null || contact.Type != ContactType.Personal)
        {
            return displayName;
        }

        var personalName = contact.GetDisplayName(isLastFirst);
        if(personalName.IsEmpty())
        {
            return displayName;
        }

        return displayName + ":" + personalName;
    }


}
