using System.Runtime.InteropServices.WindowsRuntime;
using _BRIVOLIA.Client.Platform;
using _talraNo.Data.Util;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.DataProtection;

namespace _talraNo.Platform.Windows.Secure;

public class ProtectorImpl : IProtector
{
    /// <summary>
    /// Protection is scoped to the current user, so only the same user can unprotect the data.
    /// Unprotect takes the parameterless provider because the descriptor is carried inside the
    /// protected blob.
    /// </summary>
    private readonly DataProtectionProvider _encryptor = new("LOCAL=user");
    private readonly DataProtectionProvider _decryptor = new();
    private readonly BinaryStringEncoding   _encoding  = BinaryStringEncoding.Utf8;

    //Refs: https://learn.microsoft.com/en-us/windows/uwp/security/cryptographic-services
    //      https://learn.microsoft.com/en-us/uwp/api/windows.security.cryptography.dataprotection.dataprotectionprovider?view=winrt-26100
    public async Task<byte[]> ProtectAsync( string text )
    {
        if( text.IsEmpty() )
        {
            // Empty text becomes an empty array, which UnprotectAsync maps back to an empty
            // string, so empty values round-trip without calling the crypto API.
            return [];
        }

        //buffer in
        var binaryBuffer = CryptographicBuffer.ConvertStringToBinary( text, _encoding );
        //encrypt
        var encryptedBuffer = await _encryptor.ProtectAsync( binaryBuffer );
        return encryptedBuffer.ToArray();
    }

    public async Task<string> UnprotectAsync( byte[] encryptedData )
    {
        if( encryptedData.IsEmpty() )
        {
            return string.Empty;
        }

        var encryptedBuffer = CryptographicBuffer.CreateFromByteArray( encryptedData );
        var decryptedBinary = await _decryptor.UnprotectAsync( encryptedBuffer );
        var decrypted       = CryptographicBuffer.ConvertBinaryToString( _encoding, decryptedBinary );

        return decrypted;
    }


    public async Task<string> EncryptBase64Async( string text )
    {
        if( text.IsEmpty() )
        {
            // Empty input is returned unchanged instead of being encoded, matching the
            // empty-string short-circuit in DecryptBase64Async.
            return text;
        }

        var encryptedBuffer = await ProtectAsync( text ).ConfigureAwait( false ); //NOTE: not to cause deadlock with GetAwaiter().GetResult(), use Task.Run or ConfigureAwait(false) wherever possible
        return Convert.ToBase64String( encryptedBuffer );
    }

    public async Task<string> DecryptBase64Async( string encryptedText )
    {
        if( encryptedText.IsEmpty() )
        {
            return string.Empty;
        }


        var cookieBase64       = encryptedText;
        // Input that is not valid Base64 throws FormatException before decryption is attempted.
        var base64CookieBuffer = Convert.FromBase64String( cookieBase64 );
        var decrypted          = await UnprotectAsync( base64CookieBuffer ).ConfigureAwait( false ); //NOTE: not to cause deadlock with GetAwaiter().GetResult(), use Task.Run or ConfigureAwait(false) wherever possible

        return decrypted;
    }
}
