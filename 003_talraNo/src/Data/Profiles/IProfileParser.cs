/*
 * Parses XML text into a RawProfile, delivered through an observable.
 */
namespace _talraNo.Data.Profiles;

public interface IProfileParser
{
    IObservable<RawProfile> Parse(string xmlText);
}
