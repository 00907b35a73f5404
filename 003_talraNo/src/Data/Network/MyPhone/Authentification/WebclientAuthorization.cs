/*
 * Carries a web client's authorization result, its two-factor flags, and its Google and Microsoft
 * login options.
 */
using JetBrains.Annotations;

namespace _talraNo.Data.Network.MyPhone.Authentification;

public record WebclientAuthorization(AccessToken Token, bool TwoFACodeRequired, bool TwoFAConfigRequired);

[PublicAPI]
public record LoginOptions(bool Google, bool Microsoft);
