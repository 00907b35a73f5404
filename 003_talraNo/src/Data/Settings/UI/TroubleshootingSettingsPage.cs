/*
 * Declares the troubleshooting settings page, bound to TroubleshootingSettingsVm through a
 * non-generic base class, with navigation set to GoBack = true.
 */
using _talraNo.Attributes;
using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Settings.UI
{
    public class ReactiveTroubleshootingSettingsPage : BaseSollavexReactivePage<TroubleshootingSettingsVm>;

    [Navigate(GoBack = true)]
    public sealed partial class TroubleshootingSettingsPage : ReactiveTroubleshootingSettingsPage
    {
        public TroubleshootingSettingsPage()
        {
            InitializeComponent();
            InitInstanceCounter(this);
        }
    }
}
