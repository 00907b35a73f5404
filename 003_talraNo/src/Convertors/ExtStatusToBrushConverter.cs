/*
 * Turns an extension status into a brush from the Generic.xaml theme dictionary, picked by the
 * active status color scheme. On first use of the type, the static constructor builds a two-level
 * table: one row per StatusColorScheme, and in each row one brush per ExtensionStatusType, in the
 * order Enum.GetValues returns them. Both Convert methods then index that table by casting the
 * scheme and the status to int. That indexing matches the table only when both enums' values run
 * from zero without gaps.
 */
using _talraNo.Data.Extensions;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;

namespace _talraNo.Convertors;

sealed class ExtStatusToBrushConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if(value is ExtensionStatusType status)
        {
            // The scheme is read from the provider on every call rather than cached, so a scheme
            // change applies to every later conversion.
            var colorScheme = _colorSchemeProvider.ColorScheme;
            return _colorSchemes[(int)colorScheme][(int)status];
        }

        return null;
    }

    /// <summary>
    /// This overload serves code outside bindings that already knows the scheme. A null status
    /// yields a null brush.
    /// </summary>
    public static Brush Convert(ExtensionStatusType? status, StatusColorScheme scheme)
    {
        if (!status.HasValue) return null;
        return _colorSchemes[(int)scheme][(int)status.Value];
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }

    static ExtStatusToBrushConverter()
    {
        // This must be assigned before CreateAllColorSchemes runs, because CreateColorScheme reads
        // it to find the dictionary.
        _genericRes = new Uri("ms-resource:///Files/Themes/Generic.xaml");
        _colorSchemeProvider = App.GetService<ColorSchemeProvider>();
        // All brushes are loaded at once. The application's merged dictionaries must already
        // contain Generic.xaml when the type is first touched, and any missing or non-brush
        // resource makes the type's initialization fail.
        _colorSchemes = CreateAllColorSchemes();
    }

    static ImmutableArray<ImmutableArray<Brush>> CreateAllColorSchemes()
    {
        return Enum.GetValues<StatusColorScheme>().Select(CreateColorScheme).ToImmutableArray();
    }

    static ImmutableArray<Brush> CreateColorScheme(StatusColorScheme colorScheme)
    {
        // The dictionary is matched by exact Source URI, so Generic.xaml must be merged under that
        // same ms-resource path.
        var resDictionary = Application.Current.Resources.MergedDictionaries.
            FirstOrDefault(x => x.Source == _genericRes)
            ?? throw new Exception("Generic resources are not found");

        return Enum.GetValues<ExtensionStatusType>().Select(status => 
        {
            var resKey = GetResourceKey(status, colorScheme);
            if (!resDictionary.TryGetValue(resKey, out var o)) throw new Exception($"Brush resource \"{resKey}\" not found ");
            if (o is not Brush brush) throw new Exception($"Resource \"{resKey}\" is must be a brush");
            return brush;

        }).ToImmutableArray();
    }

    /// <summary>
    /// Only CustomAvailable and CustomAway resolve to different keys per scheme. Modern selects the
    /// first key, and every other scheme selects the Classic key.
    /// </summary>
    static string GetResourceKey(ExtensionStatusType status, StatusColorScheme scheme)
    {
        return status switch
        {
            ExtensionStatusType.Unknown => "UnknownFwProfileBrush",
            ExtensionStatusType.Available => "AvailableFwProfileBrush",
            ExtensionStatusType.Away => "AwayFwProfileBrush",
            ExtensionStatusType.Dnd => "DndFwProfileBrush",
            ExtensionStatusType.CustomAvailable => 
                scheme == StatusColorScheme.Modern ? "CustomAvailableProfileBrush" : "CustomAvailableProfileClassicBrush",
            ExtensionStatusType.CustomAway =>
                scheme == StatusColorScheme.Modern ? "CustomAwayFwProfileBrush" : "CustomAwayFwProfileClassicBrush",
            ExtensionStatusType.Busy => "BusyBrush",
            ExtensionStatusType.Ringing => "BlinkingRedBrush",
            _ => throw new InvalidEnumArgumentException(nameof(ExtensionStatusType)),
        };
    }

    static readonly Uri _genericRes;
    static readonly ColorSchemeProvider _colorSchemeProvider;
    static readonly ImmutableArray<ImmutableArray<Brush>> _colorSchemes;
}
