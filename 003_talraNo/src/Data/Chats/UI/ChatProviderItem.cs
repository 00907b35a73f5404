/*
 * Wraps a ChatProvider for display and resolves its logo through the avatars repository into a
 * local file URI exposed as IconPath. All subscriptions, including the instance counter, live in
 * one CompositeDisposable released by Dispose.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Chats.UI;

public sealed class ChatProviderItem : ReactiveObject, IDisposable {
    private readonly CompositeDisposable _subscriptions = new();
    private readonly InstanceCounter<ChatProviderItem> _instanceCounter = new();
    private readonly Uri defaultIconUrl;

    [Reactive] public ChatProvider Provider { get; set; }
    [ObservableAsProperty] public Uri? IconPath { get; }

    public ChatProviderItem(string profileGuid, ChatProvider provider, IAvatarsRepository avatarsRepository) {
        _instanceCounter.DisposeWith(_subscriptions);

        Provider = provider;

        // Each distinct IconUrl starts a new avatar lookup and cancels the previous one. An empty
        // path gives a null IconPath. With deferSubscription the lookup starts when IconPath is
        // first read.
        this
            .WhenValueChanged(item => item.Provider, true)
            .Select(a => a?.IconUrl)
            .DistinctUntilChanged()
            .SwitchMap(iconUrl => avatarsRepository.GetAvatar(profileGuid, provider.LogoUrl.ToUri(UriKind.RelativeOrAbsolute), true, $"provider-logo-{provider.Name}.png", false))
            .Select(filePath => string.IsNullOrEmpty(filePath) ? null : filePath.ToUri(UriKind.RelativeOrAbsolute))
            .ToPropertyEx(this, vm => vm.IconPath, deferSubscription: true)
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Ends the icon lookup and the instance counter.
    /// </summary>
    public void Dispose() {
        _subscriptions.Dispose();
    }
}
