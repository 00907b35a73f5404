/*
 * Turns an exception from chat creation into one localized message pushed to an observer. A
 * blocked-country server error gets its own message built from the error's first parameter. Every
 * other exception uses the localization service's generic error text.
 */
using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications;

namespace _talraNo.Data.Util;

public static class ExceptionDispatchHelper
{
    public static void NotifyOnChatCreationException(
        Exception exception,
        IObserver<string> errorMessageObserver,
        ILocalizationService localizationService,
        IAsserts asserts)
    {
        ArgumentNullException.ThrowIfNull(exception);
        ArgumentNullException.ThrowIfNull(errorMessageObserver);
        ArgumentNullException.ThrowIfNull(localizationService);
        ArgumentNullException.ThrowIfNull(asserts);

        if (exception is ServerException se && se.ErrorType == ErrorCodes.BlockedCountryCode)
        {
            if (LinqExtensions.IsEmpty<string>(se.Parameters))
            {
                asserts.NeverHappens("ServerException contained no parameters.");
            }
            // If the assert returns when there are no parameters, an empty string fills the
            // message.
            errorMessageObserver.OnNext(localizationService.GetString("t_BlockedCountryCode/Text", se.Parameters.FirstOrDefault() ?? string.Empty));
        }
        else
        {
            errorMessageObserver.OnNext(localizationService.GetErrorText(exception));
        }
    }
}
