namespace _talraNo.Data.Network.MyPhone
{
    /// <summary>
    /// Says what a relative endpoint is resolved against.
    /// </summary>
    public enum RelativeEndpointType
    {
        MyPhone,
        FQDN
    }
}
