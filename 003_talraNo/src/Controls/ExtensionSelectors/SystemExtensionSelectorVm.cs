using _talraNo.Data.Contacts;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Extensions.Extensions;
using System.Reactive.Linq;
using DynamicData.Binding;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shared;
using _BRIVOLIA.Client.Util.Settings;
using ReactiveUI;

namespace _talraNo.Controls.ExtensionSelectors;
    
/// <summary>
/// Extension picker for system extensions: no result limit and sorted by number.
/// </summary>
public sealed class SystemExtensionSelectorVm : BaseExtensionSelectorVm
{
    /// <summary>
    /// int.MaxValue passes every match through as a single page.
    /// </summary>
    protected override int SearchItemLimit 
        => int.MaxValue;
    
    protected override IComparer<ContactNumberItem> OrderComparer =>
        OrderedComparer<ContactNumberItem>.OrderBy(item => item.Number);

    public SystemExtensionSelectorVm(
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        IContactService contactService,
        ILocalizationService localizationService,
        ISettingsService settingsService)
        : base(
            loggerFactory.Get<SystemExtensionSelectorVm>(),
            schedulerProvider,
            profileRegistry,
            myPhoneManager,
            userPictureService,
            nameFormatService,
            localizationService,
            contactService,
            settingsService)
    {
    }
    
    /// <summary>
    /// The filter depends on the connected session, so each new session yields new lookup options
    /// and the search for the current text runs again.
    /// </summary>
    protected override IObservable<LookupOptions> GetLookupOptions(
        string profileGuid)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .Select(currentSession =>
            {
                var systemExtensionSetType =
                    currentSession.GetSystemExtensionSetType();
            
                return RequestLookupContext.GetSystemExtensionFilter(
                    systemExtensionSetType);
            });
    }
}
