/*
 * Immutable session data for an authenticated connection; SessionId and Pass are masked in
 * structured logs.
 */
using System;
using Destructurama.Attributed;

namespace _talraNo.Data.Network.MyPhone;

public record AuthData(
    [property: LogMasked] 
    string SessionId, 
    [property: LogMasked] 
    string Pass,
    UrlSet UrlSet, 
    Version Version, 
    TimeSpan StreamReadTimeout);
