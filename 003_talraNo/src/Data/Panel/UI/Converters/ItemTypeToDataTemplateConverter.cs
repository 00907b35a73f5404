using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using _talraNo.Data.Extensions.Enums;

namespace _talraNo.Data.Panel.UI.Converters;

/// <summary>
/// Picks one of four templates set from XAML by the team hierarchy item style.
/// </summary>
public sealed class ItemTypeToDataTemplateConverter : IValueConverter
{
    public DataTemplate AllDefaultTemplate { get; set; }

    public DataTemplate AllCompactTemplate { get; set; }

    public DataTemplate QueueDefaultTemplate { get; set; }

    public DataTemplate QueueCompactTemplate { get; set; }

    public object Convert(object value, Type targetType, object? parameter, string language)
    {
        TeamHierarchyItemStyleType enumStyle;
        // Only the style enum is accepted; any other value, including null, throws rather than
        // falling back to a template.
        if (value is TeamHierarchyItemStyleType type)
        {
            enumStyle = type;
        }
        else
        {
            throw new ArgumentException("Wrong value type.", nameof(value));
        }

        // A style without a template property here throws, so adding an enum member needs a
        // matching template.
        return enumStyle switch
        {
            TeamHierarchyItemStyleType.AllDefault => AllDefaultTemplate,
            TeamHierarchyItemStyleType.AllCompact => AllCompactTemplate,
            TeamHierarchyItemStyleType.QueueDefault => QueueDefaultTemplate,
            TeamHierarchyItemStyleType.QueueCompact => QueueCompactTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(value))
        };
    }

    /// <summary>
    /// One-way binding only.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object? parameter, string language)
    {
        throw new NotSupportedException();
    }
}
