/*
 * Maps each listed XAML property, numbered 263 to 343, to private accessors on
 * XamlTypeInfoProvider that work only with untyped objects. A get_N method casts instance to the
 * property's declaring type and returns the value as object. A set_N method, where the property
 * can be written, casts instance the same way and converts Value to the declared property type
 * before assigning it. Properties 280, 323, 327 to 330 and 335 are read and written through static
 * GetX and SetX methods of the owning type, with the target element passed as an argument. No
 * method touches fields of the provider, so they share no state and can be called in any order.
 * The one precondition is that instance and Value have the runtime types the casts expect;
 * otherwise InvalidCastException is thrown before any property is reached.
 */
using global::System;
using global::System.CodeDom.Compiler;
using global::System.Collections.Generic;
using global::System.Diagnostics;
using global::System.Runtime.CompilerServices;
using global::System.Windows.Input;
using global::_talraNo.Data.Contacts;

namespace _talraNo._GalviTro_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        // Property 263—Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl.CreationDate
        private object get_263_TextMessageControl_CreationDate(object instance)
        {
            // The DateTime is boxed on the way out, so a caller gets an object holding a copy of
            // the value. It must unbox that object as DateTime; unboxing it as DateTimeOffset or
            // long throws InvalidCastException.
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl)instance).CreationDate;
        }
        /// <summary>
        /// C# evaluates the cast on instance before the cast on Value, so a wrong target type is
        /// reported first. Value must be a boxed DateTime. A null Value throws
        /// NullReferenceException while unboxing, and a boxed DateTimeOffset or a date written as
        /// text throws InvalidCastException, because unboxing performs no conversion.
        /// </summary>
        private void set_263_TextMessageControl_CreationDate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl)instance).CreationDate = (global::System.DateTime) Value;
        }
        // Property 264—Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl.Status
        private object get_264_TextMessageControl_Status(object instance)
        {
            // The cast only narrows instance. The Status string reference is returned as it is,
            // and a null status comes back as null.
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl)instance).Status;
        }
        /// <summary>
        /// A reference cast to string lets null through to the property. Any other type, for
        /// example a boxed int 5, throws InvalidCastException; ToString is not called.
        /// </summary>
        private void set_264_TextMessageControl_Status(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl)instance).Status = (string) Value;
        }
        // Property 265—Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl.IsSelected
        private object get_265_TextMessageControl_IsSelected(object instance)
        {
            // Returns a boxed bool. Two boxed bools compared with == as object compare references
            // rather than values, so callers should unbox before comparing.
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl)instance).IsSelected;
        }
        /// <summary>
        /// (bool)Value unboxes, so only a boxed bool is accepted. A null Value throws
        /// NullReferenceException, and the text "True" throws InvalidCastException. Any conversion
        /// from markup text to bool must already have happened before this setter runs.
        /// </summary>
        private void set_265_TextMessageControl_IsSelected(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl)instance).IsSelected = (bool) Value;
        }
        // Property 266—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.TextMessageTemplate
        private object get_266_MessageTemplateSelector_TextMessageTemplate(object instance)
        {
            // Accessors 266 to 277 share one shape: cast instance to MessageTemplateSelector, then
            // read or write one property typed as Microsoft.UI.Xaml.DataTemplate. DataTemplate is
            // a reference type, so the getters return the template object without boxing.
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).TextMessageTemplate;
        }
        /// <summary>
        /// The DataTemplate cast accepts null and passes it to the property. A Style or a
        /// ControlTemplate given as Value throws InvalidCastException, because neither derives from
        /// DataTemplate.
        /// </summary>
        private void set_266_MessageTemplateSelector_TextMessageTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).TextMessageTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 267—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.ImageCardTemplate
        private object get_267_MessageTemplateSelector_ImageCardTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).ImageCardTemplate;
        }
        /// <summary>
        /// Same input rule as the other selector setters: a DataTemplate, a subclass of it, or
        /// null.
        /// </summary>
        private void set_267_MessageTemplateSelector_ImageCardTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).ImageCardTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 268—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.CalendarMessageTemplate
        private object get_268_MessageTemplateSelector_CalendarMessageTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).CalendarMessageTemplate;
        }
        /// <summary>
        /// Calendar, list and card templates (268 to 270) use identical casts. Only the property
        /// named on the selector differs, so a mismatch between accessor number and property would
        /// silently write the wrong slot.
        /// </summary>
        private void set_268_MessageTemplateSelector_CalendarMessageTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).CalendarMessageTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 269—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.ListMessageTemplate
        private object get_269_MessageTemplateSelector_ListMessageTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).ListMessageTemplate;
        }
        private void set_269_MessageTemplateSelector_ListMessageTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).ListMessageTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 270—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.CardTemplate
        private object get_270_MessageTemplateSelector_CardTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).CardTemplate;
        }
        private void set_270_MessageTemplateSelector_CardTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).CardTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 271—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.ProductCardTemplate
        private object get_271_MessageTemplateSelector_ProductCardTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).ProductCardTemplate;
        }
        /// <summary>
        /// ProductCardTemplate, like the remaining card templates through 277, accepts only a
        /// DataTemplate or null for Value.
        /// </summary>
        private void set_271_MessageTemplateSelector_ProductCardTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).ProductCardTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 272—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.WeatherCardTemplate
        private object get_272_MessageTemplateSelector_WeatherCardTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).WeatherCardTemplate;
        }
        private void set_272_MessageTemplateSelector_WeatherCardTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).WeatherCardTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 273—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.FlightCardTemplate
        private object get_273_MessageTemplateSelector_FlightCardTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).FlightCardTemplate;
        }
        private void set_273_MessageTemplateSelector_FlightCardTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).FlightCardTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 274—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.FlipViewTemplate
        private object get_274_MessageTemplateSelector_FlipViewTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).FlipViewTemplate;
        }
        /// <summary>
        /// FlipViewTemplate is cast to DataTemplate, not to a FlipView type. The value is a
        /// template, not a control instance.
        /// </summary>
        private void set_274_MessageTemplateSelector_FlipViewTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).FlipViewTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 275—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.ImageTemplate
        private object get_275_MessageTemplateSelector_ImageTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).ImageTemplate;
        }
        private void set_275_MessageTemplateSelector_ImageTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).ImageTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 276—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.GifTemplate
        private object get_276_MessageTemplateSelector_GifTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).GifTemplate;
        }
        private void set_276_MessageTemplateSelector_GifTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).GifTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 277—Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector.DataFormTemplate
        private object get_277_MessageTemplateSelector_DataFormTemplate(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).DataFormTemplate;
        }
        /// <summary>
        /// DataFormTemplate is the last DataTemplate slot on MessageTemplateSelector handled here.
        /// Its setter follows the same cast rule.
        /// </summary>
        private void set_277_MessageTemplateSelector_DataFormTemplate(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageTemplateSelector)instance).DataFormTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 278—Telerik.UI.Xaml.Controls.ConversationalUI.InlineMessageControl.CornerRadiusValue
        private object get_278_InlineMessageControl_CornerRadiusValue(object instance)
        {
            // CornerRadiusValue is a double, returned boxed.
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineMessageControl)instance).CornerRadiusValue;
        }
        /// <summary>
        /// Unboxing needs an exact boxed double. Value 8.0 sets 8.0, but a boxed int 8 or float 8f
        /// throws InvalidCastException, although both would convert implicitly in typed code. A
        /// Microsoft.UI.Xaml.CornerRadius struct is rejected as well.
        /// </summary>
        private void set_278_InlineMessageControl_CornerRadiusValue(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineMessageControl)instance).CornerRadiusValue = (double) Value;
        }
        // Property 279—Telerik.UI.Xaml.Controls.Primitives.RadDockPanel.LastChildFill
        private object get_279_RadDockPanel_LastChildFill(object instance)
        {
            // instance must be the RadDockPanel itself. CommunityToolkit's DockPanel is a
            // different class and has its own accessors at 333 to 335.
            return ((global::Telerik.UI.Xaml.Controls.Primitives.RadDockPanel)instance).LastChildFill;
        }
        private void set_279_RadDockPanel_LastChildFill(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.Primitives.RadDockPanel)instance).LastChildFill = (bool) Value;
        }
        // Property 280—Telerik.UI.Xaml.Controls.Primitives.RadDockPanel.Dock
        private object get_280_RadDockPanel_Dock(object instance)
        {
            // Dock is read through the static RadDockPanel.GetDock, so instance is the docked
            // child, not the panel. The cast to DependencyObject accepts any element deriving from
            // it.
            return global::Telerik.UI.Xaml.Controls.Primitives.RadDockPanel.GetDock((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_280_RadDockPanel_Dock(object instance, object Value)
        {
            // Both arguments are cast before SetDock runs. Value must be a boxed
            // Telerik.UI.Xaml.Controls.Dock: null throws NullReferenceException while unboxing,
            // and the text "Left" throws InvalidCastException.
            global::Telerik.UI.Xaml.Controls.Primitives.RadDockPanel.SetDock((global::Microsoft.UI.Xaml.DependencyObject)instance, (global::Telerik.UI.Xaml.Controls.Dock)Value);
        }
        // Property 281—Telerik.UI.Xaml.Controls.ConversationalUI.Card.Title
        private object get_281_Card_Title(object instance)
        {
            // Title, SubTitle and Text (281 to 283) are plain string properties on Card. Their
            // getters return the reference unchanged.
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.Card)instance).Title;
        }
        /// <summary>
        /// null is passed through by the string cast; any non-string Value throws
        /// InvalidCastException.
        /// </summary>
        private void set_281_Card_Title(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.Card)instance).Title = (string) Value;
        }
        // Property 282—Telerik.UI.Xaml.Controls.ConversationalUI.Card.SubTitle
        private object get_282_Card_SubTitle(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.Card)instance).SubTitle;
        }
        private void set_282_Card_SubTitle(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.Card)instance).SubTitle = (string) Value;
        }
        // Property 283—Telerik.UI.Xaml.Controls.ConversationalUI.Card.Text
        private object get_283_Card_Text(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.Card)instance).Text;
        }
        private void set_283_Card_Text(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.Card)instance).Text = (string) Value;
        }
        // Property 284—Telerik.UI.Xaml.Controls.ConversationalUI.Card.ActionResultsOrientation
        private object get_284_Card_ActionResultsOrientation(object instance)
        {
            // Returns the orientation boxed as a Microsoft.UI.Xaml.Controls.Orientation enum
            // value.
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.Card)instance).ActionResultsOrientation;
        }
        /// <summary>
        /// Value must be a boxed Orientation value such as Orientation.Vertical. The string
        /// "Vertical" is not parsed here and throws InvalidCastException.
        /// </summary>
        private void set_284_Card_ActionResultsOrientation(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.Card)instance).ActionResultsOrientation = (global::Microsoft.UI.Xaml.Controls.Orientation) Value;
        }
        // Property 285—Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard.CardOrientation
        private object get_285_ImageCard_CardOrientation(object instance)
        {
            // CardOrientation names both the property and its enum type. The setter casts to the
            // ConversationalUI enum, which is a different type from the Orientation used at 284.
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard)instance).CardOrientation;
        }
        private void set_285_ImageCard_CardOrientation(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard)instance).CardOrientation = (global::Telerik.UI.Xaml.Controls.ConversationalUI.CardOrientation) Value;
        }
        // Property 286—Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard.ImageSource
        private object get_286_ImageCard_ImageSource(object instance)
        {
            // Returns the ImageSource reference held by the card, or null if none is set.
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard)instance).ImageSource;
        }
        /// <summary>
        /// Any ImageSource subclass passes the cast, for example a BitmapImage, since it derives
        /// from ImageSource through BitmapSource. A Uri or a file path string throws
        /// InvalidCastException.
        /// </summary>
        private void set_286_ImageCard_ImageSource(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard)instance).ImageSource = (global::Microsoft.UI.Xaml.Media.ImageSource) Value;
        }
        // Property 287—Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard.ImageDisplayMode
        private object get_287_ImageCard_ImageDisplayMode(object instance)
        {
            return ((global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard)instance).ImageDisplayMode;
        }
        /// <summary>
        /// ImageDisplayMode also shares its name with its enum type. The fully qualified cast
        /// selects the enum in Telerik.UI.Xaml.Controls.ConversationalUI.
        /// </summary>
        private void set_287_ImageCard_ImageDisplayMode(object instance, object Value)
        {
            ((global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageCard)instance).ImageDisplayMode = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ImageDisplayMode) Value;
        }
        // Property 288—_talraNo.Data.Chats.UI.RadChatExt.IsReadOnly
        private object get_288_RadChatExt_IsReadOnly(object instance)
        {
            // RadChatExt lives in the _talraNo.Data.Chats.UI namespace. IsReadOnly is a bool and
            // is boxed on return.
            return ((global::_talraNo.Data.Chats.UI.RadChatExt)instance).IsReadOnly;
        }
        /// <summary>
        /// Unboxes to bool: null throws NullReferenceException and non-bool values throw
        /// InvalidCastException.
        /// </summary>
        private void set_288_RadChatExt_IsReadOnly(object instance, object Value)
        {
            ((global::_talraNo.Data.Chats.UI.RadChatExt)instance).IsReadOnly = (bool) Value;
        }
        // Property 289—_talraNo.Data.Chats.UI.RadChatExt.InputTextStream
        private object get_289_RadChatExt_InputTextStream(object instance)
        {
            // InputTextStream has a getter accessor only, so it can be read but not assigned
            // through these methods. Whatever the property returns is handed back as object.
            return ((global::_talraNo.Data.Chats.UI.RadChatExt)instance).InputTextStream;
        }
        // Property 290—Microsoft.UI.Xaml.Controls.InfoBar.Content
        private object get_290_InfoBar_Content(object instance)
        {
            // InfoBar.Content is typed object, so the getter returns the stored value as is,
            // including null.
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).Content;
        }
        /// <summary>
        /// Value is assigned without a cast, so null, a string or a boxed number all reach Content.
        /// The only cast here that can fail is the one on instance.
        /// </summary>
        private void set_290_InfoBar_Content(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).Content = Value;
        }
        // Property 291—Microsoft.UI.Xaml.Controls.InfoBar.Severity
        private object get_291_InfoBar_Severity(object instance)
        {
            // Returns the severity boxed as InfoBarSeverity.
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).Severity;
        }
        /// <summary>
        /// Value must be a boxed InfoBarSeverity; a null or a severity name written as text is
        /// rejected while unboxing.
        /// </summary>
        private void set_291_InfoBar_Severity(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).Severity = (global::Microsoft.UI.Xaml.Controls.InfoBarSeverity) Value;
        }
        // Property 292—Microsoft.UI.Xaml.Controls.InfoBar.IsOpen
        private object get_292_InfoBar_IsOpen(object instance)
        {
            // IsOpen is returned as a boxed bool.
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).IsOpen;
        }
        /// <summary>
        /// Same unboxing rule as other bool setters: only a boxed bool is accepted.
        /// </summary>
        private void set_292_InfoBar_IsOpen(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).IsOpen = (bool) Value;
        }
        // Property 293—Microsoft.UI.Xaml.Controls.InfoBar.ActionButton
        private object get_293_InfoBar_ActionButton(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).ActionButton;
        }
        /// <summary>
        /// Any ButtonBase subclass passes the cast, such as Button, HyperlinkButton or
        /// ToggleButton. null passes as well.
        /// </summary>
        private void set_293_InfoBar_ActionButton(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).ActionButton = (global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase) Value;
        }
        // Property 294—Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommand
        private object get_294_InfoBar_CloseButtonCommand(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).CloseButtonCommand;
        }
        /// <summary>
        /// This is an interface cast, so any object implementing System.Windows.Input.ICommand is
        /// accepted. A bare delegate or lambda does not implement ICommand and throws
        /// InvalidCastException.
        /// </summary>
        private void set_294_InfoBar_CloseButtonCommand(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).CloseButtonCommand = (global::System.Windows.Input.ICommand) Value;
        }
        // Property 295—Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommandParameter
        private object get_295_InfoBar_CloseButtonCommandParameter(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).CloseButtonCommandParameter;
        }
        /// <summary>
        /// Like Content, CloseButtonCommandParameter is typed object, so Value reaches it with no
        /// cast.
        /// </summary>
        private void set_295_InfoBar_CloseButtonCommandParameter(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).CloseButtonCommandParameter = Value;
        }
        // Property 296—Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonStyle
        private object get_296_InfoBar_CloseButtonStyle(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).CloseButtonStyle;
        }
        /// <summary>
        /// Value must be a Microsoft.UI.Xaml.Style or null.
        /// </summary>
        private void set_296_InfoBar_CloseButtonStyle(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).CloseButtonStyle = (global::Microsoft.UI.Xaml.Style) Value;
        }
        // Property 297—Microsoft.UI.Xaml.Controls.InfoBar.ContentTemplate
        private object get_297_InfoBar_ContentTemplate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).ContentTemplate;
        }
        /// <summary>
        /// ContentTemplate takes a DataTemplate, the same type used by the chat template selector
        /// setters above.
        /// </summary>
        private void set_297_InfoBar_ContentTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).ContentTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        // Property 298—Microsoft.UI.Xaml.Controls.InfoBar.IconSource
        private object get_298_InfoBar_IconSource(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).IconSource;
        }
        /// <summary>
        /// IconSource is the base type for icon sources, so any subclass of it passes the cast.
        /// </summary>
        private void set_298_InfoBar_IconSource(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).IconSource = (global::Microsoft.UI.Xaml.Controls.IconSource) Value;
        }
        // Property 299—Microsoft.UI.Xaml.Controls.InfoBar.IsClosable
        private object get_299_InfoBar_IsClosable(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).IsClosable;
        }
        /// <summary>
        /// IsClosable and IsIconVisible (299, 300) unbox a bool each; null throws
        /// NullReferenceException.
        /// </summary>
        private void set_299_InfoBar_IsClosable(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).IsClosable = (bool) Value;
        }
        // Property 300—Microsoft.UI.Xaml.Controls.InfoBar.IsIconVisible
        private object get_300_InfoBar_IsIconVisible(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).IsIconVisible;
        }
        private void set_300_InfoBar_IsIconVisible(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).IsIconVisible = (bool) Value;
        }
        // Property 301—Microsoft.UI.Xaml.Controls.InfoBar.Message
        private object get_301_InfoBar_Message(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).Message;
        }
        /// <summary>
        /// Message and Title (301, 303) take strings; null passes, other types throw
        /// InvalidCastException.
        /// </summary>
        private void set_301_InfoBar_Message(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).Message = (string) Value;
        }
        // Property 302—Microsoft.UI.Xaml.Controls.InfoBar.TemplateSettings
        private object get_302_InfoBar_TemplateSettings(object instance)
        {
            // TemplateSettings has a getter accessor only; it can be read but not assigned through
            // this provider.
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).TemplateSettings;
        }
        // Property 303—Microsoft.UI.Xaml.Controls.InfoBar.Title
        private object get_303_InfoBar_Title(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).Title;
        }
        private void set_303_InfoBar_Title(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).Title = (string) Value;
        }
        // Property 304—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.NameChatPageVm>.BindingRoot
        private object get_304_ReactivePage_BindingRoot(object instance)
        {
            // Each closed ReactivePage<T> needs its own accessors because the cast must name the
            // type argument. ReactivePage<ChatParticipantsPageVm> cast to
            // ReactivePage<NameChatPageVm> throws InvalidCastException, since generic classes are
            // not variant. BindingRoot has a getter accessor only.
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.NameChatPageVm>)instance).BindingRoot;
        }
        // Property 305—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.NameChatPageVm>.ViewModel
        private object get_305_ReactivePage_ViewModel(object instance)
        {
            // The ViewModel comes back typed as NameChatPageVm and is widened to object.
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.NameChatPageVm>)instance).ViewModel;
        }
        /// <summary>
        /// Value must be a NameChatPageVm or a type derived from it. A view model belonging to
        /// another page, for example ChatProviderPageVm, throws InvalidCastException.
        /// </summary>
        private void set_305_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.NameChatPageVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.NameChatPageVm) Value;
        }
        // Property 306—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.ChatParticipantsPageVm>.BindingRoot
        private object get_306_ReactivePage_BindingRoot(object instance)
        {
            // Same pattern as 304 and 305, closed over ChatParticipantsPageVm. The accessor
            // numbers, not the method names, tell these pairs apart, because every pair is named
            // ReactivePage_BindingRoot and ReactivePage_ViewModel.
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatParticipantsPageVm>)instance).BindingRoot;
        }
        // Property 307—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.ChatParticipantsPageVm>.ViewModel
        private object get_307_ReactivePage_ViewModel(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatParticipantsPageVm>)instance).ViewModel;
        }
        private void set_307_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatParticipantsPageVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.ChatParticipantsPageVm) Value;
        }
        // Property 308—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.ChatProviderPageVm>.BindingRoot
        private object get_308_ReactivePage_BindingRoot(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatProviderPageVm>)instance).BindingRoot;
        }
        // Property 309—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.ChatProviderPageVm>.ViewModel
        private object get_309_ReactivePage_ViewModel(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatProviderPageVm>)instance).ViewModel;
        }
        /// <summary>
        /// Accepts only ChatProviderPageVm-compatible values for the page's ViewModel.
        /// </summary>
        private void set_309_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatProviderPageVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.ChatProviderPageVm) Value;
        }
        // Property 310—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.ChatSelectParticipantVm>.BindingRoot
        private object get_310_ReactivePage_BindingRoot(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm>)instance).BindingRoot;
        }
        // Property 311—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.ChatSelectParticipantVm>.ViewModel
        private object get_311_ReactivePage_ViewModel(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm>)instance).ViewModel;
        }
        /// <summary>
        /// The cast target is ChatSelectParticipantVm, so an instance of another chat page view
        /// model fails here.
        /// </summary>
        private void set_311_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm) Value;
        }
        // Property 312—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.ChatTransferPageVm>.BindingRoot
        private object get_312_ReactivePage_BindingRoot(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatTransferPageVm>)instance).BindingRoot;
        }
        // Property 313—ReactiveUI.ReactivePage<_talraNo.Data.Chats.UI.ChatTransferPageVm>.ViewModel
        private object get_313_ReactivePage_ViewModel(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatTransferPageVm>)instance).ViewModel;
        }
        /// <summary>
        /// ChatTransferPageVm is the last chat page view model handled here; its rule matches the
        /// other ViewModel setters.
        /// </summary>
        private void set_313_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Chats.UI.ChatTransferPageVm>)instance).ViewModel = (global::_talraNo.Data.Chats.UI.ChatTransferPageVm) Value;
        }
        // Property 314—CommunityToolkit.WinUI.Controls.SwitchPresenter.SwitchCases
        private object get_314_SwitchPresenter_SwitchCases(object instance)
        {
            // Returns the CaseCollection that holds the presenter's Case entries.
            return ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).SwitchCases;
        }
        /// <summary>
        /// Value must be a CommunityToolkit.WinUI.Controls.CaseCollection or null. A List of Case
        /// objects is rejected.
        /// </summary>
        private void set_314_SwitchPresenter_SwitchCases(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).SwitchCases = (global::CommunityToolkit.WinUI.Controls.CaseCollection) Value;
        }
        // Property 315—CommunityToolkit.WinUI.Controls.SwitchPresenter.TargetType
        private object get_315_SwitchPresenter_TargetType(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).TargetType;
        }
        /// <summary>
        /// Value must be a System.Type object such as typeof(int). A type name as a string throws
        /// InvalidCastException.
        /// </summary>
        private void set_315_SwitchPresenter_TargetType(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).TargetType = (global::System.Type) Value;
        }
        // Property 316—CommunityToolkit.WinUI.Controls.SwitchPresenter.Value
        private object get_316_SwitchPresenter_Value(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).Value;
        }
        /// <summary>
        /// The property and the parameter are both named Value. On the right-hand side, Value is
        /// the method parameter, because the left side is qualified by the cast instance. It is
        /// assigned with no cast.
        /// </summary>
        private void set_316_SwitchPresenter_Value(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).Value = Value;
        }
        // Property 317—CommunityToolkit.WinUI.Controls.SwitchPresenter.CurrentCase
        private object get_317_SwitchPresenter_CurrentCase(object instance)
        {
            // CurrentCase has a getter accessor only; it can be read but not assigned through this
            // provider.
            return ((global::CommunityToolkit.WinUI.Controls.SwitchPresenter)instance).CurrentCase;
        }
        // Property 318—CommunityToolkit.WinUI.Controls.Case.Content
        private object get_318_Case_Content(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.Case)instance).Content;
        }
        /// <summary>
        /// Content is cast to UIElement. A plain string therefore throws InvalidCastException,
        /// unlike InfoBar.Content, which accepts any object.
        /// </summary>
        private void set_318_Case_Content(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.Case)instance).Content = (global::Microsoft.UI.Xaml.UIElement) Value;
        }
        // Property 319—CommunityToolkit.WinUI.Controls.Case.Value
        private object get_319_Case_Value(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.Case)instance).Value;
        }
        /// <summary>
        /// As with SwitchPresenter.Value, the uncast parameter Value is assigned to the property
        /// Case.Value.
        /// </summary>
        private void set_319_Case_Value(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.Case)instance).Value = Value;
        }
        // Property 320—CommunityToolkit.WinUI.Controls.Case.IsDefault
        private object get_320_Case_IsDefault(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.Case)instance).IsDefault;
        }
        /// <summary>
        /// IsDefault unboxes a bool; a null Value throws NullReferenceException.
        /// </summary>
        private void set_320_Case_IsDefault(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.Case)instance).IsDefault = (bool) Value;
        }
        // Property 321—ReactiveUI.ReactivePage<_talraNo.Data.Contacts.UI.AddContactPageVm>.BindingRoot
        private object get_321_ReactivePage_BindingRoot(object instance)
        {
            // AddContactPageVm pages get their own BindingRoot and ViewModel accessors, following
            // the pattern at 304.
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.AddContactPageVm>)instance).BindingRoot;
        }
        // Property 322—ReactiveUI.ReactivePage<_talraNo.Data.Contacts.UI.AddContactPageVm>.ViewModel
        private object get_322_ReactivePage_ViewModel(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.AddContactPageVm>)instance).ViewModel;
        }
        private void set_322_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.AddContactPageVm>)instance).ViewModel = (global::_talraNo.Data.Contacts.UI.AddContactPageVm) Value;
        }
        // Property 323—_talraNo.Attached.Validation.ErrorTemplate
        private object get_323_Validation_ErrorTemplate(object instance)
        {
            // ErrorTemplate is read through the static Validation.GetErrorTemplate. instance is
            // the element carrying the value, cast to DependencyObject.
            return global::_talraNo.Attached.Validation.GetErrorTemplate((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_323_Validation_ErrorTemplate(object instance, object Value)
        {
            // Value goes to SetErrorTemplate uncast, so the compiler accepts any object for that
            // parameter, including null.
            global::_talraNo.Attached.Validation.SetErrorTemplate((global::Microsoft.UI.Xaml.DependencyObject)instance, Value);
        }
        // Property 324—_talraNo.Data.Contacts.UI.EditContactPicture.BitmapBuffer
        private object get_324_EditContactPicture_BitmapBuffer(object instance)
        {
            // Returns the byte array reference as object; the getter does no conversion.
            return ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).BitmapBuffer;
        }
        /// <summary>
        /// The cast checks the type and hands over the same array reference without copying it.
        /// null passes, while a List&lt;byte&gt; or a Stream throws InvalidCastException.
        /// </summary>
        private void set_324_EditContactPicture_BitmapBuffer(object instance, object Value)
        {
            ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).BitmapBuffer = (byte[]) Value;
        }
        // Property 325—_talraNo.Data.Contacts.UI.EditContactPicture.BitmapImageSource
        private object get_325_EditContactPicture_BitmapImageSource(object instance)
        {
            return ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).BitmapImageSource;
        }
        /// <summary>
        /// The cast target Drawable is a type nested inside _talraNo.Controls.IDrawableSource, so
        /// it is written through the enclosing type's name.
        /// </summary>
        private void set_325_EditContactPicture_BitmapImageSource(object instance, object Value)
        {
            ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).BitmapImageSource = (global::_talraNo.Controls.IDrawableSource.Drawable) Value;
        }
        // Property 326—_talraNo.Data.Contacts.UI.EditContactPicture.PictureState
        private object get_326_EditContactPicture_PictureState(object instance)
        {
            return ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).PictureState;
        }
        /// <summary>
        /// Value must be of type _talraNo.Controls.UserPictureState, the type the cast names.
        /// </summary>
        private void set_326_EditContactPicture_PictureState(object instance, object Value)
        {
            ((global::_talraNo.Data.Contacts.UI.EditContactPicture)instance).PictureState = (global::_talraNo.Controls.UserPictureState) Value;
        }
        // Property 327—_talraNo.Attached.Validation.ValidationProvider
        private object get_327_Validation_ValidationProvider(object instance)
        {
            // Reads the validation source stored on the element through
            // Validation.GetValidationProvider.
            return global::_talraNo.Attached.Validation.GetValidationProvider((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_327_Validation_ValidationProvider(object instance, object Value)
        {
            // Interface cast: any object implementing System.ComponentModel.INotifyDataErrorInfo
            // passes, and null passes the cast. Other objects throw before SetValidationProvider
            // runs.
            global::_talraNo.Attached.Validation.SetValidationProvider((global::Microsoft.UI.Xaml.DependencyObject)instance, (global::System.ComponentModel.INotifyDataErrorInfo)Value);
        }
        // Property 328—_talraNo.Attached.Validation.FormSubmitted
        private object get_328_Validation_FormSubmitted(object instance)
        {
            // FormSubmitted is returned boxed as a bool.
            return global::_talraNo.Attached.Validation.GetFormSubmitted((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_328_Validation_FormSubmitted(object instance, object Value)
        {
            // (bool)Value is evaluated as an argument, so a null or non-bool Value throws before
            // SetFormSubmitted is called.
            global::_talraNo.Attached.Validation.SetFormSubmitted((global::Microsoft.UI.Xaml.DependencyObject)instance, (bool)Value);
        }
        // Property 329—_talraNo.Attached.Validation.ValidationPropertyName
        private object get_329_Validation_ValidationPropertyName(object instance)
        {
            return global::_talraNo.Attached.Validation.GetValidationPropertyName((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_329_Validation_ValidationPropertyName(object instance, object Value)
        {
            // The property name is passed as a string; null gets past the cast.
            global::_talraNo.Attached.Validation.SetValidationPropertyName((global::Microsoft.UI.Xaml.DependencyObject)instance, (string)Value);
        }
        // Property 330—_talraNo.Attached.Validation.Errors
        private object get_330_Validation_Errors(object instance)
        {
            return global::_talraNo.Attached.Validation.GetErrors((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_330_Validation_Errors(object instance, object Value)
        {
            // Casting to non-generic IEnumerable accepts arrays and lists, and also a string,
            // which enumerates as its characters. Only values that implement no IEnumerable at all
            // are rejected.
            global::_talraNo.Attached.Validation.SetErrors((global::Microsoft.UI.Xaml.DependencyObject)instance, (global::System.Collections.IEnumerable)Value);
        }
        // Property 331—ReactiveUI.ReactivePage<_talraNo.Data.Contacts.UI.ContactPageVm>.BindingRoot
        private object get_331_ReactivePage_BindingRoot(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactPageVm>)instance).BindingRoot;
        }
        // Property 332—ReactiveUI.ReactivePage<_talraNo.Data.Contacts.UI.ContactPageVm>.ViewModel
        private object get_332_ReactivePage_ViewModel(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactPageVm>)instance).ViewModel;
        }
        /// <summary>
        /// Value must be a ContactPageVm or derived type, following the ViewModel setter pattern at
        /// 305.
        /// </summary>
        private void set_332_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactPageVm>)instance).ViewModel = (global::_talraNo.Data.Contacts.UI.ContactPageVm) Value;
        }
        // Property 333—CommunityToolkit.WinUI.UI.Controls.DockPanel.LastChildFill
        private object get_333_DockPanel_LastChildFill(object instance)
        {
            return ((global::CommunityToolkit.WinUI.UI.Controls.DockPanel)instance).LastChildFill;
        }
        /// <summary>
        /// This LastChildFill belongs to CommunityToolkit.WinUI.UI.Controls.DockPanel, not to
        /// RadDockPanel at 279. The bool unboxing rule is the same.
        /// </summary>
        private void set_333_DockPanel_LastChildFill(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DockPanel)instance).LastChildFill = (bool) Value;
        }
        // Property 334—CommunityToolkit.WinUI.UI.Controls.DockPanel.Padding
        private object get_334_DockPanel_Padding(object instance)
        {
            return ((global::CommunityToolkit.WinUI.UI.Controls.DockPanel)instance).Padding;
        }
        /// <summary>
        /// Value must be a boxed Thickness. A boxed double 4.0 meant as uniform padding throws
        /// InvalidCastException, since no conversion to Thickness happens here.
        /// </summary>
        private void set_334_DockPanel_Padding(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DockPanel)instance).Padding = (global::Microsoft.UI.Xaml.Thickness) Value;
        }
        // Property 335—CommunityToolkit.WinUI.UI.Controls.DockPanel.Dock
        private object get_335_DockPanel_Dock(object instance)
        {
            // GetDock takes a FrameworkElement here, which is narrower than the DependencyObject
            // cast at 280. A DependencyObject that is not a FrameworkElement throws
            // InvalidCastException.
            return global::CommunityToolkit.WinUI.UI.Controls.DockPanel.GetDock((global::Microsoft.UI.Xaml.FrameworkElement)instance);
        }
        private void set_335_DockPanel_Dock(object instance, object Value)
        {
            // Value must be the CommunityToolkit.WinUI.UI.Controls.Dock enum boxed. The Telerik
            // Dock enum cast at 280 is a separate type.
            global::CommunityToolkit.WinUI.UI.Controls.DockPanel.SetDock((global::Microsoft.UI.Xaml.FrameworkElement)instance, (global::CommunityToolkit.WinUI.UI.Controls.Dock)Value);
        }
        // Property 336—ReactiveUI.ReactivePage<_talraNo.Data.Contacts.UI.ContactsPageVm>.BindingRoot
        private object get_336_ReactivePage_BindingRoot(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactsPageVm>)instance).BindingRoot;
        }
        // Property 337—ReactiveUI.ReactivePage<_talraNo.Data.Contacts.UI.ContactsPageVm>.ViewModel
        private object get_337_ReactivePage_ViewModel(object instance)
        {
            return ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactsPageVm>)instance).ViewModel;
        }
        /// <summary>
        /// ContactsPageVm is the last ReactivePage view model type handled in these accessors.
        /// </summary>
        private void set_337_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Contacts.UI.ContactsPageVm>)instance).ViewModel = (global::_talraNo.Data.Contacts.UI.ContactsPageVm) Value;
        }
        // Property 338—_talraNo.Data.Contacts.UI.NumberSelectorControl.Items
        private object get_338_NumberSelectorControl_Items(object instance)
        {
            return ((global::_talraNo.Data.Contacts.UI.NumberSelectorControl)instance).Items;
        }
        /// <summary>
        /// The cast needs exactly ObservableCollection&lt;ContactNumberItem&gt; or a subclass of
        /// it. A List&lt;ContactNumberItem&gt; or an ObservableCollection&lt;object&gt; throws
        /// InvalidCastException, since generic classes are not variant.
        /// </summary>
        private void set_338_NumberSelectorControl_Items(object instance, object Value)
        {
            ((global::_talraNo.Data.Contacts.UI.NumberSelectorControl)instance).Items = (global::System.Collections.ObjectModel.ObservableCollection<global::_talraNo.Data.Contacts.ContactNumberItem>) Value;
        }
        // Property 339—_talraNo.Data.Contacts.ContactNumberItem.Name
        private object get_339_ContactNumberItem_Name(object instance)
        {
            return ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Name;
        }
        /// <summary>
        /// ContactNumberItem's Name, Initials and Number (339 to 341) are plain strings; null
        /// passes and other types throw.
        /// </summary>
        private void set_339_ContactNumberItem_Name(object instance, object Value)
        {
            ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Name = (string) Value;
        }
        // Property 340—_talraNo.Data.Contacts.ContactNumberItem.Initials
        private object get_340_ContactNumberItem_Initials(object instance)
        {
            return ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Initials;
        }
        private void set_340_ContactNumberItem_Initials(object instance, object Value)
        {
            ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Initials = (string) Value;
        }
        // Property 341—_talraNo.Data.Contacts.ContactNumberItem.Number
        private object get_341_ContactNumberItem_Number(object instance)
        {
            return ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Number;
        }
        private void set_341_ContactNumberItem_Number(object instance, object Value)
        {
            ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).Number = (string) Value;
        }
        // Property 342—_talraNo.Data.Contacts.ContactNumberItem.PictureUrl
        private object get_342_ContactNumberItem_PictureUrl(object instance)
        {
            return ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).PictureUrl;
        }
        /// <summary>
        /// Value must be a System.Uri or null. A string holding an address has to be turned into a
        /// Uri before it gets here.
        /// </summary>
        private void set_342_ContactNumberItem_PictureUrl(object instance, object Value)
        {
            ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).PictureUrl = (global::System.Uri) Value;
        }
        // Property 343—_talraNo.Data.Contacts.ContactNumberItem.UserPicture
        private object get_343_ContactNumberItem_UserPicture(object instance)
        {
            // UserPicture has a getter accessor only; it can be read but not assigned through
            // these methods.
            return ((global::_talraNo.Data.Contacts.ContactNumberItem)instance).UserPicture;
        }
    }
}
