/*
 * Panel navigation state: an int-keyed cache of items and a stream of the selected item. SetValue
 * takes an item and returns a Unit observable.
 */
using System.Reactive;
using DynamicData;

namespace _talraNo.Data.Panel;

public interface IPanelNavigationManager
{
    IObservable<PanelNavigationItem> SelectedNavigationItemStream { get; }

    IObservableCache<PanelNavigationItem, int> NavigationItems { get; }

    IObservable<Unit> SetValue(PanelNavigationItem item);
}
