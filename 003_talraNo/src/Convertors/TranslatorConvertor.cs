/*
 * Looks up localized text through the shared localization service, taking the resource key from
 * the binding value, the converter parameter or a known enum. Convert tries those sources in that
 * order and returns empty text when no key results. ConvertBool and the public GetId serve code
 * that picks keys itself.
 */
using _talraNo.Data.Util;
using Microsoft.UI.Xaml.Data;
using System;

namespace _talraNo.Convertors;

public partial class TranslatorConvertor : IValueConverter
{
    private static readonly ILocalizationService _localizationService = App.GetService<ILocalizationService>();

    /// <summary>
    /// One shared converter for code that translates outside a binding.
    /// </summary>
    public static TranslatorConvertor Instance { get; } = new();

    public static string ConvertBool(bool? value, string trueKey, string falseKey)
    {
        // A null value gives empty text instead of a lookup.
        if (value == null)
        {
            return string.Empty;
        }
        var key = value.Value ? trueKey : falseKey;
        return _localizationService.GetString(key);
    }

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        var key = string.Empty;
        // A string value wins even when a parameter is given. A string parameter in turn wins over
        // an enum value.
        if (value is string valueKey){
            key = valueKey;
        }
        else if (parameter is string parameterKey)
        {
            key = parameterKey;
        }
        else if (value is Enum @enum)
        {
            key = GetLocalizationIdByEnum<Enum>(@enum);
        }
        // This covers an empty string value as well as enums with no mapping, so neither reaches
        // the service.
        if (key.IsEmpty())
        {
            return string.Empty;
        }

        return _localizationService.GetString(key);
    }

    /// <summary>
    /// Only QueueLoginStatus and CommunicationType are recognized. Any other enum yields an empty
    /// key and therefore empty text.
    /// </summary>
    private static string GetLocalizationIdByEnum<T>(T parameter) where T : Enum
    {
        return parameter is _talraNo.Data.Queues.QueueLoginStatus queueLogin
            ? GetId(queueLogin)
            : parameter is _talraNo.Data.Contacts.CommunicationType commType
                ? GetId(commType)
                : string.Empty;
    }

    private static string GetId(_talraNo.Data.Queues.QueueLoginStatus arg)
    {
        // LoggedIn maps to the logout text and LoggedOut to the login text, so the label names the
        // opposite action. Any other status throws.
        return arg switch
        {
            _talraNo.Data.Queues.QueueLoginStatus.LoggedIn => "t_LogoutFromQueue/Text",
            _talraNo.Data.Queues.QueueLoginStatus.LoggedOut => "t_LoginToQueue/Text",
            _ => throw new NotImplementedException(),
        };
    }

    public static string GetId(_talraNo.Data.Contacts.CommunicationType type)
    {
        // Unlisted communication types fall back to the same key as Other instead of throwing.
        return type switch
        {
            _talraNo.Data.Contacts.CommunicationType.Extension => "t_ExtensionNumber/Text",
            _talraNo.Data.Contacts.CommunicationType.Mobile => "t_MobileNumber/Text",
            _talraNo.Data.Contacts.CommunicationType.Mobile2 => "t_ContactData0/Text",
            _talraNo.Data.Contacts.CommunicationType.Home => "t_ContactData1/Text",
            _talraNo.Data.Contacts.CommunicationType.Home2 => "t_ContactData2/Text",
            _talraNo.Data.Contacts.CommunicationType.Business => "t_ContactData3/Text",
            _talraNo.Data.Contacts.CommunicationType.Business2 => "t_ContactData4/Text",
            _talraNo.Data.Contacts.CommunicationType.Email => "t_ContactData5/Text",
            _talraNo.Data.Contacts.CommunicationType.Other => "t_ContactData6/Text",
            _talraNo.Data.Contacts.CommunicationType.BusinessFax => "t_ContactData7/Text",
            _talraNo.Data.Contacts.CommunicationType.HomeFax => "t_ContactData8/Text",
            _talraNo.Data.Contacts.CommunicationType.Pager => "t_ContactData9/Text",
            _ => "t_ContactData6/Text",
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
