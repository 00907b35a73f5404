using System;

namespace _talraNo.Data.Profiles
{
    /// <summary>
    /// Emits the header for the current profile.
    /// </summary>
    public interface IProfileDescriptionService
    {
        IObservable<MyProfileHeader> CreateMyProfileHeaderStream();
    }
}
