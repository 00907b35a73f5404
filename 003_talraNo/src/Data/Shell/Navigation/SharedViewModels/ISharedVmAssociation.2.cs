using ReactiveUI;

namespace _talraNo.Data.Shell.Navigation.SharedViewModels;

public interface ISharedVmAssociation
{
    /// <summary>
    /// Specify a view type to associate with the shared vm's interface
    /// </summary>
    /// <typeparam name="TView"></typeparam>
    /// <returns></returns>
    ISharedVmAssociation With<TView>() where TView : class, IActivatableView;
}
