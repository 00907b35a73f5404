using JetBrains.Annotations;

namespace _talraNo.Data.BossSecretary;

[PublicAPI]
public sealed record BossSecretarySettings(bool IsAllowed, bool IsEnabled)
{
    /// <summary>
    /// Fallback used whenever there is no profile, no session, no capability, no user info or no
    /// rule, so subscribers always get a value.
    /// </summary>
    public static BossSecretarySettings Disabled { get; } = new(false, false);
}
