using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications;

namespace _talraNo.Data.Util
{
    public static class ExceptionDispatchHelper
    {
        public static void NotifyOnChatCreationException(Exception exception,
                                                         IObserver<string> errorMessageObserver,
                                                         ILocalizationService localizationService,
                                                         IAsserts asserts)
        {
            ArgumentNullException.ThrowIfNull(exception);
            ArgumentNullException.ThrowIfNull(errorMessageObserver);
            ArgumentNullException.ThrowIfNull(localizationService);
            ArgumentNullException.ThrowIfNull(asserts);

            // A blocked-country error gets its own message, with the first server parameter filled
            // into the localized text.
            if (exception is ServerException { ErrorType: ErrorCodes.CountryCodeIsBlocked } serverException)
            {
                // Missing parameters are reported as an assertion, but the flow goes on and
                // formats the message with an empty string.
                if (serverException.Parameters.IsEmpty())
                {
                    asserts.NeverHappens("ServerException contained no parameters.");
                }

                errorMessageObserver.OnNext(localizationService.GetString("t_BlockedCountryCode/Text",
                                                                          serverException.Parameters.FirstOrDefault()
                                                                          ?? string.Empty));
            }
            else
            {
                // All other exceptions go through the generic mapping in GetErrorText.
                errorMessageObserver.OnNext(localizationService.GetErrorText(exception));
            }
        }
    }
}
