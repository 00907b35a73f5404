using _BRIVOLIA.Client.Platform;
using _talraNo.Platform;

namespace _talraNo.Platform.Windows;

public class WindowsSettingsStorageProvider : ISettingsStorageProvider
{
    private IWindowsSdkCapability windowsSdkCapability;

    public WindowsSettingsStorageProvider( IWindowsSdkCapability windowsSdkCapability )
    {
        this.windowsSdkCapability = windowsSdkCapability;
    }

    public ISettingStorage GetCommonStorage()
    {
        // The common storage is the root LocalSettings container, shared across all keys.
        return new WindowsSettingStorage( global::Windows.Storage.ApplicationData.Current.LocalSettings, windowsSdkCapability );
    }

    public ISettingStorage GetStorage( string key )
    {
        ArgumentException.ThrowIfNullOrEmpty( key, nameof( key ) );
        // With Always, an existing container is reopened and a missing one is created, so repeated
        // calls with the same key share data.
        var container = global::Windows.Storage.ApplicationData.Current.LocalSettings.CreateContainer( key, global::Windows.Storage.ApplicationDataCreateDisposition.Always );
        return new WindowsSettingStorage( container, windowsSdkCapability );
    }

    public void RemoveStorage( string key )
    {
        ArgumentException.ThrowIfNullOrEmpty( key, nameof( key ) );
        // Deleting removes the container together with every value it holds. Storages obtained
        // earlier for that key are still tied to the deleted container.
        global::Windows.Storage.ApplicationData.Current.LocalSettings.DeleteContainer( key );
    }
}
