/*
 * Code-behind for a chat conversation page that connects its view model to a Telerik chat control,
 * a file picker and context-menu items. Messages from the view model's cache are sorted by Id and
 * pushed into the chat control through a ChatAdapter. Input text flows both ways between control
 * and view model, and a picked file path is sent through SendFile. Every subscription is made
 * inside WhenActivated and is disposed when the page deactivates. The menu handlers keep at most
 * one message holding a text selection and switch between copying the selection and copying the
 * whole message.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using _talraNo.Attributes;
using _talraNo.Controls;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.UI;
using DynamicData;
using DynamicData.Binding;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using Serilog;
using Serilog.Events;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Windows.Storage;
using Microsoft.UI.Xaml.Markup;
using Telerik.UI.Xaml.Controls.ConversationalUI;
using Telerik.UI.Xaml.Controls;
using ContentDialog = Microsoft.UI.Xaml.Controls.ContentDialog;
using Button = Microsoft.UI.Xaml.Controls.Button;

namespace _talraNo.Data.Chats.UI;

[Navigate(GoBack = true)]
public sealed partial class ChatMessagesPage : ChatMessagesPageReactive
{
    private readonly INavigationService _navigationService;
    /// <summary>
    /// Page types that OnArgs clears from navigation history, so the creation wizard is not
    /// revisited with Back; the list includes this page's own type.
    /// </summary>
    private readonly IReadOnlyList<Type> _wizardChapter;
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Yields the chosen file's path, or null when the picker is cancelled.
    /// </summary>
    private readonly ReactiveCommand<Unit, string> PickFileCommand;

    public ChatMessagesPage()
    {
        _wizardChapter = new[]
        {
            typeof(ChatCreatePage),
            typeof(ChatCommunicationItemPage),
            typeof(ChatProviderPage),
            typeof(ChatNamePage),
            typeof(ChatMessagesPage),
            typeof(ChatMessagesFrowardPage),
            typeof(ChatTransferPage)
        }.ToReadOnlyList();

        var _ = Get<ISchedulerProvider>();
        var localizationService = Get<ILocalizationService>();
        var asserts = Get<IAsserts>();
        var loggerFactory = Get<ILoggerFactory>();

        _navigationService = Get<INavigationService>();
        _schedulerProvider = Get<ISchedulerProvider>();
        _logger = Get<ILoggerFactory>().Get<ChatMessagesPage>();
        _logger.Verbose("Created");

        // Named XAML elements such as RedChatComponent are assigned here, so this must run before
        // the activation block uses them.
        InitializeComponent();

        this.InitInstanceCounter(this);

        PickFileCommand = ReactiveCommand.CreateFromTask(PickFileAsync);
        this.WhenActivated(subscription =>
        {
            // Logs only when the activation scope is disposed, which marks the end of each
            // activation.
            Disposable.Create(() =>
            {
                _logger.Verbose("Disposed");
            }).DisposeWith(subscription);

            ViewModel.SetInputStream.Subscribe(RedChatComponent.SetInput).DisposeWith(subscription);

            // The selector maps null or empty paths to null, so only a real path is meant to reach
            // SendFile.
            PickFileCommand.SelectNotNull(filePath =>
                    !string.IsNullOrEmpty(filePath) ? filePath : null)
                .InvokeCommand(ViewModel.SendFile)
                .DisposeWith(subscription);

            // ComparesImmutableValuesOnly lets the sort assume an item's Id never changes once it
            // is in the cache; messages appear in ascending Id order, e.g. 3, 7, 12.
            ViewModel.MessagesCache.Connect()
                .SortBy(msg => msg.Id, SortDirection.Ascending, SortOptimisations.ComparesImmutableValuesOnly)
                .Adapt(new ChatAdapter(RedChatComponent, localizationService, asserts, loggerFactory))
                .Subscribe().DisposeWith(subscription);

            RedChatComponent.InputTextStream.Subscribe(ViewModel.SetInputText).DisposeWith(subscription);

            RegisterInteractionHandlers(subscription);
            RegisterNotificationHandler(subscription);
        });
    }

    /// <summary>
    /// Both handlers show a confirmation dialog and live only as long as the current activation.
    /// </summary>
    private void RegisterInteractionHandlers(CompositeDisposable subscriptions)
    {
        RegisterItemDeletionInteractionHandler(ViewModel.ChatFlyoutMenuVm.ItemDeletionInteraction)
            .DisposeWith(subscriptions);
        RegisterNumberBlockInteractionHandler(ViewModel.BlockNumberVm.NumberBlockInteraction)
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Errors come from three sources, merged into one stream, while success messages come only
    /// from the number-blocking view model; both feed the popup notification queue.
    /// </summary>
    private void RegisterNotificationHandler(CompositeDisposable subscriptions)
        => Observable.Merge(ViewModel.ErrorsStream,
                ViewModel.ChatFlyoutMenuVm.ErrorMessageStream,
                ViewModel.BlockNumberVm.ErrorMessageStream)
            .RegisterInAppNotificationHandler(
                ViewModel.BlockNumberVm.SuccessMessageStream,
                PopupNotifier.NotificationQueue,
                _schedulerProvider)
            .DisposeWith(subscriptions);

    /// <summary>
    /// The dialog text is given as localization resource keys, not literal strings.
    /// </summary>
    private IDisposable RegisterNumberBlockInteractionHandler(IInteraction<Unit, InteractionResult> interaction)
        => interaction.RegisterDialogInteractionHandler(
            _ => _dialogFactory.CreateConfirmationDialog(XamlRoot,
                "t_BlockNumberConfirmation/Text",
                "t_Yes/Text",
                "t_Cancel/Text",
                "t_ConfirmAction/Text"),
            _dialogManager);

    private IDisposable RegisterItemDeletionInteractionHandler(IInteraction<Unit, InteractionResult> interaction)
        => interaction.RegisterDialogInteractionHandler(
            _ => _dialogFactory.CreateConfirmationDialog(XamlRoot,
                "t_Chat_DeleteConfirmMessage/Text",
                "t_Delete/Text",
                "t_Cancel/Text",
                "t_ConfirmAction/Text"),
            _dialogManager);

    /// <summary>
    /// async void because it is an event handler; only results carrying a MessageAction are
    /// forwarded, and nothing happens before a ViewModel is set.
    /// </summary>
    private async void RedChatComponent_ReportMessageResult(object sender, MessageResultEventArgs e)
    {
        if (e.DataObjectResult is MessageAction action
            && ViewModel != null)
        {
            await ViewModel.PerformActionAsync(action);
        }
    }

    private async Task<string?> PickFileAsync()
    {
        var openPicker = new Windows.Storage.Pickers.FileOpenPicker { FileTypeFilter = { "*" } };
        // In a desktop WinUI app the picker must be bound to a window handle before it is shown,
        // here the main window's.
        WinRT.Interop.InitializeWithWindow.Initialize(openPicker, WinUIEx.WindowExtensions.GetWindowHandle(App.MainWindow));
        var result = await openPicker.PickSingleFileAsync();
        // PickSingleFileAsync returns null on cancel, so the path is null too.
        var path = result?.Path;
        return path;
    }

    private void TopPanel_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        if (ViewModel == null)
        {
            return;
        }

        ViewModel.OpenChatParticipants.CheckAndExecute();
        // Marks the press handled so it does not bubble further after the participants command has
        // run.
        e.Handled = true;
    }

    private void ForwardMessageItem_Loaded(object sender, RoutedEventArgs e)
    {
        var menuFlyoutItem = (MenuFlyoutItem)sender;
        // The handler removes itself first, so the command is assigned at most once; if ViewModel
        // is still null then, the item stays without a command.
        menuFlyoutItem.Loaded -= ForwardMessageItem_Loaded;

        if (ViewModel == null)
        {
            return;
        }

        menuFlyoutItem.Command = ViewModel.ForwardMessage;
    }

    private void CopyText_Loaded(object sender, RoutedEventArgs e)
    {
        var menuFlyoutItem = (MenuFlyoutItem)sender;
        // Same one-shot pattern as the forward item, binding CopyText instead.
        menuFlyoutItem.Loaded -= CopyText_Loaded;

        if (ViewModel == null)
        {
            return;
        }

        menuFlyoutItem.Command = ViewModel.CopyText;
    }

    protected override void OnArgs(ChatMessagesPageArgs args)
    {
        _logger.Debug("OnArgs - args: {@ChatNavigationArgs}", args);
        // Clearing the chapter before SetArguments means history no longer holds the wizard pages
        // that led here.
        _navigationService.CleanChapter(_wizardChapter);
        ViewModel.SetArguments(args.ProfileGuid, args.ChatId);
    }

    private void MenuFlyout_Opening(object sender, object e)
    {
        var flyout = (MenuFlyout)sender;
        // First throws if either named item is missing from the flyout, so the XAML must keep
        // these names.
        var copySelectedTextItem = (MenuFlyoutItem)flyout.Items.First(item => item.Name == "CopySelectedTextMenuItem");
        var copyMessageTextItem = (MenuFlyoutItem)flyout.Items.First(item => item.Name == "CopyMessageMenuItem");
        var textMessageControl = (SollavexTextMessageControl)flyout.Target;

        // Clears selections in every other message first, so the selection read below can only
        // belong to the targeted message.
        UnselectTextInEveryMessage(textMessageControl);

        var selectedText = textMessageControl.UnderlyingTextControl?.SelectedText;
        // Example: with "hello" selected, copy-selected shows with parameter "hello" and
        // copy-message hides; with nothing selected the reverse holds and the parameter is empty.
        if (string.IsNullOrEmpty(selectedText))
        {
            copySelectedTextItem.Visibility = Visibility.Collapsed;
            copyMessageTextItem.Visibility = Visibility.Visible;
            copySelectedTextItem.CommandParameter = string.Empty;
            return;
        }

        copySelectedTextItem.Visibility = Visibility.Visible;
        copyMessageTextItem.Visibility = Visibility.Collapsed;
        copySelectedTextItem.CommandParameter = selectedText;
    }

    private void RedChatComponent_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        // Passing null excludes no control, so every message loses its selection.
        UnselectTextInEveryMessage(null!);
    }

    private void UnselectTextInEveryMessage(SollavexTextMessageControl exception)
    {
        // The snapshot is taken before any selection is changed during the loop.
        var items = RedChatComponent.ChildrenOfType<SollavexTextMessageControl>().Select(c => c).ToImmutableArray();
        foreach (var item in items)
        {
            if (exception != item && item.UnderlyingTextControl != null && item.UnderlyingTextControl.SelectedText.Length != 0)
            {
                // Selecting from ContentStart to ContentStart collapses the selection to an empty
                // range.
                item.UnderlyingTextControl.Select(
                    item.UnderlyingTextControl.ContentStart,
                    item.UnderlyingTextControl.ContentStart);
            }
        }
    }

    private void SollavexTextMessageControl_Unloaded(object sender, RoutedEventArgs e)
    {
        Unloaded -= SollavexTextMessageControl_Unloaded;
        var control = (TextMessageControl)sender;

        // Detaches the Opening handler only when the control has a context flyout.
        if (control.ContextFlyout != null)
        {
            control.ContextFlyout.Opening -= MenuFlyout_Opening;
        }
    }
}
