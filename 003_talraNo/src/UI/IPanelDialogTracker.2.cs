using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.UI
{
    public interface IPanelDialogTracker
    {
        /// <summary>
        /// ActiveDialog holds the dialog being tracked.
        /// </summary>
        Task<ContentDialogResult> ShowAndTrackAsync<TDialog>(TDialog dialog) where TDialog : ContentDialog;
        ContentDialog? ActiveDialog { get; }
    }
}
