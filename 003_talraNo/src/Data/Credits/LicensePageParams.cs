/*
 * Wraps a license's plain text as a single-value record.
 */
namespace _talraNo.Data.Credits;

public record LicensePageParams(string LicenseText);
