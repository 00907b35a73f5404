/*
 * Untyped observable collection that raises change notifications when edited.
 */
using System.Collections.ObjectModel;

namespace _talraNo.Helpers;

class XamlObjectList : ObservableCollection<object>
{
}
