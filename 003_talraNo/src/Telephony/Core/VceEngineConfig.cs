/*
 * Holds the engine-wide settings, such as the SIP port, audio options and user agent.
 */
namespace _talraNo.Telephony.Core;

public record VceEngineConfig(
    int SipPort,
    bool BusyTone,
    float MicGain,
    bool EchoCancellation,
    int EchoCancellationTailLength,
    string UserAgent,
    bool VoiceActivityDetection,
    bool TraceVceTnl);
