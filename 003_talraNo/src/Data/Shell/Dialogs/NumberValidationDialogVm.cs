/*
 * Backs a phone-number entry dialog. While the view model is activated, a validation rule on
 * Number turns three inputs into a validation state: the active profile, its connected phone
 * session and each typed number. A missing profile or session gives an invalid state with its own
 * localized message. Otherwise the session's capabilities choose between strict E.164 checking and
 * sanitizing validation. Alongside each state the rule writes ValidatedNumber, which holds the
 * number callers should use, and GetErrorMessage turns a NumberValidationError into the localized
 * text shown.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;

namespace _talraNo.Data.Shell.Dialogs;

/// <summary>
/// Inherits ReactiveValidationObject so rules added with ValidationRule feed its validation
/// context, and implements IActivatableViewModel so the WhenActivated block in SetupValidation runs
/// against Activator.
/// </summary>
public class NumberValidationDialogVm : ReactiveValidationObject, IActivatableViewModel
{
    /// <summary>
    /// A null result returns an empty string, so a number with no reported error carries no text.
    /// Invalid picks its key by whether E.164 checking was in force, and TooLong passes 16 as the
    /// format argument of its localized text. Any other enum value throws instead of showing a
    /// blank message.
    /// </summary>
    private static string GetErrorMessage(bool e164Validation,
                                          NumberValidationError? result,
                                          ILocalizationService localizationService)
    {
        var errorMessage = result switch
                           {
                               NumberValidationError.Invalid  => localizationService.GetString(e164Validation ? "t_InvalidPhoneNumber/Text" : "t_MobileNotValid/Text"),
                               NumberValidationError.TooLong  => localizationService.GetString("t_ValueCannotBeMoreThan/Text", 16),
                               null                           => string.Empty,
                               _                              => throw new Exception($"Unknown NumberValidationError [{result}]"),
                           };

        return errorMessage;
    }

    private readonly bool                     _flag;
    public           readonly string          NumberName;
    private          string?                  _number;
    private          ObservableAsPropertyHelper<bool>? _isFormValid;

    /// <summary>
    /// Drives the WhenActivated block in SetupValidation, so the validation rule exists only
    /// between activation and deactivation of this activator.
    /// </summary>
    public ViewModelActivator Activator { get; } = new();

    public NumberValidationDialogVm(IProfileRegistry profileRegistry,
        ILocalizationService localizationService,
        IMyPhoneManager myPhoneManager,
        INumberSanitizer numberSanitizer)
    {
        // Only registers the activation callback. No rule is live, and ValidatedNumber stays null,
        // until a view activates the view model.
        SetupValidation(profileRegistry, localizationService, myPhoneManager, numberSanitizer);
    }

    [Reactive]
    public string? Number
    {
        get => _number;
        set => this.RaiseAndSetIfChanged(ref _number, value);
    }

    /// <summary>
    /// Written as a side effect of the validation pipeline. It is an empty string when there is no
    /// profile or session, and in E.164 mode it is also empty when the pattern check fails. In
    /// E.164 mode a passing number is stored as typed, and in sanitizing mode the field holds
    /// whatever number the sanitizer returned.
    /// </summary>
    public string? ValidatedNumber { get; private set; }

    [ObservableAsProperty]
    public bool IsFormValid => _isFormValid?.Value ?? false;

    private void SetupValidation(IProfileRegistry                    profileRegistry,
                                 ILocalizationService                localizationService,
                                 IMyPhoneManager                     myPhoneManager,
                                 INumberSanitizer                    numberSanitizer)
    {
        // Registering inside WhenActivated and disposing with the activation's disposable removes
        // the rule on deactivation and adds a fresh one on each reactivation, so rules do not
        // accumulate.
        this.WhenActivated(subscription =>
        {
            // The rule's state stream nests three sources: the active profile id, then the
            // connected session for that id, then the Number value. The result at each level
            // decides what the next level sees.
            this.ValidationRule(vm => vm.Number,
                                       profileRegistry.GetActiveProfileGuidStream().SwitchMap(profileGuid =>
                                                                                                            {
                                                                                                                // With no active profile the number is never
                                                                                                                // inspected. The rule yields a single invalid state
                                                                                                                // with the no-profile message, and ValidatedNumber
                                                                                                                // is cleared.
                                                                                                                if (profileGuid == null)
                                                                                                                {
                                                                                                                    ValidatedNumber = string.Empty;

                                                                                                                    return Observable.Return(new ReactiveUI.Validation.States.ValidationState(false, localizationService.GetString("t_NoActiveProfile/Text")));
                                                                                                                }

                                                                                                                return myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                                                                                                                                     .SwitchMap(session =>
                                                                                                                                                {
                                                                                                                                                    // When the session stream yields null, the rule is
                                                                                                                                                    // invalid with the connection message whatever has
                                                                                                                                                    // been typed, and ValidatedNumber is cleared.
                                                                                                                                                    if (session == null)
                                                                                                                                                    {
                                                                                                                                                        ValidatedNumber = string.Empty;

                                                                                                                                                        return Observable.Return(new ReactiveUI.Validation.States.ValidationState(false, localizationService.GetString("t_MyphoneConnectionNotAvailable/Text")));
                                                                                                                                                    }

                                                                                                                                                    // WhenValueChanged emits the current Number and
                                                                                                                                                    // every later change. WhereNotNull drops nulls, so
                                                                                                                                                    // setting Number to null leaves the previous state
                                                                                                                                                    // and ValidatedNumber as they were.
                                                                                                                                                    return this.WhenValueChanged(vm => vm.Number)
                                                                                                                                                               .WhereNotNull()
                                                                                                                                                               .Select(number =>
                                                                                                                                                                       {
                                                                                                                                                                           bool                        valid;
                                                                                                                                                                           NumberValidationError?      numberError;
                                                                                                                                                                           string                      errorMessage;


                                                                                                                                                                           // The session's capabilities decide the mode. E.164
                                                                                                                                                                           // mode only checks the pattern and keeps the text as
                                                                                                                                                                           // typed, while the other mode takes the sanitizer's
                                                                                                                                                                           // returned number.
                                                                                                                                                                           if (session.Capabilities.RequireE164Validation)
                                                                                                                                                                           {
                                                                                                                                                                               // IsE164Pattern reports success as null. For
                                                                                                                                                                               // example, a passing number sets valid to true and
                                                                                                                                                                               // copies the number unchanged into ValidatedNumber,
                                                                                                                                                                               // while any error leaves ValidatedNumber empty.
                                                                                                                                                                               numberError = numberSanitizer.IsE164Pattern(number);
                                                                                                                                                                               valid       = numberError == null;
                                                                                                                                                                               ValidatedNumber = valid ? number : string.Empty;
                                                                                                                                                                           }
                                                                                                                                                                           else
                                                                                                                                                                           {
                                                                                                                                                                               (numberError, string? validatedNumber) = numberSanitizer.ValidateAndSanitizeNumberOnSuccess(number!);
                                                                                                                                                                               // Valid needs both a null error and a returned
                                                                                                                                                                               // number. A null error with a null number gives an
                                                                                                                                                                               // invalid state whose message is empty, because
                                                                                                                                                                               // GetErrorMessage maps a null error to string.Empty.
                                                                                                                                                                               valid                                  = numberError == null && validatedNumber != null;
                                                                                                                                                                               ValidatedNumber                        = validatedNumber ?? string.Empty;
                                                                                                                                                                           }

                                                                                                                                                                           // The message is built even for valid numbers but
                                                                                                                                                                           // only used on the invalid path. The E.164 flag is
                                                                                                                                                                           // passed so that Invalid picks the matching
                                                                                                                                                                           // localized key.
                                                                                                                                                                           errorMessage = GetErrorMessage(session.Capabilities.RequireE164Validation, numberError, localizationService);

                                                                                                                                                                           // Valid numbers reuse the library's
                                                                                                                                                                           // ValidationState.Valid, and every other outcome
                                                                                                                                                                           // becomes a new invalid state carrying the localized
                                                                                                                                                                           // message.
                                                                                                                                                                           return valid 
                                                                                                                                                                                      ? ReactiveUI.Validation.States.ValidationState.Valid
                                                                                                                                                                                      : new ReactiveUI.Validation.States.ValidationState(false, errorMessage);
                                                                                                                                                                       });
                                                                                                                                                });
                                                                                                            })).DisposeWith(subscription);
        });
    }

}
