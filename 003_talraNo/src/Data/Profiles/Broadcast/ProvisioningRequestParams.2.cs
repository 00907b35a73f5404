/*
 * Bundles a user agent string and two profile strings as one immutable value record.
 */
namespace _talraNo.Data.Profiles.Broadcast;

internal record ProvisioningRequestParams(string UserAgent, string UaProfVersion, string UaProfileModel);
