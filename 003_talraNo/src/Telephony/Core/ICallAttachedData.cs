namespace _talraNo.Telephony.Core;

/// <summary>
/// Data a call's starter attaches to it (TAPI call id, headset call id) and reads back from the call.
/// </summary>
public interface ICallAttachedData;
