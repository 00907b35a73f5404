/*
 * Defines records for a download request and for a tracked download's state, plus helpers that
 * sort a DownloadStatus into pending (Scheduled, Downloading) or completed (Finished, Error,
 * Cancelled).
 */
using System;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;

namespace _talraNo.Data.Network.Downloads;

public record DownloadRecord(
  ReadOnlyList<int> Id,
  string ProfileGuid,
  string RelativeUrl,
  string LocalFileAbsolutePath,
  DownloadStatus Status,
  Exception? Error,
  object? Tag
);

/// <summary>
/// Only the first five fields are required; Domain and ExtensionNumber default to empty strings.
/// </summary>
public record DownloadRequest(
  string ProfileGuid,
  string RelativeUrl,
  string Filename,
  DownloadSecureType Secure,
  string LocalPath,
  string Domain = "",
  string ExtensionNumber = "",
  object? Tag = null,
  RelativeEndpointType EndpointType = RelativeEndpointType.MyPhone
);

public static class DownloadManagerExt {
  /// <summary>
  /// Pending and completed share no status, so no status counts as both.
  /// </summary>
  public static bool IsPending(this DownloadStatus Status)
    => Status == DownloadStatus.Scheduled || Status == DownloadStatus.Downloading;

  public static bool IsCompleted(this DownloadStatus status)
    => status == DownloadStatus.Finished || status == DownloadStatus.Error || status == DownloadStatus.Cancelled;
}
