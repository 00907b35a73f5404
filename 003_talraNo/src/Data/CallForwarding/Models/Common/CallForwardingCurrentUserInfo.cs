using _talraNo.Data.Contacts;
using MyPhone.Notifications;

namespace _talraNo.Data.CallForwarding.Models.Common
{
    /// <summary>
    /// Snapshot of the signed-in user used when resolving forwarding destinations.
    /// </summary>
    public sealed record CallForwardingCurrentUserInfo
    {
        public CallForwardingCurrentUserInfo(string ProfileGuid, ExtInfo ExtensionInfo,
            bool IsFamilyNameFirst, bool HidTargetExtensionForMe, List<ForwardingProfile> FwProfiles)
        {
            this.ProfileGuid = ProfileGuid;
            this.ExtensionInfo = ExtensionInfo;
            this.IsFamilyNameFirst = IsFamilyNameFirst;
            this.HidTargetExtensionForMe = HidTargetExtensionForMe;
            this.FwProfiles = FwProfiles;
        }

        public string ProfileGuid { get; init; }

        public ExtInfo ExtensionInfo { get; init; }

        public bool IsFamilyNameFirst { get; init; }

        public bool HidTargetExtensionForMe { get; init; }

        /// <summary>
        /// The list is shared by reference, so changes to it are visible through every copy of this
        /// record.
        /// </summary>
        public List<ForwardingProfile> FwProfiles { get; init; }

        /// <summary>
        /// Name order follows IsFamilyNameFirst, so the same user can display as first-last or
        /// last-first.
        /// </summary>
        public string GetDisplayName()
        {
            return Name.FormatName(IsFamilyNameFirst, ExtensionInfo.FirstName, ExtensionInfo.LastName);
        }
    }
}
