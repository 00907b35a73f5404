using System.Reflection;
using _talraNo.Data.Chats;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using Xunit;

namespace talraNo.Tests.AppStart;

/// <summary>
/// App's NavigationService tells App's SharedVmStorage the page it navigated to, so leaving the open chat's
/// pages for the chat list drops the SelectedChatVm, and the next chat's page gets a new one instead of the one whose
/// stream ended. Frame and NavigationEventArgs are WinRT: the test enters OnNavigated at the part that takes the page.
/// </summary>
public sealed class SharedViewModelsNavigationTests
{
    // Stand-ins for ChatMessagesPage and ChatListPage: RegisterSharedViewModels (App.Windows.cs) names the XAML pages,
    // which build only on Windows, so the test associates its own views as it associates those.
    private sealed class MessagesPage : IActivatableView;
    private sealed class ListPage : IActivatableView;

    [Fact]
    public void GoingToTheChatListDropsTheSelectedChatAndTheNextChatGetsANewOne()
    {
        using var app = AppContainerTests.BuildFromApp();
        var storage = app.GetRequiredService<ISharedVmStorage>();
        storage.AssociateVm<SelectedChatVm>().With<MessagesPage>();
        var navigation = app.GetRequiredService<INavigationService>();
        var navigatedTo = typeof(NavigationService).GetMethod("OnNavigatedTo", BindingFlags.NonPublic | BindingFlags.Instance)!;
        void NavigateTo(object page) => navigatedTo.Invoke(navigation, new[] { page });

        NavigateTo(new MessagesPage());
        var first = storage.Get<SelectedChatVm>();
        var ended = false;
        first.Activator.Deactivated.Subscribe(_ => ended = true);
        NavigateTo(new MessagesPage());
        Assert.Same(first, storage.Get<SelectedChatVm>());

        NavigateTo(new ListPage());
        Assert.True(ended);
        NavigateTo(new MessagesPage());
        Assert.NotSame(first, storage.Get<SelectedChatVm>());
    }
}
