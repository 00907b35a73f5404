/*
 * AssociateVm starts a fluent view association; Get retrieves a view model by its type.
 */
using ReactiveUI;

namespace _talraNo.Data.Shell.Navigation.SharedViewModels;

public interface ISharedVmStorage
{
    ISharedVmAssociation AssociateVm<TVm>()
        where TVm : class, IActivatableViewModel;

    TVm Get<TVm>() where TVm : class, IActivatableViewModel;
}
