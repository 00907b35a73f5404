/*
 * Builds the manager panel window by loading its XAML, extending content into the title bar,
 * setting the taskbar icon and hosting a PanelFramePage that receives this window.
 */
using _talraNo.Data.Common;
using _talraNo.Data.MyProfile;
using _talraNo.Data.Profile;
using _talraNo.Enums;
using _talraNo.Utilities;
using H.NotifyIcon.Core;
using Microsoft.Extensions.Hosting;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Win32;
using Microsoft.Windows.AppLifecycle;
using Telerik.Windows.Controls;
using WinUIEx;
using Windows.ApplicationModel.AppService;
using Windows.System;

namespace _talraNo.Data.Panel.UI
{
    public sealed partial class ManagerPanel : WindowEx
    {
        public ManagerPanel()
        {
            InitializeComponent();

            // WinUIEx keys saved window size and position on this id, so renaming it discards
            // stored placement.
            PersistenceId = nameof(ManagerPanel) + "Window";
            ExtendsContentIntoTitleBar = true;
            TaskBarIcon = WinUIEx.Icon.FromFile("Assets/Images/MainWindowIcon.ico");
            // Assigned after InitializeComponent, so this page replaces any content set in XAML.
            Content = new PanelFramePage(this);
        }
    }
}
