/*
 * Bundles a call, its info and its state into a read-only value whose equality and hashing compare
 * the call only by its Id.
 */
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony;

public class AllCallInfo
{
    public AllCallInfo(ICall call, CallInfo info, CallState state)
    {
        Call = call;
        Info = info;
        State = state;
    }
    
    public ICall Call { get; }
    public CallInfo Info { get; }
    public CallState State { get; }

    public override int GetHashCode()
    {
        // Hashes the same three values Equals compares, so equal objects get equal hashes.
        return (Call.Id, Info, State).GetHashCode();
    }

    public override bool Equals(object? obj)
    {
        return obj is AllCallInfo info && (Call.Id, Info, State) == (info.Call.Id, info.Info, info.State);
    }
}
