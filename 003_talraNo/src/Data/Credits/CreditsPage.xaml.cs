/*
 * Builds the XAML controls, then sets a view model obtained from App.
 */
using _talraNo.Attributes;
using ReactiveUI;

namespace _talraNo.Data.Credits;

[Navigate(GoBack = true)]
public sealed partial class CreditsPage: CreditsReactivePage
{
  public CreditsPage()
  {
    InitializeComponent();
    ViewModel = App.GetReactiveVm<CreditsPageVm>();
    // Empty activation handler: nothing is bound or disposed when the page activates.
    this.WhenActivated(static _ => { });
  }
}
