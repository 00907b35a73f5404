/*
 * Hosts a user-picture control whose State dependency property is forwarded into a view model,
 * plus static helpers that turn optional values into Visibility.
 */
using CommunityToolkit.WinUI.UI.Controls;
using FontAwesome6;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;

namespace _talraNo.Controls;

public sealed partial class UserPicture : UserPictureReactive
{
	public UserPicture()
	{
		InitializeComponent();
		ViewModel = new UserPictureVm();
	}
	
	/// <summary>
	/// Each change of State, including one made through a binding, is pushed into ViewModel.State;
	/// the default value is null.
	/// </summary>
	public static readonly DependencyProperty StateProperty = DependencyProperty.Register(
		nameof(State), typeof(UserPictureState), typeof(UserPicture),
		new PropertyMetadata(
			null,
			propertyChangedCallback: (sender, ev) => 
				((UserPicture)sender).ViewModel.State = (UserPictureState)ev.NewValue));

	public UserPictureState State
	{
		get => (UserPictureState)GetValue(StateProperty);
		set => SetValue(StateProperty, value);
	}
	/// <summary>
	/// Visible for any value, zero included; collapsed only when the value is absent.
	/// </summary>
	private static Visibility VisibleIfHasValue(int? extensionStatusType)
	{
		return extensionStatusType.HasValue 
			? Visibility.Visible 
			: Visibility.Collapsed;
	}

	private static Visibility VisibleIfHasIcon(EFontAwesomeIcon icon)
	{
		return icon != EFontAwesomeIcon.None ? Visibility.Visible : Visibility.Collapsed;
	}

	/// <summary>
	/// VisibleIfSvg and VisibleIfNotSvg are complementary for non-null sources, but both collapse
	/// on null, so neither variant shows until an image exists.
	/// </summary>
	private static Visibility VisibleIfSvg(ImageSource? imageSource)
	{
		if (imageSource == null) return Visibility.Collapsed;
		return imageSource is SvgImageSource 
			? Visibility.Visible 
			: Visibility.Collapsed;
	}
	
	private static Visibility VisibleIfNotSvg(ImageSource? imageSource)
	{
		if (imageSource == null) return Visibility.Collapsed;
		return imageSource is SvgImageSource 
			? Visibility.Collapsed 
			: Visibility.Visible;
	}
}
