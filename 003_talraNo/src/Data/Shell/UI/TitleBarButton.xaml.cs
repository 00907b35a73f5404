/*
 * Shows a "WindowInactive" visual state on this button while the app's main window is deactivated
 * and "Normal" once it is active again. It listens to the main window's Activated event only while
 * loaded, remembers the chosen state, and re-applies it whenever the template's CommonStates group
 * is about to enter Normal.
 */
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace _talraNo.Data.Shell.UI;

public sealed class TitleBarButton : Button
{
    private const string NORMAL_STATE = "Normal";
    private const string WINDOW_INACTIVE_STATE = "WindowInactive";

    /// <summary>
    /// State picked at the last activation change; starting at Normal means nothing is overridden
    /// before the first Activated event.
    /// </summary>
    private string _lastState = NORMAL_STATE;
    public TitleBarButton()
    {
        DefaultStyleKey = typeof(TitleBarButton);
        Loaded += TitleBarButton_Loaded; ;
        Unloaded += TitleBarButton_Unloaded;
    }

    private void TitleBarButton_Unloaded(object sender, RoutedEventArgs e)
    {
        // Mirrors the Loaded subscription, so the window handler is attached only while the button
        // is loaded.
        App.MainWindow.Activated -= MainWindow_Activated;
    }

    private void TitleBarButton_Loaded(object sender, RoutedEventArgs e)
    {
        App.MainWindow.Activated += MainWindow_Activated;
    }

    protected override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // The template root is taken as the first visual child; without a CommonStates group on
        // it, nothing is hooked.
        if (VisualTreeHelper.GetChild(this, 0) is FrameworkElement element)
        {
            var commonStatesGroup = VisualStateManager.GetVisualStateGroups(element).FirstOrDefault(x => x.Name == "CommonStates");
            if (commonStatesGroup != null)
            {
                commonStatesGroup.CurrentStateChanging += CommonStates_CurrentStateChanging;
            }
        }
    }

    private void CommonStates_CurrentStateChanging(object sender, VisualStateChangedEventArgs e)
    {
        // For example, when the pointer leaves while the window is inactive, CommonStates heads to
        // Normal and WindowInactive is applied again without transitions.
        if (e.NewState.Name == NORMAL_STATE && _lastState != NORMAL_STATE)
        {
            VisualStateManager.GoToState(this, _lastState, false);
        }
    }

    protected override bool GoToElementStateCore(string stateName, bool useTransitions)
    {
        return base.GoToElementStateCore(stateName, useTransitions);
    }

    private void MainWindow_Activated(object sender, WindowActivatedEventArgs args)
    {
        // Every activation state other than Deactivated counts as Normal.
        _lastState = args.WindowActivationState == WindowActivationState.Deactivated ? WINDOW_INACTIVE_STATE : NORMAL_STATE;
        VisualStateManager.GoToState(this, _lastState, false);
    }
}
