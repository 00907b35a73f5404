using System.Reactive;
using ReactiveUI;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util;

namespace _talraNo.Data.Settings.UI
{
    public abstract class SettingsBaseVm : BaseReactiveActivatableVm
    {
        /// <summary>
        /// The logger is always created for SettingsBaseVm, not for the derived type, so log
        /// entries from every settings page share that category.
        /// </summary>
        protected SettingsBaseVm(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts, ISettingsService settingsService) :
            base(schedulerProvider, loggerFactory.Get<SettingsBaseVm>(), asserts)
        {
            this.InitInstanceCounter(this);
            _settingsService = settingsService;
        }

        /// <summary>
        /// Available to derived settings pages for reading and writing settings.
        /// </summary>
        protected readonly ISettingsService _settingsService;
    }
}
