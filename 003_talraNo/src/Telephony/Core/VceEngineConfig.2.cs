/*
 * Immutable records carrying voice engine settings and audio device identifiers, compared by
 * value.
 */
namespace _talraNo.Telephony.Core;

public record VceEngineConfig(int SipPort, bool BusyTone, float MicGain, bool EchoCancellation, int EchoCancellationTailLength, string UserAgent, bool VoiceActivityDetection);

public record DeviceConfig(string AudioCaptureDevGuid, string AudioPlaybackDevGuid);
