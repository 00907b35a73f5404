/*
 * Connects a chat page to its view model. The constructor resolves services. On activation it
 * links view-model streams to the chat control and the info bar, and sends the control's typed
 * text back to the view model. Every subscription is disposed when the activation ends. Navigating
 * here clears the wizard chapter and passes the page arguments on. Event handlers send message
 * actions, picked files, header presses and menu commands to the view model.
 */
using _talraNo.Attributes;
using _talraNo.Controls;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Telerik.UI.Xaml.Controls.ConversationalUI;
using Windows.Storage.Pickers;
using WinRT.Interop;
using WinUIEx;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Chat window
/// </summary>
[Navigate(GoBack = true)]
public sealed partial class ChatMessagesPage : ChatMessagesPageReactive
{

    private readonly INavigationService _navigationService;
    /// <summary>
    /// These page types are passed to CleanChapter on every navigation to this page, and this page
    /// is one of them.
    /// </summary>
    private readonly IReadOnlyList<Type> _wizardChapter = new[]
    {
        typeof(ChatCreatePage), typeof(ChatCommunicationItemPage), typeof(ChatProviderPage), typeof(ChatNamePage),
        typeof(ChatMessagesPage), typeof(ChatMessagesFrowardPage), typeof(ChatTransferPage)
    }.ToReadOnlyList();

    private readonly ReactiveCommand<Unit, string> PickFileCommand;

    /// <summary>
    /// Ctor
    /// </summary>
    public ChatMessagesPage()
    {
        ViewModel = App.GetReactiveVm<ChatMessagesPageVm>();

        var schedulerProvider = App.GetService<ISchedulerProvider>();
        var localizationService = App.GetService<ILocalizationService>();
        _navigationService = App.GetService<INavigationService>();

        InitializeComponent();

        // The command returns the picked path, or null when the picker is cancelled.
        PickFileCommand = ReactiveCommand.CreateFromTask(PickFileAsync);
        this.WhenActivated(subscription =>
        {
            ViewModel.ClearInputStream
                .Subscribe(_ => RedChatComponent.ClearInput())
                .DisposeWith(subscription);
            ViewModel.SetInputStream
                .Subscribe(RedChatComponent.SetInput)
                .DisposeWith(subscription);
            // The lambda turns an empty path into null, and SelectNotNull drops nulls, so
            // cancelling the picker never invokes SendFile.
            PickFileCommand.SelectNotNull(filePath => string.IsNullOrEmpty(filePath) ? null : filePath)
                .InvokeCommand(ViewModel.SendFile)
                .DisposeWith(subscription);
            // Messages are sorted by Id before ChatAdapter applies the changes to
            // RedChatComponent; the empty Subscribe only keeps the pipeline running.
            ViewModel.MessagesCache
                .Connect()
                .SortBy(msg => msg.Id)
                .Adapt(new ChatAdapter(RedChatComponent, localizationService, App.GetService<IAsserts>(), App.GetService<ILoggerFactory>()))
                .Subscribe()
                .DisposeWith(subscription);
            // SwitchMap drops the earlier timer when a new error arrives. The bar therefore closes
            // five seconds after the latest error: errors at 0s and 3s close it at 8s.
            ViewModel.ErrorsStream
                .SwitchMap(errorText =>
                {
                    InfoBar.Message = errorText;
                    InfoBar.IsOpen = true;
                    return Observable.Timer(TimeSpan.FromSeconds(5), schedulerProvider.Main)
                        .Do(_ => InfoBar.IsOpen = false);
                })
                .Subscribe()
                .DisposeWith(subscription);
            RedChatComponent.InputTextStream
                .Subscribe(ViewModel.SetInputText)
                .DisposeWith(subscription);
        });
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // This runs before the parameter checks, so the chapter is cleaned even when no arguments
        // are given.
        _navigationService.CleanChapter(_wizardChapter);
        if (e.Parameter is null)
            return;
        if(ViewModel is null)
        {
            return;
        }
        // Parameters of any other type are ignored.
        if (e.Parameter is ChatMessagesPageArgs paramArg)
        {
            ViewModel.SetArguments(paramArg.ProfileGuid, paramArg.ChatId);
        }
    }

    private async void RedChatComponent_ReportMessageResult(object sender, MessageResultEventArgs e)
    {
        // Only MessageAction results reach the view model; other results do nothing.
        if (e.DataObjectResult is MessageAction messageAction && ViewModel is not null)
        {
            await ViewModel.PerformActionAsync(messageAction);
        }
    }

    private async Task<string> PickFileAsync()
    {
        var picker = new FileOpenPicker();
        // The "*" filter lets any file type be picked.
        picker.FileTypeFilter.Add("*");
        // The picker is tied to the main window's handle before it is shown, as desktop WinUI
        // pickers require.
        InitializeWithWindow.Initialize(picker, WindowExtensions.GetWindowHandle(App.MainWindow));
        var result = await picker.PickSingleFileAsync();
        return result?.Path;
    }

    private void TopPanel_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        if (ViewModel is null)
            return;
        if (ViewModel.OpenChatParticipants.CanExecute(null))
        {
            ViewModel.OpenChatParticipants.Execute(null);
        }
        // The press is marked handled even when the command cannot run, so it does not reach
        // parent elements.
        e.Handled = true;
    }

    private void ChatMenuButton_Click(object sender, RoutedEventArgs e)
    {
        // The chat menu is the context flyout of the ChatFlyoutMenu's presenter that holds this
        // button; a click opens it there too.
        var button = (FrameworkElement)sender;
        ((UIElement)Microsoft.UI.Xaml.Media.VisualTreeHelper.GetParent(button))?.ContextFlyout?.ShowAt(button);
    }

    private void ForwardMessageItem_Loaded(object sender, RoutedEventArgs e)
    {
        // The command is assigned again on every Loaded event of the item.
        if (sender is MenuFlyoutItem item && ViewModel is not null)
        {
            item.Command = ViewModel?.ForwardMessage;
        }
    }
}
