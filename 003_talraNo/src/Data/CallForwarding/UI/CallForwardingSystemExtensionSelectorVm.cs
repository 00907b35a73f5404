/*
 * Selects system extensions: searches have no item limit and results are sorted by number. The
 * lookup filter is built from the profile's connected session, so each session emission reruns the
 * search with a filter for that session's system extension set type.
 */
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using ReactiveUI;

namespace _talraNo.Data.CallForwarding.UI;

public sealed class CallForwardingSystemExtensionSelectorVm : CallForwardingBaseExtensionSelectorVm
{
    /// <summary>
    /// int.MaxValue lifts the page limit, so every matching contact is returned.
    /// </summary>
    protected override int SearchItemLimit => int.MaxValue;

    protected override IComparer<ContactNumberItem> OrderComparer
    {
        // System extensions are ordered by Number, not by Name.
        get { return OrderedComparer<ContactNumberItem>.OrderBy(item => item.Number); }
    }

    public CallForwardingSystemExtensionSelectorVm(ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        IContactService contactService,
        ISettingsService settingsService) :
        base(loggerFactory.Get<CallForwardingSystemExtensionSelectorVm>(),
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
        // Each session emitted for the profile produces a new filter, and the base class then
        // reruns the current search with it.
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .Select(currentSession => RequestLookupContext.GetSystemExtensionFilter(currentSession.GetSystemExtensionSetType()));
    }
}
