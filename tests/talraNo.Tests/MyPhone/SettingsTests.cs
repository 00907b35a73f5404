/*
 * Checks the settings services against an in-memory provider that creates one MemoryStorage per
 * key on first request, so a test can drive a service and also read the raw dictionary it wrote
 * to. The SettingsService tests cover read-back, restoring the default and the change stream. The
 * ProfileSettingsService tests cover keeping values apart per profile key and storing secure
 * values in a form that differs from the plain text.
 */
using System.Reactive.Linq;
using System.Text;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using Xunit;

namespace talraNo.Tests.MyPhone;

public class SettingsTests
{
    private sealed class MemoryStorage : ISettingStorage
    {
        public readonly Dictionary<string, object> Values = [];
        public bool Contains(string key) => Values.ContainsKey(key);
        public object Get(string key) => Values.GetValueOrDefault(key);
        public void Set(string key, object value) => Values[key] = value;
        public void Dispose() { }
    }

    private sealed class MemoryStorageProvider : ISettingsStorageProvider
    {
        public readonly Dictionary<string, MemoryStorage> Storages = [];
        public ISettingStorage GetCommonStorage() => GetStorage("common");
        /// <summary>
        /// Returns the stored entry for the key, or stores and returns a new one, so every call
        /// with "p1" shares one dictionary; the secure-value test depends on this to inspect what
        /// the service saved.
        /// </summary>
        public ISettingStorage GetStorage(string key) => Storages.TryGetValue(key, out var s) ? s : Storages[key] = new MemoryStorage();
        public void RemoveStorage(string key) => Storages.Remove(key);
    }

    [Fact]
    public void SavedSettingIsReadBackAndRestoreDefaultClearsIt()
    {
        var provider = new MemoryStorageProvider();
        using var service = new SettingsService(provider);
        var volume = new _talraNo.Data.Settings.IntSettingDescriptor("ringer.volume", 50);

        Assert.Equal(50, service.Get(volume).FirstAsync().Wait());
        service.Save(volume, 70).Wait();

        Assert.Equal(70, service.Get(volume).FirstAsync().Wait());
        Assert.True(service.HasValue(volume).Wait());
        service.RestoreDefault(volume).Wait();
        Assert.Equal(50, service.Get(volume).FirstAsync().Wait());
    }

    [Fact]
    public void OpenSettingStreamSeesRestoreDefault()
    {
        using var service = new SettingsService(new MemoryStorageProvider());
        var volume = new _talraNo.Data.Settings.IntSettingDescriptor("ringer.volume", 50);
        var seen = new List<int>();
        // The subscription opens before any save, so the list first gets the default and then each
        // change; the expected 50, 70, 50 means RestoreDefault also pushes onto an open stream.
        using var _ = service.Get(volume).Subscribe(seen.Add);

        service.Save(volume, 70).Wait();
        service.RestoreDefault(volume).Wait();

        Assert.Equal([50, 70, 50], seen);
    }

    [Fact]
    public void ProfileSettingIsKeptPerProfile()
    {
        var provider = new MemoryStorageProvider();
        using var service = new ProfileSettingsService(provider, new XorProtector());
        var server = new _talraNo.Data.Settings.StringSettingDescriptor("server", "");

        service.Save("p1", server, "pbx.local").Wait();

        Assert.Equal("pbx.local", service.Load("p1", server).FirstAsync().Wait());
        Assert.Equal("", service.Load("p2", server).FirstAsync().Wait());
    }

    [Fact]
    public void SecureValueIsStoredProtectedAndReadBackPlain()
    {
        var provider = new MemoryStorageProvider();
        using var service = new ProfileSettingsService(provider, new XorProtector());
        var password = new EncryptedStringSettingDescriptor("password", "");

        service.SecureSave("p1", password, "s3cret").Wait();

        // Reads the raw stored object from the "p1" storage without going through the service, so
        // the assertion sees exactly what was persisted.
        var stored = (string)provider.Storages["p1"].Values["password"];
        Assert.DoesNotContain("s3cret", stored);
        Assert.Equal("s3cret", service.SecureLoad("p1", password).FirstAsync().Wait());
    }

    [Fact]
    public void UnreadableSecureValueFallsBackToDefault()
    {
        var provider = new MemoryStorageProvider();
        using var service = new ProfileSettingsService(provider, new XorProtector());
        var password = new EncryptedStringSettingDescriptor("password", "none");
        // A malformed value is written straight into the profile storage, so SecureLoad meets data
        // it cannot turn back into plain text and is expected to yield the descriptor default
        // "none".
        provider.GetStorage("p1").Set("password", "not base64!");

        Assert.Equal("none", service.SecureLoad("p1", password).FirstAsync().Wait());
    }
}
