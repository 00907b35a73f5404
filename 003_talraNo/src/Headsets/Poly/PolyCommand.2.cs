namespace _talraNo.Headsets.Poly
{
    /// <summary>
    /// Members are listed out of numeric order; keep each value as written.
    /// </summary>
    public enum PolyCommand
    {
        Hold = 6,
        Incoming = 1,
        ActiveAndHeld = 5,
        ActiveAndIncoming = 4,
        Outgoing = 2,
        Active = 3,
        Off = 0,
    }
}
