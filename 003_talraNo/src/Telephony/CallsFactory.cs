/*
 * Builds the two kinds of call objects from services that are injected once in the constructor:
 * SIP calls that wrap a core call, and remote calls tied to a profile and a local connection id.
 * Each create method hands a different subset of those services to the new object, so adding a
 * dependency to one call type only means changing its method here.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Recordings;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;

namespace _talraNo.Telephony;

public class CallsFactory
{
    private readonly ILoggerFactory _loggerFactory;
    private readonly ILocalConnectionService _lcService;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IRecordingService _recordingService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ICallInfoService _callInfoService;
    private readonly IPhoneControlService _phoneControlService;

    public CallsFactory(ILoggerFactory loggerFactory, ILocalConnectionService lcService, IMyPhoneManager myPhoneManager,
        IRecordingService recordingService, ISchedulerProvider schedulerProvider, ICallInfoService callInfoService,
        IPhoneControlService phoneControlService)
    {
        _loggerFactory = loggerFactory;
        _lcService = lcService;
        _myPhoneManager = myPhoneManager;
        _recordingService = recordingService;
        _schedulerProvider = schedulerProvider;
        _callInfoService = callInfoService;
        _phoneControlService = phoneControlService;
    }

    /// <summary>
    /// Each SIP call gets a new CallImpl; the scheduler, phone manager and phone control services
    /// are not passed to it.
    /// </summary>
    public CallImpl CreateSipCall(ICoreCall coreCall) =>
        new(coreCall, _loggerFactory, _lcService, _recordingService, _callInfoService);

    /// <summary>
    /// callInitData is passed through as given, including null when CallsStorage found no data for
    /// the call.
    /// </summary>
    public RemoteCall CreateRemoteCall(string profileGuid, int lcId, string deviceContact,
        Action<string> onRemoteCallDisconnect, CallInitData callInitData) 
        => new(profileGuid, callInitData, lcId, deviceContact, onRemoteCallDisconnect, _loggerFactory, _lcService,
            _callInfoService, _schedulerProvider, _myPhoneManager, _phoneControlService, _recordingService);
}
