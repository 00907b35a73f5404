/*
 * Groups a user agent string, a UA profile version and a UA profile model into one immutable
 * record with value equality.
 */
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using _talraNo.Data;
using _talraNo.Data.Http;
using _talraNo.Data.Profiles.Broadcast;
using _talraNo.Logging;


namespace _talraNo.Data.Profiles.Broadcast
{
    sealed record ProvisioningRequestParams(
        string UserAgent, string UaProfVersion, string UaProfileModel
    );
}
