/*
 * Turns an ExtensionStatusType into localized display text by mapping each status to a fixed
 * resource key and reading it through the localization service. The binding path and the static
 * helper share one mapping.
 */
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml.Data;
using System;

namespace _talraNo.Convertors;

public class ExtStatusToTextConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Anything that is not a status, including null, shows as empty text instead of throwing.
        if (value is ExtensionStatusType t)
        {
            return ExtensionStatusTypeToTranslation(t);
        }

        return string.Empty;
    }

    /// <summary>
    /// Each of the eight statuses has its own key. A value outside them throws ArgumentException.
    /// </summary>
    public static string ExtensionStatusTypeToTranslation(ExtensionStatusType type)
    {
        return type switch
        {
            ExtensionStatusType.Available => _localizationService.GetString("t_Available/Text"),
            ExtensionStatusType.Away => _localizationService.GetString("t_Away/Text"),
            ExtensionStatusType.Dnd => _localizationService.GetString("t_DND/Text"),
            ExtensionStatusType.CustomAvailable => _localizationService.GetString("t_Lunch/Text"),
            ExtensionStatusType.CustomAway => _localizationService.GetString("t_BusinessTrip/Text"),
            ExtensionStatusType.Ringing => _localizationService.GetString("t_Ringing/Text"),
            ExtensionStatusType.Busy => _localizationService.GetString("t_DestBusy/Text"),
            ExtensionStatusType.Unknown => _localizationService.GetString("t_Unknown/Text"),
            _ => throw new ArgumentException("Unknown forwaring profile type", nameof(type))
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The service is resolved once, during type initialization, so App's service container must be
    /// ready before the first conversion.
    /// </summary>
    private static readonly ILocalizationService _localizationService = App.GetService<ILocalizationService>();
}
