using System;

namespace _talraNo.Controls
{
    /// <summary>
    /// Produces QR code data for the given guid as a stream.
    /// </summary>
    public interface IQrCodeService
    {
        IObservable<QrCodeData> CreateQrCodeImageSourceStream(string guid);
    }
}
