using Microsoft.Windows.ApplicationModel.WindowsAppRuntime;
using Microsoft.Windows.AppNotifications;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Serilog;
using Windows.Foundation;
using _talraNo.Data.Util;
using System.Collections.Immutable;
using System.Collections.Generic;

namespace _talraNo.Activation
{
    public interface INotificationRegistrationManager : IDisposable
    {
        void Register();

        void Unregister();

        IObservable<NotificationArgs> NotificationArgsStream { get; }
    }

    /// <summary>
    /// Registers the process for app notifications and republishes their clicks as one shared
    /// stream.
    /// </summary>
    public sealed class NotificationRegistrationManagerImpl : INotificationRegistrationManager
    {
        private readonly ILogger _log;
        private readonly IDisposable _subscription;
        private readonly IConnectableObservable<NotificationArgs> _notificationArgs;

        private bool _registered;
        private bool _disposed;

        public NotificationRegistrationManagerImpl(ILoggerFactory loggerFactory)
        {
            this._log = loggerFactory.Get<NotificationRegistrationManagerImpl>();
            // Runs deployment initialization before AppNotificationManager.Default is used just
            // below.
            this.InitSingleton();

            var nm = AppNotificationManager.Default;

            this._notificationArgs = Observable.FromEvent<TypedEventHandler<AppNotificationManager, AppNotificationActivatedEventArgs>, NotificationArgs>(
                getArgs => (_, args) => getArgs(Convert(args)),
                handler => nm.NotificationInvoked += handler,
                handler => nm.NotificationInvoked -= handler)
                .Publish();

            // Connects at once so the handler is attached from construction on, before Register is
            // called; the connection lasts until Dispose.
            this._subscription = this._notificationArgs.Connect();

            this.NotificationArgsStream = this._notificationArgs;
        }

        public IObservable<NotificationArgs> NotificationArgsStream { get; }

        public void Register()
        {
            if (this._disposed)
            {
                return;
            }

            if (this._registered)
            {
                return;
            }

            try
            {
                // On unsupported systems Register is logged as an error and _registered stays
                // false, so a later call tries again.
                if (AppNotificationManager.IsSupported())
                {
                    AppNotificationManager.Default.Register();
                    this._registered = true;
                    this._log.Debug("Notification registered");
                }
                else
                {
                    this._log.Error("AppNotificationManager is not supported");
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a failed registration never stops startup.
                this._log.Error(ex, "Failed to register");
            }
        }

        public void Unregister()
        {
            if (this._disposed)
            {
                return;
            }

            if (!this._registered)
            {
                return;
            }

            try
            {
                // _registered is cleared after this call, so a later Register registers again.
                AppNotificationManager.Default.Unregister();
                this._registered = false;
                this._log.Debug("Notification unregistered");
            }
            catch (Exception ex)
            {
                this._log.Error(ex, "Failed to unregister");
            }
        }

        public void Dispose()
        {
            if (this._disposed)
            {
                return;
            }

            // Detaches the NotificationInvoked handler first, so no clicks are handled during
            // teardown.
            this._subscription.Dispose();

            // Unregister must run before _disposed is set, because it returns early once disposed.
            if (this._registered)
            {
                this.Unregister();
            }

            this._disposed = true;
            this._log.Debug("Disposed");
        }

        private static NotificationArgs Convert(AppNotificationActivatedEventArgs notificationArgs)
        {
            // Empty input collections map to the shared empty dictionary rather than a new copy.
            var arguments = notificationArgs.Arguments.Count == 0
                ? ImmutableDictionary<string, string>.Empty
                : notificationArgs.Arguments.ToImmutableDictionary();

            var userInputs = notificationArgs.UserInput.Count == 0
                ? (IReadOnlyDictionary<string, string>)ImmutableDictionary<string, string>.Empty
                : notificationArgs.UserInput.ToImmutableDictionary();

            return new NotificationArgs(
                arguments,
                userInputs);
        }

        private void InitSingleton()
        {
            try
            {
                var options = new DeploymentInitializeOptions
                {
                    OnErrorShowUI = true
                };

                DeploymentManager.Initialize(options);

                this._log.Debug("Singleton initialized");

                // Status is logged for diagnosis; on failure the constructor still completes.
                var result = DeploymentManager.GetStatus();
                switch (result.Status)
                {
                    case DeploymentStatus.Ok:
                        this._log.Debug("Deployment status - OK");
                        break;
                    default:
                        this._log.Error(result.ExtendedError, "Deployment failed - status={DeploymentStatus}", result.Status);
                        break;
                }
            }
            catch (Exception ex)
            {
                this._log.Error(ex, "Singleton initialization failed");
            }
        }
    }
}
