/*
 * Looks up localized strings in the app's resource map, searching the "Resources" subtree first
 * and the "Untranslatable" subtree second. Missing keys are reported through the injected asserts
 * and returned as an empty string, never null.
 */
using System.Runtime.CompilerServices;
using _talraNo.Data.Util;
using H.NotifyIcon.EfficiencyMode;
using Microsoft.UI.Xaml.Controls;
using Windows.ApplicationModel.Resources;
using Windows.ApplicationModel.Resources.Core;
using Path = System.IO.Path;

namespace _talraNo.Platform.Windows;

public class WindowsLocalizationServiceImpl : ILocalizationService
{
    private readonly ResourceMap _resourceMap;
    private readonly ResourceMap _untranslatableResMap;

    private readonly IAsserts _asserts;
    
    public WindowsLocalizationServiceImpl(IAsserts asserts) {
        _asserts = asserts;
        _resourceMap = ResourceManager.Current.MainResourceMap.GetSubtree("Resources");
        _untranslatableResMap = ResourceManager.Current.MainResourceMap.GetSubtree("Untranslatable");
    }

    public string GetString(string localizationKey) {
        var value = GetValue(localizationKey);
        if (value != null) {
            return value;
        }
        // Reached only when neither subtree has the key; the empty string lets callers keep
        // running.
        _asserts.NeverHappens($"Localization `{localizationKey}` not found");
        return string.Empty;
    }

    public string GetString(string localizationKey, params object[] formatParams) {
        // A missing key yields an empty format string, so the result is empty whatever the
        // parameters.
        return string.Format(GetString(localizationKey), formatParams);
    }

    private string? GetValue(string localizationKey) {
        return (_resourceMap.GetValue(localizationKey) ?? _untranslatableResMap.GetValue(localizationKey))?.ValueAsString;
    }
}
