using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using _talraNo.Controls.Selectors;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using Unit = System.Reactive.Unit;

namespace _talraNo.Data.CallForwarding.UI;

using CombinedEditFwSelector = DynamicSelectorVm<CombinedEditFwItem>;

/// <summary>
/// Input to the page; the selected option starts from CurrentFwProfile until the user picks
/// another.
/// </summary>
public record CombinedEditCallFwPageVmArgs(string ProfileGuid, string Extension, FwProfileType CurrentFwProfile);

public sealed class CombinedEditFwItem : DynamicSelectorItem
{
    public CombinedEditFwItem(FwProfileOption option, bool isSelected) : base(option.Name, isSelected)
    {
        FwProfileType = option.Type;
    }

    public FwProfileType FwProfileType { get; }
}

/// <summary>
/// Only the optional selector items are numbered lines here; the item is marked selected when its
/// Type matches the latest chosen type.
/// </summary>
[SuppressMessage("ReSharper", "RedundantNameQualifier")]
public class CombinedEditCallFwPageVm : BaseReactiveActivatableVm
{
    private readonly CallForwardingStatusSettingsArgs _navArg;
    /// <summary>
    /// Starts with a value so options load as soon as Args is set; each new value re-requests the
    /// options stream and drops the old one.
    /// </summary>
    private readonly BehaviorSubject<Unit> _forceUpdateProfilesSubj = new(Unit.Default);

    public CombinedEditCallFwPageVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        IFwProfilesService fwProfilesService
    ) : base(schedulerProvider, loggerFactory.Get<CombinedEditCallFwPageVm>(), asserts)
    {
        this.InitInstanceCounter(this);
        DynamicSelector = new(schedulerProvider, asserts);
        // All streams live only while the page is active and are disposed on deactivation.
        this.WhenActivated(
            subscriptions =>
            {
                var selectedItemStream = DynamicSelector.GetSelectedItemStream(false);
                // Selection changes that keep the same FwProfileType do not rebuild the item list.
                var selectedTypeStream = selectedItemStream.Select(item => item.FwProfileType)
                    .DistinctUntilChanged();
                // A new Args value switches to a fresh pipeline built from its profile and
                // extension, dropping the old one; a null Args is ignored.
                var selectorItemsStream = this
                    .WhenValueChanged(vm => vm.Args)
                    .WhereNotNull()
                    .SwitchMap(
                        args => Observable.CombineLatest(
                            // combine latest options stream with latest FwProfileType
                            _forceUpdateProfilesSubj.SwitchMap(
                                _ => fwProfilesService.GetFwOptionsStream(
                                    args.ProfileGuid,
                                    args.Extension,
                                    true,
                                    Logger
                                )
                            ),
                            selectedTypeStream.StartWith(args.CurrentFwProfile)
                                .DistinctUntilChanged()
                                .Throttle(
                                    TimeSpan.FromMilliseconds(100),
                                    schedulerProvider.Main,
                                    false
                                ),
                            (options, type) => options.Select(
                                option => new CombinedEditFwItem(
                                    option,
                                    option.Type == type
                                )
                            ).ToImmutableList()
                        )
                    );

                // link vm-s
                DynamicSelector.Activate(
                    selectorItemsStream,
                    comparer: OrderedComparer<CombinedEditFwItem>.OrderBy(item => item.FwProfileType)
                ).DisposeWith(subscriptions);

                // make nav args from shared args by replacing fw type with new value
                DynamicSelector.GetSelectedItemStream(true)
                    .Throttle(TimeSpan.FromMilliseconds(100), schedulerProvider.Main, false)
                    .DistinctUntilChanged()
                    .SelectNotNull(selected => selected == null || Args == null
                        ? null
                        : new CallForwardingStatusSettingsArgs(Args.ProfileGuid, Args.Extension, selected.FwProfileType)
                    )
                    .ToPropertySollavex(this, vm => vm.NavArg)
                    .DisposeWith(subscriptions);
            }
        );
    }

    public CombinedEditFwSelector DynamicSelector { get; }

    [Reactive]
    public CombinedEditCallFwPageVmArgs? Args { get; set; }

    /// <summary>
    /// Set only from the stream in WhenActivated, so it stays null until the page is active and a
    /// selection exists.
    /// </summary>
    [ObservableAsProperty]
    public CallForwardingStatusSettingsArgs? NavArg => _navArg!;

    /// <summary>
    /// Re-fetches the options for the current Args while keeping the current selection type.
    /// </summary>
    public void UpdateFwProfileNames() => _forceUpdateProfilesSubj.OnNext(Unit.Default);
}
