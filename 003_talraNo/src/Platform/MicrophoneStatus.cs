/*
 * Three microphone states: absent, present but not permitted, or available for use.
 */
using Windows.ApplicationModel;
using Windows.Media.Capture;
using Windows.Security.Authorization.AppCapabilityAccess;

namespace _talraNo.Platform
{
    public enum MicrophoneStatus
    {
        NotAvailable,
        NotPermitted,
        Available,
    }
}
