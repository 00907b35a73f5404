/*
 * Content dialog specialised to a NumberSelectorVm view model, adding no behaviour.
 */
using _talraNo.Controls;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Panel.UI;

public class ReactiveNumberSelectDialog : ReactiveContentDialog<NumberSelectorVm>
{
    public ReactiveNumberSelectDialog() : base(null)
    {
    }
}
