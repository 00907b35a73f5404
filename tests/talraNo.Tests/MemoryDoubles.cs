/*
 * In-memory versions of the app's settings storage, secure storage, data protector and logger
 * factory, so services built on them need no disk or platform protection. The provider hands out
 * one storage for the common settings and for every profile key, so all of them share the same
 * keys; removing a storage keeps its data.
 */
using System.Text;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Serilog;

namespace talraNo.Tests;

/// <summary>Settings kept in memory, for the app's SettingsService/SettingsServiceImpl.</summary>
internal sealed class MemoryStorage : ISettingStorage
{
    private readonly Dictionary<string, object> _values = [];
    public bool Contains(string key) => _values.ContainsKey(key);
    /// <summary>
    /// A key that was never set reads as null.
    /// </summary>
    public object Get(string key) => _values.GetValueOrDefault(key);
    public void Set(string key, object value) => _values[key] = value;
    public void Dispose() { }
}

/// <summary>One memory storage for the common and every profile's settings.</summary>
internal sealed class MemoryStorageProvider : ISettingsStorageProvider
{
    private readonly MemoryStorage _common = new();
    public ISettingStorage GetCommonStorage() => _common;
    public ISettingStorage GetStorage(string key) => _common;
    public void RemoveStorage(string key) { }
}

/// <summary>Secure settings kept in memory, for 006's SecureSettingsService.</summary>
internal sealed class MemorySecureStorage : ISecureStorage
{
    private string _data = string.Empty;
    public Task<string> LoadAsync() => Task.FromResult(_data);
    public Task SaveAsync(string data) { _data = data; return Task.CompletedTask; }
}

/// <summary>Reversible stand-in for the platform protector: XOR then base64.</summary>
internal sealed class XorProtector : IProtector
{
    /// <summary>
    /// XOR with a fixed byte is its own inverse, so ProtectAsync and UnprotectAsync run the same
    /// function and round-trip any text.
    /// </summary>
    private static byte[] Xor(byte[] data) => data.Select(b => (byte)(b ^ 0x5A)).ToArray();
    public Task<byte[]> ProtectAsync(string text) => Task.FromResult(Xor(Encoding.UTF8.GetBytes(text)));
    public Task<string> UnprotectAsync(byte[] encryptedData) => Task.FromResult(Encoding.UTF8.GetString(Xor(encryptedData)));
    /// <summary>
    /// Base64 over the protected bytes; DecryptBase64Async decodes and then unprotects in reverse
    /// order.
    /// </summary>
    public async Task<string> EncryptBase64Async(string text) => Convert.ToBase64String(await ProtectAsync(text));
    public Task<string> DecryptBase64Async(string encryptedText) => UnprotectAsync(Convert.FromBase64String(encryptedText));
}

/// <summary>The app's logger factory over one plain Serilog logger.</summary>
internal sealed class SerilogFactory : _talraNo.Data.Util.ILoggerFactory
{
    /// <summary>
    /// A Serilog configuration with no sinks writes nowhere; one logger serves every Get call.
    /// </summary>
    private readonly ILogger _log = new LoggerConfiguration().CreateLogger();
    public ILogger Get<T>() => _log;
    public ILogger GetForInstance<T>(InstanceCounter<T> instanceCounter) where T : class => _log;
    public ILogger GetForNative() => _log;
    public void CloseAndFlush() { }
}
