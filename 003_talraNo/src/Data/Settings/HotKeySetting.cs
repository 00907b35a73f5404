/*
 * Record of a virtual key plus modifier keys, with an option type defaulting to None.
 */
namespace _talraNo.Data.Settings;

using System.Text.Json.Serialization;
using Windows.System;

public record HotKeySetting(
    VirtualKey Key,
    VirtualKeyModifiers KeyModifiers,
    HotKeyOptionType OptionType = HotKeyOptionType.None);
