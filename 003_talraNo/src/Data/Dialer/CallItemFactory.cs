/*
 * Builds BindingCallItem instances and hands each one the picture service, scheduler provider and
 * monitoring repository received at construction. Callers supply only the call snapshot and the
 * prepend stream.
 */
using _talraNo.Data.Monitoring;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;

namespace _talraNo.Data.Dialer;

internal sealed class CallItemFactory(
    IUserPictureService userPictureService,
    ISchedulerProvider schedulerProvider,
    ICallMonitoringRepository callMonitoringRepository) : ICallItemFactory
{
    private IUserPictureService _userPictureService = userPictureService;
    private ISchedulerProvider _schedulerProvider = schedulerProvider;
    private ICallMonitoringRepository _callMonitoringRepository = callMonitoringRepository;

    public BindingCallItem Create(CallItem callItem, IObservable<bool> prependStream)
    {
        return new BindingCallItem(callItem, prependStream, _userPictureService, _schedulerProvider,
            _callMonitoringRepository);
    }
}
