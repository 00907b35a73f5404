using System.Reactive;
using System.Reactive.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace _talraNo.UI;

public static class ReactiveEventExtensions
{
    /// <summary>
    /// Each navigation emits the new page; content that is not a TPage throws an
    /// InvalidCastException in the handler.
    /// </summary>
    public static IObservable<TPage> NavigatedStream<TPage>(this Frame frame) where TPage : Page
    {
        return Observable.FromEvent<NavigatedEventHandler, TPage>(
            getArgs =>
            {
                return //rx will hold the reference to this entity for as long as there is an active subscription
                    (_, args) => getArgs((TPage)args.Content);
            },
            handler =>
            {
                // The handler is attached on subscribe and detached on dispose, so the frame is
                // held only while subscribed.
                frame.Navigated += handler;
            },
            handler =>
            {
                frame.Navigated -= handler;
            }
        );
    }

    /// <summary>
    /// Emits Unit on every Loaded event, which can fire more than once for the same element.
    /// </summary>
    public static IObservable<Unit> LoadedStream<TFrameworkElement>(this TFrameworkElement frameworkElement)
        where TFrameworkElement : FrameworkElement
    {
        return Observable.FromEvent<RoutedEventHandler, Unit>(//rx will hold the reference to this entity for as long as there is an active subscription
            getArgs =>
            {
                return (_, _) => getArgs(Unit.Default);
            },
            handler =>
            {
                frameworkElement.Loaded += handler;
            },
            handler =>
            {
                frameworkElement.Loaded -= handler;
            }
        );
    }
}
