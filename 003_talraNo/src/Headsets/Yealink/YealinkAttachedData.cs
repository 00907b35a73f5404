/*
 * Ties a call to a specific Yealink device and headset-side call id.
 */
using _talraNo.Telephony.Core;

namespace _talraNo.Headsets.Yealink;

internal record YealinkAttachedData(int DeviceId, int YealinkCallId) : ICallAttachedData;
