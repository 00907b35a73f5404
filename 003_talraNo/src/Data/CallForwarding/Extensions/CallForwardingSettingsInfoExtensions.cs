using _talraNo.Data.CallForwarding.Models;

namespace _talraNo.Data.CallForwarding.Extensions
{
    public static class CallForwardingSettingsInfoExtensions
    {
        /// <summary>
        /// Keeps only identity fields; status settings, message and push flag are dropped.
        /// </summary>
        public static CallForwardingProfileInfo ToProfileInfo(this CallForwardingSettingsInfo settingsInfo)
        {
            ArgumentNullException.ThrowIfNull(settingsInfo);

            return new CallForwardingProfileInfo(
                settingsInfo.ProfileGuid,
                settingsInfo.Extension,
                settingsInfo.Id,
                settingsInfo.Name,
                settingsInfo.HideTargetExtension);
        }
    }
}
