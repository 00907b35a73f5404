/*
 * Hands out setting stores: one common store without a key, and others looked up or removed by a
 * string key.
 */
using System;

namespace _BRIVOLIA.Client.Platform;

public interface ISettingsStorageProvider
{
    ISettingStorage GetCommonStorage();
    ISettingStorage GetStorage(string key);
    void RemoveStorage(string key);
}

/// <summary>
/// Stores are IDisposable, so the caller disposes them. Set accepts null, so Contains is what tells
/// an absent key from a stored null.
/// </summary>
public interface ISettingStorage : IDisposable
{
    bool Contains(string key);
    object? Get(string key);
    void Set(string key, object? value);
}
