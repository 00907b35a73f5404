/*
 * Fluent builder: With<TView> returns the association, so calls can chain.
 */
using ReactiveUI;

namespace _talraNo.Data.Shell.Navigation.SharedViewModels;

public interface ISharedVmAssociation
{
    ISharedVmAssociation With<TView>()
        where TView : class, IActivatableView;
}
