/*
 * Per-profile conference number and contact lookup by extension, with setType choosing the set;
 * ResetCache takes no profile.
 */
namespace _talraNo.Data.Extensions;

using System;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions.Enums;

public interface ISystemExtensionRepository
{
    IObservable<string> GetConferenceNumber(string profileGuid);
    IObservable<Contact> FindContact(string profileGuid, string extension, SystemExtensionSetType setType, bool isFamilyNameFirst);
    void ResetCache();
}
