namespace Fenlario.NET.Sdk.Utilities;

/// <summary>
/// Little-endian integer reads and writes for the framing layer's length prefix.
/// </summary>
public static class BitTranslator
{
	public static int ReadLittleEndianInt(byte[] bytes, int offset)
	{
		return bytes[offset] | bytes[offset + 1] << 8 | bytes[offset + 2] << 16 | bytes[offset + 3] << 24;
	}

	public static byte[] WriteLittleEndian(int value)
	{
		return new[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
	}
}
