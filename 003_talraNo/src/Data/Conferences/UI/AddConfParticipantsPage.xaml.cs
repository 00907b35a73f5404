/*
 * Page that passes its navigation arguments to the view model on arrival and, on back navigation,
 * leaves number selection mode instead of leaving the page when that mode is active.
 */
using _talraNo.Data.Conferences.UI;
using _talraNo.Data.Shell.Navigation;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Navigation;

namespace _talraNo.Data.Conferences.UI;

public sealed partial class AddConfParticipantsPage : ReactiveAddConfParticipantsPage, IBackNavigationHandler
{
    public AddConfParticipantsPage()
    {
        InitializeComponent();
        this.InitInstanceCounter();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // The explicit cast throws if the parameter is another type; a null parameter passes
        // through.
        ViewModel.Args = (AddConfParticipantsVmArgs)e.Parameter;
    }

    public bool OnRequestedBack()
    {
        if (ViewModel.NumberSelectionMode)
        {
            ViewModel.FinishNumberSelection();
            // Returning true marks the back request as handled.
            return true;
        }
        return false;
    }
}
