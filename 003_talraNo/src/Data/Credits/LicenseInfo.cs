/*
 * Immutable record pairing a package id with its project and license URLs.
 */
namespace _talraNo.Data.Credits;

public record LicenseInfo(
    string PackageId,
    string PackageProjectUrl,
    string LicenseUrl);
