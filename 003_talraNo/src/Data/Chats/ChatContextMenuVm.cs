/*
 * Builds the chat entries of a contact's context menu for the active profile and exposes them as
 * bindable properties. The constructor composes one stream from the active profile guid, the
 * profile's chat-allowed flag, its provider list and the incoming contact source. GetChatMenuItems
 * turns each source into menu items. The properties are fed only while the view model is
 * activated.
 */
using _talraNo.Behaviors;
using _talraNo.Convertors;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace _talraNo.Data.Chats;

public class ChatContextMenuVm : ReactiveObject, IActivatableViewModel
{
    public ChatContextMenuVm(ILocalizationService localizationService, IProfileRegistry profileRegistry, IChatService chatService, IObservable<ChatContextCommunicationSource> sourceStream)
    {
        // Replay(1).RefCount() lets the four bindings below share one upstream subscription, and
        // late subscribers get the latest list at once.
        var chatCommunicationItemsStream = profileRegistry.GetActiveProfileGuidStream()
           .SwitchMap(profileGuid =>
           {
               // With no active profile the menu is empty and the chat service is never queried.
               if (string.IsNullOrEmpty(profileGuid))
                   return Observable.Return<ImmutableList<DynamicMenuFlyoutItem>>(ImmutableList<DynamicMenuFlyoutItem>.Empty);

               // The provider list is reduced to a distinct bool and shared. Provider changes that
               // keep the count above zero therefore don't rebuild the items.
               var hasProvidersStream = chatService.GetChatProvidersStream(profileGuid)
                                        .Select(providers => providers.Count > 0)
                                        .DistinctUntilChanged()
                                        .Replay(1)
                                        .RefCount();
               return chatService.GetChatAllowedStream(profileGuid)
                   .SwitchMap(isEnabled =>
                   {
                       if (!isEnabled)
                           return Observable.Return<ImmutableList<DynamicMenuFlyoutItem>>(ImmutableList<DynamicMenuFlyoutItem>.Empty);

                       // CombineLatest emits only after both the source and the provider flag have
                       // produced a value. After that it recomputes on a change to either.
                       return sourceStream.CombineLatest(hasProvidersStream,
                                   (source, hasProviders) => GetChatMenuItems(profileGuid, localizationService, source, hasProviders));
                   });
           })
           .Replay(1).RefCount();


        // All bindings live only between activation and deactivation, when the subscriptions are
        // disposed.
        this.WhenActivated(subscriptions =>
        {
            // Ties disposal of the instance counter to the activation scope.
            _counter.DisposeWith(subscriptions);

            // Null when the list is empty, otherwise the CreateChatParameters of the first item.
            chatCommunicationItemsStream.Select(items => items.FirstOrDefault()?.DataContext)
             .ToPropertyEx(this, vm => vm.FirstChatMenuItemParameters)
             .DisposeWith(subscriptions);

            chatCommunicationItemsStream.ToPropertyEx(this, vm => vm.ChatMenuItems)
            .DisposeWith(subscriptions);

            // A count of 0 leaves both flags false, 1 sets only HasSingleNumberToChat, and 2 or
            // more sets only HasMultipleNumbersToChat.
            var ciListCount = chatCommunicationItemsStream.Select(ciList => ciList.Count).Replay(1).RefCount();

            ciListCount.Select(ciCount => ciCount == 1).ToPropertyEx(this, vm => vm.HasSingleNumberToChat)
                .DisposeWith(subscriptions);

            ciListCount.Select(ciCount => ciCount > 1).ToPropertyEx(this, vm => vm.HasMultipleNumbersToChat)
                .DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// Returns an empty list when source.IsMe is set. Otherwise it makes one item per communication
    /// item whose type passes IsChatNumber for hasProviders. For example, translation "Mobile" and
    /// number "123" give the text "Mobile: 123", with profile, value and type carried in the
    /// DataContext.
    /// </summary>
    public static ImmutableList<DynamicMenuFlyoutItem> GetChatMenuItems(string profileGuid, ILocalizationService localizationService,
        ChatContextCommunicationSource source, bool hasProviders)
    {
        if (source.IsMe)
            return ImmutableList<DynamicMenuFlyoutItem>.Empty;

        return source.ChatCommuncationItems
            .Where(cc => cc.Type.IsChatNumber(hasProviders))
            .Select(cci =>
            {
                var chatTypeTranslation = localizationService.GetString(TranslatorConvertor.GetId(cci.Type));

                return new DynamicMenuFlyoutItem
                {
                    Text = chatTypeTranslation + ": " + cci.Value.Number,
                    DataContext = new CreateChatParameters(profileGuid, cci.Value, cci.Type)
                };
            }).ToImmutableList();
    }

    public ViewModelActivator Activator { get; } = new();

    [ObservableAsProperty] public ImmutableList<DynamicMenuFlyoutItem>? ChatMenuItems { get; } = ImmutableList<DynamicMenuFlyoutItem>.Empty;

    [ObservableAsProperty] public object? FirstChatMenuItemParameters { get; }

    [ObservableAsProperty] public bool HasSingleNumberToChat { get; } = false;

    [ObservableAsProperty] public bool HasMultipleNumbersToChat { get; } = false;

    private readonly InstanceCounter<ChatContextMenuVm> _counter = new InstanceCounter<ChatContextMenuVm>();
}
