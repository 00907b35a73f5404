namespace _talraNo._GalviTro_XamlTypeInfo;
partial class XamlTypeInfoProvider
{
    private void VectorAdd_273_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase)item;
        that.Add(typedItem);
    }
    private void VectorAdd_274_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase)item;
        that.Add(typedItem);
    }
    private void VectorAdd_276_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel)item;
        that.Add(typedItem);
    }
    private void VectorAdd_277_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel)item;
        that.Add(typedItem);
    }
    private void VectorAdd_279_ObservableItemCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
        that.Add(typedItem);
    }
    private void VectorAdd_280_RadObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
        that.Add(typedItem);
    }
    private void VectorAdd_281_BindableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
        that.Add(typedItem);
    }
    private void VectorAdd_282_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
        that.Add(typedItem);
    }
    private void VectorAdd_283_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
        that.Add(typedItem);
    }
    private void VectorAdd_287_RadObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction)item;
        that.Add(typedItem);
    }
    private void VectorAdd_288_BindableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction)item;
        that.Add(typedItem);
    }
    private void VectorAdd_289_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction)item;
        that.Add(typedItem);
    }
    private void VectorAdd_290_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>)instance;
        global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction)item;
        that.Add(typedItem);
    }
    private void VectorAdd_340_ActionCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject> that = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject>)instance;
        global::Microsoft.UI.Xaml.DependencyObject typedItem = (global::Microsoft.UI.Xaml.DependencyObject)item;
        that.Add(typedItem);
    }
    private void VectorAdd_377_IList(object instance, object item) {
        global::System.Collections.Generic.ICollection<global::System.Object> that = (global::System.Collections.Generic.ICollection<global::System.Object>)instance;
        global::System.Object typedItem = (global::System.Object)item;
        that.Add(typedItem);
    }
    private void VectorAdd_416_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::_talraNo.Data.Contacts.ContactNumberItem> that = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Contacts.ContactNumberItem>)instance;
        global::_talraNo.Data.Contacts.ContactNumberItem typedItem = (global::_talraNo.Data.Contacts.ContactNumberItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_417_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::_talraNo.Data.Contacts.ContactNumberItem> that = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Contacts.ContactNumberItem>)instance;
        global::_talraNo.Data.Contacts.ContactNumberItem typedItem = (global::_talraNo.Data.Contacts.ContactNumberItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_457_ItemsList (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItemBase> that = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItemBase>)instance;
        global::Microsoft.UI.Xaml.Controls.MenuFlyoutItemBase typedItem = (global::Microsoft.UI.Xaml.Controls.MenuFlyoutItemBase)item;
        that.Add(typedItem);
    }
    private void VectorAdd_458_List (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItemBase> that = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItemBase>)instance;
        global::Microsoft.UI.Xaml.Controls.MenuFlyoutItemBase typedItem = (global::Microsoft.UI.Xaml.Controls.MenuFlyoutItemBase)item;
        that.Add(typedItem);
    }
    private void VectorAdd_476_ReadOnlyObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::_talraNo.Data.Greeting.GreetingItem> that = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Greeting.GreetingItem>)instance;
        global::_talraNo.Data.Greeting.GreetingItem typedItem = (global::_talraNo.Data.Greeting.GreetingItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_477_ReadOnlyCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::_talraNo.Data.Greeting.GreetingItem> that = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Greeting.GreetingItem>)instance;
        global::_talraNo.Data.Greeting.GreetingItem typedItem = (global::_talraNo.Data.Greeting.GreetingItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_502_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn> that = (global::System.Collections.Generic.ICollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn>)instance;
        global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn typedItem = (global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn)item;
        that.Add(typedItem);
    }
    private void VectorAdd_503_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn> that = (global::System.Collections.Generic.ICollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn>)instance;
        global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn typedItem = (global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn)item;
        that.Add(typedItem);
    }
    private void VectorAdd_515_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Style> that = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Style>)instance;
        global::Microsoft.UI.Xaml.Style typedItem = (global::Microsoft.UI.Xaml.Style)item;
        that.Add(typedItem);
    }
    private void VectorAdd_516_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Style> that = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Style>)instance;
        global::Microsoft.UI.Xaml.Style typedItem = (global::Microsoft.UI.Xaml.Style)item;
        that.Add(typedItem);
    }
    private void VectorAdd_609_XamlObjectList(object instance, object item) {
        global::System.Collections.Generic.ICollection<global::System.Object> that = (global::System.Collections.Generic.ICollection<global::System.Object>)instance;
        global::System.Object typedItem = (global::System.Object)item;
        that.Add(typedItem);
    }
    private void VectorAdd_610_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::System.Object> that = (global::System.Collections.Generic.ICollection<global::System.Object>)instance;
        global::System.Object typedItem = (global::System.Object)item;
        that.Add(typedItem);
    }
    private void VectorAdd_611_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::System.Object> that = (global::System.Collections.Generic.ICollection<global::System.Object>)instance;
        global::System.Object typedItem = (global::System.Object)item;
        that.Add(typedItem);
    }
    private void VectorAdd_661_ReadOnlyCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::_talraNo.Data.Shell.BLF.BlfItem> that = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Shell.BLF.BlfItem>)instance;
        global::_talraNo.Data.Shell.BLF.BlfItem typedItem = (global::_talraNo.Data.Shell.BLF.BlfItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_694_ReadOnlyCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::_talraNo.Data.Dialer.BindingCallItem> that = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Dialer.BindingCallItem>)instance;
        global::_talraNo.Data.Dialer.BindingCallItem typedItem = (global::_talraNo.Data.Dialer.BindingCallItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_700_ReadOnlyObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::_talraNo.Data.Dialer.BindingCallItem> that = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Dialer.BindingCallItem>)instance;
        global::_talraNo.Data.Dialer.BindingCallItem typedItem = (global::_talraNo.Data.Dialer.BindingCallItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_753_IList(object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode> that = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode>)instance;
        global::Microsoft.UI.Xaml.Controls.TreeViewNode typedItem = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)item;
        that.Add(typedItem);
    }
    private void VectorAdd_755_BindableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>)instance;
        global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem typedItem = (global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_756_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>)instance;
        global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem typedItem = (global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_757_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>)instance;
        global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem typedItem = (global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem)item;
        that.Add(typedItem);
    }
    private void VectorAdd_764_CommandCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>)instance;
        global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu> typedItem = (global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>)item;
        that.Add(typedItem);
    }
    private void VectorAdd_765_AttachableObjectCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>)instance;
        global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu> typedItem = (global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>)item;
        that.Add(typedItem);
    }
    private void VectorAdd_766_BindableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>)instance;
        global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu> typedItem = (global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>)item;
        that.Add(typedItem);
    }
    private void VectorAdd_767_ObservableCollection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>)instance;
        global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu> typedItem = (global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>)item;
        that.Add(typedItem);
    }
    private void VectorAdd_768_Collection (object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> that = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>)instance;
        global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu> typedItem = (global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>)item;
        that.Add(typedItem);
    }
    private void VectorAdd_779_List(object instance, object item) {
        global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Media.Brush> that = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Media.Brush>)instance;
        global::Microsoft.UI.Xaml.Media.Brush typedItem = (global::Microsoft.UI.Xaml.Media.Brush)item;
        that.Add(typedItem);
    }
}
