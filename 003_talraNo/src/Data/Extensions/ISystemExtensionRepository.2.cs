using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions.Enums;
using System;

namespace _talraNo.Data.Extensions
{
    /// <summary>
    /// Lookups are per profile; ResetCache clears stored results so later calls fetch again.
    /// </summary>
    public interface ISystemExtensionRepository
    {
        IObservable<string> GetConferenceNumber(string profileGuid);
        IObservable<Contact?> FindContact(string profileGuid, string extension, SystemExtensionSetType setType, bool isFamilyNameFirst);
        void ResetCache();
    }
}
