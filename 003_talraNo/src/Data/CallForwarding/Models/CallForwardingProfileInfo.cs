#nullable enable

namespace _talraNo.Data.CallForwarding.Models;

/// <summary>
/// Records compare by value, so two profiles with equal fields count as equal.
/// </summary>
public sealed record CallForwardingProfileInfo(
    string ProfileGuid,
    string Extension,
    int Id,
    string Name,
    bool HideTargetExtension);
