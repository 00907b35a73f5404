using System;
using System.Collections.Immutable;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Percentage is always one of the values supplied by the subclass. Any other value throws
/// ArgumentException.
/// </summary>
public abstract record AudioSettingValueItem
{
    public int Percentage { get; }

    public float NormalizedPercentage => Percentage / 100f;

    public string DisplayString => $"{Percentage}%";

    protected AudioSettingValueItem(int percentage, ImmutableArray<int> supportedValues)
    {
        if (!supportedValues.Contains(percentage))
        {
            throw new ArgumentException($"Unsupported ringer volume value: {percentage}");
        }

        Percentage = percentage;
    }

    protected AudioSettingValueItem(float normalizedPercentage, ImmutableArray<int> supportedValues)
        :this(ToActualPercentage(normalizedPercentage), supportedValues) { }

    /// <summary>
    /// The value is rounded to the nearest integer, so 0.5 gives 50.
    /// </summary>
    private static int ToActualPercentage(float normalizedPercentage)
    {
        return (int)Math.Round(normalizedPercentage * 100f);
    }
}
