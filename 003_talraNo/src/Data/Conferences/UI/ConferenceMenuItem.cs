using _talraNo.Controls;

namespace _talraNo.Data.Conferences.UI;

/// <summary>
/// Record, so two items with the same name, category and icon compare equal and hash alike.
/// </summary>
public sealed record ConferenceMenuItem(string Name, ConferenceMenuCategoryType Type, FaIcon FaIcon);
