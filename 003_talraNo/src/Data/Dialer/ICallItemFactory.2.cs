using System;

namespace _talraNo.Data.Dialer
{
    /// <summary>
    /// The prepend stream is passed through to each created binding item.
    /// </summary>
    public interface ICallItemFactory
    {
        BindingCallItem Create(CallItem callItem, IObservable<bool> prependStream);
    }
}
