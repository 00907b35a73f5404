/*
 * Code-behind for the call forwarding settings page: it resolves its view model from App, binds it
 * as DataContext, and routes list clicks to the edit command matching the item's active or
 * inactive type.
 */
using _talraNo.Attributes;
using _talraNo.Behaviors;
using _talraNo.Data.FwProfiles;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
namespace _talraNo.Data.CallForwarding.UI;

[Navigate(GoBack = true)]
public sealed partial class CallForwardingSettingsPage : CallForwardingSettingsReactivePage
{
    public CallForwardingSettingsPage()
    {
        InitializeComponent();
        ViewModel = App.GetReactiveVm<CallForwardingSettingsVm>();
        DataContext = ViewModel;
        this.WhenActivated(static _ => {});
    }
    
    
    private void ListView_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Any clicked item of another type throws ArgumentException.
        if (e.ClickedItem is not CallForwardingStatusSettingsItem item)
        {
            throw new ArgumentException("Wrong argument type.", nameof(e));
        }
        
        var editCommand = item.Type.IsActive() ? ViewModel!.EditActiveStatusSettings : ViewModel!.EditInactiveStatusSettings;
        editCommand.CheckAndExecute(item);

    }
}
