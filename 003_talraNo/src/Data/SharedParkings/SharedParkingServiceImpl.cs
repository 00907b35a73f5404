/*
 * Exposes a profile's shared parkings as observables built on the session streams of
 * IMyPhoneManager. GetSharedParkingNumber reads one parking's number from the first parkings
 * snapshot of each connected session and fails the stream when the id is absent.
 * GetSharedParkingsStream maps every parkings update to SharedParking items, converting waiting
 * calls with LocalConnectionServiceImpl.Convert, and emits an empty list when the session is null.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using System;
using System.Linq;
using System.Text;

using System.Reactive.Linq;
using System.Reactive.Disposables;
using _talraNo.Telephony;

namespace _talraNo.Data.SharedParkings;

public class SharedParkingServiceImpl : ISharedParkingService
{
    private readonly IMyPhoneManager _myPhone;

    public SharedParkingServiceImpl(IMyPhoneManager myPhone)
    {
        _myPhone = myPhone;
    }

    public IObservable<string> GetSharedParkingNumber(string profileGuid, int sharedParkingId)
    {
        // Take(1) limits each session to its current parkings snapshot, so later updates are
        // ignored; an exception thrown inside Select reaches subscribers as OnError.
        return _myPhone.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(session =>
            session.State.ParkingsStream
                .Take(1)
                .Select(parkings =>
                {
                    // Find the shared parking with the set id
                    var targetParking = parkings.Items.FirstOrDefault(parking => parking.Id == sharedParkingId)
                        ?? throw new Exception($"Shared parking with id {sharedParkingId} not found");
                    return targetParking.Number;
                }));
    }

    public IObservable<ReadOnlyList<SharedParking>> GetSharedParkingsStream(string profileGuid)
    {
        // DistinctUntilChanged at the end drops any list equal, by ReadOnlyList equality, to the
        // previous one.
        return _myPhone.ConnectedSessionOrNullStream(profileGuid).SwitchMap(session => {
            if (session != null)
                return session.State.ParkingsStream.Select(parkings =>
                {
                    if (parkings.Items.IsEmpty())
                        return ReadOnlyList<SharedParking>.Empty;

                    // Check whether no parking has waiting calls
                    bool hasWaitingCalls = parkings.Items.All(parking => 
                    parking.WaitingCalls?.Items?.IsEmpty() ?? true);

                    // If no waiting calls are present, convert directly
                    if (hasWaitingCalls)
                        return parkings.Items
                            .Select(parking => new SharedParking(parking.Id, parking.Name, parking.Number, ReadOnlyList<LocConnection>.Empty))
                            .ToReadOnlyList();
                    else 
                        return parkings.Items
                        .Select(parking =>
                        {
                            // A null WaitingCalls or null Items counts as no waiting calls and
                            // yields an empty connection list.
                            if (parking.WaitingCalls?.Items?.IsEmpty() ?? true)
                                return new SharedParking(parking.Id, parking.Name, parking.Number, ReadOnlyList<LocConnection>.Empty);

                            // Past the check above, WaitingCalls and Items are both non-null, so
                            // locConnections is not null.
                            var locConnections = parking.WaitingCalls?.Items.Select(LocalConnectionServiceImpl.Convert);
                            return new SharedParking(parking.Id, parking.Name, parking.Number, locConnections.ToReadOnlyList());
                        })
                        .ToReadOnlyList();
                      
                });
            else
            {
                // With no connected session, one empty list is emitted.
                return Observable.Return(ReadOnlyList<SharedParking>.Empty);
            }
        }).DistinctUntilChanged();
    }
}
