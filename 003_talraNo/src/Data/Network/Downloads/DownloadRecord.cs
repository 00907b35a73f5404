/*
 * Immutable record of a tracked download's identity, paths, status, error and caller tag.
 */
using _talraNo.Data.Util;

using System;

namespace _talraNo.Data.Network.Downloads;
public record DownloadRecord(
	ReadOnlyList<int> Id,
	string ProfileGuid,
	string RelativeUrl,
	string LocalFileAbsolutePath,
	DownloadStatus Status,
	Exception Error,
	object Tag
);
