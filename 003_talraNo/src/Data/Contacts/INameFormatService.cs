/*
 * Streams whether family names come first, either per profile or through one shared property.
 */
namespace _talraNo.Data.Contacts;

using System;

public interface INameFormatService
{
    IObservable<bool> CreateIsFamilyFirstStream(string profileGuid);
    IObservable<bool> IsFamilyNameFirstStream { get; }
}
