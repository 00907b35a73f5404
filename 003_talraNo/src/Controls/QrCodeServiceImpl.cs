/*
 * Produces a stream of QR code images for a provisioning link, one for each connected session
 * found for the given guid. A null session yields QrCodeData.Empty, and a session without
 * one-time-token authorization errors the stream. Otherwise the link is requested, made absolute
 * against the session, rendered to PNG bytes and loaded into a BitmapImage on the main scheduler.
 * SwitchMap drops any link or image still pending when a newer session value arrives.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Xapi;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Media.Imaging;
using QRCoder;
using Serilog;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Storage.Streams;

namespace _talraNo.Controls;

public class QrCodeServiceImpl(IMyPhoneManager _myPhoneManager, ISchedulerProvider _schedulerProvider, IMyUserApiService _myUserApiService) : IQrCodeService
{
    public IObservable<QrCodeData> CreateQrCodeImageSourceStream(string guid)
    {
        return _myPhoneManager.ConnectedSessionOrNullStream(guid)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    return Observable.Return(QrCodeData.Empty);
                }
                // Throwing inside SwitchMap ends the returned stream with this error instead of
                // emitting data.
                if (!session.Capabilities.HasOneTimeTokenAuthorization)
                {
                    throw new Exception("QR code is not supported, PBX version < V20U2");
                }
                return _myUserApiService.MyUserGenerateProvLink(guid)
                    .Select(link => session.CreateAbsoluteUri(link, RelativeEndpointType.MyPhone))
                    .ObserveOn(_schedulerProvider.Main)
                    .SwitchMap(link => Observable.FromAsync(() => GetQrCodeImageAsync(link.AbsoluteUri), _schedulerProvider.Main))
                    .Select(bitMap => new QrCodeData(bitMap));
            });
    }

    private static async Task<BitmapImage> GetQrCodeImageAsync(string text)
    {
        byte[] qrCodeBytesArray = GetQrCodePng(text);

        BitmapImage qrBitMap = new();

        using InMemoryRandomAccessStream qrCodeMemStream = new InMemoryRandomAccessStream();

        using (DataWriter dataWriter = new(qrCodeMemStream.GetOutputStreamAt(0)))
        {
            dataWriter.WriteBytes(qrCodeBytesArray);
            await dataWriter.StoreAsync();
        }

        // Moves the read position back to the start, so the bitmap decodes the PNG from its first
        // byte.
        qrCodeMemStream.Seek(0);
        await qrBitMap.SetSourceAsync(qrCodeMemStream);

        return qrBitMap;
    }

    /// <summary>
    /// The QR code of the text as PNG bytes; the part of the image that needs no WinRT.
    /// </summary>
    public static byte[] GetQrCodePng(string text)
    {
        QRCodeGenerator qrGenerator = new();
        QRCodeData qrCodeData = qrGenerator.CreateQrCode(
            text.ToUpper(),
            QRCodeGenerator.ECCLevel.M);

        PngByteQRCode qrCode = new(qrCodeData);
        // Each QR module is drawn as 20 by 20 pixels.
        return qrCode.GetGraphic(20);
    }
}
