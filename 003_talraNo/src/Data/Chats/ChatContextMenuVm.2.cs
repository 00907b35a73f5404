/*
 * Builds the chat entries of a contact context menu from the active profile, a stream of
 * communication sources and whether that profile has any chat providers. The constructor builds
 * two shared streams keyed on the active profile guid. SwitchMap drops the previous profile's
 * inner subscription whenever the guid changes. When the view model is activated, the item list is
 * projected into four output properties. The static GetChatMenuItems does the actual list building
 * from one source snapshot.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Behaviors;
using _talraNo.Convertors;
using _talraNo.Data.Contacts;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using static _talraNo.Data.Contacts.ContactsExtensions;

namespace _talraNo.Data.Chats;

public class ChatContextMenuVm : ReactiveObject, IActivatableViewModel
{

    public ViewModelActivator Activator { get; } = new ViewModelActivator();

    private readonly ImmutableList<DynamicMenuFlyoutItem> _chatMenuItems = ImmutableList<DynamicMenuFlyoutItem>.Empty;
    [ObservableAsProperty]
    public ImmutableList<DynamicMenuFlyoutItem> ChatMenuItems { get; }

    [ObservableAsProperty]
    public object FirstChatMenuItemParameters { get; }

    [ObservableAsProperty]
    public bool HasSingleNumberToChat { get; }

    [ObservableAsProperty]
    public bool HasMultipleNumbersToChat { get; }

    public ChatContextMenuVm(
        ILocalizationService localizationService,
        IProfileRegistry profileRegistry,
        IChatService chatService,
        IObservable<ChatContextCommunicationSource> sourceStream)
    {
        // Emits true while the active profile has at least one chat provider, and false for a null
        // or empty guid. DistinctUntilChanged drops repeated values, and Replay(1).RefCount shares
        // one upstream subscription while replaying the latest flag to late subscribers.
        var hasProvidersStream = profileRegistry
            .GetActiveProfileStreamGuid()
            .SwitchMap(profileGuid =>
            {
                if (string.IsNullOrEmpty(profileGuid))
                    return Observable.Return(false);

                return chatService
                    .GetChatProvidersStream(profileGuid)
                    .Select(providers => providers.Count > 0);
            })
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        // Rebuilt whenever the source or the provider flag changes. Because of CombineLatest,
        // nothing is emitted until both have produced a value.
        var chatCommunicationItemsStream = profileRegistry
            .GetActiveProfileStreamGuid()
            .SwitchMap(profileGuid => {
                if (string.IsNullOrEmpty(profileGuid))
                    return Observable.Return(ImmutableList<DynamicMenuFlyoutItem>.Empty);

                return sourceStream
                    .CombineLatest(
                        hasProvidersStream,
                        (source, hasProviders) => GetChatMenuItems(profileGuid, localizationService, source, hasProviders));
            })
            .Replay(1)
            .RefCount();

        // These property bindings exist only while the view is active and are disposed together on
        // deactivation.
        this.WhenActivated(subscriptions =>
        {
            chatCommunicationItemsStream
                .Select(items => items.FirstOrDefault()?.DataContext)
                .ToPropertyEx(this, vm => vm.FirstChatMenuItemParameters)
                .DisposeWith(subscriptions);

            chatCommunicationItemsStream
                .ToPropertyEx(this, vm => vm.ChatMenuItems)
                .DisposeWith(subscriptions);

            // Shared so that both flag properties read one count subscription.
            var chatMenuItemsCountStream = chatCommunicationItemsStream
                .Select(ciList => ciList.Count)
                .Replay(1)
                .RefCount();

            // For example, a count of 0 leaves both flags false, 1 sets only this one, and 3 sets
            // only HasMultipleNumbersToChat.
            chatMenuItemsCountStream
                .Select(ciCount => ciCount == 1)
                .ToPropertyEx(this, vm => vm.HasSingleNumberToChat)
                .DisposeWith(subscriptions);

            chatMenuItemsCountStream
                .Select(ciCount => ciCount > 1)
                .ToPropertyEx(this, vm => vm.HasMultipleNumbersToChat)
                .DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// Returns an empty list for the user's own source. Otherwise it keeps each communication item
    /// whose type passes IsChatNumber for the given provider flag. Each kept item gets a label made
    /// of the localized type name, ": " and the number, and carries its profile, value and type as
    /// DataContext.
    /// </summary>
    public static ImmutableList<DynamicMenuFlyoutItem> GetChatMenuItems(string profileGuid, ILocalizationService localizationService, ChatContextCommunicationSource source, bool hasProviders)
    {
        if (source.IsMe)
            return ImmutableList<DynamicMenuFlyoutItem>.Empty;

        return source.ChatCommuncationItems
            .Where(cc => cc.Type.IsChatNumber(hasProviders))
            .Select(cci =>
            {
                var translationKey = TranslatorConvertor.GetId(cci.Type);
                return new DynamicMenuFlyoutItem()
                {
                    Text = localizationService.GetString(translationKey) + ": " + cci.Value.Number,
                    DataContext = new CreateChatParameters(profileGuid, cci.Value, cci.Type)
                };
            })
            .ToImmutableList();
    }
}
