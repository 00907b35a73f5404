/*
 * Mirrors the navigation manager's items into a sorted collection bound on the main scheduler, and
 * keeps the selection in sync in both directions while the view is active. A user's non-null
 * selection goes to the manager through SetValue. Each change to the item list reads the manager's
 * current selection once and binds it back to SelectedNavigationItem.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using _talraNo.Data.Util;
using static _talraNo.Data.Util.RxExtensions;

namespace _talraNo.Data.Panel.UI
{
    public class PanelFramePageVm : ReactiveObject, IActivatableViewModel
    {
        public ReadOnlyObservableCollection<PanelNavigationItem> NavigationItems => _navigationItems;

        private readonly ReadOnlyObservableCollection<PanelNavigationItem> _navigationItems;
        
        public string DisplayProperty { get; } = "Translation";
        
        [Reactive] public PanelNavigationItem SelectedNavigationItem { get; set; }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public PanelFramePageVm(IPanelNavigationManager panelNavigationManager, 
            ISchedulerProvider schedulerProvider, 
            ILoggerFactory loggerFactory)
        {
            loggerFactory.Get<PanelFramePageVm>();
            
             // Bind only fills _navigationItems while something is subscribed, and that happens
             // only inside WhenActivated. Replay(1).RefCount shares one upstream subscription and
             // replays the last change set to late subscribers.
             IObservable<IChangeSet<PanelNavigationItem, int>> itemsStream = panelNavigationManager.NavigationItems.Connect()
                 .SortBy(x => x.Sort)
                .ObserveOn(schedulerProvider.Main)
                .Bind(out _navigationItems)
                .Replay(1)
                .RefCount()
                ;
            this.WhenActivated((CompositeDisposable subscriptions) =>
            {
                // WhereNotNull keeps a cleared selection from reaching the manager.
                this.WhenValueChanged(vm => vm.SelectedNavigationItem)
                    .WhereNotNull()
                    .SwitchMap(value => panelNavigationManager.SetValue(value))
                    .Subscribe()
                    .DisposeWith(subscriptions);

                // Take(1) reads only the current selection per change set. The value written here
                // also fires the subscription above.
                itemsStream
                    .SwitchMap(collection => panelNavigationManager.SelectedNavigationItemStream.Take(1))
                    .ObserveOn(schedulerProvider.Main)
                    .BindTo(this, vm => vm.SelectedNavigationItem)
                    .DisposeWith(subscriptions);
            });
        }
    }
}
