#pragma warning disable 1591

namespace _talraNo._GalviTro_XamlTypeInfo
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::Microsoft.UI.Xaml;
    using global::Microsoft.UI.Xaml.Automation.Peers;
    using global::Microsoft.UI.Xaml.Controls;
    using global::Microsoft.UI.Xaml.Controls.Primitives;
    using global::Microsoft.UI.Xaml.Data;
    using global::Microsoft.UI.Xaml.Input;
    using global::Microsoft.UI.Xaml.Markup;
    using global::Microsoft.UI.Xaml.Media;
    using global::Microsoft.UI.Xaml.Media.Animation;
    using global::_talraNo.Controls;
    using global::_talraNo.Controls.Services;
    using global::_talraNo.Data.AddressBook;
    using global::_talraNo.Data.Call;
    using global::_talraNo.Data.Dashboard;
    using global::_talraNo.Data.Dialer;
    using global::_talraNo.Data.InCallDtmf;
    using global::_talraNo.Data.Search;
    using global::_talraNo.Data.Settings.AudioSettings;
    using global::_talraNo.Data.Settings.ContactsSettings;
    using global::_talraNo.Data.Settings.IntegrationSettings;
    using global::_talraNo.Data.Settings.MissedCallPopupWindowSettings;
    using global::_talraNo.Data.Settings.PopupWindowsSettings;
    using global::_talraNo.Data.Settings.Space;
    using global::_talraNo.Data.Settings.VideoSettings;
    using global::_talraNo.Data.Shell;
    using global::_talraNo.Data.Shell.UI.Notifications;
    using global::_talraNo.Telephony;
    using global::H.NotifyIcon.Core;
    using global::System.Windows.Input;
    using global::WinUIEx;
    using global::H.NotifyIcon;

partial class XamlTypeInfoProvider
{
    void set_602_NavigationView_HeaderTemplate(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
    }
    object get_603_NavigationView_IsBackButtonVisible(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsBackButtonVisible;
    }
    void set_603_NavigationView_IsBackButtonVisible(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsBackButtonVisible = (global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible)Value;
    }
    object get_604_NavigationView_IsBackEnabled(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsBackEnabled;
    }
    void set_604_NavigationView_IsBackEnabled(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsBackEnabled = (bool)Value;
    }
    object get_605_NavigationView_IsPaneOpen(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsPaneOpen;
    }
    void set_605_NavigationView_IsPaneOpen(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsPaneOpen = (bool)Value;
    }
    object get_606_NavigationView_IsPaneToggleButtonVisible(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsPaneToggleButtonVisible;
    }
    void set_606_NavigationView_IsPaneToggleButtonVisible(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsPaneToggleButtonVisible = (bool)Value;
    }
    object get_607_NavigationView_IsPaneVisible(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsPaneVisible;
    }
    void set_607_NavigationView_IsPaneVisible(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsPaneVisible = (bool)Value;
    }
    object get_608_NavigationView_IsSettingsVisible(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsSettingsVisible;
    }
    void set_608_NavigationView_IsSettingsVisible(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsSettingsVisible = (bool)Value;
    }
    object get_609_NavigationView_IsTitleBarAutoPaddingEnabled(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsTitleBarAutoPaddingEnabled;
    }
    void set_609_NavigationView_IsTitleBarAutoPaddingEnabled(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsTitleBarAutoPaddingEnabled = (bool)Value;
    }
    object get_610_NavigationView_MenuItemContainerStyle(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemContainerStyle;
    }
    void set_610_NavigationView_MenuItemContainerStyle(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemContainerStyle = (global::Microsoft.UI.Xaml.Style)Value;
    }
    object get_611_NavigationView_MenuItemContainerStyleSelector(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemContainerStyleSelector;
    }
    void set_611_NavigationView_MenuItemContainerStyleSelector(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemContainerStyleSelector = (global::Microsoft.UI.Xaml.Controls.StyleSelector)Value;
    }
    object get_612_NavigationView_MenuItemTemplate(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemTemplate;
    }
    void set_612_NavigationView_MenuItemTemplate(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
    }
    object get_613_NavigationView_MenuItemTemplateSelector(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemTemplateSelector;
    }
    void set_613_NavigationView_MenuItemTemplateSelector(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemTemplateSelector = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector)Value;
    }
    object get_614_NavigationView_MenuItems(object instance)
    {
        return (global::System.Collections.Generic.IList<object>)((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItems;
    }
    object get_615_NavigationView_MenuItemsSource(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemsSource;
    }
    void set_615_NavigationView_MenuItemsSource(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).MenuItemsSource = Value;
    }
    object get_616_NavigationView_OpenPaneLength(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).OpenPaneLength;
    }
    void set_616_NavigationView_OpenPaneLength(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).OpenPaneLength = (double)Value;
    }
    object get_617_NavigationView_OverflowLabelMode(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).OverflowLabelMode;
    }
    void set_617_NavigationView_OverflowLabelMode(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).OverflowLabelMode = (global::Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode)Value;
    }
    object get_618_NavigationView_PaneCustomContent(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneCustomContent;
    }
    void set_618_NavigationView_PaneCustomContent(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneCustomContent = (global::Microsoft.UI.Xaml.UIElement)Value;
    }
    object get_619_NavigationView_PaneDisplayMode(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneDisplayMode;
    }
    void set_619_NavigationView_PaneDisplayMode(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneDisplayMode = (global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode)Value;
    }
    object get_620_NavigationView_PaneFooter(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneFooter;
    }
    void set_620_NavigationView_PaneFooter(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneFooter = (global::Microsoft.UI.Xaml.UIElement)Value;
    }
    object get_621_NavigationView_PaneHeader(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneHeader;
    }
    void set_621_NavigationView_PaneHeader(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneHeader = (global::Microsoft.UI.Xaml.UIElement)Value;
    }
    object get_622_NavigationView_PaneTitle(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneTitle;
    }
    void set_622_NavigationView_PaneTitle(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneTitle = (string)Value;
    }
    object get_623_NavigationView_SelectedItem(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).SelectedItem;
    }
    void set_623_NavigationView_SelectedItem(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).SelectedItem = Value;
    }
    object get_624_NavigationView_SelectionFollowsFocus(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).SelectionFollowsFocus;
    }
    void set_624_NavigationView_SelectionFollowsFocus(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).SelectionFollowsFocus = (global::Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus)Value;
    }
    object get_625_NavigationView_SettingsItem(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).SettingsItem;
    }
    object get_626_NavigationView_ShoulderNavigationEnabled(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).ShoulderNavigationEnabled;
    }
    void set_626_NavigationView_ShoulderNavigationEnabled(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).ShoulderNavigationEnabled = (global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled)Value;
    }
    object get_627_NavigationView_TemplateSettings(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).TemplateSettings;
    }
    object get_628_NavigationViewItem_CompactPaneLength(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).CompactPaneLength;
    }
    object get_629_NavigationViewItem_HasUnrealizedChildren(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).HasUnrealizedChildren;
    }
    void set_629_NavigationViewItem_HasUnrealizedChildren(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).HasUnrealizedChildren = (bool)Value;
    }
    object get_630_NavigationViewItem_Icon(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).Icon;
    }
    void set_630_NavigationViewItem_Icon(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).Icon = (global::Microsoft.UI.Xaml.Controls.IconElement)Value;
    }
    object get_631_NavigationViewItem_InfoBadge(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).InfoBadge;
    }
    void set_631_NavigationViewItem_InfoBadge(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).InfoBadge = (global::Microsoft.UI.Xaml.Controls.InfoBadge)Value;
    }
    object get_632_NavigationViewItem_IsChildSelected(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).IsChildSelected;
    }
    void set_632_NavigationViewItem_IsChildSelected(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).IsChildSelected = (bool)Value;
    }
    object get_633_NavigationViewItem_IsExpanded(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).IsExpanded;
    }
    void set_633_NavigationViewItem_IsExpanded(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).IsExpanded = (bool)Value;
    }
    object get_634_NavigationViewItem_MenuItems(object instance)
    {
        return (global::System.Collections.Generic.IList<object>)((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).MenuItems;
    }
    object get_635_NavigationViewItem_MenuItemsSource(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).MenuItemsSource;
    }
    void set_635_NavigationViewItem_MenuItemsSource(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).MenuItemsSource = Value;
    }
    object get_636_NavigationViewItem_SelectsOnInvoked(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).SelectsOnInvoked;
    }
    void set_636_NavigationViewItem_SelectsOnInvoked(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationViewItem)instance).SelectsOnInvoked = (bool)Value;
    }
    object get_637_NavigationViewItemBase_IsSelected(object instance)
    {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationViewItemBase)instance).IsSelected;
    }
    void set_637_NavigationViewItemBase_IsSelected(object instance, object Value)
    {
        ((global::Microsoft.UI.Xaml.Controls.NavigationViewItemBase)instance).IsSelected = (bool)Value;
    }
    object get_638_MultilineIncomingCall_CallItems(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.MultilineIncomingCall)instance).CallItems;
    }
    void set_638_MultilineIncomingCall_CallItems(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.MultilineIncomingCall)instance).CallItems = (global::System.Collections.ObjectModel.ReadOnlyCollection<global::_talraNo.Data.Dialer.BindingCallItem>)Value;
    }
    object get_639_BindingCallItem_Key(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Key;
    }
    object get_640_BindingCallItem_Id(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Id;
    }
    object get_641_BindingCallItem_Number(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Number;
    }
    void set_641_BindingCallItem_Number(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Number = (string)Value;
    }
    object get_642_BindingCallItem_Name(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Name;
    }
    void set_642_BindingCallItem_Name(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Name = (string)Value;
    }
    object get_643_BindingCallItem_UserPicture(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).UserPicture;
    }
    void set_643_BindingCallItem_UserPicture(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).UserPicture = (global::_talraNo.Controls.UserPictureState)Value;
    }
    object get_644_BindingCallItem_PictureUrl(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).PictureUrl;
    }
    void set_644_BindingCallItem_PictureUrl(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).PictureUrl = (global::System.Uri)Value;
    }
    object get_645_BindingCallItem_IsCrmContact(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).IsCrmContact;
    }
    void set_645_BindingCallItem_IsCrmContact(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).IsCrmContact = (bool)Value;
    }
    object get_646_BindingCallItem_CrmUrl(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).CrmUrl;
    }
    void set_646_BindingCallItem_CrmUrl(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).CrmUrl = (global::System.Uri)Value;
    }
    object get_647_BindingCallItem_ShowCrmLabel(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).ShowCrmLabel;
    }
    object get_648_BindingCallItem_ShowCrmButton(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).ShowCrmButton;
    }
    object get_649_BindingCallItem_Status(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Status;
    }
    void set_649_BindingCallItem_Status(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Status = (string)Value;
    }
    object get_650_BindingCallItem_CanAnswer(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).CanAnswer;
    }
    void set_650_BindingCallItem_CanAnswer(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).CanAnswer = (bool)Value;
    }
    object get_651_BindingCallItem_IsSelected(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).IsSelected;
    }
    void set_651_BindingCallItem_IsSelected(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).IsSelected = (bool)Value;
    }
    object get_652_BindingCallItem_CreateTime(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).CreateTime;
    }
    object get_653_BindingCallItem_ActivationTime(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).ActivationTime;
    }
    void set_653_BindingCallItem_ActivationTime(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).ActivationTime = (global::System.Nullable<global::System.DateTime>)Value;
    }
    object get_654_BindingCallItem_SignalLevel(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).SignalLevel;
    }
    void set_654_BindingCallItem_SignalLevel(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).SignalLevel = (global::System.Nullable<global::_talraNo.Telephony.SignalLevel>)Value;
    }
    object get_655_BindingCallItem_ShowSignalLevel(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).ShowSignalLevel;
    }
    void set_655_BindingCallItem_ShowSignalLevel(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).ShowSignalLevel = (bool)Value;
    }
    object get_656_BindingCallItem_Timer(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Timer;
    }
    object get_657_BindingCallItem_ResolvedName(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).ResolvedName;
    }
    void set_657_BindingCallItem_ResolvedName(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).ResolvedName = (string)Value;
    }
    object get_658_BindingCallItem_Facilities(object instance)
    {
        return ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Facilities;
    }
    void set_658_BindingCallItem_Facilities(object instance, object Value)
    {
        ((global::_talraNo.Data.Dialer.BindingCallItem)instance).Facilities = (string)Value;
    }
    object get_659_MultilineIncomingCall_AnswerCommand(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.MultilineIncomingCall)instance).AnswerCommand;
    }
    void set_659_MultilineIncomingCall_AnswerCommand(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.MultilineIncomingCall)instance).AnswerCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_660_MultilineIncomingCall_DropCommand(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.MultilineIncomingCall)instance).DropCommand;
    }
    void set_660_MultilineIncomingCall_DropCommand(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.MultilineIncomingCall)instance).DropCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_661_MultilineIncomingCall_VMailCommand(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.MultilineIncomingCall)instance).VMailCommand;
    }
    void set_661_MultilineIncomingCall_VMailCommand(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.MultilineIncomingCall)instance).VMailCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_662_OneLineIncomingCall_CallItem(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.OneLineIncomingCall)instance).CallItem;
    }
    void set_662_OneLineIncomingCall_CallItem(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.OneLineIncomingCall)instance).CallItem = (global::_talraNo.Data.Dialer.BindingCallItem)Value;
    }
    object get_663_OneLineIncomingCall_AnswerCommand(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.OneLineIncomingCall)instance).AnswerCommand;
    }
    void set_663_OneLineIncomingCall_AnswerCommand(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.OneLineIncomingCall)instance).AnswerCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_664_OneLineIncomingCall_DropCommand(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.OneLineIncomingCall)instance).DropCommand;
    }
    void set_664_OneLineIncomingCall_DropCommand(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.OneLineIncomingCall)instance).DropCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_665_OneLineIncomingCall_VMailCommand(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.OneLineIncomingCall)instance).VMailCommand;
    }
    void set_665_OneLineIncomingCall_VMailCommand(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.OneLineIncomingCall)instance).VMailCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_666_NotificationOverlay_CallItems(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.NotificationOverlay)instance).CallItems;
    }
    void set_666_NotificationOverlay_CallItems(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.NotificationOverlay)instance).CallItems = (global::System.Collections.ObjectModel.ReadOnlyObservableCollection<global::_talraNo.Data.Dialer.BindingCallItem>)Value;
    }
    object get_667_NotificationOverlay_AnswerCommand(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.NotificationOverlay)instance).AnswerCommand;
    }
    void set_667_NotificationOverlay_AnswerCommand(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.NotificationOverlay)instance).AnswerCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_668_NotificationOverlay_DropCommand(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.NotificationOverlay)instance).DropCommand;
    }
    void set_668_NotificationOverlay_DropCommand(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.NotificationOverlay)instance).DropCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_669_NotificationOverlay_VMailCommand(object instance)
    {
        return ((global::_talraNo.Data.Shell.UI.Notifications.NotificationOverlay)instance).VMailCommand;
    }
    void set_669_NotificationOverlay_VMailCommand(object instance, object Value)
    {
        ((global::_talraNo.Data.Shell.UI.Notifications.NotificationOverlay)instance).VMailCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_670_ReactivePage_BindingRoot(object instance)
    {
        return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Shell.ShellVM>)instance).BindingRoot;
    }
    object get_671_ReactivePage_ViewModel(object instance)
    {
        return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Shell.ShellVM>)instance).ViewModel;
    }
    void set_671_ReactivePage_ViewModel(object instance, object Value)
    {
        ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Shell.ShellVM>)instance).ViewModel = (global::_talraNo.Data.Shell.ShellVM)Value;
    }
    object get_672_TaskbarIcon_IconSource(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).IconSource;
    }
    void set_672_TaskbarIcon_IconSource(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).IconSource = (global::Microsoft.UI.Xaml.Media.ImageSource)Value;
    }
    object get_673_TaskbarIcon_ToolTipText(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).ToolTipText;
    }
    void set_673_TaskbarIcon_ToolTipText(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).ToolTipText = (string)Value;
    }
    object get_674_TaskbarIcon_NoLeftClickDelay(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).NoLeftClickDelay;
    }
    void set_674_TaskbarIcon_NoLeftClickDelay(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).NoLeftClickDelay = (bool)Value;
    }
    object get_675_TaskbarIcon_MenuActivation(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).MenuActivation;
    }
    void set_675_TaskbarIcon_MenuActivation(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).MenuActivation = (global::H.NotifyIcon.Core.PopupActivationMode)Value;
    }
    object get_676_TaskbarIcon_LeftClickCommand(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).LeftClickCommand;
    }
    void set_676_TaskbarIcon_LeftClickCommand(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).LeftClickCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_677_TaskbarIcon_ContextMenuMode(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).ContextMenuMode;
    }
    void set_677_TaskbarIcon_ContextMenuMode(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).ContextMenuMode = (global::H.NotifyIcon.ContextMenuMode)Value;
    }
    object get_678_TaskbarIcon_IsCreated(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).IsCreated;
    }
    object get_679_TaskbarIcon_IsDisposed(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).IsDisposed;
    }
    object get_680_TaskbarIcon_SupportsCustomToolTips(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).SupportsCustomToolTips;
    }
    object get_681_TaskbarIcon_DoubleClickCommand(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).DoubleClickCommand;
    }
    void set_681_TaskbarIcon_DoubleClickCommand(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).DoubleClickCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_682_TaskbarIcon_DoubleClickCommandParameter(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).DoubleClickCommandParameter;
    }
    void set_682_TaskbarIcon_DoubleClickCommandParameter(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).DoubleClickCommandParameter = (object)Value;
    }
    object get_683_TaskbarIcon_LeftClickCommandParameter(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).LeftClickCommandParameter;
    }
    void set_683_TaskbarIcon_LeftClickCommandParameter(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).LeftClickCommandParameter = (object)Value;
    }
    object get_684_TaskbarIcon_RightClickCommand(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).RightClickCommand;
    }
    void set_684_TaskbarIcon_RightClickCommand(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).RightClickCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_685_TaskbarIcon_RightClickCommandParameter(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).RightClickCommandParameter;
    }
    void set_685_TaskbarIcon_RightClickCommandParameter(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).RightClickCommandParameter = (object)Value;
    }
    object get_686_TaskbarIcon_MiddleClickCommand(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).MiddleClickCommand;
    }
    void set_686_TaskbarIcon_MiddleClickCommand(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).MiddleClickCommand = (global::System.Windows.Input.ICommand)Value;
    }
    object get_687_TaskbarIcon_MiddleClickCommandParameter(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).MiddleClickCommandParameter;
    }
    void set_687_TaskbarIcon_MiddleClickCommandParameter(object instance, object Value)
    {
        ((global::H.NotifyIcon.TaskbarIcon)instance).MiddleClickCommandParameter = (object)Value;
    }
    object get_688_TaskbarIcon_PopupActivation(object instance)
    {
        return ((global::H.NotifyIcon.TaskbarIcon)instance).PopupActivation;
    }
}}
