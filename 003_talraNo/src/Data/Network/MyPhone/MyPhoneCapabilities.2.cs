using System;

namespace _talraNo.Data.Network.MyPhone;

public record MyPhoneCapabilities(Version Version)
{
    private static readonly Version V18U6 = new Version(18, 0, 6, 0);
    private static readonly Version V20U0 = new Version(20, 0, 0, 0);
    private static readonly Version V20U2 = new Version(20, 0, 2, 0);
    private static readonly Version V20U3 = new Version(20, 0, 3, 0);

    public bool BatchContacExactMatchSupport { get; } = Version >= V20U0;
    public bool ContactTitleAndDepartmentSupport { get; } = Version >= V20U0;
    /// <summary>
    /// This flag is inverted: it is true only for versions below 20.0.2.
    /// </summary>
    public bool RequireE164Validation { get; } = Version < V20U2;
    public bool CallControlProvidesLcId { get; } = Version >= V20U0;
    public bool RequestGetFileById { get; } = Version >= V20U3;
    public bool CanTransferChatsToQueues { get; } = Version >= V18U6;
}
