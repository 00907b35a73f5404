/*
 * Runtime checks: thread affinity for the main, Vce and single threads, unreachable paths, and
 * predicate assertions.
 */
namespace _talraNo.Data.Util;

public interface IAsserts
{
    void AssertMainThread();

    void AssertVceThread();

    void AssertSingleThread();    

    void NeverHappens(string message);

    void NeverHappens(Exception error, string message);

    void Assert(Func<bool> action, string message); 
}
