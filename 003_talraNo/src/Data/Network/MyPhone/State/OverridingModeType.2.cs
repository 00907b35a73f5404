namespace _talraNo.Data.Network.MyPhone.State
{
    /// <summary>
    /// Numbering starts at 1, so zero is not a valid mode.
    /// </summary>
    public enum OverridingModeType
    {
        Default = 1,
        Opened = 2,
        Closed = 3,
        Break = 4,
        CustomOperator = 5,
        Holiday = 6
    }
}
