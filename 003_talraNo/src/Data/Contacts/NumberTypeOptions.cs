/*
 * Holds NumberType flag combinations used as directory-number filters in contact lookups.
 */
namespace _talraNo.Data.Contacts;

public static class NumberTypeOptions
{
    public static readonly NumberType AllDns = NumberType.Extension |
                                               NumberType.Queue |
                                               NumberType.RingGroup |
                                               NumberType.IVR |
                                               NumberType.Fax |
                                               NumberType.Conference |
                                               NumberType.Parking |
                                               NumberType.ExternalLine |
                                               NumberType.SpecialMenu |
                                               NumberType.Service;
    /// <summary>
    /// XOR clears ExternalLine here only because AllDns is known to include it; applied to a set
    /// without the flag it would add it instead.
    /// </summary>
    public static readonly NumberType AllDnsExceptExternalLine = AllDns ^ NumberType.ExternalLine;
}
