using _talraNo.Data.Util;

namespace _talraNo.Data.SharedParkings;

public interface ISharedParkingService
{
    /// <summary>
    /// Looks up the number of one shared parking by its id.
    /// </summary>
    IObservable<string> GetSharedParkingNumber(string profileGuid, int sharedParkingId);

    IObservable<ReadOnlyList<SharedParking>> GetSharedParkingsStream(string profileGuid);
}
