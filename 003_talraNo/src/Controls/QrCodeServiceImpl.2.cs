#nullable enable
using Microsoft.UI;
using Microsoft.UI.Xaml.Media.Imaging;
using QRCoder;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Windows.Storage.Streams;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Xapi;

namespace _talraNo.Controls;

public class QrCodeServiceImpl : IQrCodeService
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IMyUserApiService _myUserApiService;

    public QrCodeServiceImpl(IMyPhoneManager _myPhoneManager,
        ISchedulerProvider _schedulerProvider,
        IMyUserApiService _myUserApiService)
    {
        this._myPhoneManager = _myPhoneManager;
        this._schedulerProvider = _schedulerProvider;
        this._myUserApiService = _myUserApiService;
    }

    public IObservable<QrCodeData> CreateQrCodeImageSourceStream(string guid)
    {
        // Each new session value replaces the previous pipeline, so a link or image still being
        // built for an old session is dropped rather than emitted late.
        return _myPhoneManager.ConnectedSessionOrNullStream(guid).SwitchMap((session) =>
        {
            if (session != null)
            {
                var connectedSession = session;
                var capabilities = connectedSession.Capabilities;
                // Without one-time token sign-in the stream errors instead of producing an image;
                // callers must handle that error.
                if (!capabilities.HasOneTimeTokenAuthorization)
                {
                    throw new Exception("QR code is not supported, PBX version < V20U2");
                }

                return _myUserApiService
                    .MyUserGenerateProvLink(guid)
                    .Select(link => session.CreateAbsoluteUri(link, RelativeEndpointType.MyPhone))
                    .ObserveOn(_schedulerProvider.Main)
                    .SwitchMap(link =>
                        Observable
                            .FromAsync(() => GetQrCodeImageAsync(link.AbsoluteUri), _schedulerProvider.Main))
                    .Select(bitMap => new QrCodeData(bitMap));
            }
            else
            {
                // A missing session yields an empty result, so the view can clear its image rather
                // than wait.
                return Observable.Return(QrCodeData.Empty);
            }
        });
    }

    private static async Task<BitmapImage> GetQrCodeImageAsync(string text)
    {
        var gen = new QRCodeGenerator();
        // Upper-casing the text allows a more compact QR encoding; the link must still work when
        // upper-cased.
        var data = gen.CreateQrCode(text.ToUpper(), QRCodeGenerator.ECCLevel.M);
        var qrCode = new PngByteQRCode(data);
        var qrCodeImage = qrCode.GetGraphic(20);

        var bitmap = new BitmapImage();

        using var ms = new InMemoryRandomAccessStream();

        using (var writer = new DataWriter(ms.GetOutputStreamAt(0)))
        {
            writer.WriteBytes(qrCodeImage);
            await writer.StoreAsync();
        }

        // The writer left the position at the end; rewinding lets the bitmap read from the first
        // byte.
        ms.Seek(0);
        
        await bitmap.SetSourceAsync(ms);
            
        return bitmap;
    }
}
