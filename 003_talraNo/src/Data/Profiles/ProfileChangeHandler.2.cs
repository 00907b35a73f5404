/*
 * Clears the navigation back stack to its root pages whenever the active profile GUID changes,
 * subscribing to the registry stream once at construction.
 */
using System.Reactive.Linq;
using _talraNo.Activation;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using Serilog;

namespace _talraNo.Data.Profiles;

internal class ProfileChangeHandler : IStartupActions
{
    private readonly ILogger _logger;

    public ProfileChangeHandler(IProfileRegistry profileRegistry, INavigationService navigationService,
        ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Get<ProfileChangeHandler>();
        profileRegistry.GetActiveProfileStreamGuid()
            .Skip(1)
            .Subscribe(_ =>
            {
                _logger.Debug("Clean navigation back stack");
                navigationService.ClearBackstackToRoots();
            });
    }
}
