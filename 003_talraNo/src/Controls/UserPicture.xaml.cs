using _talraNo.Convertors;
using _talraNo.Data.Extensions;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using System;
using System.Linq;
using Windows.Foundation;

namespace _talraNo.Controls
{
    /// <summary>
    /// Uses ReactiveUserControl to prevent dependency property "StateProperty" causing an infinite loop when set.
    /// </summary>
    public partial class UserPictureReactive : ReactiveUserControl<UserPictureVm>;

    /// <summary>
    /// Partial UserControl inheriting from the implicit partial class, <see cref="UserPictureReactive" />.
    /// This is required because WinUI generates code from XAML which does not know about ReactiveUserControl.
    /// </summary>
    public sealed partial class UserPicture : UserPictureReactive
    {
        /// <summary>
        /// Defines the <see cref="StateProperty" /> dependency property.
        /// Sets the <see cref="UserPictureVm.State"/> value of the associated view model.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register(
            nameof(State),
            typeof(UserPictureState),
            typeof(UserPicture),
            new PropertyMetadata(null, (sender, ev) => ((UserPicture)sender).ViewModel.State = (UserPictureState)ev.NewValue!));

        /// <summary>
        /// Gets or sets a UI state used to control the visibility of the presence status.
        /// </summary>
        public UserPictureState State
        {
            get => (UserPictureState)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        /// <summary>
        /// The StateProperty callback writes straight to ViewModel, so ViewModel must be assigned
        /// here before any State value reaches the control.
        /// </summary>
        public UserPicture()
        {
            InitializeComponent();

            // Create the view model and set it as DataContext.
            ViewModel = App.GetReactiveVm<UserPictureVm>();
            // The avatar Image uses {Binding AvatarSource}, which resolves through DataContext
            // rather than x:Bind, so DataContext must point at the view model.
            DataContext = ViewModel;

            // An empty block still registers this view with ReactiveUI activation; the view keeps
            // no subscriptions of its own to dispose.
            this.WhenActivated((Action<IDisposable> _) => { });
        }

        /// <summary>
        /// Returns Visible if the specified icon is not equal to None.
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        private static Visibility VisibleIfHasIcon(FontAwesome6.EFontAwesomeIcon icon) =>
            icon is not FontAwesome6.EFontAwesomeIcon.None ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Returns Visible if the specified object is not null.
        /// </summary>
        /// <param name="imageSource"></param>
        /// <returns></returns>
        private static Visibility VisibleIfHasSource(object? imageSource) =>
            imageSource is not null ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// A failed load sets false, so an earlier successful load is not still reported.
        /// </summary>
        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e) =>
            ViewModel.AvatarOpened = false;

        private void Image_ImageOpened(object sender, RoutedEventArgs e) =>
            ViewModel.AvatarOpened = true;
    }
}
