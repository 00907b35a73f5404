using _talraNo.Controls;
using _talraNo.Data.Util;

namespace _talraNo.Data.FwProfiles;

public sealed record FwProfile(int Id, FwProfileType Type, bool IsSelected, string Name, string StatusMessage)
{
    /// <summary>
    /// The profile's name, followed by its status message when it has one.
    /// </summary>
    public string GetNameWithStatus() => StatusMessage.IsNotEmpty() ? $"{Name} ({StatusMessage})" : Name;
}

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