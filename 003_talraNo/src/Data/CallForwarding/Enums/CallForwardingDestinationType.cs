namespace _talraNo.Data.CallForwarding.Enums
{
    /// <summary>
    /// Where a forwarded call goes.
    /// </summary>
    public enum CallForwardingDestinationType
    {
        SameAsAllCalls = 1,

        MyMobile = 2,

        MyVoicemail = 3,

        Extension = 4,

        ExternalNumber = 5,

        SystemExtension = 6,

        SendBusy = 7
    }
}
