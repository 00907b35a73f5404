namespace _talraNo._GalviTro_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class XamlTypeInfoProvider
    {
        private global::System.Object get_346_ImageCard_ImageDisplayMode(global::System.Object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard)instance).ImageDisplayMode;
        }
        private void set_346_ImageCard_ImageDisplayMode(global::System.Object instance, global::System.Object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard)instance).ImageDisplayMode = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageDisplayMode)Value;
        }
        private global::System.Object get_347_Behavior_AssociatedObject(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.Behavior<global::Microsoft.UI.Xaml.Controls.TextBlock>)instance).AssociatedObject;
        }
        private global::System.Object get_348_RadChatExt_IsReadOnly(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Chats.UI.RadChatExt)instance).IsReadOnly;
        }
        private void set_348_RadChatExt_IsReadOnly(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Data.Chats.UI.RadChatExt)instance).IsReadOnly = (global::System.Boolean)Value;
        }
        private global::System.Object get_349_RadChatExt_InputTextStream(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Chats.UI.RadChatExt)instance).InputTextStream;
        }
        private global::System.Object get_350_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.NameChatPageVm>)instance).BindingRoot;
        }
        private global::System.Object get_351_ReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.NameChatPageVm>)instance).ViewModel;
        }
        private void set_351_ReactivePage_ViewModel(global::System.Object instance, global::System.Object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.NameChatPageVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.NameChatPageVm)Value;
        }
        private global::System.Object get_352_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatParticipantsPageVm>)instance).BindingRoot;
        }
        private global::System.Object get_353_ReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatParticipantsPageVm>)instance).ViewModel;
        }
        private void set_353_ReactivePage_ViewModel(global::System.Object instance, global::System.Object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatParticipantsPageVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.ChatParticipantsPageVm)Value;
        }
        private global::System.Object get_354_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatProviderPageVm>)instance).BindingRoot;
        }
        private global::System.Object get_355_ReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatProviderPageVm>)instance).ViewModel;
        }
        private void set_355_ReactivePage_ViewModel(global::System.Object instance, global::System.Object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatProviderPageVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.ChatProviderPageVm)Value;
        }
        private global::System.Object get_356_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm>)instance).BindingRoot;
        }
        private global::System.Object get_357_ReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm>)instance).ViewModel;
        }
        private void set_357_ReactivePage_ViewModel(global::System.Object instance, global::System.Object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm)Value;
        }
        private global::System.Object get_358_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatTransferPageVm>)instance).BindingRoot;
        }
        private global::System.Object get_359_ReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatTransferPageVm>)instance).ViewModel;
        }
        private void set_359_ReactivePage_ViewModel(global::System.Object instance, global::System.Object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatTransferPageVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.ChatTransferPageVm)Value;
        }
        private global::System.Object get_360_BaseSollavexReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Util.ReactiveUI.BaseSollavexReactivePage<global::_talraNo.Data.Conferences.AddConfParticipantsVm>)instance).ViewModel;
        }
        private global::System.Object get_361_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Conferences.AddConfParticipantsVm>)instance).BindingRoot;
        }
        private global::System.Object get_362_CountToVisibilityConvertor_ComparisonCondition(global::System.Object instance)
        {
            return ((global::_talraNo.Convertors.CountToVisibilityConvertor)instance).ComparisonCondition;
        }
        private void set_362_CountToVisibilityConvertor_ComparisonCondition(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Convertors.CountToVisibilityConvertor)instance).ComparisonCondition = (global::Microsoft.Xaml.Interactivity.ComparisonConditionType)Value;
        }
        private global::System.Object get_363_CountToVisibilityConvertor_Count(global::System.Object instance)
        {
            return ((global::_talraNo.Convertors.CountToVisibilityConvertor)instance).Count;
        }
        private void set_363_CountToVisibilityConvertor_Count(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Convertors.CountToVisibilityConvertor)instance).Count = (global::System.Int32)Value;
        }
        private global::System.Object get_364_CheckBoxExt_Command(global::System.Object instance)
        {
            return ((global::_talraNo.Controls.CheckBoxExt)instance).Command;
        }
        private void set_364_CheckBoxExt_Command(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Controls.CheckBoxExt)instance).Command = (global::System.Windows.Input.ICommand)Value;
        }
        private global::System.Object get_365_CheckBoxExt_CommandParameter(global::System.Object instance)
        {
            return ((global::_talraNo.Controls.CheckBoxExt)instance).CommandParameter;
        }
        private void set_365_CheckBoxExt_CommandParameter(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Controls.CheckBoxExt)instance).CommandParameter = Value;
        }
        private global::System.Object get_366_CheckBoxExt_IsChecked(global::System.Object instance)
        {
            return ((global::_talraNo.Controls.CheckBoxExt)instance).IsChecked;
        }
        private void set_366_CheckBoxExt_IsChecked(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Controls.CheckBoxExt)instance).IsChecked = (global::System.Nullable<global::System.Boolean>)Value;
        }
        private global::System.Object get_367_Trigger_Actions(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.Trigger)instance).Actions;
        }
        private global::System.Object get_368_EventTriggerBehavior_EventName(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.EventTriggerBehavior)instance).EventName;
        }
        private void set_368_EventTriggerBehavior_EventName(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.Xaml.Interactivity.EventTriggerBehavior)instance).EventName = (global::System.String)Value;
        }
        private global::System.Object get_369_EventTriggerBehavior_SourceObject(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.EventTriggerBehavior)instance).SourceObject;
        }
        private void set_369_EventTriggerBehavior_SourceObject(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.Xaml.Interactivity.EventTriggerBehavior)instance).SourceObject = Value;
        }
        private global::System.Object get_370_Behavior_AssociatedObject(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.Behavior)instance).AssociatedObject;
        }
        private global::System.Object get_371_InvokeCommandAction_Command(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).Command;
        }
        private void set_371_InvokeCommandAction_Command(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).Command = (global::System.Windows.Input.ICommand)Value;
        }
        private global::System.Object get_372_InvokeCommandAction_CommandParameter(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).CommandParameter;
        }
        private void set_372_InvokeCommandAction_CommandParameter(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).CommandParameter = Value;
        }
        private global::System.Object get_373_InvokeCommandAction_InputConverter(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).InputConverter;
        }
        private void set_373_InvokeCommandAction_InputConverter(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).InputConverter = (global::Microsoft.UI.Xaml.Data.IValueConverter)Value;
        }
        private global::System.Object get_374_InvokeCommandAction_InputConverterParameter(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).InputConverterParameter;
        }
        private void set_374_InvokeCommandAction_InputConverterParameter(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).InputConverterParameter = Value;
        }
        private global::System.Object get_375_InvokeCommandAction_InputConverterLanguage(global::System.Object instance)
        {
            return ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).InputConverterLanguage;
        }
        private void set_375_InvokeCommandAction_InputConverterLanguage(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.Xaml.Interactivity.InvokeCommandAction)instance).InputConverterLanguage = (global::System.String)Value;
        }
        private global::System.Object get_376_BaseSollavexReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Util.ReactiveUI.BaseSollavexReactivePage<global::_talraNo.Data.Conferences.UI.ConferenceMenuVm>)instance).ViewModel;
        }
        private global::System.Object get_377_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Conferences.UI.ConferenceMenuVm>)instance).BindingRoot;
        }
        private global::System.Object get_378_BaseSollavexReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Util.ReactiveUI.BaseSollavexReactivePage<global::_talraNo.Data.Conferences.ConferenceVm>)instance).ViewModel;
        }
        private global::System.Object get_379_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Conferences.ConferenceVm>)instance).BindingRoot;
        }
        private global::System.Object get_380_GridLength_Value(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.GridLength)instance).Value;
        }
        private global::System.Object get_381_GridLength_GridUnitType(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.GridLength)instance).GridUnitType;
        }
        private global::System.Object get_382_GridLength_IsAbsolute(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.GridLength)instance).IsAbsolute;
        }
        private global::System.Object get_383_GridLength_IsAuto(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.GridLength)instance).IsAuto;
        }
        private global::System.Object get_384_GridLength_IsStar(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.GridLength)instance).IsStar;
        }
        private global::System.Object get_385_BaseSollavexReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Util.ReactiveUI.BaseSollavexReactivePage<global::_talraNo.Data.Conferences.ConfListVm>)instance).ViewModel;
        }
        private global::System.Object get_386_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Conferences.ConfListVm>)instance).BindingRoot;
        }
        private global::System.Object get_387_BaseSollavexReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Util.ReactiveUI.BaseSollavexReactivePage<global::_talraNo.Data.Conferences.ScheduleConfVm>)instance).ViewModel;
        }
        private global::System.Object get_388_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Conferences.ScheduleConfVm>)instance).BindingRoot;
        }
        private global::System.Object get_389_EnumValuesExtension_Type(global::System.Object instance)
        {
            return ((global::CommunityToolkit.WinUI.EnumValuesExtension)instance).Type;
        }
        private void set_389_EnumValuesExtension_Type(global::System.Object instance, global::System.Object Value)
        {
            ((global::CommunityToolkit.WinUI.EnumValuesExtension)instance).Type = (global::System.Type)Value;
        }
        private global::System.Object get_390_NumberBox_Minimum(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Minimum;
        }
        private void set_390_NumberBox_Minimum(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Minimum = (global::System.Double)Value;
        }
        private global::System.Object get_391_NumberBox_Maximum(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Maximum;
        }
        private void set_391_NumberBox_Maximum(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Maximum = (global::System.Double)Value;
        }
        private global::System.Object get_392_NumberBox_SmallChange(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SmallChange;
        }
        private void set_392_NumberBox_SmallChange(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SmallChange = (global::System.Double)Value;
        }
        private global::System.Object get_393_NumberBox_Value(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Value;
        }
        private void set_393_NumberBox_Value(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Value = (global::System.Double)Value;
        }
        private global::System.Object get_394_NumberBox_AcceptsExpression(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).AcceptsExpression;
        }
        private void set_394_NumberBox_AcceptsExpression(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).AcceptsExpression = (global::System.Boolean)Value;
        }
        private global::System.Object get_395_NumberBox_Description(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Description;
        }
        private void set_395_NumberBox_Description(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Description = Value;
        }
        private global::System.Object get_396_NumberBox_Header(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Header;
        }
        private void set_396_NumberBox_Header(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Header = Value;
        }
        private global::System.Object get_397_NumberBox_HeaderTemplate(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).HeaderTemplate;
        }
        private void set_397_NumberBox_HeaderTemplate(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private global::System.Object get_398_NumberBox_IsWrapEnabled(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).IsWrapEnabled;
        }
        private void set_398_NumberBox_IsWrapEnabled(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).IsWrapEnabled = (global::System.Boolean)Value;
        }
        private global::System.Object get_399_NumberBox_LargeChange(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).LargeChange;
        }
        private void set_399_NumberBox_LargeChange(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).LargeChange = (global::System.Double)Value;
        }
        private global::System.Object get_400_NumberBox_NumberFormatter(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).NumberFormatter;
        }
        private void set_400_NumberBox_NumberFormatter(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).NumberFormatter = (global::Windows.Globalization.NumberFormatting.INumberFormatter2)Value;
        }
        private global::System.Object get_401_NumberBox_PlaceholderText(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).PlaceholderText;
        }
        private void set_401_NumberBox_PlaceholderText(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).PlaceholderText = (global::System.String)Value;
        }
        private global::System.Object get_402_NumberBox_PreventKeyboardDisplayOnProgrammaticFocus(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).PreventKeyboardDisplayOnProgrammaticFocus;
        }
        private void set_402_NumberBox_PreventKeyboardDisplayOnProgrammaticFocus(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).PreventKeyboardDisplayOnProgrammaticFocus = (global::System.Boolean)Value;
        }
        private global::System.Object get_403_NumberBox_SelectionFlyout(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SelectionFlyout;
        }
        private void set_403_NumberBox_SelectionFlyout(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SelectionFlyout = (global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)Value;
        }
        private global::System.Object get_404_NumberBox_SelectionHighlightColor(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SelectionHighlightColor;
        }
        private void set_404_NumberBox_SelectionHighlightColor(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SelectionHighlightColor = (global::Microsoft.UI.Xaml.Media.SolidColorBrush)Value;
        }
        private global::System.Object get_405_NumberBox_SpinButtonPlacementMode(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SpinButtonPlacementMode;
        }
        private void set_405_NumberBox_SpinButtonPlacementMode(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SpinButtonPlacementMode = (global::Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode)Value;
        }
        private global::System.Object get_406_NumberBox_Text(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Text;
        }
        private void set_406_NumberBox_Text(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Text = (global::System.String)Value;
        }
        private global::System.Object get_407_NumberBox_TextReadingOrder(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).TextReadingOrder;
        }
        private void set_407_NumberBox_TextReadingOrder(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).TextReadingOrder = (global::Microsoft.UI.Xaml.TextReadingOrder)Value;
        }
        private global::System.Object get_408_NumberBox_ValidationMode(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).ValidationMode;
        }
        private void set_408_NumberBox_ValidationMode(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).ValidationMode = (global::Microsoft.UI.Xaml.Controls.NumberBoxValidationMode)Value;
        }
        private global::System.Object get_409_RadioButtons_Items(global::System.Object instance)
        {
            return (global::System.Collections.Generic.IList<global::System.Object>)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).Items;
        }
        private global::System.Object get_410_RadioButtons_SelectedIndex(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).SelectedIndex;
        }
        private void set_410_RadioButtons_SelectedIndex(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).SelectedIndex = (global::System.Int32)Value;
        }
        private global::System.Object get_411_RadioButtons_MaxColumns(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).MaxColumns;
        }
        private void set_411_RadioButtons_MaxColumns(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).MaxColumns = (global::System.Int32)Value;
        }
        private global::System.Object get_412_RadioButtons_Header(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).Header;
        }
        private void set_412_RadioButtons_Header(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).Header = Value;
        }
        private global::System.Object get_413_RadioButtons_HeaderTemplate(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).HeaderTemplate;
        }
        private void set_413_RadioButtons_HeaderTemplate(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private global::System.Object get_414_RadioButtons_ItemTemplate(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).ItemTemplate;
        }
        private void set_414_RadioButtons_ItemTemplate(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).ItemTemplate = (global::System.Object)Value;
        }
        private global::System.Object get_415_RadioButtons_ItemsSource(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).ItemsSource;
        }
        private void set_415_RadioButtons_ItemsSource(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).ItemsSource = (global::System.Object)Value;
        }
        private global::System.Object get_416_RadioButtons_SelectedItem(global::System.Object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).SelectedItem;
        }
        private void set_416_RadioButtons_SelectedItem(global::System.Object instance, global::System.Object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).SelectedItem = (global::System.Object)Value;
        }
        private global::System.Object get_417_BaseSollavexReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Util.ReactiveUI.BaseSollavexReactivePage<global::_talraNo.Data.Contacts.UI.AddContactPageVm>)instance).ViewModel;
        }
        private global::System.Object get_418_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.AddContactPageVm>)instance).BindingRoot;
        }
        private global::System.Object get_419_EditContactPicture_BitmapBuffer(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).BitmapBuffer;
        }
        private void set_419_EditContactPicture_BitmapBuffer(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).BitmapBuffer = (global::System.Byte[])Value;
        }
        private global::System.Object get_420_EditContactPicture_BitmapImageSource(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).BitmapImageSource;
        }
        private void set_420_EditContactPicture_BitmapImageSource(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).BitmapImageSource = (global::_talraNo.Controls.IDrawableSource)Value;
        }
        private global::System.Object get_421_EditContactPicture_PictureState(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).PictureState;
        }
        private void set_421_EditContactPicture_PictureState(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).PictureState = (global::_talraNo.Controls.UserPictureState)Value;
        }
        private global::System.Object get_422_ReactiveUserControl_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactiveUserControl<global::_talraNo.Data.Contacts.UI.EditUserPictureVm>)instance).BindingRoot;
        }
        private global::System.Object get_423_ReactiveUserControl_ViewModel(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactiveUserControl<global::_talraNo.Data.Contacts.UI.EditUserPictureVm>)instance).ViewModel;
        }
        private void set_423_ReactiveUserControl_ViewModel(global::System.Object instance, global::System.Object Value)
        {
            ((global::ReactiveUI.ReactiveUserControl<global::_talraNo.Data.Contacts.UI.EditUserPictureVm>)instance).ViewModel = (global::_talraNo.Data.Contacts.UI.EditUserPictureVm)Value;
        }
        private global::System.Object get_424_WrapPanel_HorizontalSpacing(global::System.Object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).HorizontalSpacing;
        }
        private void set_424_WrapPanel_HorizontalSpacing(global::System.Object instance, global::System.Object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).HorizontalSpacing = (global::System.Double)Value;
        }
        private global::System.Object get_425_WrapPanel_VerticalSpacing(global::System.Object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).VerticalSpacing;
        }
        private void set_425_WrapPanel_VerticalSpacing(global::System.Object instance, global::System.Object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).VerticalSpacing = (global::System.Double)Value;
        }
        private global::System.Object get_426_WrapPanel_Orientation(global::System.Object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).Orientation;
        }
        private void set_426_WrapPanel_Orientation(global::System.Object instance, global::System.Object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).Orientation = (global::Microsoft.UI.Xaml.Controls.Orientation)Value;
        }
        private global::System.Object get_427_WrapPanel_Padding(global::System.Object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).Padding;
        }
        private void set_427_WrapPanel_Padding(global::System.Object instance, global::System.Object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).Padding = (global::Microsoft.UI.Xaml.Thickness)Value;
        }
        private global::System.Object get_428_WrapPanel_StretchChild(global::System.Object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).StretchChild;
        }
        private void set_428_WrapPanel_StretchChild(global::System.Object instance, global::System.Object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.WrapPanel)instance).StretchChild = (global::CommunityToolkit.WinUI.Controls.StretchChild)Value;
        }
        private global::System.Object get_429_ReactiveContentDialog_ViewModel(global::System.Object instance)
        {
            return ((global::_talraNo.Controls.ReactiveContentDialog<global::_talraNo.Data.Contacts.UI.ContactAddErrorDialogVm>)instance).ViewModel;
        }
        private global::System.Object get_430_ContactAddErrorDialog_DialogResult(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Contacts.UI.ContactAddErrorDialog)instance).DialogResult;
        }
        private void set_430_ContactAddErrorDialog_DialogResult(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Data.Contacts.UI.ContactAddErrorDialog)instance).DialogResult = (global::_talraNo.Data.Shell.Dialogs.SimpleDialogResult)Value;
        }
        private global::System.Object get_431_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactPageVm>)instance).BindingRoot;
        }
        private global::System.Object get_432_ReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactPageVm>)instance).ViewModel;
        }
        private void set_432_ReactivePage_ViewModel(global::System.Object instance, global::System.Object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactPageVm>)instance).ViewModel = (global::_talraNo.Data.Contacts.UI.ContactPageVm)Value;
        }
        private global::System.Object get_433_BaseSollavexReactivePage_ViewModel(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Util.ReactiveUI.BaseSollavexReactivePage<global::_talraNo.Data.Contacts.UI.ContactsPageVm>)instance).ViewModel;
        }
        private global::System.Object get_434_ReactivePage_BindingRoot(global::System.Object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactsPageVm>)instance).BindingRoot;
        }
        private global::System.Object get_435_ReactiveContentDialog_ViewModel(global::System.Object instance)
        {
            return ((global::_talraNo.Controls.ReactiveContentDialog<global::_talraNo.Data.Contacts.UI.ImageCropperDialogVm>)instance).ViewModel;
        }
        private global::System.Object get_436_NumberSelectorControl_Items(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Contacts.UI.NumberSelectorControl)instance).Items;
        }
        private void set_436_NumberSelectorControl_Items(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Data.Contacts.UI.NumberSelectorControl)instance).Items = (global::System.Collections.ObjectModel.ObservableCollection<global::_talraNo.Data.Contacts.ContactNumberItem>)Value;
        }
        private global::System.Object get_437_ContactNumberItem_Name(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Name;
        }
        private void set_437_ContactNumberItem_Name(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Name = (global::System.String)Value;
        }
        private global::System.Object get_438_ContactNumberItem_Initials(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Initials;
        }
        private void set_438_ContactNumberItem_Initials(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Initials = (global::System.String)Value;
        }
        private global::System.Object get_439_ContactNumberItem_Number(global::System.Object instance)
        {
            return ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Number;
        }
        private void set_439_ContactNumberItem_Number(global::System.Object instance, global::System.Object Value)
        {
            ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Number = (global::System.String)Value;
        }
    }
}
