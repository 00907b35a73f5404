/*
 * Immutable headset record whose InternalId defaults to zero when omitted.
 */
namespace _talraNo.Headsets;

public record Device(string Id, Vendor Vendor, string Name, int InternalId = 0);
