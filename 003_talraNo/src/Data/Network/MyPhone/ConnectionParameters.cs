/*
 * Immutable settings for connecting one profile, with a list of server URLs; Password and
 * RefreshToken are masked in structured logs.
 */
using _talraNo.Data.Util;
using System;
using System.Collections.Immutable;
using Destructurama.Attributed;

namespace _talraNo.Data.Network.MyPhone;

public record ConnectionParameters(
    string ProfileGuid,
    ReadOnlyList<Uri> Urls,
    string Login,
    [property: LogMasked] 
    string Password,
    [property: LogMasked] 
    string RefreshToken,
    bool UseJwtAuth);
