/*
 * Next pushes an AddedCallContact; RefreshStream is the observable side.
 */
using System;

namespace _talraNo.Telephony
{
    public interface ICallInfoRefresher
    {
        void Next(AddedCallContact addedCallContact);
        IObservable<AddedCallContact> RefreshStream { get; }
    }
}
