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

        /// <summary>
        /// Hands the value to func and returns its result, so a call can chain on a value.
        /// </summary>
        public static TResult Let<T, TResult>(this T value, Func<T, TResult> func) => func(value);
    }
}
