/*
 * Download security modes; 00, 01 and 02 are decimal 0, 1 and 2.
 */
namespace _talraNo.Data.Network.Downloads;
public enum DownloadSecureType
{
    MyPhoneAuthSession = 00,
    TokenHeader = 01,
    No = 02
}
