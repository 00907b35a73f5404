using _talraNo.Controls;

namespace _talraNo.Data.FwProfiles;
public class ReactiveSelectFwProfileDialog : ReactiveContentDialog<SelectFwProfileDialogVm>
{
    public ReactiveSelectFwProfileDialog() : base(null)
    {
    }
}
