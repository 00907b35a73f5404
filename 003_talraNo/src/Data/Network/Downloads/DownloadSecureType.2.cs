namespace _talraNo.Data.Network.Downloads
{
    /// <summary>
    /// Chooses how a download request is authenticated, or not at all.
    /// </summary>
    public enum DownloadSecureType
    {
        MyPhoneAuthSession,
        TokenHeader,
        No
    }
}
