using _talraNo.Data.Shell;
using FontAwesome6;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo;

/// <summary>
/// View model for the main window; the window subscribes to AlwaysOnTop and pins or restores itself
/// on each change.
/// </summary>
public class MainWindowVm : ReactiveObject
{
    [Reactive]
    public bool AlwaysOnTop { get; set; }
}
