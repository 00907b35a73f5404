/*
 * Keeps settings per profileGuid, with a plain Load/Save pair for ISettingDescriptor and a Secure
 * pair for encrypted descriptors.
 */
using System;
using System.Reactive;
using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings
{
    public interface IProfileSettingsService
    {
        IObservable<T> Load<T>(string profileGuid, ISettingDescriptor<T> descriptor);

        IObservable<Unit> Save<T>(string profileGuid, ISettingDescriptor<T> descriptor, T value);

        IObservable<T> SecureLoad<T>(string profileGuid, IEncryptedSettingDescriptor<T> descriptor);

        IObservable<Unit> SecureSave<T>(string profileGuid, IEncryptedSettingDescriptor<T> descriptor, T value);

        /// <summary>
        /// Unlike the other members, this one is synchronous and returns nothing to observe.
        /// </summary>
        void RemoveProfileSettings(string profileGuid);
    }
}
