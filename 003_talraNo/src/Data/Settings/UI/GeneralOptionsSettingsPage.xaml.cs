/*
 * Code-behind for a XAML page whose text box handler rejects any edit that would leave characters
 * other than the digits 0 to 9.
 */
namespace _talraNo.Data.Settings.UI;

using Attributes;
using CommunityToolkit.WinUI.UI;
using Controls.Selectors;
using Dialer;
using Data.Extensions.Enums;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml.Controls;
using Serilog;
using System.Text.RegularExpressions;
using Themes;
using Util;
using Windows.UI;
using Windows.UI.Text;

[Navigate(GoBack = true)]
public sealed partial class GeneralOptionsSettingsPage : ReactiveGeneralOptionsSettingsPage
{
    public GeneralOptionsSettingsPage()
    {
        InitializeComponent();
        this.InitInstanceCounter();
    }

        [GeneratedRegex("^[0-9]*$")]
    private static partial Regex NumbersOnlyRegex();

    private void TextBox_BeforeTextChanging(TextBox sender, TextBoxBeforeTextChangingEventArgs args)
    {
        // The whole new text is tested, not just the typed key, so "120" passes while a paste
        // giving "12a" fails.
        var isAcceptable = args.NewText.IsEmpty() || NumbersOnlyRegex().IsMatch(args.NewText);
        // Cancelling keeps the previous text, so a rejected edit never reaches the box.
        args.Cancel = !isAcceptable;
    }
}
