/*
 * Provides two sets of private helpers for types used from XAML. The factories each build a new
 * instance through a parameterless constructor and return it as object. The adders each cast an
 * untyped instance to a specific IDictionary<object,object> or ICollection<T>, cast the item to T,
 * and call that interface's Add, so a wrong type throws InvalidCastException before anything is
 * inserted. A factory and an adder that share a number and type name work as a pair: for example,
 * Activate_426 builds the ObservableCollection<object> that VectorAdd_426 fills, so the instance
 * has to exist before its adder is called. Nothing is cached, so every factory call returns a
 * separate object with no shared state.
 */
namespace _talraNo.GalviTro_XamlTypeInfo {
    #nullable disable
    internal partial class XamlTypeInfoProvider {
        // Activator methods.
        private object Activate_414_ReactivePage() {
            // Builds a closed ReactivePage<LoginPageVm>, not a LoginPage. ReactiveUI's
            // ReactivePage<T> has a ViewModel property typed as T, which is LoginPageVm here. The
            // caller receives it as object and learns the concrete type only at runtime.
            return new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Profiles.UI.LoginPageVm>();
        }

        /// <summary>
        /// This is a separate factory from the ReactivePage&lt;LoginPageVm&gt; one above, and the
        /// two share no state. Calling one returns only its own type.
        /// </summary>
        private object Activate_416_LoginPage() {
            return new global::_talraNo.Data.Profiles.UI.LoginPage();
        }

        /// <summary>
        /// Follows the same shape as the login pair. This builds ReactiveProfilesListPage, the next
        /// factory builds ReactivePage&lt;ProfilesListVm&gt;, and the one after builds
        /// ProfileListPage, each independently.
        /// </summary>
        private object Activate_417_ReactiveProfilesListPage() {
            return new global::_talraNo.Data.Profiles.UI.ReactiveProfilesListPage();
        }

        private object Activate_418_ReactivePage() {
            return new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Profiles.UI.ProfilesListVm>();
        }

        private object Activate_420_ProfileListPage() {
            return new global::_talraNo.Data.Profiles.UI.ProfileListPage();
        }

        /// <summary>
        /// The recordings group repeats the profiles pattern with RecordingsPageVm as the view
        /// model. Here the Reactive-prefixed type comes first, then the closed ReactivePage, then
        /// RecordingsPage.
        /// </summary>
        private object Activate_421_ReactiveRecordingsPage() {
            return new global::_talraNo.Data.Recordings.UI.ReactiveRecordingsPage();
        }

        private object Activate_422_ReactivePage() {
            return new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Recordings.UI.RecordingsPageVm>();
        }

        private object Activate_424_RecordingsPage() {
            return new global::_talraNo.Data.Recordings.UI.RecordingsPage();
        }

        /// <summary>
        /// Pairs with VectorAdd_425_XamlObjectList further down. That adder treats the object built
        /// here as an ICollection&lt;object&gt; and adds one item per call.
        /// </summary>
        private object Activate_425_XamlObjectList() {
            return new global::_talraNo.Helpers.XamlObjectList();
        }

        /// <summary>
        /// This ObservableCollection&lt;object&gt; and the Collection&lt;object&gt; in the next
        /// factory are its base and derived types. Both pair with adders (426 and 427) that cast to
        /// ICollection&lt;object&gt;, so they accept items of any type, null included.
        /// </summary>
        private object Activate_426_ObservableCollection() {
            return new global::System.Collections.ObjectModel.ObservableCollection<object>();
        }

        private object Activate_427_Collection() {
            return new global::System.Collections.ObjectModel.Collection<object>();
        }

        private object Activate_428_BlfViewOption() {
            return new global::_talraNo.Data.Shell.BLF.BlfViewOption();
        }

        /// <summary>
        /// Converters and behaviors such as KeysToStringConvertor and HotKeysPressedBehavior are
        /// created anew on each call. Two uses therefore receive two distinct objects that share no
        /// per-instance state.
        /// </summary>
        private object Activate_430_KeysToStringConvertor() {
            return new global::_talraNo.Convertors.KeysToStringConvertor();
        }

        private object Activate_431_HotKeysPressedBehavior() {
            return new global::_talraNo.Behaviors.HotKeysPressedBehavior();
        }

        /// <summary>
        /// HotKeyControl, AppLanguage and NotifyWhenOption come from three different namespaces.
        /// Each factory is independent, so removing one type only affects its own factory.
        /// </summary>
        private object Activate_434_HotKeyControl() {
            return new global::_talraNo.Data.Settings.UI.HotKeyControl();
        }

        private object Activate_435_AppLanguage() {
            return new global::_talraNo.Data.Settings.AppLanguage();
        }

        private object Activate_437_NotifyWhenOption() {
            return new global::_talraNo.Integrations.ExternalApp.NotifyWhenOption();
        }

        /// <summary>
        /// The settings group uses the same wrapper-then-page pattern as profiles. It builds
        /// ReactiveSettingsPage, then ReactivePage&lt;SettingsVm&gt;, and later SettingsPage.
        /// </summary>
        private object Activate_439_ReactiveSettingsPage() {
            return new global::_talraNo.Data.Settings.UI.ReactiveSettingsPage();
        }

        private object Activate_440_ReactivePage() {
            return new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Settings.UI.SettingsVm>();
        }

        /// <summary>
        /// BoolNegationConverter comes from the CommunityToolkit.WinUI.UI.Converters package. This
        /// factory depends only on that type's public parameterless constructor.
        /// </summary>
        private object Activate_442_BoolNegationConverter() {
            return new global::CommunityToolkit.WinUI.UI.Converters.BoolNegationConverter();
        }

        private object Activate_443_SettingsPage() {
            return new global::_talraNo.Data.Settings.UI.SettingsPage();
        }

        private object Activate_444_AppTheme() {
            return new global::_talraNo.Themes.AppTheme();
        }

        /// <summary>
        /// IsEqualStateTrigger lives in CommunityToolkit.WinUI, a different namespace from the
        /// converter above. Both namespaces must stay resolvable for this class to compile.
        /// </summary>
        private object Activate_447_IsEqualStateTrigger() {
            return new global::CommunityToolkit.WinUI.IsEqualStateTrigger();
        }

        private object Activate_449_BlfIndicator() {
            return new global::_talraNo.Data.Shell.BLF.UI.BlfIndicator();
        }

        /// <summary>
        /// PipsPager is the WinUI control from Microsoft.UI.Xaml.Controls. Its position between the
        /// two BLF controls comes only from its number, and nothing here links them.
        /// </summary>
        private object Activate_450_PipsPager() {
            return new global::Microsoft.UI.Xaml.Controls.PipsPager();
        }

        private object Activate_453_BlfListControl() {
            return new global::_talraNo.Data.Shell.BLF.UI.BlfListControl();
        }

        /// <summary>
        /// The dialog pattern mirrors the page pattern. ReactiveErrorDialog is built here, and the
        /// next factory builds ReactiveContentDialog&lt;ErrorDialogVm&gt;, closed over the error
        /// dialog's view model.
        /// </summary>
        private object Activate_457_ReactiveErrorDialog() {
            return new global::_talraNo.Data.Shell.Dialogs.ReactiveErrorDialog();
        }

        private object Activate_458_ReactiveContentDialog() {
            return new global::_talraNo.Controls.ReactiveContentDialog<global::_talraNo.Data.Shell.Dialogs.ErrorDialogVm>();
        }

        /// <summary>
        /// This is the same dialog pair again for number validation. ReactiveNumberValidationDialog
        /// is built here, and the next factory builds
        /// ReactiveContentDialog&lt;NumberValidationDialogVm&gt;.
        /// </summary>
        private object Activate_462_ReactiveNumberValidationDialog() {
            return new global::_talraNo.Data.Shell.Dialogs.ReactiveNumberValidationDialog();
        }

        private object Activate_463_ReactiveContentDialog() {
            return new global::_talraNo.Controls.ReactiveContentDialog<global::_talraNo.Data.Shell.Dialogs.NumberValidationDialogVm>();
        }

        private object Activate_468_MyProfileFlyoutMenuItem() {
            return new global::_talraNo.Data.Shell.UI.MyProfileFlyoutMenuItem();
        }

        private object Activate_470_MyProfileControl() {
            return new global::_talraNo.Data.Shell.UI.MyProfileControl();
        }

        /// <summary>
        /// NavigationView, NavigationViewTemplateSettings and NavigationViewItem are WinUI types.
        /// Each is constructed on its own with no arguments and no link between them.
        /// </summary>
        private object Activate_473_NavigationView() {
            return new global::Microsoft.UI.Xaml.Controls.NavigationView();
        }

        private object Activate_483_NavigationViewTemplateSettings() {
            return new global::Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings();
        }

        private object Activate_484_NavigationViewItem() {
            return new global::Microsoft.UI.Xaml.Controls.NavigationViewItem();
        }

        /// <summary>
        /// MultilineIncomingCall, OneLineIncomingCall and NotificationOverlay share the
        /// notifications namespace. Each call gives a fresh, independent object.
        /// </summary>
        private object Activate_486_MultilineIncomingCall() {
            return new global::_talraNo.Data.Shell.UI.Notifications.MultilineIncomingCall();
        }

        private object Activate_491_OneLineIncomingCall() {
            return new global::_talraNo.Data.Shell.UI.Notifications.OneLineIncomingCall();
        }

        private object Activate_492_NotificationOverlay() {
            return new global::_talraNo.Data.Shell.UI.Notifications.NotificationOverlay();
        }

        /// <summary>
        /// The shell follows the same pairing: ShellPageReactive here, and
        /// ReactivePage&lt;ShellVM&gt; in the next factory.
        /// </summary>
        private object Activate_494_ShellPageReactive() {
            return new global::_talraNo.Data.Shell.UI.ShellPageReactive();
        }

        private object Activate_495_ReactivePage() {
            return new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Shell.ShellVM>();
        }

        /// <summary>
        /// TaskbarIcon comes from the H.NotifyIcon library. Building it twice yields two separate
        /// TaskbarIcon objects, because nothing here reuses an earlier one.
        /// </summary>
        private object Activate_497_TaskbarIcon() {
            return new global::H.NotifyIcon.TaskbarIcon();
        }

        private object Activate_506_TitleBarButton() {
            return new global::_talraNo.Data.Shell.UI.TitleBarButton();
        }

        private object Activate_507_NavigationHelper() {
            return new global::_talraNo.Helpers.NavigationHelper();
        }

        /// <summary>
        /// The debug tools repeat the page trio with DebugPageVm: ReactiveDebugPage, then
        /// ReactivePage&lt;DebugPageVm&gt;, then DebugPage.
        /// </summary>
        private object Activate_509_ReactiveDebugPage() {
            return new global::_talraNo.Util.DebugTools.UI.ReactiveDebugPage();
        }

        private object Activate_510_ReactivePage() {
            return new global::ReactiveUI.ReactivePage<global::_talraNo.Util.DebugTools.UI.DebugPageVm>();
        }

        private object Activate_512_DebugPage() {
            return new global::_talraNo.Util.DebugTools.UI.DebugPage();
        }

        /// <summary>
        /// Each call creates a new DebugWindow object. Nothing here tracks or reuses a window
        /// created earlier.
        /// </summary>
        private object Activate_513_DebugWindow() {
            return new global::_talraNo.Util.DebugTools.UI.DebugWindow();
        }

        /// <summary>
        /// The voicemail group builds VoiceMailsPageReactive and ReactivePage&lt;VoicemailsVM&gt;.
        /// VoiceMailsPage itself comes after the two converters below.
        /// </summary>
        private object Activate_514_VoiceMailsPageReactive() {
            return new global::_talraNo.Data.Voicemail.UI.VoiceMailsPageReactive();
        }

        private object Activate_515_ReactivePage() {
            return new global::ReactiveUI.ReactivePage<global::_talraNo.Data.Voicemail.UI.VoicemailsVM>();
        }

        private object Activate_517_BoolToFontWeightConverter() {
            return new global::_talraNo.Convertors.BoolToFontWeightConverter();
        }

        private object Activate_518_VoicemailItemToFileRequestConverter() {
            return new global::_talraNo.Data.Voicemail.UI.VoicemailItemToFileRequestConverter();
        }

        private object Activate_519_VoiceMailsPage() {
            return new global::_talraNo.Data.Voicemail.UI.VoiceMailsPage();
        }

        /// <summary>
        /// Each call returns a brand-new MainWindow. Any need for a single shared window has to be
        /// handled by whoever keeps the returned object.
        /// </summary>
        private object Activate_520_MainWindow() {
            return new global::_talraNo.MainWindow();
        }

        /// <summary>
        /// Pairs with VectorAdd_522_IList, which casts its instance to
        /// ICollection&lt;TreeViewNode&gt;. Nodes built here are the kind of item that adder
        /// accepts.
        /// </summary>
        private object Activate_521_TreeViewNode() {
            return new global::Microsoft.UI.Xaml.Controls.TreeViewNode();
        }

        /// <summary>
        /// This is Telerik's RadRadialMenu. Collections of its items (524 to 526) and of commands
        /// closed over it (533 to 537) appear further down.
        /// </summary>
        private object Activate_523_RadRadialMenu() {
            return new global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu();
        }

        /// <summary>
        /// BindableCollection, ObservableCollection and Collection, all of RadialMenuItem, use
        /// numbers 524, 525 and 526. Each has a matching adder with the same number.
        /// </summary>
        private object Activate_524_BindableCollection() {
            return new global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>();
        }

        private object Activate_525_ObservableCollection() {
            return new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>();
        }

        private object Activate_526_Collection() {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>();
        }

        /// <summary>
        /// RadialMenuItem objects built here are what VectorAdd_524, 525 and 526 accept. Any other
        /// item type fails their casts.
        /// </summary>
        private object Activate_527_RadialMenuItem() {
            return new global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem();
        }

        /// <summary>
        /// Numbers 535 to 537 cover the same three collection kinds, but closed over
        /// ControlCommandBase&lt;RadRadialMenu&gt; instead of RadialMenuItem.
        /// </summary>
        private object Activate_535_BindableCollection() {
            return new global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>();
        }

        private object Activate_536_ObservableCollection() {
            return new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>();
        }

        private object Activate_537_Collection() {
            return new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>();
        }

        private object Activate_539_RadialMenuTriggerBehavior() {
            return new global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuTriggerBehavior();
        }

        private object Activate_542_BusyIndicatorAnimationAdapter() {
            return new global::Telerik.UI.Xaml.Controls.Primitives.BusyIndicator.BusyIndicatorAnimationAdapter();
        }

        private object Activate_544_ChartAnnotationLabelDefinition() {
            return new global::Telerik.UI.Xaml.Controls.Chart.ChartAnnotationLabelDefinition();
        }

        private object Activate_546_ChartPalette() {
            return new global::Telerik.UI.Xaml.Controls.Chart.ChartPalette();
        }

        private object Activate_547_PaletteEntryCollection() {
            return new global::Telerik.UI.Xaml.Controls.Chart.PaletteEntryCollection();
        }

        /// <summary>
        /// Builds a plain List&lt;Brush&gt; with Microsoft.UI.Xaml.Media.Brush elements. Unlike the
        /// ObservableCollection factories, adding to it raises no change notification.
        /// </summary>
        private object Activate_548_List() {
            return new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Media.Brush>();
        }

        // Add Item methods.
        private void MapAdd_0_XamlControlsResources(object instance, object key, object item) {
            // Casts the instance to IDictionary<object,object>. If the instance does not implement
            // that interface, the cast throws InvalidCastException and nothing is added.
            global::System.Collections.Generic.IDictionary<object,object> collection = (global::System.Collections.Generic.IDictionary<object,object>)instance;
            // The casts of key and item to object are identity conversions. Any key and value,
            // including null, reach Add unchanged.
            var typedKey = (object)key;
            var typedItem = (object)item;
            // No lookup happens before Add, so a repeated or null key is handled or rejected by
            // the dictionary's own Add.
            collection.Add(typedKey, typedItem);
        }

        private void VectorAdd_84_BehaviorCollection(object instance, object item) {
            // Casts to ICollection<DependencyObject>, so any DependencyObject passes the cast.
            // Whether the collection accepts that particular kind is left to its Add. The
            // ActionCollection and both CaseCollection adders have the same body.
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject>)instance;
            // A null item passes this reference cast, so null reaches collection.Add unchanged.
            var typedItem = (global::Microsoft.UI.Xaml.DependencyObject)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_106_ActionCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject>)instance;
            var typedItem = (global::Microsoft.UI.Xaml.DependencyObject)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// Suppose a string is passed as item: the cast on the next-but-one line throws
        /// InvalidCastException before Add runs, and the collection is left unchanged.
        /// </summary>
        private void VectorAdd_131_IList(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::_talraNo.Behaviors.DynamicMenuFlyoutItem> collection = (global::System.Collections.Generic.ICollection<global::_talraNo.Behaviors.DynamicMenuFlyoutItem>)instance;
            var typedItem = (global::_talraNo.Behaviors.DynamicMenuFlyoutItem)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// The conversational UI adders come in pairs (190/191, 199/200, 209/210, 212/213) with
        /// identical bodies, because both members of a pair cast to the same ICollection&lt;T&gt;.
        /// Each adder therefore works on any instance implementing that interface, whatever its
        /// name says.
        /// </summary>
        private void VectorAdd_190_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ToolBarCommand> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ToolBarCommand>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ToolBarCommand)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_191_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ToolBarCommand> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ToolBarCommand>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ToolBarCommand)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_199_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.SuggestedAction> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.SuggestedAction>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.SuggestedAction)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_200_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.SuggestedAction> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.SuggestedAction>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.SuggestedAction)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_209_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_210_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageListItemViewModelBase)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_212_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_213_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.MessageGroupViewModel)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// Five adders, 215 to 219, all target ICollection&lt;InlineViewModel&gt; and differ only
        /// in name. For example, an ObservableCollection&lt;InlineViewModel&gt; handed to
        /// VectorAdd_219_Collection still passes the cast and raises CollectionChanged on Add.
        /// </summary>
        private void VectorAdd_215_ObservableItemCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_216_RadObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_217_BindableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_218_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_219_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.InlineViewModel)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// The four ResponseAction adders, 223 to 226, share one body. A SuggestedAction item fails
        /// this cast even though it comes from the same namespace.
        /// </summary>
        private void VectorAdd_223_RadObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_224_BindableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_225_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_226_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.ConversationalUI.ResponseAction)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// This has the same body as the BehaviorCollection adder, with any DependencyObject
        /// passing the cast. VectorAdd_307_CaseCollection below repeats it.
        /// </summary>
        private void VectorAdd_267_CaseCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject>)instance;
            var typedItem = (global::Microsoft.UI.Xaml.DependencyObject)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// ContactNumberItem has a pair of adders, 295 and 296, with one shared body. The item must
        /// be a ContactNumberItem or null.
        /// </summary>
        private void VectorAdd_295_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::_talraNo.Data.Contacts.ContactNumberItem> collection = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Contacts.ContactNumberItem>)instance;
            var typedItem = (global::_talraNo.Data.Contacts.ContactNumberItem)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_296_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::_talraNo.Data.Contacts.ContactNumberItem> collection = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Contacts.ContactNumberItem>)instance;
            var typedItem = (global::_talraNo.Data.Contacts.ContactNumberItem)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_307_CaseCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject>)instance;
            var typedItem = (global::Microsoft.UI.Xaml.DependencyObject)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// The DataGridColumn adders, 343 and 344, cast to the CommunityToolkit.WinUI.UI.Controls
        /// column type. Any subclass of DataGridColumn also passes.
        /// </summary>
        private void VectorAdd_343_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn> collection = (global::System.Collections.Generic.ICollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn>)instance;
            var typedItem = (global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_344_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn> collection = (global::System.Collections.Generic.ICollection<global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn>)instance;
            var typedItem = (global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// The Style adders, 356 and 357, accept any Microsoft.UI.Xaml.Style or null. An element or
        /// brush fails the cast.
        /// </summary>
        private void VectorAdd_356_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Style> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Style>)instance;
            var typedItem = (global::Microsoft.UI.Xaml.Style)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_357_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Style> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Style>)instance;
            var typedItem = (global::Microsoft.UI.Xaml.Style)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// Fills the object built by Activate_425_XamlObjectList. The cast to
        /// ICollection&lt;object&gt; requires that class to implement the interface, otherwise
        /// every call here throws InvalidCastException.
        /// </summary>
        private void VectorAdd_425_XamlObjectList(object instance, object item) {
            global::System.Collections.Generic.ICollection<object> collection = (global::System.Collections.Generic.ICollection<object>)instance;
            var typedItem = (object)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// Worked example: given the instance from Activate_426 and the item "x", the string passes
        /// the object cast. Add then appends it at index 0 of the new, empty collection and raises
        /// CollectionChanged with the Add action.
        /// </summary>
        private void VectorAdd_426_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<object> collection = (global::System.Collections.Generic.ICollection<object>)instance;
            var typedItem = (object)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// For the Collection&lt;object&gt; from Activate_427, the same Add appends the item
        /// without any notification, since a plain Collection&lt;T&gt; raises no events.
        /// </summary>
        private void VectorAdd_427_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<object> collection = (global::System.Collections.Generic.ICollection<object>)instance;
            var typedItem = (object)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// The instance must implement ICollection&lt;BlfItem&gt; for the cast to succeed, and the
        /// item must be a BlfItem or null.
        /// </summary>
        private void VectorAdd_454_ReadOnlyCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::_talraNo.Data.Shell.BLF.BlfItem> collection = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Shell.BLF.BlfItem>)instance;
            var typedItem = (global::_talraNo.Data.Shell.BLF.BlfItem)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// Casts to ICollection&lt;object&gt;, so any item, or null, passes the cast. What Add then
        /// does is decided by the instance itself.
        /// </summary>
        private void VectorAdd_476_IList(object instance, object item) {
            global::System.Collections.Generic.ICollection<object> collection = (global::System.Collections.Generic.ICollection<object>)instance;
            var typedItem = (object)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// The BindingCallItem adders, 487 and 493, cast to the same interface. An instance built
        /// for one can be passed to the other.
        /// </summary>
        private void VectorAdd_487_ReadOnlyCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::_talraNo.Data.Dialer.BindingCallItem> collection = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Dialer.BindingCallItem>)instance;
            var typedItem = (global::_talraNo.Data.Dialer.BindingCallItem)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_493_ReadOnlyObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::_talraNo.Data.Dialer.BindingCallItem> collection = (global::System.Collections.Generic.ICollection<global::_talraNo.Data.Dialer.BindingCallItem>)instance;
            var typedItem = (global::_talraNo.Data.Dialer.BindingCallItem)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// Accepts nodes such as those built by Activate_521_TreeViewNode. Any other type fails the
        /// cast.
        /// </summary>
        private void VectorAdd_522_IList(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode>)instance;
            var typedItem = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// Worked example: given the instance from Activate_524 and an item from Activate_527, the
        /// RadialMenuItem is added. Passing the RadRadialMenu from Activate_523 as the item fails
        /// the cast instead.
        /// </summary>
        private void VectorAdd_524_BindableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_525_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_526_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// The adders 533, 534 and 535 all cast to
        /// ICollection&lt;ControlCommandBase&lt;RadRadialMenu&gt;&gt;. Because C# class generics
        /// are invariant, a ControlCommandBase closed over any other owner type is a distinct type
        /// and fails the cast.
        /// </summary>
        private void VectorAdd_533_CommandCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_534_AttachableObjectCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>)item;
            collection.Add(typedItem);
        }

        /// <summary>
        /// Pairs with Activate_535_BindableCollection. Its BindableCollection of
        /// ControlCommandBase&lt;RadRadialMenu&gt; is the instance this adder expects.
        /// </summary>
        private void VectorAdd_535_BindableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> collection = (global::System.Collections.Generic.ICollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>)instance;
            var typedItem = (global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>)item;
            collection.Add(typedItem);
        }
    }
}

#nullable restore
