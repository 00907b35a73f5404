/*
 * Shows a ContentDialog and tracks it. ActiveDialog is nullable, to cover the case where no dialog
 * is tracked.
 */
using Microsoft.UI.Xaml.Controls;
using System.Threading.Tasks;


namespace _talraNo.UI
{
    public interface IPanelDialogTracker
    {
        ContentDialog? ActiveDialog { get; }

        Task<ContentDialogResult> ShowAndTrackAsync<TDialog>(TDialog dialog) where TDialog : ContentDialog;
    }
}
