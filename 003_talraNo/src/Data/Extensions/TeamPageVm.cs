/*
 * View model for the team page. It exposes the extension list and the group filter list from the
 * two item sources, plus commands that open the dialer, launch email, change favorites and create
 * chats. While the page is active, search text is forwarded to the extension source. For each
 * saved filter id, the selected filter and the filter list are watched together, and
 * HandleFilterChange restores the saved selection once, then keeps the selection matched to
 * refreshed lists. A settled selection is applied to the extension source and saved through
 * GroupFilterItemSource.SaveFilter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.Chats;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Extensions;

public class TeamPageVm : ReactiveObject, IActivatableViewModel
{
    private readonly ExtensionsItemSource extensionItemSource;
    private readonly GroupFilterItemSource groupFilterItemSource;

    // The filtered extension list
    public ReadOnlyObservableCollection<ExtensionItem> ItemSource { get; }

    [Reactive] public string SearchText { get; set; } = string.Empty;

    // The list of filters for combobox
    public ReadOnlyObservableCollection<GroupFilterItem> FilterItemSource { get; }

    /// <summary>
    /// Bound to the combobox; HandleFilterChange also sets it, which raises the WhenAnyValue
    /// pipeline again.
    /// </summary>
    [Reactive] public GroupFilterItem GroupFilter { get; set; }

    // Return command with dialer number as param
    public ICommand MakeCall { get; }
    public ICommand CreateChat { get; }
    public ICommand SendEmail { get; }
    public ICommand AddToFavorites { get; }
    public ICommand RemoveFromFavorites { get; }
    public ICommand LeaveVoicemail { get; }
    public ViewModelActivator Activator { get; } = new();

    public TeamPageVm(ExtensionsItemSource extensionItemSource,
                      GroupFilterItemSource groupFilterItemSource,
                      IExtensionsService extensionService,
                      IAppLauncher appLauncher,
                      INavigationService navService,
                      ILoggerFactory loggerFactory,
                      ICreateChatService createChatService)
    {
        var log = loggerFactory.Get<TeamPageVm>();

        this.extensionItemSource = extensionItemSource;
        this.groupFilterItemSource = groupFilterItemSource;
        ItemSource = extensionItemSource.Items;
        FilterItemSource = groupFilterItemSource.Items;

        this.WhenActivated(subscriptions =>
        {
            this.WhenValueChanged(vm => vm.SearchText)
                .Subscribe(extensionItemSource.SetSearchText)
                .DisposeWith(subscriptions);

            // Each new saved id restarts the inner pipeline with a new flag set to false, so the
            // restore step runs again after a profile change.
            groupFilterItemSource.SavedFilterIdStream.SwitchMap(savedFilterId =>
            {
                bool filterIsInitited = false;

                // WhenAnyValue emits the current pair right away, then again whenever either value
                // changes.
                return this.WhenAnyValue(vm => vm.GroupFilter,
                                         vm => vm.FilterItemSource)
                           .Do(idx2filters =>
                           {
                               (var selectedFilter, var filters) = idx2filters;

                               HandleFilterChange(savedFilterId, selectedFilter, filters, ref filterIsInitited);
                           });
            }).Subscribe().DisposeWith(subscriptions);
        });

        // The parameter is a tuple of number and display name, passed unchanged to the dialer.
        MakeCall = ReactiveCommand.Create<(string number, string name)>(numberAndName =>
        {
            var (number, name) = numberAndName;
            navService.NavigateToDialer(number, name);
        });

        SendEmail = ReactiveCommand.CreateFromTask<string>(appLauncher.LaunchEmailClientAsync);

        // Both favorites commands call MarkAsFavorite with the item's profile GUID and number;
        // true adds and false removes.
        AddToFavorites = ReactiveCommand.CreateFromObservable<ExtensionItem, Unit>(extItem => extensionService.MarkAsFavorite(extItem.ProfileGuid, extItem.Number, true));

        RemoveFromFavorites = ReactiveCommand.CreateFromObservable<ExtensionItem, Unit>(extItem => extensionService.MarkAsFavorite(extItem.ProfileGuid, extItem.Number, false));

        LeaveVoicemail = ReactiveCommand.Create<ExtensionItem>(ext => navService.NavigateToDialer(ext.Number, ext.Name, voiceMail: true));

        // Failures are logged and the observable completes, so a failed chat creation ends without
        // an error.
        CreateChat = ReactiveCommand.CreateFromObservable<CreateChatParameters, Unit>(commandParameters => createChatService.CreateChat(commandParameters)
                                                                                                                             .OnErrorComplete(e => log.Error(e, "Failed to create a chat conversation")));
    }

    /// <summary>
    /// Selection changes are made in two passes. For example, saved id X is in the list and nothing
    /// is selected: the first pass sets GroupFilter to X and returns. That assignment re-enters
    /// with the flag already true, finds X again with the same id as GroupFilter, and falls through
    /// to apply and save it.
    /// </summary>
    private void HandleFilterChange(GroupFilterId savedFilterId, GroupFilterItem selectedFilter, IReadOnlyList<GroupFilterItem> filters, ref bool filterIsInitited)
    {
        // select previously selected filter (if was) on init
        if(!filterIsInitited)
        {
            filterIsInitited = true;

            // find the filter that matches the loaded settings
            var storedFilter = filters.FirstOrDefault(filter => filter.FilterId == savedFilterId);
            // This also matches when both are null, for example when the list is still empty at
            // start. GroupFilter then stays null until the next list arrives, which takes the else
            // branch and picks filters[0].
            if(storedFilter?.FilterId == selectedFilter?.FilterId)
            {
                GroupFilter = storedFilter;
                return;
            }

            // otherwise just apply the "deserialized" saved filter or select the first one
            selectedFilter = storedFilter;
        }
        else
        {
            // select (update) the same filter as it was before the update
            selectedFilter = filters.FirstOrDefault(filter => filter.FilterId == selectedFilter?.FilterId);
        }

        if(selectedFilter != null)
        {
            // filter found
            if(selectedFilter.FilterId != GroupFilter?.FilterId)
            {
                // selectedFilter has an updated FilterId
                GroupFilter = selectedFilter; // update the combobox
                return;
            }
        }
        else
        {
            // filter not found - select the other filter
            if(filters.IsNotEmpty()) // but only if such filter exists
            {
                GroupFilter = filters[0]; // update the combobox
                return;
            }
        }

        // reset the filter
        if(selectedFilter != null)
        {
            extensionItemSource.SetGroupFilter(selectedFilter);

            // Save the filter settings
            if(selectedFilter != null)
            {
                groupFilterItemSource.SaveFilter(selectedFilter.FilterId);
            }
        }
    }
}
