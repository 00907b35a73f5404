using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using JetBrains.Annotations;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.Helpers;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Extensions.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Extensions.Repositories;

[PublicAPI]
public interface ISystemExtensionRepository : IDisposable
{
    IObservable<string> GetConferenceNumber(string profileGuid);
    IObservable<Contact?> FindContact(string profileGuid, string extension, SystemExtensionSetType setType, bool isFamilyNameFirst);
    void ResetCache();
}

/// <summary>
/// Caches system extensions per connected profile, keyed both by number type and by extension
/// number, so contact lookups avoid repeated server requests.
/// </summary>
public sealed class SystemExtensionRepository : ISystemExtensionRepository
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IContactService _contactService;
    private readonly IDisposable _cleanCacheStreamSubscription;
    private readonly Dictionary<NumberType, IList<MyPhone.Notifications.Contact>> _numberTypeToContactsCache = new();
    private readonly Dictionary<string, MyPhone.Notifications.Contact> _extensionToContactsCache = new();
    private readonly object _lockObj = new();

    public SystemExtensionRepository(IMyPhoneManager myPhoneManager, IProfileRegistry profileRegistry, IContactService contactService)
    {
        _myPhoneManager = myPhoneManager;
        _contactService = contactService;
        // Whenever the active profile changes or its connection state changes, the cache is
        // cleared, so entries from one phone system are never served for another.
        _cleanCacheStreamSubscription = profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(currentProfileGuid => currentProfileGuid == null ? Observable.Return(Unit.Default) : myPhoneManager.IsConnectedStream(currentProfileGuid).SelectUnit())
            .Subscribe(_ =>
            {
                ResetCacheSafe();
            });
    }

    public IObservable<string> GetConferenceNumber(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);
        var targetType = NumberType.Conference;
        var lookupOptions = RequestLookupContext.GetConferenceFilter();

        // Single throws if the lookup returned no conference entry or more than one.
        return InitializeCacheIfEmptySafe(profileGuid, lookupOptions, new[] { targetType })
            .Select(_ => _numberTypeToContactsCache[targetType].Single().ExtensionNumber);
    }

    public IObservable<Contact?> FindContact(string profileGuid, string extension, SystemExtensionSetType setType, bool isFamilyNameFirst)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);
        ArgumentNullException.ThrowIfNull(extension);
        EnumHelper.ThrowIfOutOfRange(setType);

        var lookupOptions = RequestLookupContext.GetSystemExtensionFilter(setType);
        return InitializeCacheIfEmptySafe(profileGuid, lookupOptions, setType.GetNumberTypes())
            .SwitchMap(_ =>
            {
                // Runs after the cache is filled; an extension not found there yields null, not an
                // error.
                if (_extensionToContactsCache.TryGetValue(extension, out var contact))
                {
                    return _contactService.Convert(profileGuid, contact);
                }
                return Observable.Return<Contact?>(null);
            });
    }

    public void ResetCache() => ResetCacheSafe();

    public void Dispose()
    {
        _cleanCacheStreamSubscription.Dispose();
    }

    /// <summary>
    /// Only number types missing from the cache trigger a request; if every requested type is
    /// already cached, the result comes back at once without contacting the server.
    /// </summary>
    private IObservable<Unit> InitializeCacheIfEmptySafe(string profileGuid, LookupOptions lookupOptions, NumberType[] numberTypes)
    {
        var targetTypes = new List<NumberType>();
        // The lock guards the check, but the request runs outside it, so two concurrent callers
        // can both fetch the same types; PopulateCacheSafe skips duplicates.
        lock (_lockObj)
        {
            foreach (var numberType in numberTypes)
            {
                if (!_numberTypeToContactsCache.ContainsKey(numberType))
                    targetTypes.Add(numberType);
            }
        }
        if (targetTypes.None())
            return Observable.Return(Unit.Default);

        // Requests every matching entry in one page, starting at offset zero with int.MaxValue as
        // the count, sorted by number.
        return _myPhoneManager.Request(profileGuid, LookupRequestHelper.Create(lookupOptions, ContactsSortOrder.Number, 0, int.MaxValue)
            .ToGm())
            .Do(gm => PopulateCacheSafe(gm.LookupResult.Entries))
            .SelectUnit();
    }

    /// <summary>
    /// Adds each contact once by extension number; a contact whose extension is already cached is
    /// skipped, so repeated fetches do not create duplicates in the per-type lists.
    /// </summary>
    private void PopulateCacheSafe(IReadOnlyCollection<MyPhone.Notifications.Contact> foundContacts)
    {
        lock (_lockObj)
        {
            foreach (var contact in foundContacts)
            {
                if (!_extensionToContactsCache.ContainsKey(contact.ExtensionNumber))
                {
                    var numberType = contact.DnType.ToNumberType();
                    if (!_numberTypeToContactsCache.TryGetValue(numberType, out var list))
                    {
                        // A type absent from the reply gets no key, so it will be requested again
                        // on the next call.
                        _numberTypeToContactsCache.Add(numberType, [contact]);
                    }
                    else
                    {
                        list.Add(contact);
                    }
                    _extensionToContactsCache.Add(contact.ExtensionNumber, contact);
                }
            }
        }
    }

    private void ResetCacheSafe()
    {
        lock (_lockObj)
        {
            _numberTypeToContactsCache.Clear();
            _extensionToContactsCache.Clear();
        }
    }
}
