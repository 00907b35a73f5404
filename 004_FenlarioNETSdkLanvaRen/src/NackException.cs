/*
 * Raised when a device answers with a NACK; Nack holds the reason subcommand so callers can filter
 * on it.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class NackException : LanvaRenException
    {
        public NackException(NackSubcommand nack) : base("The packet was declined by the device") 
        {
            Nack = nack;
        }

        public NackSubcommand Nack { get; }
    }
}
