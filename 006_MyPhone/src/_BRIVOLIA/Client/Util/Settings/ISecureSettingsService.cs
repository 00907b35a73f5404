/*
 * Get takes a fallback alongside the key. Both methods return observables, and Save emits Unit.
 */
using System;
using System.Reactive;

namespace _BRIVOLIA.Client.Util.Settings
{
    public interface ISecureSettingsService
    {
        IObservable<Unit> Save(string key, string value);
        IObservable<string> Get(string key, string defaultValue);
    }
}
