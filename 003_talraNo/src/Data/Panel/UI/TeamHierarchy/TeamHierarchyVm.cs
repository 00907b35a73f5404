using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using DynamicData;
using DynamicData.Aggregation;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Behaviors;
using _talraNo.Data.Dialer;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Extensions.Helpers;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Panel.UI.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Telephony;

namespace _talraNo.Data.Panel.UI.TeamHierarchy;

public sealed class TeamHierarchyVm : BaseReactiveActivatableVm
{
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILocalizationService _localizationService;
    private readonly ILocalConnectionService _localConnectionService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IProfileSettingsService _profileSettingsService;
    private readonly IDialerModel _dialerModel;
    private readonly IPanelNavigationManager _panelNavigationManager;
    private readonly ExtensionsItemSource _extensionsItemSource;
    private readonly ReadOnlyObservableCollection<ExtensionItem> _extensionItems;
    private readonly IObservable<IChangeSet<ExtensionItem, UniqueExtensionId>> _extensionItemSourceStream;
    private const int DefaultPagingOffset = 100;
    
    public ReadOnlyObservableCollection<ExtensionItem> ExtensionItems => _extensionItems;

    public IObservable<string> ErrorMessageStream => _errorMessageSubject;

    private readonly VirtualRequest _noPagingVirtualRequest = new (0, 20000);
    private readonly Subject<string> _errorMessageSubject = new ();

    [ObservableAsProperty] public TeamHierarchyItemStyleType ItemStyleType { get; }
    [ObservableAsProperty] public bool UseCompactItems { get; }
    [ObservableAsProperty] public bool AllowShowMore { get; }
    
    public TeamContextMenuVm TeamContextMenuVm { get; }
    public ExtensionControlVm ExtensionControlVm { get; }
    public ExtensionActionsVm ExtensionActionsVm { get; }
    public ExtensionFilterVm ExtensionFilterVm { get; }
    
    public ICommand DropDataCommand { get; }
    public ICommand OpenContactCard { get; }
    public ReactiveCommand<Unit, Unit> LoadMore { get; }
    
    public TeamHierarchyVm(
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        IAsserts asserts,
        ILocalizationService localizationService,
        ISettingsService settingsService,
        ILocalConnectionService localConnectionService,
        IProfileRegistry profileRegistry,
        IProfileSettingsService profileSettingsService,
        IDialerModel dialerModel,
        INavigationService navigationService,
        IPanelNavigationManager panelNavigationManager,
        ExtensionsItemSource extensionsItemSource,
        ExtensionControlVm extensionControlVm,
        ExtensionActionsVm extensionActionsVm,
        GroupFilterItemSource groupFilterItemSource,
        TeamContextMenuVm teamContextMenuVm) : base(schedulerProvider, loggerFactory.Get<TeamHierarchyVm>(), asserts)
    {
        this.InitInstanceCounter<TeamHierarchyVm>(this);
        
        _logger = loggerFactory.Get<TeamHierarchyVm>();
        _localizationService = localizationService;
        _schedulerProvider = schedulerProvider;
        _localConnectionService = localConnectionService;
        _profileRegistry = profileRegistry;
        _profileSettingsService = profileSettingsService;
        _extensionsItemSource = extensionsItemSource;
        _dialerModel = dialerModel;
        _panelNavigationManager = panelNavigationManager;
        
        TeamContextMenuVm = teamContextMenuVm;
        ExtensionControlVm = extensionControlVm;
        ExtensionActionsVm = extensionActionsVm;
        ExtensionFilterVm = new ExtensionFilterVm(
            loggerFactory,
            schedulerProvider,
            settingsService,
            profileRegistry,
            profileSettingsService,
            asserts,
            groupFilterItemSource,
            ProfileSettingsRegistry.TeamHierarchyFilter);
        
        DropDataCommand = GetDropDataCommand();
        
        LoadMore = ReactiveCommand.Create<Unit, Unit>(
            _ => Unit.Default,
            outputScheduler: null);
        
        OpenContactCard = ReactiveCommand.Create<ExtensionItem>(
            item => navigationService.NavigateToContactPage(item.CreateFakeContact()),
            outputScheduler: null);

        // The filter is only re-emitted when the comparer changes so a new sort order rebuilds the
        // source, while the comparer itself is applied later by SortAndVirtualize. AutoRefresh on
        // FilterInfo re-runs the filter for an item whose filter data changes without the item
        // being replaced.
        _extensionItemSourceStream = ExtensionFilterVm
            .GetFilterStream()
            .CombineLatest(_extensionsItemSource.GetComparerStream(), (filterStream, _) => filterStream)
            .Select(filter => _extensionsItemSource
                .ItemSource
                .Connect()
                .AutoRefresh(item => item.FilterInfo)
                .Filter(filter))
            .SwitchChangeSet()
            .ObserveOn(_schedulerProvider.Main)
            .Replay(1)
            .RefCount();
        
        var extensionItemsBindingStream = GetExtensionItemSourceChangeSetStream()
            .Bind(out _extensionItems);
        
        // The displayed count is read from the bound collection on each change rather than from
        // the request, because the virtual window may ask for more rows than exist.
        var totalDisplayedExtensionsCountStream = Observable
            .FromEventPattern<
                NotifyCollectionChangedEventHandler,
                NotifyCollectionChangedEventArgs>(
                h => ((INotifyCollectionChanged)_extensionItems).CollectionChanged += h,
                h => ((INotifyCollectionChanged)_extensionItems).CollectionChanged -= h)
            .Select(collectionChanged => ((ReadOnlyObservableCollection<ExtensionItem>)collectionChanged.Sender).Count)
            .DistinctUntilChanged();

        this.CoActivate(ExtensionControlVm, ExtensionActionsVm);
        
        // The bindings and properties live only while the view is active. The filter view model is
        // activated here because this class creates and owns it.
        this.WhenActivated(subscriptions =>
        {
            extensionItemsBindingStream
                .Subscribe()
                .DisposeWith(subscriptions);

            // AllowShowMore is true only while the filtered total is larger than the number of
            // rows bound. For example, 250 matches with a window of 200 gives true, and once the
            // window reaches 300 it gives false.
            _extensionItemSourceStream
                .ForAggregation()
                .Count()
                .CombineLatest(
                    totalDisplayedExtensionsCountStream,
                    (totalCount, displayedCount) => totalCount > displayedCount)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.AllowShowMore)
                .DisposeWith(subscriptions);
            
            GetTeamHierarchyItemStyleTypeStream()
                .ToPropertyEx(this, vm => vm.ItemStyleType)
                .DisposeWith(subscriptions);
            
            ExtensionFilterVm
                .Activate()
                .DisposeWith(subscriptions);
        });
    }

    private IObservable<IChangeSet<ExtensionItem, UniqueExtensionId, VirtualContext<ExtensionItem>>> GetExtensionItemSourceChangeSetStream()
    {
        // SwitchMap drops the previous LoadMore subscription whenever the selected navigation item
        // changes, so presses made in one view never enlarge the window of the next.
        var virtualRequestStream = _panelNavigationManager
            .SelectedNavigationItemStream
            .WhereNotNull()
            .Select(static value => value.Destination is PanelNavigationDestination.SpecificQueue or PanelNavigationDestination.Team)
            .SwitchMap(usePaging => usePaging
                ? LoadMore
                    .StartWith(Unit.Default)
                    .Scan(0, (chunkSize, _) => chunkSize += DefaultPagingOffset)
                    .Select(chunkSize => new VirtualRequest(0, chunkSize))
                : Observable.Return(_noPagingVirtualRequest));

        // The reset threshold equals the page size, so a change set of 100 or more rows is sent as
        // a reset rather than as single moves.
        return _extensionItemSourceStream
            .SortAndVirtualize(_extensionsItemSource.GetComparerStream(), virtualRequestStream, new()
            {
                InitialCapacity = DefaultPagingOffset,
                ResetThreshold = DefaultPagingOffset,
                UseBinarySearch = true
            })
            .ObserveOn(_schedulerProvider.Main);
    }

    private IObservable<TeamHierarchyItemStyleType> GetTeamHierarchyItemStyleTypeStream()
    {
        var showExpandedViewStream = _panelNavigationManager
            .SelectedNavigationItemStream
            .WhereNotNull()
            .Select(static value => value.Destination is not (PanelNavigationDestination.SpecificQueue or PanelNavigationDestination.Team));

        var useCompactItemsStream = _profileRegistry
            .GetActiveProfileGuidStream()
            .SwitchMap(currentProfileGuid => currentProfileGuid == null
                ? Observable.Return(false)
                : _profileSettingsService.Load(currentProfileGuid, ProfileSettingsRegistry.UseCompactItems));
        
        // Queue and Team get the All styles and every other destination gets the Queue styles,
        // which is the reverse of what the names suggest, so keep this mapping as it stands when
        // changing the enum. No style is emitted until a navigation item has been selected.
        return showExpandedViewStream
            .CombineLatest(useCompactItemsStream, (showExpandedView, useCompactItems) => !showExpandedView
                ? useCompactItems ? TeamHierarchyItemStyleType.AllCompact : TeamHierarchyItemStyleType.AllDefault
                : useCompactItems ? TeamHierarchyItemStyleType.QueueCompact : TeamHierarchyItemStyleType.QueueDefault)
            .ObserveOn(_schedulerProvider.Main)
            .Replay(1)
            .RefCount();
    }
    
    private ReactiveCommand<DataGridConsumerBehaviorResult, Unit> GetDropDataCommand() => ReactiveCommand.CreateFromObservable(
        (DataGridConsumerBehaviorResult droppedDataPayload) =>
        {
            // Drops onto anything that is not an extension row, or payloads that are not a
            // DragAndDropAction, complete at once with no effect.
            if (droppedDataPayload.RowContext is ExtensionItem { } targetExtensionItem &&
                droppedDataPayload.DroppedData is DragAndDropAction dragAndDropAction)
            {
                return dragAndDropAction.HandleActiveCallDropAction(
                        targetExtensionItem.Number,
                        _logger,
                        _localConnectionService,
                        _dialerModel)
                    .ObserveOn(_schedulerProvider.Main)
                    .OnErrorComplete(ex =>
                    {
                        _logger.Error(ex, "Drop operation failed for {Action}", dragAndDropAction.Actions);
                        _errorMessageSubject.OnNext(_localizationService.GetString("t_DropFailed/Text"));
                    });
            }

            return Observable.Return(Unit.Default);
        }
    );
}
