/*
 * Defines the profile list page as a ReactiveUI view over ProfilesListVm. The constructor gets the
 * view model from the app, makes it the binding context, registers activation and then loads the
 * XAML.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.UI;
using Microsoft.UI.Windowing;
using ReactiveUI;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage.Pickers;
using Microsoft.UI.Xaml.Controls;
using System.Resources;
using _talraNo.Data.Profiles.Broadcast;
using _talraNo.Data.Util;

using _talraNo.Attributes;
using DynamicData;
using _talraNo.Util;

namespace _talraNo.Data.Profiles.UI
{
    /// <summary>
    /// XAML cannot name a generic base type, so this closed subclass gives the partial page a
    /// non-generic base.
    /// </summary>
    public class ReactiveProfilesListPage : ReactivePage<ProfilesListVm>
    {
    }

    [Navigate(GoBack = true)]
    public sealed partial class ProfileListPage : ReactiveProfilesListPage
    {
        public ProfileListPage()
        {
            ViewModel = App.GetReactiveVm<ProfilesListVm>();
            // Plain Binding expressions resolve against DataContext, so this points them at the
            // same instance the ViewModel property holds.
            DataContext = ViewModel;
            // The block is empty, but calling WhenActivated lets ReactiveUI activate and
            // deactivate the view model with this page.
            this.WhenActivated(e => { });
            InitializeComponent();
        }
    }
}
