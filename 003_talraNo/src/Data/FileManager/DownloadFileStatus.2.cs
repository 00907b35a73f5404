namespace _talraNo.Data.FileManager
{
    /// <summary>
    /// Explicit values follow the download's progress order.
    /// </summary>
    public enum DownloadFileStatus
    {
        ReadyForDownloading = 0,
        Downloading = 1,
        Downloaded = 2
    }
}
