/*
 * Declares parsing XML text into a Profile, delivered as an observable.
 */
namespace _talraNo.Data.Profiles;

public interface IProfileParser
{
    IObservable<Profile> Parse(string xmlText);
}
