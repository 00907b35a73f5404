/*
 * Yields a possibly null view model and is notified when navigating to a view.
 */
namespace _talraNo.Data.Shell.Navigation.SharedViewModels;

public interface ISharedViewModelContext
{
    object? GetViewModel();

    void OnNavigateToView(object view);
}
