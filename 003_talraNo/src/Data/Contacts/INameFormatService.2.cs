using DynamicData.Binding;

namespace _talraNo.Data.Contacts;

public interface INameFormatService
{
    /// <summary>
    /// Builds a stream for a given profile, whereas the property is not tied to one.
    /// </summary>
    public IObservable<bool> CreateIsFamilyFirstStream(string profileGuid);
    public IObservable<bool> IsFamilyNameFirstStream { get; }
}
