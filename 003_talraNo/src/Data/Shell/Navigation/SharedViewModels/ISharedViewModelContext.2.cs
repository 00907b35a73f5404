using ReactiveUI;

namespace _talraNo.Data.Shell.Navigation.SharedViewModels;

/// <summary>
/// GetViewModel returns object, so callers must cast the view model to its type.
/// </summary>
public interface ISharedViewModelContext
{
    /// <summary>
    /// Returns the shared view-model instance associated with the current view
    /// </summary>
    object GetViewModel();

    /// <summary>
    /// Called when the view is navigated to
    /// </summary>
    void OnNavigateToView(object view);
}
