/*
 * Derives display properties for a user picture from one UserPictureState. The state pairs an
 * image source with initials and an optional status source. The image source is a font icon, an
 * image, or null, and null means the initials are shown instead. UserPictureVm watches State and
 * recomputes each ObservableAsProperty output whenever State changes. ShowStatus is derived from
 * StatusType rather than State, so it follows one step behind in the same chain.
 */
using _talraNo.Data.Extensions;
using DynamicData.Binding;
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive.Linq;

namespace _talraNo.Controls;

public interface IDrawableSource
{
    /// <summary>
    /// A FontIcon state still yields Blank as AvatarSource, with the glyph itself carried
    /// separately in AvatarIconSource.
    /// </summary>
    public record class FontIcon(EFontAwesomeIcon Icon) : IDrawableSource;
    public record class Drawable(ImageSource Source) : IDrawableSource
    {
        public static readonly ImageSource Blank = new HiResImageSource(StyleConstants.Resources.AvatarIconHires);
    }

}

public interface IStatusImageSource
{
    /// <summary>
    /// This is the only status kind that feeds StatusType, and so ShowStatus; ProviderImage affects
    /// only ProviderSource.
    /// </summary>
    public record class ExtStatus(ExtensionStatusType ExtStatusType) : IDropTargetHighlighting, IStatusImageSource
    {
        public bool UseDropHighlighting { get; set; }
    }
    public record class ProviderImage(IDrawableSource ImageSource) : IStatusImageSource;
}


public record class UserPictureState(IDrawableSource? ImageSource, string Initials, IStatusImageSource? StatusSource)
{
    public static readonly IDrawableSource GroupDrawable = new IDrawableSource.FontIcon(EFontAwesomeIcon.Solid_UserGroup);
    /// <summary>
    /// A null ImageSource is what makes the view model expose Initials; Default pairs it with empty
    /// initials.
    /// </summary>
    public static readonly IDrawableSource? PersonDrawable = null;

    public static readonly UserPictureState Default = new UserPictureState(PersonDrawable, string.Empty, null);
    public static readonly UserPictureState UserGroup = new UserPictureState(GroupDrawable, string.Empty, null);
    


}


public class UserPictureVm : ReactiveUI.ReactiveObject
{
    public UserPictureVm()
    {
        this.WhenValueChanged(vm => vm.State)
                .Select(state =>
                {
                    // A null state or null image gives no AvatarSource; the Initials projection
                    // covers that case.
                    if (state?.ImageSource == null)
                        return null;

                    if (state.ImageSource is IDrawableSource.Drawable { Source: var imgSource })
                        return imgSource;

                    if (state.ImageSource is IDrawableSource.FontIcon)
                        return IDrawableSource.Drawable.Blank;

                    // Any other IDrawableSource implementation throws inside this observable
                    // pipeline.
                    throw new ArgumentException("Unknown image source");
                })
                .ToPropertyEx(this, vm => vm.AvatarSource);

        // Any state that is not a FontIcon gives default(EFontAwesomeIcon), the enum's zero value,
        // since the property is not nullable.
        this.WhenValueChanged(vm => vm.State)
            .Select(state => state?.ImageSource as IDrawableSource.FontIcon is { Icon: var avatarIconSource }
                                ? avatarIconSource
                                : default)
            .ToPropertyEx(this, vm => vm.AvatarIconSource);

        // Initials appear only when there is no image. For example, UserPictureState(null, "AB",
        // null) gives "AB", while UserGroup gives null.
        this.WhenValueChanged(vm => vm.State)
            .Select(state => state != null && state.ImageSource == null
                                ? state.Initials
                                : null)
            .ToPropertyEx(this, vm => vm.Initials);

        // The enum is cast to int? so that a missing or non-ExtStatus status gives null rather
        // than zero, which is what makes ShowStatus false.
        this.WhenValueChanged(vm => vm.State)
            .Select(state => (int?)(state?.StatusSource as IStatusImageSource.ExtStatus)?.ExtStatusType)
            .ToPropertyEx(this, vm => vm.StatusType);

        this.WhenValueChanged(vm => vm.StatusType).Select(statusType => statusType != null)
            .ToPropertyEx(this, vm => vm.ShowStatus);

        // First unwraps ProviderImage, then Drawable. A ProviderImage holding a FontIcon, or any
        // other status, yields null.
        this.WhenValueChanged(vm => vm.State)
            .Select<UserPictureState?, ImageSource?>(state => state?.StatusSource is IStatusImageSource.ProviderImage
                                                 ? ((IStatusImageSource.ProviderImage)state!.StatusSource!).ImageSource is IDrawableSource.Drawable
                                                                                                            ? ((IDrawableSource.Drawable)((IStatusImageSource.ProviderImage)state!.StatusSource!).ImageSource).Source
                                                                                                            : null
                                                 : null)
            .ToPropertyEx(this, vm => vm.ProviderSource);
    }

    /// <summary>
    /// Records compare by value, so assigning a State equal to the current one raises no change and
    /// recomputes nothing. Mutating UseDropHighlighting on an existing ExtStatus also recomputes
    /// nothing.
    /// </summary>
    [property: Reactive] public UserPictureState State { get; set; }

    [ObservableAsProperty]
    public ImageSource? AvatarSource { get; }

    [ObservableAsProperty]
    public EFontAwesomeIcon AvatarIconSource { get; }

    [ObservableAsProperty]
    public string? Initials { get; }

    [ObservableAsProperty]
    public int? StatusType { get; }

    [ObservableAsProperty]
    public ImageSource? ProviderSource { get; }

    [ObservableAsProperty]
    public bool ShowStatus { get; }
}
