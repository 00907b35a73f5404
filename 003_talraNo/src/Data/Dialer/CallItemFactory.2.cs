using _talraNo.Data.Monitoring;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;

namespace _talraNo.Data.Dialer;

/// <summary>
/// Creates display call items, passing on the shared picture, scheduler and monitoring services so
/// callers need not hold them.
/// </summary>
internal sealed class CallItemFactory : ICallItemFactory
{
	private readonly IUserPictureService userPictureService;
	private readonly ISchedulerProvider schedulerProvider;
	private readonly ICallMonitoringRepository callMonitoringRepository;

	public CallItemFactory(
		IUserPictureService userPictureService,
		ISchedulerProvider schedulerProvider,
		ICallMonitoringRepository callMonitoringRepository)
	{
		this.userPictureService = userPictureService;
		this.schedulerProvider = schedulerProvider;
		this.callMonitoringRepository = callMonitoringRepository;
	}

	/// <summary>
	/// The prepend stream is handed through unchanged to the new item.
	/// </summary>
	public BindingCallItem Create(CallItem callItem, IObservable<bool> prependStream)
	{
		return new BindingCallItem(
			callItem,
			prependStream,
			userPictureService,
			schedulerProvider,
			callMonitoringRepository
		);
	}
}
