/*
 * A Button that switches to a "WindowInactive" visual state while the main window is deactivated,
 * and back to "Normal" when the window is activated again. It listens to the main window's
 * Activated event only while it is loaded, and it stores the state it last chose in _lastState. It
 * also hooks the template's CommonStates group, so that when the button's own pointer handling
 * moves it to Normal, it returns to the remembered inactive state.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System.Linq;

namespace _talraNo.Data.Shell.UI
{
    public sealed class TitleBarButton : Button
    {
        /// <summary>
        /// Starts at Normal, so the redirect in CommonStates_CurrentStateChanging cannot fire
        /// before the first Activated event.
        /// </summary>
        private string _lastState = NORMAL_STATE;

        private const string NORMAL_STATE = "Normal";
        private const string WINDOW_INACTIVE_STATE = "WindowInactive";
        public TitleBarButton()
        {
            DefaultStyleKey = typeof(TitleBarButton);
            // The handler is attached on Loaded and removed on Unloaded, so the button reacts to
            // window activation only while it is in the visual tree.
            Loaded += TitleBarButton_Loaded;
            Unloaded += TitleBarButton_Unloaded;
        }

        private void TitleBarButton_Unloaded(object sender, RoutedEventArgs e)
        {
            App.MainWindow.Activated -= MainWindow_Activated;
        }

        private void TitleBarButton_Loaded(object sender, RoutedEventArgs e)
        {
            App.MainWindow.Activated += MainWindow_Activated;
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Child 0 is the template root, and the visual state groups are attached to that root,
            // so the lookup is made there and not on the button itself.
            if (VisualTreeHelper.GetChild(this, 0) is FrameworkElement element)
            {
                var group = VisualStateManager.GetVisualStateGroups(element).FirstOrDefault(x => x.Name == "CommonStates");
                if (group != null)
                {
                    group.CurrentStateChanging += CommonStates_CurrentStateChanging;
                }
            }
        }

        /// <summary>
        /// Example: after the window is deactivated, _lastState is WindowInactive. When the pointer
        /// leaves and CommonStates heads to Normal, this handler sends the button straight to
        /// WindowInactive, so it keeps its inactive look.
        /// </summary>
        private void CommonStates_CurrentStateChanging(object sender, VisualStateChangedEventArgs e)
        {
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
            // Every activation state other than Deactivated maps to Normal.
            _lastState = args.WindowActivationState == WindowActivationState.Deactivated
                ? WINDOW_INACTIVE_STATE
                : NORMAL_STATE;
            VisualStateManager.GoToState(this, _lastState, false);
        }
    }
}
