using System.Reactive.Linq;
using System.Runtime.InteropServices;
using _talraNo.Data.Util;

namespace _talraNo.Data.Profiles;

public class TokenUpdater(IProfileRegistry profileRegistry, IProfileParser profileParser,
                          IProvisioningEventHandler provisioningEventHandler)
{
    /// <summary>
    /// Emits the refresh token from a freshly fetched profile. Fails if there is no active profile,
    /// the active profile's Guid differs from profileGuid, or no reprovisioning URL parses as
    /// absolute.
    /// </summary>
    public IObservable<string> UpdateToken(string profileGuid)
    {
        // The active profile is read once: the fetched profile is added below and changes it, which
        // would otherwise start the fetch again without end.
        return profileRegistry.GetActiveProfileStream()
                              .Take(1)
                              .SwitchMap(profile => {
                                  if (profile == null)
                                      throw new Exception("No active profile");
                                  if (profile.Guid != profileGuid)
                                      throw new Exception("Profile mismatch");

                                  // Unparsable URLs are dropped rather than failing the whole
                                  // renewal; the array is wrapped without a copy.
                                  var profileUrls = ImmutableCollectionsMarshal.AsImmutableArray(
                                      profile.ReprovisioningUrls.Select(url => url.ToUri(UriKind.Absolute))
                                             .Where(url => url != null)
                                             .Select(url => url!)
                                             .ToArray());
                                  if (profileUrls.None())
                                      throw new Exception("No valid urls");

                                  return provisioningEventHandler.GetProvTextFromUrls(profileUrls)
                                                                 .SwitchMap(profileXml => {
                                                                     // The fetched text is registered before parsing, so
                                                                     // it is stored even when it holds no token.
                                                                     profileRegistry.AddProfile(profileXml, false);
                                                                     return profileParser.Parse(profileXml);
                                                                 })
                                                                 .Select(profileRaw => profileRaw.RefreshToken ?? throw new Exception("Profile does not contain the token"));
                              });
    }
}
