using _talraNo.Data.Contacts;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using System.Reactive.Linq;
using DynamicData.Binding;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shared;
using _BRIVOLIA.Client.Util.Settings;
using ReactiveUI;

namespace _talraNo.Controls.ExtensionSelectors;
    
/// <summary>
/// Extension picker for regular extensions: at most 20 results, sorted by name.
/// </summary>
public sealed class RegularExtensionSelectorVm : BaseExtensionSelectorVm
{
    protected override int SearchItemLimit 
        => 20;
    
    protected override IComparer<ContactNumberItem> OrderComparer =>
        OrderedComparer<ContactNumberItem>.OrderBy(item => item.Name);

    public RegularExtensionSelectorVm(
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        ILocalizationService localizationService,
        IContactService contactService,
        ISettingsService settingsService)
        : base(
            loggerFactory.Get<RegularExtensionSelectorVm>(),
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
    /// Fixed filter that does not depend on the profile or session.
    /// </summary>
    protected override IObservable<LookupOptions> GetLookupOptions(
        string profileGuid)
    {
        return Observable.Return(
            RequestLookupContext.GetRegularExtensionFilter());
    }
}
