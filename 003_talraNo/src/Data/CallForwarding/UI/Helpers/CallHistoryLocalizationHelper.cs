using System;
using _talraNo.Data.Util;
using MyPhone.Notifications;

namespace _talraNo.Data.CallForwarding.UI.Helpers
{
    public static class CallHistoryLocalizationHelper
    {
        /// <summary>
        /// Display key for a queue call's handling state; throws for states not listed.
        /// </summary>
        public static string GetKey(QueueCallDealStatus dealStatus)
        {
            EnumHelper.ThrowIfOutOfRange(dealStatus);

            return dealStatus switch
            {
                QueueCallDealStatus.NotDealt => "t_NotDealt/Text",
                QueueCallDealStatus.Dealing => "t_Dealing/Text",
                QueueCallDealStatus.Dealt => "t_Dealt/Text",
                _ => throw new ArgumentOutOfRangeException(nameof(dealStatus))
            };
        }
    }
}
