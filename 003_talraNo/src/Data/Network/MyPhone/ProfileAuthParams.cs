/*
 * Immutable record grouping a profile GUID string, its URIs and legacy credentials.
 */
using System;
using _talraNo.Data.Util;

namespace _talraNo.Data.Network.MyPhone;

internal sealed record ProfileAuthParams(string ProfileGuid, ReadOnlyList<Uri> Urls, LegacyCredentials LegacyCredentials);
