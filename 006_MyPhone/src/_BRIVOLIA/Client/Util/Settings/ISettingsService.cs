/*
 * Get and Save take a typed descriptor, so the value arrives and leaves as T.
 */
using System;
using System.Reactive;

namespace _BRIVOLIA.Client.Util.Settings
{
    public interface ISettingsService
    {
        IObservable<T> Get<T>(ISettingDescriptor<T> descriptor);

        IObservable<Unit> Save<T>(ISettingDescriptor<T> descriptor, T value);

        /// <summary>
        /// RestoreDefault and HasValue take the untyped descriptor, so through it they can use only
        /// Key.
        /// </summary>
        IObservable<Unit> RestoreDefault(ISettingDescriptor descriptor);

        IObservable<bool> HasValue(ISettingDescriptor descriptor);
    }
}
