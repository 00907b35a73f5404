/*
 * Immutable key combination made of a virtual key, its modifier keys and an option type that
 * defaults to None.
 */
using Windows.System;
using _talraNo.View;

namespace _talraNo.Data.Settings;

public record HotKeySetting(
  VirtualKey Key,
  VirtualKeyModifiers KeyModifiers,
  HotKeyOptionType OptionType = HotKeyOptionType.None);
