/*
 * Fetches a provisioning link from the MyPhone service. It opens a session with the access token,
 * then opens a notification channel. Once the channel starts, it sends a my-info request. It emits
 * the ProvLink of the first message carrying MyInfo, then completes.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Util;

namespace _talraNo.Data.Profiles;

public class MyphoneProvisioningImpl(IMyPhoneHttpClient client, ITokenService tokenService, ISchedulerProvider schedulerProvider)
    : IMyPhoneProvisioning
{
    public IObservable<string> GetProvisionFileFromMyPhone(AccessToken accessToken, Uri baseUrl)
    {
        ArgumentNullException.ThrowIfNull(accessToken);

        var requestUniqueId = Guid.NewGuid().ToString();
        var urlSet = MyPhoneUrlUtils.CreateFromBaseUrl(baseUrl);

        // SwitchMap drops the previous channel if the session emits again. Replies to the Start
        // request are discarded by Where(_ => false), so only channel messages reach the MyInfo
        // filter. Any other event type fails the stream.
        return tokenService.CreateMyPhoneSession(urlSet.BaseUrl, accessToken)
            .SwitchMap(authData => client.CreateChannel(urlSet.ChannelUrl, authData.SessionId, authData.Pass, authData.StreamReadTimeout, schedulerProvider.Main)
                .SwitchMap(ev => ev switch
                {
                    IChannelEvent.Start => client.Request(urlSet.MyPhoneUrl, authData.SessionId, new RequestMyInfo().ToGm(), schedulerProvider.Main).Where(_ => false),
                    IChannelEvent.Message e => Observable.Return(e.gm),
                    _ => throw new InvalidDataException("Unknown event type")
                })
            )
            .Where(gm => gm.MyInfo is not null)
            .Select(gm => gm.MyInfo)
            .Select(myInfo => myInfo.ProvLink)
            .Take(1);
    }
}
