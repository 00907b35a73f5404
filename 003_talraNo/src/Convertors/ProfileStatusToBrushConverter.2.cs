using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.UI;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;

namespace _talraNo.Convertors;

public sealed class ProfileStatusToBrushConverter : IValueConverter
{
    private readonly ExtStatusToBrushConverter _extensionStatusToBrushConverter = new();

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        FwProfileType? profileStatusType = null;

        // The bound value wins; the converter parameter is used only when the value is not a
        // profile type.
        if (value is FwProfileType valueType)
            profileStatusType = valueType;
        else if (parameter is FwProfileType paramType)
            profileStatusType = paramType;

        // Null lets the binding fall back to its default brush.
        if (profileStatusType == null)
            return null;

        // The parameter is passed on unchanged to the extension converter, even when it was used
        // as the profile type.
        var result = _extensionStatusToBrushConverter.Convert(Map(profileStatusType.Value), targetType, parameter, language);

        return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotImplementedException();

    /// <summary>
    /// Lets code outside bindings pick a brush for a given colour scheme without a converter
    /// instance.
    /// </summary>
    public static Brush? Convert(FwProfileType? fwProfileType, StatusColorScheme colorScheme)
    {
        if (!fwProfileType.HasValue)
            return null;

        ExtensionStatusType extensionStatus = Map(fwProfileType.Value);
        return ExtStatusToBrushConverter.Convert(extensionStatus, colorScheme);
    }

    /// <summary>
    /// Every profile type must have an extension status here; a new enum member throws until a case
    /// is added.
    /// </summary>
    private static ExtensionStatusType Map(FwProfileType profileStatusType)
    {
        switch (profileStatusType)
        {
            case FwProfileType.Available:
                return ExtensionStatusType.Available;
            case FwProfileType.Away:
                return ExtensionStatusType.Away;
            case FwProfileType.Dnd:
                return ExtensionStatusType.Dnd;
            case FwProfileType.CustomAvailable:
                return ExtensionStatusType.CustomAvailable;
            case FwProfileType.CustomAway:
                return ExtensionStatusType.CustomAway;
            default:
                throw new ArgumentOutOfRangeException(nameof(profileStatusType));
        }
    }
}
