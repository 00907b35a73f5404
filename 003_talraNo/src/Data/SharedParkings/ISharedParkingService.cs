/*
 * Per-profile stream of shared parkings, plus lookup of a parking's number by its id.
 */
using System.Reactive;
using _talraNo.Data.Util;

namespace _talraNo.Data.SharedParkings;

public interface ISharedParkingService
{
    IObservable<ReadOnlyList<SharedParking>> GetSharedParkingsStream(string profileGuid);

    IObservable<string> GetSharedParkingNumber(string profileGuid, int sharedParkingId);
}
