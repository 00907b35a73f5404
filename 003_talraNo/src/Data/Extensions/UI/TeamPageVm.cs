using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Extensions.UI;

public sealed class TeamPageVm : BaseReactiveActivatableVm
{
    /// <summary>
    /// Used both as the initial capacity of the bound collection and as the reset threshold: a
    /// change set with this many changes or more rebuilds the list instead of applying changes one
    /// by one.
    /// </summary>
    private const int ChangeCountThreshold = 100;

    private readonly ReadOnlyObservableCollection<ExtensionItem> _extensionItems;
    public ReadOnlyObservableCollection<ExtensionItem> ExtensionItems => _extensionItems;

    public TeamContextMenuVm TeamContextMenuVm { get; }
    public ActiveCallActionsVm CallActionsVm { get; }
    public ExtensionControlVm ExtControlVm { get; }
    public ExtensionActionsVm ExtensionActionsVm { get; }
    public ExtensionFilterVm ExtensionFilterVm { get; }
    public ActiveCallsVM ActiveCallsVM { get; }

    public ReactiveCommand<ExtensionItem, Unit> OpenContactCard { get; }

    public TeamPageVm(
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        ISettingsService settingsService,
        IProfileRegistry profileRegistry,
        IProfileSettingsService profileSettingsService,
        INavigationService navigationService,
        IAsserts asserts,
        ExtensionsItemSource extensionsItemSource,
        GroupFilterItemSource groupFiltersItemSource,
        TeamContextMenuVm teamContextMenuVm,
        ActiveCallActionsVm activeCallActionsVm,
        ExtensionControlVm extensionControlVm,
        ExtensionActionsVm extensionActionsVm,
        ActiveCallsVM activeCallsVM
    ) : base(schedulerProvider, loggerFactory.Get<TeamPageVm>(), asserts)
    {
        this.InitInstanceCounter(this);

        ActiveCallsVM = activeCallsVM;
        TeamContextMenuVm = teamContextMenuVm;
        CallActionsVm = activeCallActionsVm;
        ExtControlVm = extensionControlVm;
        ExtensionActionsVm = extensionActionsVm;

        ExtensionFilterVm = new ExtensionFilterVm(
            loggerFactory,
            schedulerProvider,
            settingsService,
            profileRegistry,
            profileSettingsService,
            asserts,
            groupFiltersItemSource,
            ProfileSettingsRegistry.TeamsFilter);

        OpenContactCard = ReactiveCommand.Create<ExtensionItem>(item =>
        {
            navigationService.NavigateToContactPage(item.CreateFakeContact());
        });

        // Each new filter replaces the previous filtered stream through SwitchChangeSet, so only
        // the latest filter is applied to the items.
        var extensionItemSourceStream = ExtensionFilterVm.GetFilterStream()
            .Select(filter => extensionsItemSource.ItemSource.Connect()
                .AutoRefresh(item => item.FilterInfo)
                .Filter(filter, suppressEmptyChangeSets: true))
            .SwitchChangeSet()
            .ObserveOn(schedulerProvider.Main)
            .SortAndBind(out _extensionItems, extensionsItemSource.GetComparerStream(), new()
            {
                InitialCapacity = ChangeCountThreshold,
                ResetThreshold = ChangeCountThreshold
            });

        // These child view models are activated and deactivated together with this page.
        this.CoActivate(ExtControlVm, ActiveCallsVM, CallActionsVm, ExtensionActionsVm);
        this.WhenActivated(subscriptions =>
        {
            // The pipeline subscribes only while the page is active, and the subscription is
            // disposed on deactivation.
            extensionItemSourceStream.Subscribe().DisposeWith(subscriptions);
            ExtensionFilterVm.Activate().DisposeWith(subscriptions);
        });
    }
}
