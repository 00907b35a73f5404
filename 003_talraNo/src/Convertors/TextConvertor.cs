/*
 * Holds two converters that turn values into localized text through an ILocalizationService taken
 * from App's services. ExtStatusToTextConverter maps each ExtensionStatusType to a resource key
 * and looks that key up. TranslatorConvertor takes a resource key from the bound string first,
 * then from the converter parameter, then from a supported enum, and looks it up. Both return an
 * empty string when no key applies, and neither converts back.
 */
using System;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Queues;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Convertors
{
    public class ExtStatusToTextConverter : IValueConverter
    {
        /// <summary>
        /// This is a static field, so the service is fetched once per type when the class is first
        /// used. App's service provider must be ready by then.
        /// </summary>
        private static readonly ILocalizationService _localizationService = App.GetService<ILocalizationService>();

        /// <summary>
        /// Public so code can get a status label without a binding. Values outside the listed cases
        /// throw ArgumentException rather than returning text.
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
                _ => throw new ArgumentException("Unknown forwaring profile type", nameof(type)),
            };
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value is ExtensionStatusType type)
            {
                return ExtensionStatusTypeToTranslation(type);
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }

    public class TranslatorConvertor : IValueConverter
    {
        private static readonly ILocalizationService _localizationService = App.GetService<ILocalizationService>();

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            string id = string.Empty;

            // A string value wins over the parameter. Binding a plain key string needs no
            // parameter, and the parameter only applies when the value is not a string.
            if (value is string s)
            {
                id = s;
            }
            else if (parameter is string p)
            {
                id = p;
            }
            else if (value is Enum)
            {
                // Enums other than QueueLoginStatus and CommunicationType give an empty id and
                // therefore empty text.
                id = GetLocalizationIdByEnum(value);
            }

            if (id.IsEmpty())
                return string.Empty;

            return _localizationService.GetString(id);
        }

        private static string GetLocalizationIdByEnum(object parameter)
        {
            return parameter is QueueLoginStatus queueLogin
                       ? GetId(queueLogin)
                       : parameter is CommunicationType commType
                           ? GetId(commType)
                           : string.Empty;
        }

        /// <summary>
        /// Returns the key for the opposite action: LoggedIn maps to the logout key and LoggedOut
        /// to the login key. Any other status throws.
        /// </summary>
        private static string GetId(QueueLoginStatus arg)
        {
            return arg switch
            {
                QueueLoginStatus.LoggedIn => "t_LogoutFromQueue/Text",
                QueueLoginStatus.LoggedOut => "t_LoginToQueue/Text",
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Public so callers can get the key for a communication type. Unlisted values fall back to
        /// the same key as Other.
        /// </summary>
        public static string GetId(CommunicationType type)
        {
            return type switch
            {
                CommunicationType.Extension => "t_ExtensionNumber/Text",
                CommunicationType.Mobile => "t_MobileNumber/Text",
                CommunicationType.Mobile2 => "t_ContactData0/Text",
                CommunicationType.Home => "t_ContactData1/Text",
                CommunicationType.Home2 => "t_ContactData2/Text",
                CommunicationType.Business => "t_ContactData3/Text",
                CommunicationType.Business2 => "t_ContactData4/Text",
                CommunicationType.Email => "t_ContactData5/Text",
                CommunicationType.Other => "t_ContactData6/Text",
                CommunicationType.BusinessFax => "t_ContactData7/Text",
                CommunicationType.HomeFax => "t_ContactData8/Text",
                CommunicationType.Pager => "t_ContactData9/Text",
                _ => "t_ContactData6/Text",
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
