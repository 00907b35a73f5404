using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;

namespace _talraNo.Data.Shell.Navigation.SharedViewModels;

/// <summary>
/// Holds one instance of each shared view model for the views associated with it: Get makes it
/// from the container on first use and returns the same one after. Navigating to a view outside a
/// view model's association drops that instance, so the next Get makes a fresh one. What it makes
/// it activates, what it drops it deactivates.
/// </summary>
public class SharedVmStorage : ISharedVmStorage, ISharedViewModelContext
{
    private readonly IServiceProvider _services;
    private readonly Dictionary<Type, HashSet<Type>> _viewsByVm = new();
    private readonly Dictionary<Type, (object Vm, IDisposable Activation)> _instances = new();
    private Type? _currentView;

    public SharedVmStorage(IServiceProvider services)
    {
        _services = services;
    }

    public ISharedVmAssociation AssociateVm<TVm>() where TVm : class, IActivatableViewModel
    {
        lock (_instances)
        {
            if (!_viewsByVm.TryGetValue(typeof(TVm), out var views))
            {
                _viewsByVm[typeof(TVm)] = views = new HashSet<Type>();
            }
            return new Association(this, views);
        }
    }

    public TVm Get<TVm>() where TVm : class, IActivatableViewModel
    {
        lock (_instances)
        {
            if (!_instances.TryGetValue(typeof(TVm), out var made))
            {
                var vm = _services.GetRequiredService<TVm>();
                _instances[typeof(TVm)] = made = (vm, vm.Activator.Activate());
            }
            return (TVm)made.Vm;
        }
    }

    /// <summary>
    /// The shared view model of the first association that holds the current view, if made yet.
    /// </summary>
    public object? GetViewModel()
    {
        lock (_instances)
        {
            return _viewsByVm
                .Where(pair => _currentView != null && pair.Value.Contains(_currentView))
                .Select(pair => _instances.GetValueOrDefault(pair.Key).Vm)
                .FirstOrDefault(vm => vm != null);
        }
    }

    public void OnNavigateToView(object view)
    {
        lock (_instances)
        {
            _currentView = view.GetType();
            foreach (var (vmType, views) in _viewsByVm)
            {
                if (!views.Contains(_currentView) && _instances.Remove(vmType, out var dropped))
                {
                    dropped.Activation.Dispose();
                }
            }
        }
    }

    private sealed class Association(SharedVmStorage storage, HashSet<Type> views) : ISharedVmAssociation
    {
        public ISharedVmAssociation With<TView>() where TView : class, IActivatableView
        {
            lock (storage._instances)
            {
                views.Add(typeof(TView));
            }
            return this;
        }
    }
}
