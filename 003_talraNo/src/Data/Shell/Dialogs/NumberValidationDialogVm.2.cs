using System;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using ReactiveUI.Validation.States;

#pragma warning disable RMG020

namespace _talraNo.Data.Shell.Dialogs;

/// <summary>
/// Checks Number against the active profile's connected session and keeps the accepted form in
/// ValidatedNumber.
/// </summary>
public class NumberValidationDialogVm : ReactiveValidationObject, IActivatableViewModel
{
    private readonly bool mustBeValid;
    private string? _number;

    public ViewModelActivator Activator { get; } = new();

    [Reactive]
    public string? Number
    {
        get => _number;
        set
        {
            this.RaiseAndSetIfChanged(ref _number, value);
        }
    }

    public string? ValidatedNumber { get; private set; }
    public readonly string NumberName;

    public NumberValidationDialogVm(IProfileRegistry profileRegistry,
        ILocalizationService localizationService,
        IMyPhoneManager myPhoneManager,
        INumberSanitizer numberSanitizer)
    {
        this.WhenActivated(subscription =>
        {
            var connectionStream = profileRegistry.GetActiveProfileStreamGuid()
                .SwitchMap(profileGuid =>
                {
                    if (profileGuid == null)
                    {
                        // Cleared so that no number accepted under an earlier profile survives
                        // once no profile is active.
                        ValidatedNumber = string.Empty;
                        return Observable.Return(new ValidationState(false,
                            localizationService.GetString("t_NoActiveProfile/Text")));
                    }

                    return
                        myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                        .SwitchMap(session =>
                        {
                            if (session == null)
                            {
                                ValidatedNumber = string.Empty;
                                return Observable.Return(new ValidationState(false,
                                    localizationService.GetString("t_MyphoneConnectionNotAvailable/Text")));
                            }

                            return
                                this
                                .WhenValueChanged(vm => vm.Number)
                                .WhereNotNull()
                                .Select(number =>
                                {
                                    NumberValidationError? result;
                                    bool isValid;
                                    if (session.Capabilities.RequireE164Validation)
                                    {
                                        result = numberSanitizer.IsE164Pattern(number);
                                        isValid = result == null;
                                        // The E.164 path keeps the number exactly as typed.
                                        ValidatedNumber = isValid ? number : string.Empty;
                                    }
                                    else
                                    {
                                        (result, var sanitizedNumber) = numberSanitizer.CanSendSms(number);
                                        // Valid only with no error and a sanitized number.
                                        isValid = result == null && sanitizedNumber != null;
                                        // Stores the sanitized form, not the typed text.
                                        ValidatedNumber = sanitizedNumber ?? string.Empty;
                                    }

                                    var errorMessage = GetErrorMessage(session.Capabilities.RequireE164Validation, result, localizationService);

                                    return isValid
                                        ? ValidationState.Valid
                                        : new ValidationState(false, errorMessage);
                                });
                        });
                });

            // The rule lives only while the view is active and is rebuilt on each activation.
            this.ValidationRule(vm => vm.Number, connectionStream)
                .DisposeWith(subscription);
        });
    }

    /// <summary>
    /// A new NumberValidationError member needs a case here, or validation throws.
    /// </summary>
    private static string GetErrorMessage(bool e164Validation, NumberValidationError? result, ILocalizationService localizationService) => result switch
    {
        NumberValidationError.Invalid =>
            localizationService.GetString(e164Validation ? "t_InvalidPhoneNumber/Text" : "t_MobileNotValid/Text"),
        NumberValidationError.TooLong =>
            localizationService.GetString("t_ValueCannotBeMoreThan/Text", 16),
        null => string.Empty,
        _ => throw new Exception($"Unknown NumberValidationError [{result}]")
    };

    [ObservableAsProperty] public bool IsFormValid { get; }
}
