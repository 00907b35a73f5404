/*
 * Shows license text: on navigation with a LicensePageParams parameter, the page copies its text
 * into LicenseText, and with no parameter or any other type the text stays unchanged.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;

namespace _talraNo.Data.Credits
{
    /// <summary>
    /// Displays licenses.
    /// </summary>
    public sealed partial class LicensePage : Page
    {
        public string LicenseText { get; private set; } = string.Empty;

        public LicensePage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (e.Parameter is null)
                return;

            // A parameter of another type is ignored, so LicenseText keeps its earlier or empty
            // value.
            if (e.Parameter is LicensePageParams page)
            {
                LicenseText = page.LicenseText;
            }
        }
    }
}
