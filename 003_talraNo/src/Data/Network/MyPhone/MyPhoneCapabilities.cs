/*
 * Turns a server Version into a set of boolean feature flags, each computed once when the record
 * is built by comparing it against fixed update thresholds.
 */
using System;

namespace _talraNo.Data.Network.MyPhone;

public record MyPhoneCapabilities(Version Version)
{
    /// <summary>
    /// Thresholds use four components, and a Version built with three has Revision -1 and compares
    /// lower, so new Version(20, 0, 6) is less than V20U6.
    /// </summary>
    private static readonly Version V18U6 = new(18, 0, 6, 0);
    private static readonly Version V20U0 = new(20, 0, 0, 0);
    private static readonly Version V20U1 = new(20, 0, 1, 0);
    private static readonly Version V20U2 = new(20, 0, 2, 0);
    private static readonly Version V20U3 = new(20, 0, 3, 0);
    private static readonly Version V20U5 = new(20, 0, 5, 0);
    private static readonly Version V20U6 = new(20, 0, 6, 0);
    private static readonly Version V20U7 = new(20, 0, 7, 0);
    private static readonly Version V20U8 = new(20, 0, 8, 0);
    private static readonly Version V20U9 = new(20, 0, 9, 0);

    /// <summary>
    /// Flags are set from the constructor argument only, so a with-expression that replaces Version
    /// copies these values unchanged.
    /// </summary>
    public bool BatchContacExactMatchSupport { get; } = Version >= V20U0;
    
    public bool ContactTitleAndDepartmentSupport { get; } = Version >= V20U0;

    public bool RequireE164Validation { get; } = Version < V20U2;

    public bool CallControlProvidesLcId { get; } = Version >= V20U0;

    public bool RequestGetFileById { get; } = Version >= V20U3;

    public bool CanTransferChatsToQueues { get; } = Version >= V18U6;

    public bool UseSystemExtensionsWithServices { get; } = Version >= V20U1;
    
    public bool UseSystemExtensionsWithServicesAndParkings { get; } = Version >= V20U3;

    public bool CanMergeCallToExistingPrivateConf { get; } = Version >= V20U3;

    public bool HasGoogleContactIntegration { get; } = Version >= V20U5;
    public bool CanRequestOrEditOtherExtFwProfile { get; } = Version >= V20U6;
    public bool HasOneTimeTokenAuthorization { get; } = Version >= V20U2;
    /// <summary>
    /// Also inverted: it is true below 20.0.7 and false from 20.0.7 on.
    /// </summary>
    public bool HideTargetExtensionForMe { get; } = Version < V20U7;
    public bool HasWavJunkHeaderSupport { get; } = Version >= V20U6;
    public bool ModernStatusColorScheme { get; } = Version >= V20U6;
    public bool CanBlockNumber { get; } = Version >= V20U7;
    public bool CanRequestTranscriptions { get; } = Version >= V20U7;
    public bool CanUseDetailedItemTemplate { get; } = Version >= V20U7;
    public bool UseSmsConfirmationOnlyOnInvalidNumbers { get; } = Version >= V20U7;
    public bool CanUseDepartmentPhoneBook { get; } = Version >= V20U8;
    public bool CanOverrideOfficeHours { get; } = Version >= V20U9;
    public bool CanUseBossSecretary { get; } = Version >= V20U8;

    public bool UseVoicemailAvailability { get; } = Version >= V20U9;

    public static bool IsSupportedVersion(Version version)
    {
        return version >= V20U0;
    }
}
