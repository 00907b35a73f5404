/*
 * Creates an observable stream of MyProfileHeader values.
 */
namespace _talraNo.Data.Profiles;

public interface IProfileDescriptionService
{
    IObservable<MyProfileHeader> CreateMyProfileHeaderStream();
}
