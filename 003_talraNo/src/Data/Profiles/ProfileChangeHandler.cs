/*
 * Clears the navigation back stack to its roots, after forcing a garbage collection, each time the
 * active profile guid changes; the subscription is made once in the constructor.
 */
using _talraNo.Activation;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using Serilog;
using System.Reactive.Linq;
using System.Runtime;

namespace _talraNo.Data.Profiles;

internal sealed class ProfileChangeHandler : IStartupActions
{
    private readonly ILogger _logger;

    public ProfileChangeHandler(IProfileRegistry profileRegistry, INavigationService navigationService, ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Get<ProfileChangeHandler>();
        profileRegistry
            .GetActiveProfileGuidStream()
            .Skip(1)
            .Subscribe(_ =>
            {
                _logger.Debug("Clean navigation back stack");
                GC.Collect();
                navigationService.ClearBackstackToRoots();
            });
    }
}
