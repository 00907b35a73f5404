using System;
using _talraNo.Data.Util;

namespace _talraNo.Data.Statuses.UI
{
    /// <summary>
    /// A dialog for setting the user's status.
    /// </summary>
    public sealed partial class TemporaryStatusSettingsDialog : TemporaryStatusSettingsReactiveDialog
    {
        /// <summary>
        /// Instantiates the <see cref="TemporaryStatusSettingsDialog"/> class.
        /// </summary>
        /// <param name="xamlRoot">The XamlRoot to use for some content dialog properties.</param>
        /// <param name="localizationService">The localizationService to use for translation.</param>
        public TemporaryStatusSettingsDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, ILocalizationService localizationService)
        {
            ArgumentNullException.ThrowIfNull(xamlRoot);
            ArgumentNullException.ThrowIfNull(localizationService);
            InitializeComponent();
            this.InitInstanceCounter<TemporaryStatusSettingsDialog>(this);

            DefaultButton = Microsoft.UI.Xaml.Controls.ContentDialogButton.Primary;
            // The cast yields null if this resource is not a Style.
            Style = Microsoft.UI.Xaml.Application.Current.Resources["DefaultContentDialogStyle"] as Microsoft.UI.Xaml.Style;
            // A WinUI 3 ContentDialog cannot be shown without a XamlRoot.
            XamlRoot = xamlRoot;

            var titleText = localizationService.GetString("t_TimeBasedStatus/Text");
            Title = titleText;
            
            // Registering WhenActivated, even empty, lets ReactiveUI activate the view model along
            // with this dialog.
            WhenActivated(_ =>
            {
            });
        }
    }
}
