/*
 * Fetches a provisioning link by opening a MyPhone session with an access token and listening on
 * its async channel. Once the channel starts, it asks for the user's info, then emits the ProvLink
 * from the first MyInfo message that arrives.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentification;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using System.Reactive.Linq;


namespace _talraNo.Data.Profiles;

public class MyphoneProvisioningImpl: IMyphoneProvisioning
{
    private readonly IMyPhoneHttpClient _client;
    private readonly ITokenService _tokenService;
    public MyphoneProvisioningImpl(IMyPhoneHttpClient client, ITokenService tokenService)
    {
        _client = client;
        _tokenService = tokenService;
    }


    public IObservable<string> GetProvisionFileFromMyPhone(AccessToken accessToken, Uri baseUrl)
    {
        ArgumentNullException.ThrowIfNull(accessToken, nameof(accessToken));
        var ChannelUrl = new Uri(baseUrl, "myphone/a.MyPhoneAsyncHandler").AbsoluteUri;
        var MyPhoneUrl = new Uri(baseUrl, "myphone/MPWebService.asmx").AbsoluteUri;
        var urlSet = new UrlSet(baseUrl.AbsoluteUri, MyPhoneUrl, ChannelUrl);

        // Messages without MyInfo are filtered out at the end, and Take(1) completes the stream
        // after the first ProvLink, so later channel messages are ignored.
        return _tokenService.CreateMyphoneSession(urlSet.BaseUrl, accessToken)
           .SwitchMap(authData =>
               _client.CreateChannel(urlSet.ChannelUrl, authData.SessionId, authData.Pass, authData.StreamReadTimeout)
                   .SwitchMap(ev =>
                   {
                       if (ev is IChannelEvent.Start)
                       {
                           // The request's own result is dropped by Where(_ => false); the answer
                           // is expected back as a channel Message, which the next branch passes
                           // on.
                           return _client.Request(urlSet.MyPhoneUrl, authData.SessionId, new RequestMyInfo().ToGm())
                           .Where(_ => false);
                       }
                       else if (ev is IChannelEvent.Message message)
                       {
                           return Observable.Return(message.gm);
                       }
                       else
                       {
                           throw new InvalidDataException("Unknown event type");
                       }
                   })
           )
               .Where(gm => gm.MyInfo != null)
               .Select(gm => gm.MyInfo)
               .Select(myInfo => myInfo.ProvLink).Take(1);
    }
}
