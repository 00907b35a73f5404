using System;
using _talraNo.Data.Util;

namespace _talraNo.Behaviors.DynamicMenu
{
    /// <summary>
    /// Supplies menu items as a stream, so the menu can change while it is shown.
    /// </summary>
    public interface IDynamicMenuItemsSource
    {
        IObservable<ReadOnlyList<DynamicMenuItem>> GetItemsStream();
    }
}
