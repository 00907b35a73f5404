/*
 * Builds a BindingCallItem from a CallItem plus a bool stream, prependStream.
 */
namespace _talraNo.Data.Dialer;

using System;

public interface ICallItemFactory
{
    BindingCallItem Create(CallItem callItem, IObservable<bool> prependStream);
}
