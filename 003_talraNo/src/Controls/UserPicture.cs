/*
 * Describes a user or group avatar as an immutable state and turns it into bindable properties.
 * Setting State on UserPictureVm drives reactive pipelines for the image, icon, initials, status
 * type, tooltip text and provider badge. ShowStatus is derived from StatusType, and Initials also
 * reacts to AvatarOpened. The color scheme is subscribed only while the view model is activated.
 */
using _talraNo.Data.Extensions;
using _talraNo.Data.Util;
using _talraNo.UI;
using DynamicData;
using DynamicData.Binding;
using FontAwesome6;
using Microsoft.UI.Xaml.Media;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace _talraNo.Controls;

/// <summary>
/// A non-empty Title takes priority over the status message in the tooltip; CreateUserGroup fills
/// it with the group name.
/// </summary>
public record UserPictureState(IDrawableSource ImageSource, string Initials, IStatusImageSource StatusSource, string Title = "")
{
    public static readonly IDrawableSource GroupDrawable = new IDrawableSource.FontIcon(EFontAwesomeIcon.Solid_UserGroup);

    public static readonly IDrawableSource PersonDrawable = new IDrawableSource.FontIcon(EFontAwesomeIcon.Solid_UserLarge);

    /// <summary>
    /// Fallback state with the person icon, no initials and no status, so GetToolTipTitle yields
    /// null for it.
    /// </summary>
    public static readonly UserPictureState Default = new(PersonDrawable, string.Empty, null);

    public string GetToolTipTitle
    {
        get
        {
            // the name of the group is set in the Title property
            if (!string.IsNullOrEmpty(Title))
            {
                return Title;
            }

            // tooltip for a contact is set by the status image source if it's present
            if (StatusSource is IStatusImageSource.ExtStatus extStatus)
            {
                return extStatus.Status.Message.Title;
            }

            // if we get here we don't have a tooltip
            return null;
        }
    }

    /// <summary>
    /// Group avatars carry no initials or status, so their tooltip comes only from the given title.
    /// </summary>
    public static UserPictureState CreateUserGroup(string title) => new(GroupDrawable, string.Empty, null, title);
}

public class UserPictureVm : ReactiveObject, IActivatableViewModel
{
    private readonly StatusColorScheme _colorSchemeCommon;
    private readonly object _avatarSourceCommon;
    private readonly EFontAwesomeIcon _avatarIconSourceCommon;
    private readonly string _initialsCommon;
    private readonly ExtensionStatusType? _statusTypeCommon;
    private readonly string _statusMessageCommon;
    private readonly ImageSource _providerImageCommon;
    private readonly bool _showStatusCommon;

    public ViewModelActivator Activator { get; } = new();

    public UserPictureVm(ColorSchemeProvider colorSchemeProvider)
    {
        // Maps the image source to what the image control binds to: a drawable's own source, a
        // file path converted to a URI, and null for font icons or no image; any other
        // IDrawableSource subtype throws ArgumentException inside the pipeline.
        this.WhenValueChanged(vm => vm.State)
            .Select(object (state) => state switch
            {
                null => null,
                { ImageSource:  null } => null,
                { ImageSource: IDrawableSource.Drawable drawable } => drawable.Source,
                { ImageSource: IDrawableSource.FilePath filePath } => filePath.Path.ToUri(),
                { ImageSource: IDrawableSource.FontIcon} => null,
                _ => throw new ArgumentException("Unknown image source"),
            })
            .Do(source => { })
            .ToPropertyEx(this, vm => vm.AvatarSource);

        this.WhenValueChanged(vm => vm.State)
            .Select(state => state?.ImageSource is IDrawableSource.FontIcon fontIcon
                ? fontIcon.Icon
                : default(EFontAwesomeIcon))
            .ToPropertyEx(this, vm => vm.AvatarIconSource);

        // Initials are the fallback while no picture is visible. With no image source they always
        // show, with a drawable or file image they show until AvatarOpened is true, and with a
        // font icon they show only when the icon is the enum's default value. DistinctUntilChanged
        // suppresses repeated values.
        this.WhenAnyValue(vm => vm.State, vm => vm.AvatarOpened, (state, avatarOpened) => state switch
            {
                null => null,
                { ImageSource: null } => state.Initials,
                { ImageSource: IDrawableSource.Drawable or IDrawableSource.FilePath } => avatarOpened ? null : state.Initials,
                { ImageSource: IDrawableSource.FontIcon fontIcon } => fontIcon.Icon != default
                    ? null 
                    : state.Initials,
                _ => null,
            })
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.Initials);

        this.WhenValueChanged(vm => vm.State)
            .Select(state => (state?.StatusSource as IStatusImageSource.ExtStatus)?.Status.Type)
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.StatusType);
        
        // For a group this yields its Title even without any status, so StatusMessage holds the
        // tooltip text, not only a status message.
        this.WhenValueChanged(vm => vm.State)
            .Select(state => state?.GetToolTipTitle)
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.StatusMessage);

        // Built on the derived StatusType, so the indicator shows only when the status source is
        // an ExtStatus.
        this.WhenValueChanged(vm => vm.StatusType)
            .Select(statusType => statusType.HasValue)
            .ToPropertyEx(this, vm => vm.ShowStatus);


        // Only a ProviderImage status whose image is a Drawable yields a badge; every other status
        // source gives null.
        this.WhenValueChanged(vm => vm.State)
            .Select(state =>
            {
                if (state?.StatusSource is IStatusImageSource.ProviderImage { ImageSource: IDrawableSource.Drawable { Source: var source} })
                {
                    return source;
                }

                return null;
            })
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.ProviderSource);

        // ColorScheme stays unset until activation, and its subscription is disposed with the
        // activation scope on deactivation.
        this.WhenActivated(subscription =>
        {
            colorSchemeProvider.ColorSchemeStream
                .ToPropertyEx(this, vm => vm.ColorScheme)
                .DisposeWith(subscription);
        });
    }

    [ObservableAsProperty]
    public StatusColorScheme ColorScheme { get; }
    [ObservableAsProperty]
    public object AvatarSource { get; }
    [ObservableAsProperty]
    public EFontAwesomeIcon AvatarIconSource { get; }
    [ObservableAsProperty]
    public string Initials { get; }
    [ObservableAsProperty]
    public ExtensionStatusType? StatusType { get; }
    [ObservableAsProperty]
    public string StatusMessage { get; }
    [ObservableAsProperty]
    public ImageSource ProviderSource { get; }
    [ObservableAsProperty]
    public bool ShowStatus { get; }

    [Reactive]
    public UserPictureState State { get; set; }

    /// <summary>
    /// Setting this to true hides the initials behind a drawable or file image.
    /// </summary>
    [Reactive]
    public bool AvatarOpened { get; internal set; }
}
