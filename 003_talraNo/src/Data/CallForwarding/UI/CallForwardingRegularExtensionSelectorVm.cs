/*
 * Selects ordinary extensions: each search returns at most 20 contacts, sorted by name, using a
 * fixed lookup filter that is emitted once and never changes.
 */
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using ReactiveUI;

namespace _talraNo.Data.CallForwarding.UI;

public sealed class CallForwardingRegularExtensionSelectorVm : CallForwardingBaseExtensionSelectorVm
{
    /// <summary>
    /// Keeps the search to a short first page of 20 contacts.
    /// </summary>
    protected override int SearchItemLimit => 20;

    protected override IComparer<ContactNumberItem> OrderComparer
    {
        // Items are shown alphabetically by Name rather than by number.
        get { return OrderedComparer<ContactNumberItem>.OrderBy(item => item.Name); }
    }

    /// <summary>
    /// The logger is created for this concrete type, so its entries are labelled with this view
    /// model rather than with the base class.
    /// </summary>
    public CallForwardingRegularExtensionSelectorVm(ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        IContactService contactService,
        ISettingsService settingsService) :
        base(loggerFactory.Get<CallForwardingRegularExtensionSelectorVm>(),
            schedulerProvider,
            profileRegistry,
            myPhoneManager,
            userPictureService,
            nameFormatService,
            contactService,
            settingsService)
    {
    }

    protected override IObservable<LookupOptions> GetLookupOptions(string profileGuid)
    {
        // The filter does not depend on the profile, so a single emission is enough and the query
        // is not rerun from this source.
        return Observable.Return(RequestLookupContext.GetRegularExtensionFilter());
    }
}
