/*
 * Page that lists profiles: it takes its view model from the app, makes it the binding context,
 * then builds the XAML.
 */
using _talraNo.Attributes;
using _talraNo.Data.Util;
using ReactiveUI;

namespace _talraNo.Data.Profiles.UI;

public class ReactiveProfilesListPage : ReactivePage<ProfilesListVm>;

[Navigate(GoBack = true)]
public sealed partial class ProfileListPage : ReactiveProfilesListPage
{
    public ProfileListPage()
    {
        ViewModel  = App.GetReactiveVm<ProfilesListVm>();
        DataContext = ViewModel;
        // An empty activation block still registers the page with ReactiveUI's activation.
        this.WhenActivated(_ => { });
        InitializeComponent();
    }
}
