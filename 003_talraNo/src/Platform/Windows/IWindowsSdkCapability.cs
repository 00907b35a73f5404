/*
 * Exposes a single read-only capability flag, ApplicationContainerHasDispose, for platform checks.
 */
using Microsoft.UI.Xaml;
using WinUIEx;
using static System.Net.Mime.MediaTypeNames;

namespace _talraNo.Platform.Windows
{
    public interface IWindowsSdkCapability
    {
        bool ApplicationContainerHasDispose { get; }
    }
}
