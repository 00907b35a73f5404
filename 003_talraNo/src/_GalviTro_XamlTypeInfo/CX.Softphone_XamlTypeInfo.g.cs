#pragma warning disable 1591

namespace _talraNo._GalviTro_XamlTypeInfo
{
    partial class XamlTypeInfoProvider
    {
        private int LookupTypeIndexByName(string typeName)
        {
            if (_typeNameTable == null)
            {
                InitTypeTables(); 
            }
            for (int i=0; i< _typeNameTable.Length; i++)
            {
                if (string.CompareOrdinal(_typeNameTable[i], typeName) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        private int LookupTypeIndexByType(global::System.Type type)
        {
            if (_typeTable == null)
            {
                InitTypeTables(); 
            }
            for (int i=0; i< _typeTable.Length; i++)
            {
                if (type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }

        // Activator methods
        private object Activate_0_XamlControlsResources() => new global::Microsoft.UI.Xaml.Controls.XamlControlsResources();
        private object Activate_4_ReactiveAboutDialog() => new global::_talraNo.Controls.ReactiveAboutDialog();
        private object Activate_5_ReactiveContentDialog() => new global::_talraNo.Controls.ReactiveContentDialog<global::_talraNo.Controls.AboutDialogVm>();
        private object Activate_9_ReactiveObject() => new global::ReactiveUI.ReactiveObject();
        private object Activate_10_AboutDialog() => new global::_talraNo.Controls.AboutDialog();
        private object Activate_11_TranslatorConvertor() => new global::_talraNo.Convertors.TranslatorConvertor();
        private object Activate_15_ImageCropper() => new global::CommunityToolkit.WinUI.UI.Controls.ImageCropper();
        private object Activate_27_AvatarCropper() => new global::_talraNo.Controls.AvatarCropper();
        private object Activate_30_FontAwesome() => new global::FontAwesome6.Fonts.FontAwesome();
        private object Activate_34_FontIconButton() => new global::_talraNo.Controls.FontIconButton();
        private object Activate_36_CommunicationItemControl() => new global::_talraNo.Controls.CommunicationItemControl();
        private object Activate_38_BoolToVisibilityConverter() => new global::CommunityToolkit.WinUI.UI.Converters.BoolToVisibilityConverter();
        private object Activate_39_BoolToObjectConverter() => new global::CommunityToolkit.WinUI.UI.Converters.BoolToObjectConverter();
        private object Activate_41_StringVisibilityConverter() => new global::CommunityToolkit.WinUI.UI.Converters.StringVisibilityConverter();
        private object Activate_42_EmptyStringToObjectConverter() => new global::CommunityToolkit.WinUI.UI.Converters.EmptyStringToObjectConverter();
        private object Activate_43_EmptyObjectToObjectConverter() => new global::CommunityToolkit.WinUI.UI.Converters.EmptyObjectToObjectConverter();
        private object Activate_44_UserPicture() => new global::_talraNo.Controls.UserPicture();
        private object Activate_45_UserPictureReactive() => new global::_talraNo.Controls.UserPictureReactive();
        private object Activate_46_ReactiveUserControl() => new global::ReactiveUI.ReactiveUserControl<global::_talraNo.Controls.UserPictureVm>();
        private object Activate_48_UserPictureVm() => new global::_talraNo.Controls.UserPictureVm();
        private object Activate_49_ContactListItemControl() => new global::_talraNo.Controls.ContactListItemControl();
        private object Activate_51_DurationReactive() => new global::_talraNo.Controls.DurationReactive();
        private object Activate_52_ReactiveUserControl() => new global::ReactiveUI.ReactiveUserControl<global::_talraNo.Controls.DurationVm>();
        private object Activate_54_Duration() => new global::_talraNo.Controls.Duration();
        private object Activate_57_FiftyFifty() => new global::_talraNo.Controls.FiftyFifty();
        private object Activate_58_FontIconToggleButton() => new global::_talraNo.Controls.FontIconToggleButton();
        private object Activate_61_LinkToggle() => new global::_talraNo.Controls.LinkToggle();
        private object Activate_62_RowAction() => new global::_talraNo.Controls.RowAction();
        private object Activate_63_RowPanel() => new global::_talraNo.Controls.RowPanel();
        private object Activate_64_RowRecord() => new global::_talraNo.Controls.RowRecord();
        private object Activate_65_RowRecordHeader() => new global::_talraNo.Controls.RowRecordHeader();
        private object Activate_66_ScrollView() => new global::Microsoft.UI.Xaml.Controls.ScrollView();
        private object Activate_77_ScrollPresenter() => new global::Microsoft.UI.Xaml.Controls.Primitives.ScrollPresenter();
        private object Activate_82_ScrollableDialogContentControl() => new global::_talraNo.Controls.ScrollableDialogContentControl();
        private object Activate_84_BehaviorCollection() => new global::Microsoft.Xaml.Interactivity.BehaviorCollection();
        private object Activate_86_AutoFocusBehavior() => new global::CommunityToolkit.WinUI.UI.Behaviors.AutoFocusBehavior();
        private object Activate_90_ClearOnEscapePressedBehavior() => new global::_talraNo.Behaviors.ClearOnEscapePressedBehavior();
        private object Activate_94_SearchBar() => new global::_talraNo.Controls.SearchBar();
        private object Activate_95_TextBoxDialogContentControl() => new global::_talraNo.Controls.TextBoxDialogContentControl();
        private object Activate_97_NullableToVisibilityConverter() => new global::_talraNo.Convertors.NullableToVisibilityConverter();
        private object Activate_98_PathToBitmapConverter() => new global::_talraNo.Convertors.PathToBitmapConverter();
        private object Activate_99_PersonPicture() => new global::Microsoft.UI.Xaml.Controls.PersonPicture();
        private object Activate_102_Contact() => new global::Windows.ApplicationModel.Contacts.Contact();
        private object Activate_104_DataTriggerBehavior() => new global::Microsoft.Xaml.Interactions.Core.DataTriggerBehavior();
        private object Activate_106_ActionCollection() => new global::Microsoft.Xaml.Interactivity.ActionCollection();
        private object Activate_108_ChangePropertyAction() => new global::Microsoft.Xaml.Interactions.Core.ChangePropertyAction();
        private object Activate_110_ReactiveCallHistoryPage() => new global::_talraNo.Data.CallHistory.UI.ReactiveCallHistoryPage();
        private object Activate_111_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.CallHistory.UI.CallHistoryPageVm>();
        private object Activate_113_CallHistoryTypeToIconConverter() => new global::_talraNo.Data.CallHistory.UI.CallHistoryTypeToIconConverter();
        private object Activate_114_ItemsView() => new global::Microsoft.UI.Xaml.Controls.ItemsView();
        private object Activate_116_ItemCollectionTransitionProvider() => new global::Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider();
        private object Activate_121_LoadMoreBehavior() => new global::_talraNo.Behaviors.LoadMoreBehavior();
        private object Activate_124_ItemContainer() => new global::Microsoft.UI.Xaml.Controls.ItemContainer();
        private object Activate_125_PreventEmptyMenuBehavior() => new global::_talraNo.Behaviors.PreventEmptyMenuBehavior();
        private object Activate_128_DynamicMenuFlyoutSubItemBehavior() => new global::_talraNo.Behaviors.DynamicMenuFlyoutSubItemBehavior();
        private object Activate_132_DynamicMenuFlyoutItem() => new global::_talraNo.Behaviors.DynamicMenuFlyoutItem();
        private object Activate_135_CallHistoryPage() => new global::_talraNo.Data.CallHistory.UI.CallHistoryPage();
        private object Activate_136_ChatCommunicationItemPageReactive() => new global::_talraNo.Data.Chats.UI.ChatCommunicationItemPageReactive();
        private object Activate_137_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatCommunicationItemPageVm>();
        private object Activate_139_ChatCommunicationItemPage() => new global::_talraNo.Data.Chats.UI.ChatCommunicationItemPage();
        private object Activate_140_CreateChatPageReactive() => new global::_talraNo.Data.Chats.UI.CreateChatPageReactive();
        private object Activate_141_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatCreatePageVm>();
        private object Activate_146_ChatCreatePage() => new global::_talraNo.Data.Chats.UI.ChatCreatePage();
        private object Activate_147_ChatFlyoutMenuReactive() => new global::_talraNo.Data.Chats.UI.ChatFlyoutMenuReactive();
        private object Activate_148_ReactiveUserControl() => new global::ReactiveUI.ReactiveUserControl<global::_talraNo.Data.Chats.UI.ChatFlyoutMenuVm>();
        private object Activate_150_ChatListItem() => new global::_talraNo.Data.Chats.UI.ChatListItem();
        private object Activate_152_ChatFlyoutMenu() => new global::_talraNo.Data.Chats.UI.ChatFlyoutMenu();
        private object Activate_154_MessageTimeConverter() => new global::_talraNo.Data.Chats.MessageTimeConverter();
        private object Activate_155_DoubleToVisibilityConverter() => new global::CommunityToolkit.WinUI.UI.Converters.DoubleToVisibilityConverter();
        private object Activate_156_DoubleToObjectConverter() => new global::CommunityToolkit.WinUI.UI.Converters.DoubleToObjectConverter();
        private object Activate_157_ChatMessagePreviewControl() => new global::_talraNo.Data.Chats.UI.ChatMessagePreviewControl();
        private object Activate_159_InfoBadge() => new global::Microsoft.UI.Xaml.Controls.InfoBadge();
        private object Activate_161_InfoBadgeTemplateSettings() => new global::Microsoft.UI.Xaml.Controls.InfoBadgeTemplateSettings();
        private object Activate_162_ChatListPageReactive() => new global::_talraNo.Data.Chats.UI.ChatListPageReactive();
        private object Activate_163_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatListPageVm>();
        private object Activate_166_DropDownButton() => new global::Microsoft.UI.Xaml.Controls.DropDownButton();
        private object Activate_167_ChatListPage() => new global::_talraNo.Data.Chats.UI.ChatListPage();
        private object Activate_168_DockPanel() => new global::CommunityToolkit.WinUI.Controls.DockPanel();
        private object Activate_171_DeliveredCheckControl() => new global::_talraNo.Data.Chats.UI.DeliveredCheckControl();
        private object Activate_173_ChatMessagesFrowardPageReactive() => new global::_talraNo.Data.Chats.UI.ChatMessagesFrowardPageReactive();
        private object Activate_174_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatMessagesFrowardPageVm>();
        private object Activate_176_ItemsRepeater() => new global::Microsoft.UI.Xaml.Controls.ItemsRepeater();
        private object Activate_178_ClickableCommandBehavior() => new global::_talraNo.Behaviors.ClickableCommandBehavior();
        private object Activate_181_ChatMessagesFrowardPage() => new global::_talraNo.Data.Chats.UI.ChatMessagesFrowardPage();
        private object Activate_182_ChatMessagesPageReactive() => new global::_talraNo.Data.Chats.UI.ChatMessagesPageReactive();
        private object Activate_183_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatMessagesPageVm>();
        private object Activate_185_RadChat() => new global::Telerik.UI.Xaml.Controls.RadChat();
        private object Activate_187_MessageTemplateSelector() => new global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector();
        private object Activate_190_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ToolBarCommand>();
        private object Activate_191_Collection() => new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ToolBarCommand>();
        private object Activate_192_ToolBarCommand() => new global::Telerik.UI.Xaml.Controls.ConversationalUI.ToolBarCommand();
        private object Activate_199_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.SuggestedAction>();
        private object Activate_200_Collection() => new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.ConversationalUI.SuggestedAction>();
        private object Activate_209_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase>();
        private object Activate_210_Collection() => new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase>();
        private object Activate_212_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel>();
        private object Activate_213_Collection() => new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel>();
        private object Activate_215_ObservableItemCollection() => new global::Telerik.Core.ObservableItemCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>();
        private object Activate_216_RadObservableCollection() => new global::Telerik.Core.RadObservableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>();
        private object Activate_217_BindableCollection() => new global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>();
        private object Activate_218_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>();
        private object Activate_219_Collection() => new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>();
        private object Activate_223_RadObservableCollection() => new global::Telerik.Core.RadObservableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>();
        private object Activate_224_BindableCollection() => new global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>();
        private object Activate_225_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>();
        private object Activate_226_Collection() => new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>();
        private object Activate_228_ChatMessageList() => new global::Telerik.UI.Xaml.Controls.ConversationalUI.ChatMessageList();
        private object Activate_230_TextMessageControl() => new global::Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl();
        private object Activate_231_MessageGroup() => new global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroup();
        private object Activate_232_InlineMessageControl() => new global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineMessageControl();
        private object Activate_233_RadDockPanel() => new global::Telerik.UI.Xaml.Controls.Primitives.RadDockPanel();
        private object Activate_234_ImageCard() => new global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard();
        private object Activate_235_Card() => new global::Telerik.UI.Xaml.Controls.ConversationalUI.Card();
        private object Activate_238_RadChatExt() => new global::_talraNo.Data.Chats.UI.RadChatExt();
        private object Activate_240_InfoBar() => new global::Microsoft.UI.Xaml.Controls.InfoBar();
        private object Activate_243_InfoBarTemplateSettings() => new global::Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings();
        private object Activate_244_ChatMessagesPage() => new global::_talraNo.Data.Chats.UI.ChatMessagesPage();
        private object Activate_245_NameChatPageReactive() => new global::_talraNo.Data.Chats.UI.NameChatPageReactive();
        private object Activate_246_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.NameChatPageVm>();
        private object Activate_248_ChatNamePage() => new global::_talraNo.Data.Chats.UI.ChatNamePage();
        private object Activate_249_ChatParticipantsPageReactive() => new global::_talraNo.Data.Chats.UI.ChatParticipantsPageReactive();
        private object Activate_250_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatParticipantsPageVm>();
        private object Activate_252_ChatParticipantsPage() => new global::_talraNo.Data.Chats.UI.ChatParticipantsPage();
        private object Activate_253_ChatProviderPageReactive() => new global::_talraNo.Data.Chats.UI.ChatProviderPageReactive();
        private object Activate_254_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatProviderPageVm>();
        private object Activate_256_ChatProviderPage() => new global::_talraNo.Data.Chats.UI.ChatProviderPage();
        private object Activate_257_ChatSelectParticipantsReactivePage() => new global::_talraNo.Data.Chats.UI.ChatSelectParticipantsReactivePage();
        private object Activate_258_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm>();
        private object Activate_260_ChatSelectParticipantsPage() => new global::_talraNo.Data.Chats.UI.ChatSelectParticipantsPage();
        private object Activate_261_ChatTransferPageReactive() => new global::_talraNo.Data.Chats.UI.ChatTransferPageReactive();
        private object Activate_262_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatTransferPageVm>();
        private object Activate_264_ChatTransferPage() => new global::_talraNo.Data.Chats.UI.ChatTransferPage();
        private object Activate_265_SwitchPresenter() => new global::CommunityToolkit.WinUI.Controls.SwitchPresenter();
        private object Activate_267_CaseCollection() => new global::CommunityToolkit.WinUI.Controls.CaseCollection();
        private object Activate_270_Case() => new global::CommunityToolkit.WinUI.Controls.Case();
        private object Activate_271_AddContactPageReactive() => new global::_talraNo.Data.Contacts.UI.AddContactPageReactive();
        private object Activate_272_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.AddContactPageVm>();
        private object Activate_275_Validation() => new global::_talraNo.Attached.Validation();
        private object Activate_276_EditContactPicture() => new global::_talraNo.Data.Contacts.UI.EditContactPicture();
        private object Activate_281_AddContactPage() => new global::_talraNo.Data.Contacts.UI.AddContactPage();
        private object Activate_282_ContactPageReactive() => new global::_talraNo.Data.Contacts.UI.ContactPageReactive();
        private object Activate_283_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactPageVm>();
        private object Activate_285_EnumToIntConverter() => new global::_talraNo.Convertors.EnumToIntConverter();
        private object Activate_287_DockPanel() => new global::CommunityToolkit.WinUI.UI.Controls.DockPanel();
        private object Activate_289_ContactPage() => new global::_talraNo.Data.Contacts.UI.ContactPage();
        private object Activate_290_ContactsPageReactive() => new global::_talraNo.Data.Contacts.UI.ContactsPageReactive();
        private object Activate_291_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactsPageVm>();
        private object Activate_293_ContactsPage() => new global::_talraNo.Data.Contacts.UI.ContactsPage();
        private object Activate_294_NumberSelectorControl() => new global::_talraNo.Data.Contacts.UI.NumberSelectorControl();
        private object Activate_295_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::_talraNo.Data.Contacts.ContactNumberItem>();
        private object Activate_296_Collection() => new global::System.Collections.ObjectModel.Collection<global::_talraNo.Data.Contacts.ContactNumberItem>();
        private object Activate_301_CreditsReactivePage() => new global::_talraNo.Data.Credits.CreditsReactivePage();
        private object Activate_302_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Credits.CreditsPageVm>();
        private object Activate_304_CreditsPage() => new global::_talraNo.Data.Credits.CreditsPage();
        private object Activate_305_LicensePage() => new global::_talraNo.Data.Credits.LicensePage();
        private object Activate_306_SwitchPresenter() => new global::CommunityToolkit.WinUI.UI.Controls.SwitchPresenter();
        private object Activate_307_CaseCollection() => new global::CommunityToolkit.WinUI.UI.Controls.CaseCollection();
        private object Activate_308_Case() => new global::CommunityToolkit.WinUI.UI.Controls.Case();
        private object Activate_309_CallActionsControl() => new global::_talraNo.Data.Dialer.UI.CallActionsControl();
        private object Activate_310_DialerPageReactive() => new global::_talraNo.Data.Dialer.UI.DialerPageReactive();
        private object Activate_311_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Dialer.UI.DialerPageVm>();
        private object Activate_313_ExtStatusToBrushConverter() => new global::_talraNo.Convertors.ExtStatusToBrushConverter();
        private object Activate_314_SignalLevelToIconConverter() => new global::_talraNo.Data.Dialer.UI.SignalLevelToIconConverter();
        private object Activate_315_IndicatorsPanel() => new global::_talraNo.Data.Dialer.UI.IndicatorsPanel();
        private object Activate_319_KeypadControl() => new global::_talraNo.Data.Dialer.UI.KeypadControl();
        private object Activate_320_IncallButtonsControl() => new global::_talraNo.Data.Dialer.UI.IncallButtonsControl();
        private object Activate_322_DialerPage() => new global::_talraNo.Data.Dialer.UI.DialerPage();
        private object Activate_327_CountToVisibilityConvertor() => new global::_talraNo.Convertors.CountToVisibilityConvertor();
        private object Activate_328_AnimatedIcon() => new global::Microsoft.UI.Xaml.Controls.AnimatedIcon();
        private object Activate_331_LayoutTransformControl() => new global::CommunityToolkit.WinUI.UI.Controls.LayoutTransformControl();
        private object Activate_333_ReactiveTeamPage() => new global::_talraNo.Data.Extensions.UI.ReactiveTeamPage();
        private object Activate_334_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Extensions.TeamPageVm>();
        private object Activate_336_InvertedBoolToVisibilityConverter() => new global::_talraNo.Convertors.InvertedBoolToVisibilityConverter();
        private object Activate_337_TeamPage() => new global::_talraNo.Data.Extensions.UI.TeamPage();
        private object Activate_338_ActiveCallsPageReactive() => new global::_talraNo.Data.Panel.UI.ActiveCallsPageReactive();
        private object Activate_339_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.ActiveCallsVM>();
        private object Activate_341_DataGrid() => new global::CommunityToolkit.WinUI.UI.Controls.DataGrid();
        private object Activate_343_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn>();
        private object Activate_344_Collection() => new global::System.Collections.ObjectModel.Collection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn>();
        private object Activate_356_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::Microsoft.UI.Xaml.Style>();
        private object Activate_357_Collection() => new global::System.Collections.ObjectModel.Collection<global::Microsoft.UI.Xaml.Style>();
        private object Activate_359_DataGridRow() => new global::CommunityToolkit.WinUI.UI.Controls.DataGridRow();
        private object Activate_360_DataGridTemplateColumn() => new global::CommunityToolkit.WinUI.UI.Controls.DataGridTemplateColumn();
        private object Activate_361_CallInfoStatusControl() => new global::_talraNo.Data.Panel.UI.CallInfoStatusControl();
        private object Activate_362_ActiveCallsPage() => new global::_talraNo.Data.Panel.UI.ActiveCallsPage();
        private object Activate_364_AllParticipantsPageReactive() => new global::_talraNo.Data.Panel.UI.AllParticipantsPageReactive();
        private object Activate_365_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.AllParticipantsPageVM>();
        private object Activate_367_QueueStatistic() => new global::_talraNo.Data.Panel.UI.QueueStatistic();
        private object Activate_369_DataGridConsumerBehavior() => new global::_talraNo.Behaviors.DataGridConsumerBehavior();
        private object Activate_372_AllParticipantsPage() => new global::_talraNo.Data.Panel.UI.AllParticipantsPage();
        private object Activate_373_ProgressRing() => new global::Microsoft.UI.Xaml.Controls.ProgressRing();
        private object Activate_375_DataGridColumnHeader() => new global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridColumnHeader();
        private object Activate_376_DataGridFrozenGrid() => new global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridFrozenGrid();
        private object Activate_378_DataGridRowHeader() => new global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridRowHeader();
        private object Activate_379_DataGridCellsPresenter() => new global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridCellsPresenter();
        private object Activate_380_DataGridDetailsPresenter() => new global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridDetailsPresenter();
        private object Activate_381_WindowEx() => new global::WinUIEx.WindowEx();
        private object Activate_389_ManagerPanel() => new global::_talraNo.Data.Panel.UI.ManagerPanel();
        private object Activate_390_ReactiveNumberSelectDialog() => new global::_talraNo.Data.Panel.UI.ReactiveNumberSelectDialog();
        private object Activate_391_ReactiveContentDialog() => new global::_talraNo.Controls.ReactiveContentDialog<global::_talraNo.Data.Contacts.NumberSelectorVm>();
        private object Activate_393_NumberSelectorDialog() => new global::_talraNo.Data.Panel.UI.NumberSelectorDialog();
        private object Activate_395_PanelFramePageReactive() => new global::_talraNo.Data.Panel.UI.PanelFramePageReactive();
        private object Activate_396_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.PanelFramePageVm>();
        private object Activate_398_GridSplitter() => new global::CommunityToolkit.WinUI.UI.Controls.GridSplitter();
        private object Activate_404_DataGridCell() => new global::CommunityToolkit.WinUI.UI.Controls.DataGridCell();
        private object Activate_405_InvertedVisibilityConverter() => new global::_talraNo.Convertors.InvertedVisibilityConverter();
        private object Activate_406_ExtStatusToTextConverter() => new global::_talraNo.Convertors.ExtStatusToTextConverter();
        private object Activate_407_QueueStatisticValueConvertor() => new global::_talraNo.Data.Panel.UI.QueueStatisticValueConvertor();
        private object Activate_408_SpecificQueueParticipantsPageReactive() => new global::_talraNo.Data.Panel.UI.SpecificQueueParticipantsPageReactive();
        private object Activate_409_ReactivePage() => new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.SpecificQueueParticipantsPageVm>();
        private object Activate_411_UtcToLocalConverter() => new global::_talraNo.Convertors.UtcToLocalConverter();
        private object Activate_412_SpecificQueueParticipantsPage() => new global::_talraNo.Data.Panel.UI.SpecificQueueParticipantsPage();
        private object Activate_413_ReactiveLoginPage() => new global::_talraNo.Data.Profiles.UI.ReactiveLoginPage();
    }
}
