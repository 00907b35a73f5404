using _talraNo.Controls;
using _talraNo.DataModels.PhoneSystem.Groups;
using _talraNo.Models.PhoneSystem;

namespace _talraNo.Data.FwProfiles;

/// <summary>
/// Value equality: two options with the same Name and Type compare equal.
/// </summary>
public sealed record FwProfileOption(string Name, FwProfileType Type);

public sealed record GroupPermission(int GroupId, bool CanSetStatus, bool CanEditStatus);

public class ReactiveSelectFwProfileDialog : ReactiveContentDialog<SelectFwProfileDialogVm>
{
    public ReactiveSelectFwProfileDialog() : base(null)
    {
    }
}
