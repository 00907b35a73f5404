/*
 * Page whose constructor first loads its XAML content, then calls InitInstanceCounter on itself.
 */
using _talraNo.Attributes;

namespace _talraNo.Data.Settings.UI;

[Navigate(GoBack = true)]
public sealed partial class HotkeysSettingsPage : ReactiveHotkeysSettingsPage
{
    public HotkeysSettingsPage()
    {
        InitializeComponent();

        this.InitInstanceCounter();
    }
}
