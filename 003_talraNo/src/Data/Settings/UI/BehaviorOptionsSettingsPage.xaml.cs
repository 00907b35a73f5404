/*
 * Code-behind that builds the behavior options page from its markup, then counts the instance.
 */
using _talraNo.Attributes;

namespace _talraNo.Data.Settings.UI;

[Navigate(GoBack = true)]
public sealed partial class BehaviorOptionsSettingsPage : ReactiveBehaviorOptionsSettingsPage
{
    public BehaviorOptionsSettingsPage()
    {
        InitializeComponent();
        this.InitInstanceCounter();
    }
}
