using DynamicData;

namespace _talraNo.Data.Panel;

/// <summary>
/// The selected navigation item drives filtering of the panel's connections, as SetValue describes.
/// </summary>
public interface IPanelNavigationManager
{
    /// <summary>
    /// used on the navigation items (including search filtering).
    /// When this emits on the panel-side
    /// the connections are updated downstream anyway, as the ItemsStream was used
    /// with the selected navigation items used to filter it.
    ///
    /// so downstream connections go straight through to the update step
    /// triggering the observable ui collection to be updated
    /// so that +a+ elements are added
    /// + crossed off connections remain but are flagged as removed by the +a+ update step
    /// + non-crossed off connections are updated downstream
    // + various fields in ui elements might be updated downstream (e.g. call date, redirect number display)
    /// </summary>
    IObservable<Unit> SetValue(PanelNavigationItem item);

    IObservable<PanelNavigationItem> SelectedNavigationItemStream { get; }

    /// <summary>
    /// Keyed by int. The selection is reported separately through SelectedNavigationItemStream.
    /// </summary>
    IObservableCache<PanelNavigationItem, int> NavigationItems { get; }
}
