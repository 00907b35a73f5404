using ReactiveUI;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// Gives this control the EditUserPictureVm view model type for ReactiveUI view binding.
/// </summary>
public class EditContactPictureReactive : ReactiveUserControl<EditUserPictureVm>
{
}
