using System;
namespace _talraNo.Data.Network.MyPhone.Authentification;

/// <summary>
///     Represents information about a MyPhone session.
/// </summary>
/// <param name="Pass">Connection password.</param>
/// <param name="SessionId">Connection session id.</param>
/// <param name="Version">Server version.</param>
/// <param name="StreamReadTimeout">The server blocktime.</param>
public record SessionInfo(string Pass, string SessionId, Version Version, TimeSpan StreamReadTimeout);
