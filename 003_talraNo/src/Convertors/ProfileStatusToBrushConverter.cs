/*
 * Colors a forwarding-profile type by mapping it onto the matching extension status and delegating
 * to ExtStatusToBrushConverter. The binding path goes through the instance converter, which uses
 * the current color scheme, while the static overload takes the scheme explicitly.
 */
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.UI;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;

namespace _talraNo.Convertors;

public sealed class ProfileStatusToBrushConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        FwProfileType? profileStatusType = null;
        // A bound FwProfileType takes priority. Otherwise the converter parameter is used, so a
        // fixed profile can be given from XAML without a binding value.
        if (value is FwProfileType vt)
        {
            profileStatusType = vt;
        }
        else if (parameter is FwProfileType pt)
        {
            profileStatusType = pt;
        }

        if (!profileStatusType.HasValue) return null;

        // The parameter is passed through, but the delegate's instance Convert shown here ignores
        // it.
        return _extensionStatusToBrushConverter.Convert(Map(profileStatusType.Value), targetType, parameter, language);
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }

    public static Brush Convert(FwProfileType? fwProfileType, StatusColorScheme colorScheme)
    {
        if (!fwProfileType.HasValue) return null;
        return ExtStatusToBrushConverter.Convert(Map(fwProfileType.Value), colorScheme);
    }

    /// <summary>
    /// Only the five profile types listed here are supported, and any other value throws. For
    /// example, FwProfileType.Away becomes ExtensionStatusType.Away and so takes the Away brush.
    /// </summary>
    private static ExtensionStatusType Map(FwProfileType profileStatusType)
    {
        return profileStatusType switch 
        {
            FwProfileType.Available => ExtensionStatusType.Available,
            FwProfileType.Away => ExtensionStatusType.Away,
            FwProfileType.Dnd => ExtensionStatusType.Dnd,
            FwProfileType.CustomAvailable => ExtensionStatusType.CustomAvailable,
            FwProfileType.CustomAway => ExtensionStatusType.CustomAway,
            _ => throw new ArgumentOutOfRangeException(nameof(profileStatusType))
        };
    }

    readonly ExtStatusToBrushConverter _extensionStatusToBrushConverter = new ();
}
