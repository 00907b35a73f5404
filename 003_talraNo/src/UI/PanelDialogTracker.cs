using Microsoft.UI.Xaml.Controls;

namespace _talraNo.UI;

/// <remarks>
/// Tracks the currently visible dialog within the browser panel, such that nested content dialog overriding can be prevented or handled appropriately.
/// </remarks>
public sealed class PanelDialogTracker : IPanelDialogTracker
{
    private ContentDialog? _activeDialog;

    public ContentDialog? ActiveDialog
    {
        get { return _activeDialog; }
    }

    public async Task<ContentDialogResult> ShowAndTrackAsync<TDialog>(TDialog dialog)
        where TDialog : ContentDialog
    {
        ArgumentNullException.ThrowIfNull(dialog, nameof(dialog));

        //fire and throw if a dialog is already opened
        if (Interlocked.CompareExchange(ref _activeDialog, dialog, null) is not null)
            throw new InvalidOperationException("There cannot be two or more content dialog instances open within the panel.");

        try
        {
            var dialogResult = await dialog.ShowAsync();

            return dialogResult;
        }
        finally
        {
            //fire and forget to clear the active dialog
            Interlocked.Exchange(ref _activeDialog, null);
        }
    }
}
