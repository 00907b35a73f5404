using _BRIVOLIA.Client.Platform;
using Destructurama.Attributed;
using Serilog;
using Windows.Storage;
using Windows.Storage.Streams;
using H.NotifyIcon.EfficiencyMode;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Platform.Windows;

/// <summary>
/// One settings container (the root LocalSettings or a keyed child of it).
/// </summary>
public class WindowsSettingStorage : ISettingStorage {
    private readonly ApplicationDataContainer _localSettings;
    private readonly IWindowsSdkCapability _windowsSdkCapability;

    public WindowsSettingStorage(ApplicationDataContainer container, IWindowsSdkCapability windowsSdkCapability) {
        _localSettings = container;
        _windowsSdkCapability = windowsSdkCapability;
    }

    public bool Contains(string key) {
        return _localSettings.Values.ContainsKey(key);
    }

    public object? Get(string key) {
        // Returns null for a key never stored.
        return _localSettings.Values[key];
    }

    /// <summary>
    /// Values must be WinRT-serializable types, or assignment throws.
    /// </summary>
    public void Set(string key, object? value) {
        _localSettings.Values[key] = value;
    }

    /// <summary>
    /// Closes the container where the Windows version has it.
    /// </summary>
    public void Dispose() {
        if (_windowsSdkCapability.ApplicationContainerHasDispose) {
            ((object)_localSettings as IDisposable)?.Dispose();
        }
    }
}
