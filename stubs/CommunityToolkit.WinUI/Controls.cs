// Stand-in for the toolkit's layout controls (not served) that 003_talraNo and its XAML use: SwitchPresenter/Case,
// DockPanel, GridSplitter, Separator and ImageCropper (8.x CommunityToolkit.WinUI.Controls; 7.x names beside).
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;

namespace CommunityToolkit.WinUI.Controls
{
    [ContentProperty(Name = nameof(Content))]
    public partial class Case : DependencyObject
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(Case), new PropertyMetadata(null));

        public static readonly DependencyProperty IsDefaultProperty =
            DependencyProperty.Register(nameof(IsDefault), typeof(bool), typeof(Case), new PropertyMetadata(false));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(Case), new PropertyMetadata(null));

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsDefault
        {
            get => (bool)GetValue(IsDefaultProperty);
            set => SetValue(IsDefaultProperty, value);
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }

    public partial class CaseCollection : DependencyObjectCollection
    {
    }

    /// <summary>Shows the Content of the Case whose Value matches Value, else of the default Case.</summary>
    [ContentProperty(Name = nameof(SwitchCases))]
    public partial class SwitchPresenter : ContentPresenter
    {
        public static readonly DependencyProperty CurrentCaseProperty =
            DependencyProperty.Register(nameof(CurrentCase), typeof(Case), typeof(SwitchPresenter), new PropertyMetadata(null));

        public static readonly DependencyProperty SwitchCasesProperty =
            DependencyProperty.Register(nameof(SwitchCases), typeof(CaseCollection), typeof(SwitchPresenter), new PropertyMetadata(null, (d, _) => ((SwitchPresenter)d).Evaluate()));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(SwitchPresenter), new PropertyMetadata(null, (d, _) => ((SwitchPresenter)d).Evaluate()));

        public static readonly DependencyProperty TargetTypeProperty =
            DependencyProperty.Register(nameof(TargetType), typeof(Type), typeof(SwitchPresenter), new PropertyMetadata(null));

        public SwitchPresenter()
        {
            SwitchCases = new CaseCollection();
            Loaded += (_, _) => Evaluate();
        }

        public Case CurrentCase
        {
            get => (Case)GetValue(CurrentCaseProperty);
            private set => SetValue(CurrentCaseProperty, value);
        }

        public CaseCollection SwitchCases
        {
            get => (CaseCollection)GetValue(SwitchCasesProperty);
            set => SetValue(SwitchCasesProperty, value);
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Type TargetType
        {
            get => (Type)GetValue(TargetTypeProperty);
            set => SetValue(TargetTypeProperty, value);
        }

        private void Evaluate()
        {
            var cases = SwitchCases?.OfType<Case>().ToList() ?? [];
            var match = cases.FirstOrDefault(c => !c.IsDefault && Matches(c.Value)) ?? cases.FirstOrDefault(c => c.IsDefault);
            CurrentCase = match;
            Content = match?.Content;
        }

        private bool Matches(object caseValue)
        {
            var value = Value;
            if (Equals(value, caseValue))
            {
                return true;
            }
            if (value == null || caseValue == null)
            {
                return false;
            }
            var type = TargetType ?? value.GetType();
            try
            {
                var converted = type.IsEnum ? Enum.Parse(type, caseValue.ToString()!) : Convert.ChangeType(caseValue, type, System.Globalization.CultureInfo.InvariantCulture);
                return Equals(value, converted);
            }
            catch (Exception e) when (e is FormatException or InvalidCastException or ArgumentException)
            {
                return string.Equals(value.ToString(), caseValue.ToString(), StringComparison.Ordinal);
            }
        }
    }

    public enum Dock
    {
        Left,
        Top,
        Right,
        Bottom,
    }

    /// <summary>Stacks children against its edges by their Dock; the last child fills the rest when LastChildFill.</summary>
    public partial class DockPanel : Panel
    {
        public static readonly DependencyProperty DockProperty =
            DependencyProperty.RegisterAttached("Dock", typeof(Dock), typeof(DockPanel), new PropertyMetadata(Dock.Left, (d, _) => (VisualTreeHelper.GetParent(d) as DockPanel)?.InvalidateArrange()));

        public static readonly DependencyProperty LastChildFillProperty =
            DependencyProperty.Register(nameof(LastChildFill), typeof(bool), typeof(DockPanel), new PropertyMetadata(true, (d, _) => ((DockPanel)d).InvalidateArrange()));

        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register(nameof(Padding), typeof(Thickness), typeof(DockPanel), new PropertyMetadata(default(Thickness), (d, _) => ((DockPanel)d).InvalidateMeasure()));

        public static Dock GetDock(FrameworkElement obj) => (Dock)obj.GetValue(DockProperty);

        public static void SetDock(FrameworkElement obj, Dock value) => obj.SetValue(DockProperty, value);

        public bool LastChildFill
        {
            get => (bool)GetValue(LastChildFillProperty);
            set => SetValue(LastChildFillProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            double usedWidth = Padding.Left + Padding.Right, usedHeight = Padding.Top + Padding.Bottom;
            double maxWidth = usedWidth, maxHeight = usedHeight;
            foreach (var child in Children.OfType<FrameworkElement>())
            {
                child.Measure(new Size(Math.Max(0, availableSize.Width - usedWidth), Math.Max(0, availableSize.Height - usedHeight)));
                if (GetDock(child) is Dock.Left or Dock.Right)
                {
                    maxHeight = Math.Max(maxHeight, usedHeight + child.DesiredSize.Height);
                    usedWidth += child.DesiredSize.Width;
                }
                else
                {
                    maxWidth = Math.Max(maxWidth, usedWidth + child.DesiredSize.Width);
                    usedHeight += child.DesiredSize.Height;
                }
            }
            return new Size(Math.Max(maxWidth, usedWidth), Math.Max(maxHeight, usedHeight));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double left = Padding.Left, top = Padding.Top, right = finalSize.Width - Padding.Right, bottom = finalSize.Height - Padding.Bottom;
            var children = Children.OfType<FrameworkElement>().ToList();
            for (var i = 0; i < children.Count; i++)
            {
                var child = children[i];
                var width = Math.Max(0, right - left);
                var height = Math.Max(0, bottom - top);
                if (LastChildFill && i == children.Count - 1)
                {
                    child.Arrange(new Rect(left, top, width, height));
                    break;
                }
                switch (GetDock(child))
                {
                    case Dock.Left:
                        child.Arrange(new Rect(left, top, Math.Min(child.DesiredSize.Width, width), height));
                        left += child.DesiredSize.Width;
                        break;
                    case Dock.Right:
                        right -= child.DesiredSize.Width;
                        child.Arrange(new Rect(Math.Max(left, right), top, Math.Min(child.DesiredSize.Width, width), height));
                        break;
                    case Dock.Top:
                        child.Arrange(new Rect(left, top, width, Math.Min(child.DesiredSize.Height, height)));
                        top += child.DesiredSize.Height;
                        break;
                    default:
                        bottom -= child.DesiredSize.Height;
                        child.Arrange(new Rect(left, Math.Max(top, bottom), width, Math.Min(child.DesiredSize.Height, height)));
                        break;
                }
            }
            return finalSize;
        }
    }

    public enum GridResizeDirection
    {
        Auto,
        Columns,
        Rows,
    }

    /// <summary>Dragging it moves the boundary between the rows (or columns) of its Grid on either side of it.</summary>
    public partial class GridSplitter : Grid
    {
        public static readonly DependencyProperty ResizeDirectionProperty =
            DependencyProperty.Register(nameof(ResizeDirection), typeof(GridResizeDirection), typeof(GridSplitter), new PropertyMetadata(GridResizeDirection.Auto));

        public GridSplitter()
        {
            ManipulationMode = ManipulationModes.TranslateX | ManipulationModes.TranslateY;
            ManipulationDelta += OnManipulationDelta;
            Loaded += (_, _) => Background ??= Application.Current.Resources.TryGetValue("ControlStrongFillColorDefaultBrush", out var brush) ? brush as Brush : null;
        }

        public GridResizeDirection ResizeDirection
        {
            get => (GridResizeDirection)GetValue(ResizeDirectionProperty);
            set => SetValue(ResizeDirectionProperty, value);
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            if (Parent is not Grid grid)
            {
                return;
            }
            var rows = ResizeDirection == GridResizeDirection.Rows || ResizeDirection == GridResizeDirection.Auto && ActualWidth >= ActualHeight;
            if (rows)
            {
                var index = Grid.GetRow(this);
                if (index > 0 && index + 1 < grid.RowDefinitions.Count)
                {
                    Move(grid.RowDefinitions[index - 1], grid.RowDefinitions[index + 1], e.Delta.Translation.Y);
                }
            }
            else
            {
                var index = Grid.GetColumn(this);
                if (index > 0 && index + 1 < grid.ColumnDefinitions.Count)
                {
                    Move(grid.ColumnDefinitions[index - 1], grid.ColumnDefinitions[index + 1], e.Delta.Translation.X);
                }
            }
        }

        private static void Move(RowDefinition before, RowDefinition after, double delta)
        {
            var (first, second) = Split(before.ActualHeight, after.ActualHeight, delta);
            before.Height = new GridLength(first, before.Height.IsStar ? GridUnitType.Star : GridUnitType.Pixel);
            after.Height = new GridLength(second, after.Height.IsStar ? GridUnitType.Star : GridUnitType.Pixel);
        }

        private static void Move(ColumnDefinition before, ColumnDefinition after, double delta)
        {
            var (first, second) = Split(before.ActualWidth, after.ActualWidth, delta);
            before.Width = new GridLength(first, before.Width.IsStar ? GridUnitType.Star : GridUnitType.Pixel);
            after.Width = new GridLength(second, after.Width.IsStar ? GridUnitType.Star : GridUnitType.Pixel);
        }

        private static (double, double) Split(double first, double second, double delta)
        {
            delta = Math.Clamp(delta, -first, second);
            return (first + delta, second - delta);
        }
    }

    /// <summary>A thin line across its container.</summary>
    public partial class Separator : Grid
    {
        public Separator()
        {
            Height = 1;
            Loaded += (_, _) => Background ??= Application.Current.Resources.TryGetValue("DividerStrokeColorDefaultBrush", out var brush) ? brush as Brush : null;
        }
    }

    public enum BitmapFileFormat
    {
        Bmp,
        Png,
        Jpeg,
        Tiff,
        Gif,
        JpegXR,
    }

    /// <summary>Shows an image loaded from a file and saves it; the stand-in keeps the whole image (no crop region).</summary>
    public partial class ImageCropper : Grid
    {
        private readonly Image _image = new() { Stretch = Stretch.Uniform };
        private SoftwareBitmap _bitmap;

        public ImageCropper()
        {
            Children.Add(_image);
        }

        public async Task LoadImageFromFile(StorageFile imageFile)
        {
            using var stream = await imageFile.OpenReadAsync();
            var decoder = await BitmapDecoder.CreateAsync(stream);
            _bitmap = SoftwareBitmap.Convert(await decoder.GetSoftwareBitmapAsync(), BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied);
            var source = new SoftwareBitmapSource();
            await source.SetBitmapAsync(_bitmap);
            _image.Source = source;
        }

        /// <summary>
        /// Unlike the toolkit's ImageCropper, which uses keepRectangularOutput for circular crops,
        /// this stub ignores that argument and encodes the whole loaded bitmap.
        /// </summary>
        public async Task SaveAsync(IRandomAccessStream stream, BitmapFileFormat bitmapFileFormat, bool keepRectangularOutput = false)
        {
            if (_bitmap == null)
            {
                return;
            }
            var encoderId = bitmapFileFormat switch
            {
                BitmapFileFormat.Bmp => BitmapEncoder.BmpEncoderId,
                BitmapFileFormat.Png => BitmapEncoder.PngEncoderId,
                BitmapFileFormat.Tiff => BitmapEncoder.TiffEncoderId,
                BitmapFileFormat.Gif => BitmapEncoder.GifEncoderId,
                BitmapFileFormat.JpegXR => BitmapEncoder.JpegXREncoderId,
                _ => BitmapEncoder.JpegEncoderId,
            };
            var encoder = await BitmapEncoder.CreateAsync(encoderId, stream);
            encoder.SetSoftwareBitmap(bitmapFileFormat == BitmapFileFormat.Jpeg
                ? SoftwareBitmap.Convert(_bitmap, BitmapPixelFormat.Bgra8, BitmapAlphaMode.Ignore)
                : _bitmap);
            await encoder.FlushAsync();
        }
    }
}

namespace CommunityToolkit.WinUI.UI.Controls
{
    public partial class Case : CommunityToolkit.WinUI.Controls.Case
    {
    }

    public partial class SwitchPresenter : CommunityToolkit.WinUI.Controls.SwitchPresenter
    {
    }

    public partial class DockPanel : CommunityToolkit.WinUI.Controls.DockPanel
    {
    }

    public partial class GridSplitter : CommunityToolkit.WinUI.Controls.GridSplitter
    {
    }
}
