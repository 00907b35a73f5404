/*
 * Declares runtime checks for the main, vce and single threads, for unreachable paths and for
 * predicates.
 */
using System;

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
