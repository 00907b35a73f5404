using Destructurama.Attributed;
using Serilog;
using Windows.Storage;
using Windows.Storage.Streams;
using H.NotifyIcon.EfficiencyMode;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Platform.Windows;

public class WindowsSettingStorage : ISettingStorage {
    private readonly ApplicationDataContainer _localSettings = ApplicationData.Current.LocalSettings;
    public object? Get(string key) {
        // Returns null for a key never stored.
        return _localSettings.Values[key];
    }

    /// <summary>
    /// Values must be WinRT-serializable types, or assignment throws.
    /// </summary>
    public void Set(string key, object value) {
        _localSettings.Values[key] = value;
    }
}
