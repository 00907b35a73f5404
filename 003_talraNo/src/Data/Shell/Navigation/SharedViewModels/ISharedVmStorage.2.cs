/*
 * Declares storage of shared view models by type; AssociateVm returns an association onto which
 * view types are chained with With.
 */
using ReactiveUI;

namespace _talraNo.Data.Shell.Navigation.SharedViewModels;

public interface ISharedVmStorage
{
    ISharedVmAssociation AssociateVm<TVm>() where TVm : class, IActivatableViewModel;
    TVm Get<TVm>() where TVm : class, IActivatableViewModel;
}
