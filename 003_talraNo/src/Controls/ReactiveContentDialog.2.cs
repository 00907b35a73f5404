/*
 * Ties a ReactiveUI view model's activation to the dialog's lifetime. Callbacks registered through
 * WhenActivated run on Opened with a shared CompositeDisposable, and then the view model's
 * activator is activated. On Closed, the activator is deactivated, every collected subscription is
 * disposed and the callbacks are cleared.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using _talraNo.Themes;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;

namespace _talraNo.Controls;

public class ReactiveContentDialog<TViewModel> : ContentDialog where TViewModel : ReactiveObject, IActivatableViewModel
{
    public TViewModel? ViewModel { get; protected set; }

    private readonly CompositeDisposable _subscriptions = new();
    private readonly List<Action<CompositeDisposable>> _onActivatedAction = [];

    public ReactiveContentDialog()
    {
        // Makes this generic subclass use the default ContentDialog style instead of looking for a
        // style keyed by its own type.
        DefaultStyleKey = typeof(ContentDialog);
        var service = App.GetService<IThemeSelector>();
        if (service != null)
            RequestedTheme = service.GetCurrentTheme();
        Opened += (sender, args) =>
                  {
                      _onActivatedAction.ForEach(action => action(_subscriptions));
                      ViewModel?.Activator.Activate();
                  };
        Closed += (sender, args) =>
                  {
                      ViewModel?.Activator.Deactivate();
                      _subscriptions.Dispose();
                      // Clearing the list means any callback has to be registered again before it
                      // can run on a later opening.
                      _onActivatedAction.Clear();
                  };
    }

    /// <summary>
    /// Register callbacks before the dialog opens, because a callback added after Opened does not
    /// run during that opening.
    /// </summary>
    protected void WhenActivated(Action<CompositeDisposable> onActivatedAction)
    {
        _onActivatedAction.Add(onActivatedAction);
    }
}
