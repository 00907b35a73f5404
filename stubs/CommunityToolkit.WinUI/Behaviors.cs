// Stand-in for the toolkit's behaviors (not served): BehaviorBase<T> (8.x CommunityToolkit.WinUI.Behaviors and 7.x
// CommunityToolkit.WinUI.UI.Behaviors) and StackedNotificationsBehavior, which shows queued notifications in an InfoBar.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Xaml.Interactivity;

namespace CommunityToolkit.WinUI.Behaviors
{
    /// <summary>A behavior that initializes once its element is loaded and hears of its loads and unloads.</summary>
    public abstract class BehaviorBase<T> : Behavior<T>
        where T : UIElement
    {
        private bool _isAttaching;

        protected bool IsAttached { get; private set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            HandleAttach();
            if (AssociatedObject is FrameworkElement element)
            {
                element.Loaded += OnAssociatedObjectLoaded;
                element.Unloaded += OnAssociatedObjectUnloaded;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (AssociatedObject is FrameworkElement element)
            {
                element.Loaded -= OnAssociatedObjectLoaded;
                element.Unloaded -= OnAssociatedObjectUnloaded;
            }
            HandleDetach();
        }

        protected virtual void OnAssociatedObjectLoaded()
        {
        }

        protected virtual void OnAssociatedObjectUnloaded()
        {
        }

        protected virtual bool Initialize() => true;

        protected virtual bool Uninitialize() => true;

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            HandleAttach();
            OnAssociatedObjectLoaded();
        }

        private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
        {
            OnAssociatedObjectUnloaded();
            HandleDetach();
        }

        private void HandleAttach()
        {
            if (_isAttaching || IsAttached)
            {
                return;
            }
            _isAttaching = true;
            IsAttached = Initialize();
            _isAttaching = false;
        }

        private void HandleDetach()
        {
            if (IsAttached && Uninitialize())
            {
                IsAttached = false;
            }
        }
    }

    public class Notification
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public InfoBarSeverity Severity { get; set; }

        public TimeSpan? Duration { get; set; }
    }

    /// <summary>Shows notifications one after another in the InfoBar it is attached to, each for its Duration.</summary>
    public class StackedNotificationsBehavior : Behavior<InfoBar>
    {
        private readonly LinkedList<Notification> _queue = new();
        private DispatcherTimer _timer;
        private Notification _current;

        public void Show(Notification notification)
        {
            _queue.AddLast(notification);
            if (_current == null)
            {
                ShowNext();
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            _timer = new DispatcherTimer();
            _timer.Tick += (_, _) => ShowNext();
            AssociatedObject.Closed += OnInfoBarClosed;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Closed -= OnInfoBarClosed;
            _timer.Stop();
            base.OnDetaching();
        }

        private void OnInfoBarClosed(InfoBar sender, InfoBarClosedEventArgs args)
        {
            if (args.Reason == InfoBarCloseReason.CloseButton)
            {
                ShowNext();
            }
        }

        private void ShowNext()
        {
            _timer?.Stop();
            _current = _queue.First?.Value;
            if (_current == null)
            {
                if (AssociatedObject != null)
                {
                    AssociatedObject.IsOpen = false;
                }
                return;
            }
            _queue.RemoveFirst();
            if (AssociatedObject == null)
            {
                return;
            }
            AssociatedObject.Title = _current.Title ?? string.Empty;
            AssociatedObject.Message = _current.Message ?? string.Empty;
            AssociatedObject.Severity = _current.Severity;
            AssociatedObject.IsOpen = true;
            if (_current.Duration is { } duration)
            {
                _timer.Interval = duration;
                _timer.Start();
            }
        }
    }
}

namespace CommunityToolkit.WinUI.UI.Behaviors
{
    public abstract class BehaviorBase<T> : CommunityToolkit.WinUI.Behaviors.BehaviorBase<T>
        where T : UIElement
    {
    }
}
