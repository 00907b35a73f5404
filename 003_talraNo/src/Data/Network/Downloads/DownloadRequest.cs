/*
 * Describes a download to start; LocalPath defaults to empty and Tag to null.
 */
using System;

namespace _talraNo.Data.Network.Downloads;
public record DownloadRequest(
	string ProfileGuid,
	string RelativeUrl,
	string Filename,
	DownloadType Type,
	bool Secure,
	string LocalPath = "",
	object? Tag = null
);
