/*
 * Pairs the line's connected and registered flags as the core reports them.
 */
using System.Collections.Immutable;
using System.Reactive;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using ReactiveUI;

namespace _talraNo.Telephony.Core;

public record CoreState(bool Connected, bool Registered);
