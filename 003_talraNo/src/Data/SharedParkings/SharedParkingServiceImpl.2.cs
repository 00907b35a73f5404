/*
 * Exposes a phone profile's shared parkings as observables built from its connected session's
 * parking state. One call takes the first parking snapshot and returns the number of the parking
 * with a given id. The other turns every parking snapshot into SharedParking values whose waiting
 * calls are converted through the local connection service. While the profile has no connected
 * session, it emits an empty list.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using MyPhone.Notifications;
using System.Reactive.Linq;

namespace _talraNo.Data.SharedParkings;

public class SharedParkingServiceImpl : ISharedParkingService
{
    private readonly IMyPhoneManager _myPhone;
    private readonly ILocalConnectionService _lcService;

    public SharedParkingServiceImpl(IMyPhoneManager myPhone, ILocalConnectionService lcService)
    {
        _myPhone = myPhone;
        _lcService = lcService;
    }

    /// <summary>
    /// Take(1) reads only the first snapshot, so this completes after one value; an unknown id
    /// makes the selector throw, which Rx delivers as OnError.
    /// </summary>
    public IObservable<string> GetSharedParkingNumber(string profileGuid, int sharedParkingId) =>
        _myPhone
            .ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session => session.State.ParkingsStream
                .Take(1)
                .Select(parkings => (parkings.Items.FirstOrDefault(parking => parking.Id == sharedParkingId)
                                     ?? throw new Exception($"Shared parking with id {sharedParkingId} not found"))
                    .Number));

    public IObservable<ReadOnlyList<SharedParking>> GetSharedParkingsStream(string profileGuid) =>
        _myPhone
            .ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session => session is not null
                ? session.State.ParkingsStream.SwitchMap(parkings =>
                {
                    if (parkings.Items.IsEmpty())
                    {
                        return Observable.Return(ReadOnlyList<SharedParking>.Empty);
                    }

                    // When no parking has waiting calls, the list is built in one step and no
                    // per-parking conversion streams are created.
                    if (parkings.Items.All(parking => parking.WaitingCalls?.Items?.IsEmpty() ?? true))
                    {
                        return Observable.Return(parkings.Items
                            .Select(parking => new SharedParking(parking.Id,
                                parking.Name,
                                parking.Number,
                                ReadOnlyList<LocConnection>.Empty)).ToReadOnlyList());
                    }

                    return parkings.Items
                        .Select(parking =>
                        {
                            // A null WaitingCalls, a null Items or an empty list all count as
                            // having no waiting calls.
                            if (parking.WaitingCalls?.Items?.IsEmpty() ?? true)
                            {
                                return Observable.Return(new SharedParking(parking.Id,
                                    parking.Name,
                                    parking.Number,
                                    ReadOnlyList<LocConnection>.Empty));
                            }

                            // Both `!` hold because the check above returned early for a null or
                            // empty list.
                            var lcs = parking.WaitingCalls!.Items!
                                .Select(lc => _lcService.Convert(profileGuid, lc));

                            // Zip pairs the latest conversion of every waiting call, so a parking
                            // emits only once each of its calls has produced a value.
                            return lcs.Zip()
                                .Select(waitingLocConections => new SharedParking(parking.Id,
                                    parking.Name,
                                    parking.Number,
                                    waitingLocConections.ToReadOnlyList()));
                        })
                        .Zip(sharedParkings => sharedParkings.ToReadOnlyList());
                })
                : Observable.Return(ReadOnlyList<SharedParking>.Empty))
            .DistinctUntilChanged();
}
