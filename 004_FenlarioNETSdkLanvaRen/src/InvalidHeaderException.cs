/*
 * Thrown by PacketHeader.Read for a buffer shorter than five bytes.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class InvalidHeaderException : LanvaRenException
    {
        internal InvalidHeaderException(string message) : base(message)
        {
        }
    }
}
