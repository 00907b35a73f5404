/*
 * A login view model that checks a host address, fetches its login options, signs in with
 * credentials and any two-factor steps, and turns the result into provisioning text that becomes a
 * new profile. Each Host change runs through one shared validation stream. That stream checks the
 * address form, requires HTTPS and a DNS host name, then asks the token service for login options.
 * Its latest value drives the Host validation rule and whether the forgot-password, Microsoft and
 * Google commands are enabled. SignIn successes register a profile and open the dialer; failures
 * become a localized RequestError that any edit clears. All these subscriptions exist only while
 * the view is activated.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using ReactiveUI.Validation.States;
using Serilog;

namespace _talraNo.Data.Profiles.UI;

public class LoginPageVm : ReactiveValidationObject, IActivatableViewModel
{
    private readonly ILogger _logger;
    private readonly string _secretKey;

    public LoginPageVm(
        ISettingsService settingsService,
        ITokenService tokenService,
        IMyPhoneProvisioning myPhoneProvisioning,
        IProvisioningEventHandler provisioningEventHandler,
        ILoggerFactory loggerFactory,
        IProfileRegistry profileRegistry,
        INavigationService navigationService,
        ILocalizationService localizationService,
        IWebclientLinkRunner webClientLinkRunner, ISchedulerProvider schedulerProvider)
    {
        _logger = loggerFactory.Get<LoginPageVm>();
        Host = string.Empty;

        // SignIn can execute only while every validation rule added in WhenActivated passes.
        SignIn = ReactiveCommand.CreateFromObservable<Unit, Result<string>>(SignInExec, this.IsValid());

        // Maps each failed sign-in to a message. Wrong credentials and blacklisting get their own
        // texts; anything else, including the plain exceptions from SignInExec's precondition
        // checks, gets the generic request-failed text.
        var loginErrorStream = SignIn
            .Where(result => result.IsFailure())
            .Select(result => result.GetError())
            .Select(error =>
                {
                    _logger.Error(error, "Failed to add profile");
                    return error switch
                    {
                        WrongCredentialsException => localizationService.GetString("t_IncorrectUsernameORPassword/Text"),
                        BlacklistedException => localizationService.GetString("t_IPhasBeenBlacklisted/Text"),
                        _ => localizationService.GetString("t_RequestFailed/Text")
                    };
                }
            );

        // SwitchMap drops the pending login-options request when Host changes, so a late reply for
        // an old host cannot overwrite newer state. Replay(1).RefCount lets the rule and the three
        // commands share one request per host, and late subscribers get the latest tuple.
        var hostValidationStream = this
            .WhenValueChanged(vm => vm.Host)
            .SwitchMap(host =>
            {
                LoginOptions? noLoginResponse = null;
                if (host.IsNullOrEmpty())
                {
                    // An empty host is invalid but carries no message, so nothing is shown before
                    // the user types.
                    return Observable.Return((noLoginResponse, new ValidationState(false, string.Empty)));
                }

                var baseUrl = WebClientUrlFromHost(host);
                if (baseUrl is null)
                {
                    return Observable.Return((noLoginResponse,
                        new ValidationState(false, localizationService.GetString("t_HostIsNotAValidAddresException/Text"))));
                }

                if (!baseUrl.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                {
                    return Observable.Return((noLoginResponse,
                        new ValidationState(false, localizationService.GetString("t_HttpsConnectionIsMandatoryException/Text"))));
                }

                if (baseUrl.HostNameType != UriHostNameType.Dns)
                {
                    return Observable.Return((noLoginResponse,
                        new ValidationState(false, localizationService.GetString("t_FqdnIsNot3cx/Text"))));
                }

                // StartWith emits an invalid, message-less state at once, which keeps the commands
                // disabled while the request runs. A null options reply still counts as valid.
                // Cancellation maps to "not reachable"; any other error maps to "not the expected
                // server".
                return tokenService.GetLoginOptions(baseUrl)
                    .Select(x => (x ?? noLoginResponse, new ValidationState(true, string.Empty)))
                    .Catch((Exception handler) => handler is OperationCanceledException
                        ? Observable.Return((noLoginResponse,
                            new ValidationState(false, localizationService.GetString("t_HostIsNotReachable/Text"))))
                        : Observable.Return((noLoginResponse,
                            new ValidationState(false, localizationService.GetString("t_HostIsNot3cxPbx/Text")))))
                    .StartWith((noLoginResponse, new ValidationState(false, string.Empty)));
            }).Replay(1).RefCount();

        // Enabled whenever host validation passes, whether or not options were returned.
        ForgotPasswordLink = ReactiveCommand.CreateFromTask(
            () => webClientLinkRunner.RunAsync(WebClientUrlFromHost(Host), IWebclientLinkRunner.Destination.ForgotPassword),
            hostValidationStream.Select(x => x.Item2.IsValid)
        );
        // Enabled only when the fetched options report Microsoft sign-in; Google below follows the
        // same rule. Both open the web client's Login destination.
        MicrosoftSignIn = ReactiveCommand.CreateFromTask(
            () => webClientLinkRunner.RunAsync(WebClientUrlFromHost(Host), IWebclientLinkRunner.Destination.Login),
            hostValidationStream.Select(x => x.Item1?.Microsoft ?? false)
        );
        GoogleSignIn = ReactiveCommand.CreateFromTask(
            () => webClientLinkRunner.RunAsync(WebClientUrlFromHost(Host), IWebclientLinkRunner.Destination.Login),
            hostValidationStream.Select(x => x.Item1?.Google ?? false)
        );

        this.WhenActivated(subscriptions =>
        {
            // Ties Host to the DefaultLoginHostUrl setting for the lifetime of this activation.
            settingsService.Handle(this, subscriptions, SettingsRegistry.DefaultLoginHostUrl, vm => vm.Host);

            this.ValidationRule(vm => vm.Host, hostValidationStream, validationResult => validationResult.Item2.IsValid,
                validationResult => validationResult.Item2.Text.ToSingleLine(",")).DisposeWith(subscriptions);
            this.ValidationRule(vm => vm.Login, login => !string.IsNullOrEmpty(login), error => "Login is required").DisposeWith(subscriptions);
            this.ValidationRule(vm => vm.Password, password => !string.IsNullOrEmpty(password), error => "Password is required").DisposeWith(subscriptions);

            // A success whose profile id is null is ignored: no profile is added and there is no
            // navigation.
            SignIn.Where(result => result.IsSuccess()).Subscribe(result =>
            {
                var profileId = result.GetValue();
                if (profileId is not null)
                {
                    profileRegistry.AddProfile(profileId, true);
                    navigationService.NavigateToDialer();
                }
            }).DisposeWith(subscriptions);

            // Any change to Password, Host or Login emits an empty string, clearing the last
            // error. WhenAnyValue also emits on subscription, so RequestError starts empty.
            loginErrorStream.Merge(
                    this.WhenAnyValue(vm => vm.Password, vm => vm.Host, vm => vm.Login, (p, h, l) => string.Empty))
                .ToPropertyEx(this, vm => vm.RequestError).DisposeWith(subscriptions);
        });
        return;


        static Uri? WebClientUrlFromHost(string host)
        {
            return Uri.TryCreate(Uri.IsWellFormedUriString(host, UriKind.Absolute) ? host : $"{Uri.UriSchemeHttps}://{host}", UriKind.Absolute, out var baseUrl)
                ? baseUrl
                : null;
        }

        // Rechecks the inputs itself because the command can also be invoked directly. Failed
        // checks return a Failure rather than throwing.
        IObservable<Result<string>> SignInExec(Unit _)
        {
            if (string.IsNullOrEmpty(Host) ||
                string.IsNullOrEmpty(Password) ||
                string.IsNullOrEmpty(Login))
            {
                return Observable.Return(Result<string>.Failure(new Exception()));
            }

            var baseUrl = WebClientUrlFromHost(Host);
            if (baseUrl is null)
            {
                return Observable.Return(Result<string>.Failure(new Exception()));
            }

            IObservable<string> WebAuthorizationToProvisioning(WebClientAuthorization auth)
            {
                return myPhoneProvisioning
                    .GetProvisionFileFromMyPhone(auth.Token, baseUrl);
            }

            // Has three outcomes. If 2FA setup is required, the user is asked whether to open the
            // web client, and either way the stream completes with no authorization. If no code is
            // required, the authorization passes through. Otherwise a code is requested and the
            // login is repeated with it. An empty or null code ends the stream with no value.
            IObservable<WebClientAuthorization> Process2Fa(WebClientAuthorization auth)
            {
                if (auth.TwoFAConfigRequired)
                {
                    return Observable
                        .FromAsync(RequestOpenWcAsync)
                        .SwitchMap(result =>
                            {
                                var wcLoginStream = Observable.FromAsync(() => webClientLinkRunner.RunAsync(baseUrl,
                                    IWebclientLinkRunner.Destination.Login));
                                var completeStream = Observable.Empty<WebClientAuthorization>();
                                if (!result)
                                {
                                    return completeStream;
                                }
                                return wcLoginStream.SwitchMap(x => completeStream);
                            }
                        );
                }

                if (!auth.TwoFACodeRequired)
                {
                    return Observable.Return(auth);
                }

                return Observable
                    .FromAsync(RequestSecurityCodeAsync)
                    .ObserveOn(schedulerProvider.Main)
                    .SwitchMap(
                        code => !string.IsNullOrEmpty(code)
                            ? tokenService.WebClientLogin(baseUrl, Login, Password, code)
                            : Observable.Empty<WebClientAuthorization>());
            }

            return tokenService
                .WebClientLogin(baseUrl, Login, Password, "")
                .SwitchMap(Process2Fa)
                .SwitchMap(WebAuthorizationToProvisioning)
                .Select(provFileUrl => new Uri(baseUrl, provFileUrl))
                .SwitchMap(url => provisioningEventHandler.GetProvTextFromUrls(ImmutableArray.Create(url)))
                .ToResult();
        }
    }

    /// <summary>
    /// Both defaults decline: with no view-supplied delegate, a login needing a code or 2FA setup
    /// ends without a profile.
    /// </summary>
    public Func<Task<string?>> RequestSecurityCodeAsync { get; set; } = () => Task.FromResult<string?>(null);
    public Func<Task<bool>> RequestOpenWcAsync { get; set; } = () => Task.FromResult(false);

    public ICommand ForgotPasswordLink { get; }
    public ICommand GoogleSignIn { get; }
    public ICommand MicrosoftSignIn { get; }
    public ReactiveCommand<Unit, Result<string>> SignIn { get; }
    public ViewModelActivator Activator { get; } = new();

    [Reactive] public string Host { get; set; }
    [Reactive] public string Login { get; set; }

    [Reactive] public string Password { get; set; }
    [ObservableAsProperty] public string? RequestError { get; }

    public int MaxUrlLength => LoginConstraints.MaxUrlLength;
    public int MaxLoginLength => LoginConstraints.MaxLoginLength;
}
