/*
 * Pairs saved playback and capture device descriptors in a record with value-based equality.
 */
namespace _talraNo.Data.Settings;

using _talraNo.Platform;
using _talraNo.Telephony;
using System.Text.Json.Serialization;

public record AudioConfig(
    MediaDeviceDescriptor SavedPlaybackDev,
    MediaDeviceDescriptor SavedCaptureDev);
