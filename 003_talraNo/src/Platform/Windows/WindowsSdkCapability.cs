using _talraNo.Platform;

namespace _talraNo.Platform.Windows;

public class WindowsSdkCapability : IWindowsSdkCapability
{
    //NOTE:https://learn.microsoft.com/en-us/uwp/api/windows.storage.applicationdatacontainer#methods
    public bool ApplicationContainerHasDispose => global::Windows.Foundation.Metadata.ApiInformation.IsMethodPresent( "Windows.Storage.ApplicationDataContainer", "Close" );
}
