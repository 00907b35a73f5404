using System;

namespace _talraNo.Telephony
{
    /// <summary>
    /// Values passed to Next are published on the refresh stream.
    /// </summary>
    public interface ICallInfoRefresher
    {
        IObservable<AddedCallContact> RefreshStream { get; }
        void Next(AddedCallContact addedCallContact);
    }
}
