/*
 * Per-item selection. IsSelected returns bool?, which leaves room for the Indeterminate state.
 */
namespace _talraNo.UI
{
    public interface ISelectionTracker<TItem>
    {
        bool? IsSelected(TItem item);

        void Select(TItem item);

        void Unselect(TItem item);

        void Indeterminate(TItem item);
    }
}
