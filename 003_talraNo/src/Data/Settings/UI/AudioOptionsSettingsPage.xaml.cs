/*
 * Code-behind for the audio options settings page; the constructor loads its XAML layout, then
 * calls InitInstanceCounter.
 */
using _talraNo.Attributes;
using _talraNo.Data.Settings.UI;
using ReactiveUI;

namespace _talraNo.Data.Settings.UI;

[Navigate(GoBack = true)]
public sealed partial class AudioOptionsSettingsPage : ReactiveAudioOptionsSettingsPage
{
    public AudioOptionsSettingsPage()
    {
        InitializeComponent();
        this.InitInstanceCounter();
    }
}
