/*
 * Drives a login screen that turns a host, login and password into provisioning text for a new
 * profile. SignIn logs in at the webclient URL built from the host and handles two-factor cases
 * through delegates the view assigns. It then fetches the provisioning file location and downloads
 * its text. One shared, replayed host-check stream validates Host and enables the forgot-password
 * and external sign-in commands based on the login options the server reports. Activation sets up
 * the validation rules, registers the profile and navigates on success, and feeds RequestError,
 * which is cleared whenever an input changes.
 */
using System;
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentification;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using ReactiveUI.Validation.States;
using ILogger = Serilog.ILogger;

namespace _talraNo.Data.Profiles.UI
{
    public class LoginPageVm : ReactiveValidationObject, IActivatableViewModel
    {
        private readonly ILogger _logger;

        [Reactive] public string Host { get; set; }

        [Reactive] public string Login { get; set; }

        [Reactive] public string Password { get; set; }

        [ObservableAsProperty] public string RequestError { get; }

        /// <summary>
        /// Both delegates default to faulted tasks, so a two-factor branch errors the sign-in
        /// stream until the view assigns a real implementation.
        /// </summary>
        public Func<Task<string>> RequestSecurityCodeAsync { get; set; } = () => Task.FromException<string>(new InvalidOperationException());
        public Func<Task<bool>> RequestOpenWcAsync { get; set; } = () => Task.FromException<bool>(new InvalidOperationException());

        public ICommand ForgotPasswordLink { get; }
        public ICommand GoogleSignIn { get; }
        public ICommand MicrosoftSignIn { get; }

        public ReactiveCommand<Unit, Result<string>> SignIn { get; }
        public ViewModelActivator Activator { get; } = new();

        private static Uri? WebclientUrlFromHost(string host)
        {
            if (Uri.TryCreate(Uri.IsWellFormedUriString(host, UriKind.Absolute) ? host : $"{Uri.UriSchemeHttps}://{host}", UriKind.Absolute, out var baseUrl))
            {
                return baseUrl;
            }

            return null;
        }

        public LoginPageVm(
            ITokenService tokenService,
            IMyphoneProvisioning myphoneProvisioning,
            IProvisioningEventHandler provisioningEventHandler,
            ILoggerFactory loggerFactory,
            IProfileRegistry profileRegistry,
            INavigationService navigationService,
            ILocalizationService localizationService,
            IWebclientLinkRunner webclientLinkRunner,
            ISchedulerProvider schedulerProvider)
        {
            _logger = loggerFactory.Get<LoginPageVm>();

            // Can execute only while IsValid() reports every rule valid.
            SignIn = ReactiveCommand.CreateFromObservable(
                (Unit _) =>
                {
                    if (string.IsNullOrEmpty(Host) || string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(Login))
                    {
                        // Missing input fails at once with an empty error and no server call; the
                        // error mapping below turns it into the generic request-failed text.
                        return Observable.Return(Result<string>.Failure(new()));
                    }

                    var baseUrl = WebclientUrlFromHost(Host);
                    if (baseUrl is null)
                    {
                        return Observable.Return(Result<string>.Failure(new()));
                    }

                    // The first attempt sends an empty code. When a code is required, the view's
                    // delegate supplies it on the main scheduler. A null or empty code ends the
                    // attempt without emitting; otherwise login is retried with that code.
                    // Authorizations needing neither pass straight on to provisioning.
                    return tokenService.WebclientLogin(baseUrl, Login, Password, string.Empty)
                        .SwitchMap(auth => auth switch
                        {
                            { TwoFAConfigRequired: true } => Observable.FromAsync(RequestOpenWcAsync).SwitchMap(result =>
                            {
                                // When two-factor setup is required, the view is asked whether to
                                // open the webclient. Either way this branch completes without
                                // emitting, so provisioning is not reached for this attempt.
                                var completeStream = Observable.Empty<WebclientAuthorization>();
                                // The link runner's result is discarded; only its completion
                                // matters before the empty stream ends the branch.
                                return result
                                    ? Observable.FromAsync(() => webclientLinkRunner.RunAsync(baseUrl, IWebclientLinkRunner.Destination.Login)).SwitchMap(_ => completeStream)
                                    : completeStream;
                            }),
                            { TwoFACodeRequired: true } => Observable.FromAsync(RequestSecurityCodeAsync).ObserveOn(schedulerProvider.Main).SwitchMap(code =>
                                !string.IsNullOrEmpty(code) ? tokenService.WebclientLogin(baseUrl, Login, Password, code) : Observable.Empty<WebclientAuthorization>()),
                            _ => Observable.Return(auth)
                        })
                        .SwitchMap(x => myphoneProvisioning.GetProvisionFileFromMyPhone(x.Token, baseUrl))
                        .Select(provFileUrl => new Uri(baseUrl, provFileUrl))
                        .SwitchMap(url => provisioningEventHandler.GetProvTextFromUrls(ImmutableArray.Create(url)))
                        .ToResult();
                },
                IsValid());

            // Each failure is logged and mapped to a localized message. Wrong credentials and
            // blacklisting get their own texts, and anything else gets the generic failure text.
            // This stream runs only once it is merged into RequestError during activation.
            var loginErrorStream = SignIn.Where(result => result.IsFailure())
                .Select(result => result.GetError())
                .Select(error =>
                {
                    _logger.Error(error, "Faild to add profile");
                    return error switch
                    {
                        WrongCredentialsException => localizationService.GetString("t_IncorrectUsernameORPassword/Text"),
                        BlacklistedException => localizationService.GetString("t_IPhasBeenBlacklisted/Text"),
                        _ => localizationService.GetString("t_RequestFailed/Text"),
                    };
                });

            // SwitchMap drops the previous host's check when Host changes. Replay(1) with RefCount
            // shares one check between the validation rule and three commands, and late
            // subscribers get the latest state immediately.
            var hostValidationStream =
                this.WhenValueChanged(vm => vm.Host)
                    .SwitchMap(
                        host =>
                        {
                            // A typed null keeps every branch's tuple the same type.
                            LoginOptions? noLoginResponse = null;
                            // A null host, such as the initial value, is invalid with no message
                            // text, while an empty string gets the host-required message.
                            if (host is null)
                            {
                                return Observable.Return((response: noLoginResponse, state: new ValidationState(false, string.Empty)));
                            }

                            if (host.IsEmpty())
                            {
                                return Observable.Return((response: noLoginResponse,
                                    state: new ValidationState(false, localizationService.GetString("t_HostIsRequiredExecption/Text"))));
                            }

                            var baseUrl = WebclientUrlFromHost(host);
                            if (baseUrl is null)
                            {
                                return Observable.Return((response: noLoginResponse,
                                    state: new ValidationState(false, localizationService.GetString("t_HostIsNotAValidAddresException/Text"))));
                            }

                            // Local checks run in order (parse, https scheme, DNS host name, so IP
                            // addresses fail) before any network call.
                            if (!baseUrl.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                            {
                                return Observable.Return((response: noLoginResponse,
                                    state: new ValidationState(false, localizationService.GetString("t_HttpsConnectionIsMandatoryException/Text"))));
                            }

                            if (baseUrl.HostNameType != UriHostNameType.Dns)
                            {
                                return Observable.Return((response: noLoginResponse,
                                    state: new ValidationState(false, localizationService.GetString("t_FqdnIsNot3cx/Text"))));
                            }

                            // StartWith emits an invalid, message-less state while the request is
                            // pending, which keeps the dependent commands disabled. A null options
                            // reply still counts as valid. A cancellation maps to the
                            // unreachable-host text, and any other error maps to a different
                            // host-rejected text.
                            return tokenService.GetLoginOptions(baseUrl)
                                .Select(x => (response: x ?? noLoginResponse, state: new ValidationState(true, string.Empty)))
                                .Catch<(LoginOptions? response, ValidationState state), Exception>(handler => handler is OperationCanceledException
                                    ? Observable.Return((response: noLoginResponse, state: new ValidationState(false, localizationService.GetString("t_HostIsNotReachable/Text"))))
                                    : Observable.Return((response: noLoginResponse, state: new ValidationState(false, localizationService.GetString("t_HostIsNot3cxPbx/Text")))))
                                .StartWith((response: noLoginResponse, state: new ValidationState(false, string.Empty)));
                        })
                    .Replay(1)
                    .RefCount();

            // Enabled only while the latest host state is valid, which requires the URL helper to
            // have parsed that host.
            ForgotPasswordLink = ReactiveCommand.CreateFromTask(
                () => webclientLinkRunner.RunAsync(WebclientUrlFromHost(Host)!, IWebclientLinkRunner.Destination.ForgotPassword),
                hostValidationStream.Select(x => x.state.IsValid));

            // Enabled only when the server's login options report Microsoft sign-in. Google below
            // works the same way, and both open the webclient login page.
            MicrosoftSignIn = ReactiveCommand.CreateFromTask(
                () => webclientLinkRunner.RunAsync(WebclientUrlFromHost(Host)!, IWebclientLinkRunner.Destination.Login),
                hostValidationStream.Select(x => x.response?.Microsoft == true));

            GoogleSignIn = ReactiveCommand.CreateFromTask(
                () => webclientLinkRunner.RunAsync(WebclientUrlFromHost(Host)!, IWebclientLinkRunner.Destination.Login),
                hostValidationStream.Select(x => x.response?.Google == true));

            // The validation rules and subscriptions exist only while the view model is activated
            // and are disposed on deactivation.
            this.WhenActivated(subscriptions =>
            {
                // The localized message is flattened to a single line for display.
                this.ValidationRule(vm => vm.Host, hostValidationStream,
                    validationResult => validationResult.state.IsValid,
                    validationResult => validationResult.state.Text.ToSingleLine()).DisposeWith(subscriptions);

                this.ValidationRule(vm => vm.Login, login => !string.IsNullOrEmpty(login), error => "Login is required").DisposeWith(subscriptions);
                this.ValidationRule(vm => vm.Password, password => !string.IsNullOrEmpty(password), error => "Password is required").DisposeWith(subscriptions);

                // The success value, the text returned by GetProvTextFromUrls, goes to AddProfile,
                // followed by navigation to the dialer. A null value causes neither.
                SignIn.Where(result => result.IsSuccess())
                    .Subscribe(result =>
                    {
                        var profileName = result.GetValue();
                        if (profileName is not null)
                        {
                            profileRegistry.AddProfile(profileName);
                            navigationService.NavigateToDialer();
                        }
                    })
                    .DisposeWith(subscriptions);

                // Any change to the three inputs emits an empty string that clears the error, and
                // WhenAnyValue also emits once on subscribe. Merged with failure messages,
                // whichever arrived last is shown.
                this
                    .WhenAnyValue(vm => vm.Password, vm => vm.Host, vm => vm.Login, (p, h, l) => string.Empty)
                    .Merge(loginErrorStream)
                    .ToPropertyEx(this, x => x.RequestError)
                    .DisposeWith(subscriptions);
            });
        }
    }
}
